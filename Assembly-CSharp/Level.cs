/*
 * In the editor, keeps the layers list matched to this object's children and places each layer
 * from its depth, scale and offset fields. In play, Start resets time and frame settings, opens
 * the character selection and logs a "startLevel" event carrying the current settings.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Level : MonoBehaviour {
	public System.Collections.Generic.List<LevelLayer> layers;
	
	/// <summary>
	/// Multiplies each layer's z percentage: z 50 with depth 20 places the layer at local z 10.
	/// </summary>
	public float depth;
	public float scale;
	
	public float depthSnap;
	public float xSnap;
	public float ySnap;
		public System.Collections.Generic.List<GameObject> prefabs = new System.Collections.Generic.List<GameObject>();

	
	void Start() {
		Static.setBoolean("playerAcceptInput", true);
		Application.targetFrameRate = 60;
		// Time.timeScale survives scene loads, so it is restored to normal speed here.
		Time.timeScale = 1;
		// Needs an object named "CharacterSelection" with a CharacterSelection component in the
		// scene, or this line throws.
		GameObject.Find("CharacterSelection").GetComponent<CharacterSelection>().Open();
		// Keys are distinct, as Dictionary.Add requires; flags are sent as "true" or "false"
		// strings.
		System.Collections.Generic.Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>();
		parameters.Add("levelName", Application.loadedLevelName);
		parameters.Add("levelNum", Application.loadedLevel + "");
		parameters.Add("language", SaveManager.language);
		parameters.Add("bigControls", SaveManager.bigControls?"true":"false");
		parameters.Add("soundEnabled", SaveManager.soundEnabled?"true":"false");
		parameters.Add("musicEnabled", SaveManager.musicEnabled?"true":"false");
		parameters.Add("soundMuted", SaveManager.soundMuted?"true":"false");
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		FlurryAndroid.logEvent("startLevel", parameters);
	}
	void Update () {

		// ExecuteInEditMode makes Update run in the editor; this work happens only there.
		if(!Application.isPlaying) {
			if(layers == null) {
				layers = new System.Collections.Generic.List<LevelLayer>();
			}
			for(int i=0; i<layers.Count; i++) {
			    // Entries whose layer was deleted are dropped; i-- keeps the item shifted into
			    // slot i from being skipped.
			    if (layers[i] == null)
			    {
			        layers.RemoveAt(i);
			        i--;
			        continue;
			    }
				Vector3 position = new Vector3(0, 0, (layers[i].z/100.0f) * depth);
				if(depthSnap > 0) {
				}
				// Local scale shadows the field and is clamped to at least 1: scale 2 with a layer
				// scale of 30 gives 0.6, then 1.
				float scale = this.scale * (layers[i].scale/100.0f);
				if ( scale < 1)
				    scale = 1;
				position += new Vector3(layers[i].x,  layers[i].y, 0) ;
				Vector3 scaleVector = new Vector3(scale, scale, 1);
				if(layers[i].gameObject.transform.localPosition != position)
				    layers[i].gameObject.transform.localPosition = position;
				if( layers[i].gameObject.transform.localScale != scaleVector)
				    layers[i].gameObject.transform.localScale = scaleVector;
			
				if(layers[i].gameObject.transform.parent != transform) {
					layers[i].gameObject.transform.parent = transform;
				}
			}	
			// Second pass adopts any child not yet listed; no list entry can be null here because
			// the first loop removed them all.
			bool exists=false;
			for(int i=0; i<gameObject.transform.childCount; i++) {
				exists = false;
				for(int j=0; j<layers.Count; j++) {
					if(gameObject.transform.GetChild(i).gameObject == layers[j].gameObject) {
						exists = true;			
					}
				}
				if(!exists) {
					AddLayer(gameObject.transform.GetChild(i).gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Reparents the object, adds a LevelLayer if it lacks one, and appends that component; it does
	/// not check whether the object is already listed.
	/// </summary>
	public LevelLayer AddLayer(GameObject gameObject) {
		if(gameObject.transform.parent != transform) {
			gameObject.transform.parent = transform;
		}
		if(gameObject.GetComponent<LevelLayer>() == null) {
			gameObject.AddComponent<LevelLayer>();
		}
		layers.Add(gameObject.GetComponent<LevelLayer>());
		
		return gameObject.GetComponent<LevelLayer>();
	}
	
	void RemoveLayer(LevelLayer layer) {
		// Removes only the first matching entry and leaves the GameObject in place.
		layers.Remove(layer);
	}
}
