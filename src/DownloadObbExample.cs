/*
 * Downloads the main expansion file from a URL and writes it to the expansion path, showing
 * progress in the shared CacheText label. Each OnGUI pass checks whether the main file is missing
 * and, once ten seconds of play have passed, starts the download coroutine. StartDownloading can
 * also start it directly. The downloadStarted flag keeps a second download from starting while one
 * runs, and is cleared again after a failed attempt.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class DownloadObbExample : MonoBehaviour {
	
	bool downloadStarted = false;
	string dStatus = "Download cache (24mb)";
	string obbUrl = "https://obb.example/main2.obb";

	void OnGUI () {
		if (GooglePlayDownloader.RunningOnAndroid()==false) {
			GUI.Label (new Rect (10, 10, Screen.width - 10, 20), "Use GooglePlayDownloader only on Android device!");
			return;
		}

		string expPath = GooglePlayDownloader.GetExpansionFilePath ();
		if (expPath == null) {
         GUI.Label (new Rect (10, 10, Screen.width-10, 20), "External storage is not available!");
		} else 
		{
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);

			if (mainPath == null)
			{
				CacheText.Inst.Show();
				CacheText.Inst.textVal = dStatus;

				// Time.time counts seconds since startup, so the label shows for ten seconds
				// before the download begins on its own.
				if(Time.time> 10 && !downloadStarted )
				{
					StartDownloading(); //START DOWNLOADING HERE, AFTER 10 SECONDS OF DISPLAYING IT.
				}
			}
			else
			{
				CacheText.Inst.Hide();
			}
		}
	}

	public void StartDownloading()
	{
		if(!downloadStarted)
				StartCoroutine(LoadObb(obbUrl));
	}

	public void GetFromForm(Text formText)
	{
		obbUrl = formText.text;
		dStatus = obbUrl;
	}

	IEnumerator LoadObb (string mainPath)
	{  
		downloadStarted = true;

		WWW www = new WWW(mainPath);
		while(www == null || www.isDone == false)
		{
			yield return new WaitForSeconds(.2f);

			if(www!=null)
				dStatus = "Downloading: " + Mathf.RoundToInt(www.progress * 100) + " %";
		}

		if(www.error != null)
		{
			dStatus = "wwww error "+ www.error;
			// The error stays visible for five seconds before the flag clears, which lets a later
			// OnGUI pass start another attempt.
			yield return new WaitForSeconds(5f);
			downloadStarted = false;
		}else{
			Directory.CreateDirectory(GooglePlayDownloader.GetExpansionFilePath()); //must have directory or else will crash
			byte[] bytes = www.bytes;
			if(bytes!=null)
				dStatus = "Bytes = "+bytes.Length;

			dStatus = "Finishing...";

			if(bytes!=null)
				File.WriteAllBytes(GooglePlayDownloader.GetMainOBBPath_ifNoExist(GooglePlayDownloader.GetExpansionFilePath()), bytes);	
		}
			www.Dispose();
			yield return new WaitForSeconds(.5f);
			GooglePlayDownloader.resetPath();
	}

	public void __loadMainLevel(string lvl){
		LoadManager.Instance.LoadLevel(1);
	}
}
