/*
 * Runs a loading screen that can show an interstitial ad before switching scenes. LoadLevel or
 * LoadLevelInt stores the target scene. On the first call in a session the switch starts at once.
 * On later calls an AdMob interstitial is requested and a five-second fallback timer starts.
 * Ad-cached, ad-failed and timer events all lead to StartLoading, which the locked flag lets run
 * only once. FixedUpdate animates a ring of banana sprites and an hourglass while loading is set,
 * and resizes the background when the screen size changes.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour {

	protected int oldWidth;
	protected int oldHeight;

	/// <summary>
	/// Stays -1 unless LoadLevelInt sets it; StartLoading uses it only when levelName is empty.
	/// </summary>
	protected int levelNum = -1;
	protected string levelName = string.Empty;

	public Sprite progressBar;
	public Sprite banana1;
	public Sprite banana2;
	public Sprite banana3;
	public Sprite banana4;
	public Sprite banana5;
	public Sprite banana6;
	public Sprite banana7;
	public Sprite banana8;
	public Sprite banana9;
	public Sprite banana10;
	public Sprite banana11;
	public Sprite banana12;
	public Sprite hourglass;
	public Sprite background;
	protected Sprite[] bananas;

	protected AsyncOperation levelLoader;

	protected bool loading = false;
	protected float rad;
	protected bool locked = false;
	protected int failCount;
	public static LoadingScreen instance = null;
	/// <summary>
	/// Static, so it stays set across instances: only the first load of the session skips ads.
	/// </summary>
	protected static bool showAds;

	public TextMesh text;




	// Use this for initialization
	void Start () {
		instance = this;
		background.renderer.material.SetColor("_Color", new Color(1f,1f,1f,1f));

		// Order sets where each banana sits on the ring, since FixedUpdate places them by index.
		bananas = new Sprite[] { banana1, banana2, banana3, banana4, banana5, banana6, banana7, banana8, banana9, banana10, banana11, banana12 };
		Chartboost.init("CHARTBOOST_APP_ID_1", "CHARTBOOST_APP_SIGNATURE_1", "CHARTBOOST_APP_ID_2", "CHARTBOOST_APP_SIGNATURE_2", true);
		// Each network's cache-failure handler requests from the other network, and each cache
		// success goes to FreeLock.
		Chartboost.didFailToCacheInterstitialEvent += FailedChartboost;
		AdMob.init("ADMOB_PUBLISHER_ID", "ADMOB_INTERSTITIAL_UNIT_ID");
		AdMob.interstitialFailedToReceiveAdEvent += FailedAdmob;
		Chartboost.didCacheInterstitialEvent += FreeLock;
		AdMob.interstitialReceivedAdEvent += FreeLock;
	}

	/// <summary>
	/// Loads the scene anyway if no ad event has started loading within five seconds.
	/// </summary>
	protected IEnumerator LoadLevelFallback() {
		yield return new WaitForSeconds(5f);
		if (!locked) {
			StartCoroutine(StartLoading());
		}
		yield break;
	}

	public IEnumerator StartLoading() {
		// Set before any yield and never cleared here, so later triggers on this instance do
		// nothing.
		locked = true;

		object[] allObjects = Object.FindObjectsOfTypeAll (typeof(GameObject));
		foreach (GameObject thisObject in allObjects) {
			if (thisObject.name == "Please Wait") {
				thisObject.GetComponent<MeshRenderer>().enabled = true;
			}
			// Destroys every active object except the named GUI and camera objects, the "Please
			// Wait" object and direct children of LoadingScreen.
			if (thisObject.activeInHierarchy) {
				if (thisObject.name != "LevelGUI" && thisObject.name != "LoadingScreen" && thisObject.name != "GUI Camera") {
					if (thisObject.transform.parent == null || thisObject.transform.parent.gameObject.name != "LoadingScreen") {
						if (thisObject.name != "Please Wait" && thisObject.name != "Main Camera") {
							Destroy (thisObject);
						}
					}
				}
			}
		}

		yield return new WaitForSeconds(0.2f);

		// The waits let the Destroy calls finish before unused assets are released and the next
		// scene loads.
		Resources.UnloadUnusedAssets ();

		yield return new WaitForSeconds(0.2f);

		// A scene name takes precedence over a scene number.
		if (levelName != string.Empty) {
			levelLoader = Application.LoadLevelAsync (levelName);
			levelLoader.allowSceneActivation = true;
		} else {
			levelLoader = Application.LoadLevelAsync (levelNum);
			levelLoader.allowSceneActivation = true;
		}
		text.renderer.enabled = true;

		yield break;
	}

	public void FreeLock(string a) {
		// Calls displayInterstital whichever network's cache event arrived.
		AdMob.displayInterstital ();
		if (!locked) {
			StartCoroutine(StartLoading());
		}
	}
	public void FreeLock() {
		FreeLock (string.Empty);
	}

	public void LoadLevel(string sceneName) {
		text.renderer.enabled = false;
		transform.position = new Vector3 (0f, transform.position.y, 60f);
		levelName = sceneName;
		loading = true;

		if (showAds) {
			AdMob.requestInterstital ("ADMOB_PUBLISHER_ID", "ADMOB_INTERSTITIAL_UNIT_ID");
			StartCoroutine(LoadLevelFallback());
		} else {
			showAds = true;
			if (!locked) {
				StartCoroutine(StartLoading());
			}
		}
		
	}

	public void LoadLevelInt(int sceneNum) {
		text.renderer.enabled = false;
		transform.position = new Vector3 (0f, transform.position.y, 60f);
		levelNum = sceneNum;
		loading = true;
		if (showAds) {
			AdMob.requestInterstital ("ADMOB_PUBLISHER_ID", "ADMOB_INTERSTITIAL_UNIT_ID");
			StartCoroutine(LoadLevelFallback());
		} else {
			showAds = true;
			if (!locked) {
				StartCoroutine(StartLoading());
			}
		}
	}

	private void FailedAdmob(string a) {
		failCount += 1;
		// The failure count is shared by both networks, so any two failures together force
		// loading.
		if (failCount >= 2) {
			if (!locked) {
				StartCoroutine (StartLoading ());
			}
		}
		Chartboost.showInterstitial (null);
	}
	
	private void FailedChartboost(string a) {
		failCount += 1;
		if (failCount >= 2) {
			if (!locked) {
				StartCoroutine (StartLoading ());
			}
		}
		AdMob.requestInterstital("ADMOB_PUBLISHER_ID", "ADMOB_INTERSTITIAL_UNIT_ID");
	}

	void FixedUpdate () {
		if (loading) {
			// In FixedUpdate Time.deltaTime is the fixed step, so rad falls by one radian per
			// second.
			rad -= 1.0f * Time.deltaTime;
			// Size is four fifths of the screen width, capped at the height; at 1920x1080, 1536 is
			// capped to 1080, giving scale 1.0.
			int size = (int)(Screen.width / 5.0f * 4.0f);
			if (size > Screen.height) {
				size = Screen.height;
			}
			float scale = size / 1080.0f;

			float offset = (-1920.0f * scale) / 2f;
			if (Screen.width / -2 > offset) {
				offset = Screen.width / -2;
			}

			hourglass.transform.rotation = Quaternion.AngleAxis(-rad * 180.0f / Mathf.PI, new Vector3 (0.0f,0.0f, 1.0f));
			hourglass.transform.localPosition = new Vector3(0f, 0f, -1f);
			hourglass.transform.localScale = new Vector3(scale * 2f, scale * 2f, 1f);

			float rad2 = rad;
			// Twelve bananas sit 30 degrees apart on a circle of radius size/3 (360 at size 1080),
			// each rotated 90 degrees from its angle on the ring.
			for (int i = 0; i < bananas.Length; i++) {
				bananas[i].transform.rotation = Quaternion.AngleAxis(rad2 * 180.0f / Mathf.PI - 90, new Vector3 (0.0f,0.0f, 1.0f));
				bananas[i].transform.localScale = new Vector3(scale * 2f, scale * 2f, 1f);
				bananas[i].transform.localPosition = new Vector3(Mathf.Cos(rad2) * (size / 3), Mathf.Sin(rad2) * (size / 3), -1f);
				rad2 += (Mathf.PI * 2.0f) / bananas.Length;
			}

			text.characterSize = size / 100f;
			// Integer division: at size 1080 the text sits at y = -154.
			text.transform.localPosition = new Vector3 (0f, size / -7, -10f);
		}

		// Runs only when the screen size changes; at scale 1.0 the background becomes 1920 wide.
		if (Screen.height != oldHeight || Screen.width != oldWidth) {
			int size = (int)(Screen.width / 5.0f * 4.0f);
			if (size > Screen.height) {
				size = Screen.height;
			}
			float scale = size / 1080.0f;

			float offset = (-1920.0f * scale) / 2f;
			if (Screen.width / -2 > offset) {
				offset = Screen.width / -2;
			}
			oldWidth = Screen.width;
			oldHeight = Screen.height;
			background.width = scale * 1920f;
		}
	}
}
