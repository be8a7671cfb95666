using UnityEngine;

public class DownloadObbExample : MonoBehaviour {
	public Sprite background;

	protected bool downloadStarted;
	protected WWW downloader;
	protected int oldWidth;
	protected int oldHeight;

	void Start() {

	}

	void FixedUpdate() {
		if (Screen.height != this.oldHeight || Screen.width != this.oldWidth) {
			// The backgrounds are all designed with a vertical resolution of 1080p
			int newWidth = (int)(Screen.width/5.0f*4.0f);
			int newHeight = newWidth;
			
			if (newHeight > Screen.height) {
				newHeight = Screen.height;
			}
						
			float scale = newHeight/1080.0f;
			transform.localScale = new Vector3(scale, scale, 1);
			
			float left = -960.0f;
			if (Screen.width/-2/scale > left) {
				left = Screen.width/-2/scale;
			}
		}
		// If we haven't started a download yet, check to see if we need one
		if (!downloadStarted) {
			string expansionFilePath = GooglePlayDownloader.GetExpansionFilePath();
			// A null path means the expansion location isn't available, so nothing happens this
			// step and the check repeats next step.
			if (expansionFilePath != null) {
				string mainPath = GooglePlayDownloader.GetMainOBBPath(expansionFilePath);
				if (mainPath != null) {
					string uri = "file://" + mainPath;
					// Version 0 for LoadFromCacheOrDownload.
					this.downloader = WWW.LoadFromCacheOrDownload(uri, 0);
					this.downloadStarted = true;
				}else{
					// We don't have the file, fetch the OBB
					GooglePlayDownloader.FetchOBB();
				}
			}
		}

		// Runs every physics step; once loaded it keeps calling LoadLevel until the scene changes.
		// A failed load sets error and never retries.
		if (this.downloadStarted && this.downloader.isDone && downloader.error == null){
			// The OBB has been downloaded, load the
			// scene that uses the OBB
			Application.LoadLevel(1);
		}
	}
}
