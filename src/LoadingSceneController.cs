/*
 * Drives a loading screen that fetches the zipped scene chosen by EnterSceneController.sceneValue,
 * unpacks it under persistentDataPath and then opens the next scene. Start sets the base path and
 * asset name, starts the background sound and the download, and runs an endless coroutine that
 * turns the background layers. When an extracted folder already exists, the bar is filled by the
 * animation and the scene opens after two seconds. Otherwise loadBundle downloads, writes and
 * unzips the archive while checking the network. netCheckFunc halts it on no network or mobile
 * data until continueLoad restarts it.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class LoadingSceneController : MonoBehaviour
{
	public GameObject farGO;

	public GameObject houseGO;

	public GameObject RoadGO;

	public GameObject nearGO;

	public GameObject cloudGO;

	public GameObject loadingBar;

	public GameObject wifiTip;

	public GameObject netTip;

	private float farTurnZ;

	private float houseTurnZ;

	private float roadTurnZ;

	private float nearTurnZ;

	private bool isDownload;

	/// <summary>
	/// Starts true and is cleared by netCheckFunc when the download is halted. While false,
	/// enterScene opens nothing and loadBundle stops moving the bar; continueLoad sets it again.
	/// </summary>
	private bool entersceneFlag = true;

	private string downloadPath = "";

	private string assetName = "";

	private System.Collections.IEnumerator coroutine;

	private WWW theWWW;

	private void Start()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			downloadPath = "https://res1.example/com.selrizo.VelvaviaTown.a/scene/";
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			downloadPath = "https://res1.example/com.selrizo.VelvaviaTown/scene/";
		}
		else
		{
			downloadPath = "https://res1.example/com.selrizo.VelvaviaTown.a/scene/";
		}
		Debug.Log("Application.persistentDataPath:" + Application.persistentDataPath);
		// Values 1 to 7 pick a named scene; any other value, such as 0 or 9, falls to the default
		// asset.
		switch (EnterSceneController.sceneValue)
		{
		case 1:
			assetName = "cookscene";
			break;
		case 2:
			assetName = "teethscene";
			break;
		case 3:
			assetName = "firescene";
			break;
		case 4:
			assetName = "cakescene";
			break;
		case 5:
			assetName = "policescene";
			break;
		case 6:
			assetName = "supermarketscene";
			break;
		case 7:
			assetName = "kaoguscene";
			break;
		default:
			assetName = "outerspacescene";
			break;
		}
		Debug.Log(assetName);
		Debug.Log("LoadingScene Start:" + EnterSceneController.sceneValue);
		UnitySingleton<SoundManager>.Instance.PlaySceneSound("townaudio", "i_room_bkg", 1f, true);
		downloadAsset();
		StartCoroutine(animationFunc());
	}

	private System.Collections.IEnumerator animationFunc()
	{
		while (true)
		{
			farTurnZ += Time.deltaTime;
			// Rotate takes degrees, so the far layer turns 1 degree per second, the house 15 and
			// the road 16.
			farGO.transform.Rotate(Vector3.forward * Time.deltaTime);
			houseTurnZ += Time.deltaTime * 15f;
			houseGO.transform.Rotate(Vector3.forward * Time.deltaTime * 15f);
			roadTurnZ += Time.deltaTime * 16f;
			RoadGO.transform.Rotate(Vector3.forward * Time.deltaTime * 16f);
			nearTurnZ += Time.deltaTime * 17f;
			if (isDownload)
			{
				// At 0.5 per second the bar goes from 0 to 1 in about two seconds, the same delay
				// as the Invoke in downloadAsset.
				loadingBar.GetComponent<Image>().fillAmount += Time.deltaTime * 0.5f;
			}
			yield return null;
		}
	}

	public void enterScene()
	{
		if (entersceneFlag)
		{
			// Values below 8 open TownFitting and the rest open TownSpaceControl. Value 0
			// therefore loads the default asset but still opens TownFitting.
			if (EnterSceneController.sceneValue < 8)
			{
				UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownFitting", delegate
				{
					UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(l: true, r: true);
				});
			}
			else
			{
				UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownSpaceControl", delegate
				{
					UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(l: true, r: true);
				});
			}
		}
	}

	public void downloadAsset()
	{
		// Drops any request for this same zip URL from the shared queue, so the archive is fetched
		// only by this controller's own request.
		for (int i = 0; i < MyHttp.Instance().ListQueue.Count; i++)
		{
			if (MyHttp.Instance().m_http.ContainsKey(downloadPath + assetName + ".zip") && MyHttp.Instance().ListQueue[i] == MyHttp.Instance().m_http[downloadPath + assetName + ".zip"])
			{
				Debug.Log("停止下载-----------------------" + MyHttp.Instance().ListQueue[i]._url);
				MyHttp.Instance().ListQueue.RemoveAt(i);
			}
		}
		// A folder with no leftover zip counts as a finished earlier extraction. No request is
		// made; isDownload lets the animation fill the bar instead.
		if (Directory.Exists(Application.persistentDataPath + "/" + assetName + "/") && !File.Exists(Application.persistentDataPath + "/" + assetName + ".zip"))
		{
			isDownload = true;
			Invoke("enterScene", 2f);
			return;
		}
		if (!Directory.Exists(Application.persistentDataPath + "/" + assetName + "/") && File.Exists(Application.persistentDataPath + "/" + assetName + ".zip"))
		{
			DeleteFolder(Application.persistentDataPath + "/" + assetName + "/");
		}
		// Any other state of folder and zip starts a fresh download.
		int version = 1;
		coroutine = loadBundle(downloadPath + assetName + ".zip", assetName, version, EnterSceneController.sceneValue);
		StartCoroutine(coroutine);
	}

	/// <summary>
	/// Deletes files, recurses into subfolders, then removes the emptied directory; a path that
	/// does not exist is left alone.
	/// </summary>
	public void DeleteFolder(string dir)
	{
		if (Directory.Exists(dir))
		{
			string[] fileSystemEntries = Directory.GetFileSystemEntries(dir);
			foreach (string text in fileSystemEntries)
			{
				if (File.Exists(text))
				{
					File.Delete(text);
				}
				else
				{
					DeleteFolder(text);
				}
			}
			Directory.Delete(dir);
		}
	}

	private System.Collections.IEnumerator loadBundle(string path, string name, int version, int sceneV)
	{
		// The zip is saved as name.zip and extracted to a folder named name, the same pair
		// downloadAsset checks.
		string pathName = Application.persistentDataPath + "/" + name + ".zip";
		Debug.Log(Application.persistentDataPath + "/" + name + ".zip" + path);
		string theURL = path;
		using (WWW _theWWW = new WWW(theURL))
		{
			theWWW = _theWWW;
			while (!theWWW.isDone)
			{
				// Network state is checked every frame unless mobile data was accepted, and that
				// check may stop this coroutine.
				if (entersceneFlag && !EnterSceneController.mobileDownload)
				{
					netCheckFunc();
				}
				// The bar only moves forward, so it never drops below what the animation has
				// already filled.
				if (loadingBar.GetComponent<Image>().fillAmount < theWWW.progress && entersceneFlag)
				{
					loadingBar.GetComponent<Image>().fillAmount = theWWW.progress;
				}
				yield return new WaitForEndOfFrame();
			}
			yield return theWWW;
			if (theWWW.error == null)
			{
				Debug.Log(Application.persistentDataPath + "/" + name);
				if (File.Exists(pathName))
				{
					File.Delete(pathName);
				}
				File.WriteAllBytes(pathName, theWWW.bytes);
				Debug.Log("Load bundle succeed,Write file path:" + pathName);
				// Strips any extension and directory, so "a/b.c" becomes "b"; the result is only
				// logged.
				string text = name;
				if (text.LastIndexOf('.') >= 0)
				{
					text = text.Substring(0, text.LastIndexOf('.'));
				}
				if (text.LastIndexOf('/') >= 0)
				{
					text = text.Substring(text.LastIndexOf('/') + 1);
				}
				Debug.Log(text);
				yield return new WaitForEndOfFrame();
				if (theWWW.isDone)
				{
					loadingBar.GetComponent<Image>().fillAmount = 1f;
				}
				MyZip myZip = new MyZip();
				myZip.UnZipFile(pathName, Application.persistentDataPath + "/" + name);
				// Waits frame by frame for MyZip to report completion before entering the scene.
				while (!myZip.isComplete)
				{
					Debug.Log("还没解压完成 稍等。。。。");
					yield return new WaitForEndOfFrame();
				}
				Debug.Log("进入场景。。。。");
				NativeManager.StatisticFunc("DownloadComplete", "theAssetName");
				enterScene();
			}
			else
			{
				Debug.Log("Download error..." + theWWW.error);
				// On a failed request the network tip is shown and no scene is opened.
				netTip.SetActive(value: true);
			}
			yield return null;
		}
	}

	/// <summary>
	/// Returns 1 for no network, 2 for local network, 3 for mobile data and 0 otherwise. Cases 1
	/// and 3 show a tip, clear entersceneFlag and stop the download coroutine.
	/// </summary>
	private int netCheckFunc()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("--------------------没网络");
			wifiTip.SetActive(value: false);
			netTip.SetActive(value: true);
			entersceneFlag = false;
			StopCoroutine(coroutine);
			return 1;
		}
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			Debug.Log("--------------------wifi");
			return 2;
		}
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			Debug.Log("--------------------移动网络");
			wifiTip.SetActive(value: true);
			netTip.SetActive(value: false);
			entersceneFlag = false;
			StopCoroutine(coroutine);
			return 3;
		}
		return 0;
	}

	public void returnMainScene()
	{
		UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", delegate
		{
			UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(l: false, r: false);
		});
	}

	/// <summary>
	/// Setting mobileDownload stops further network checks, and downloadAsset then starts a new
	/// request from the beginning.
	/// </summary>
	public void continueLoad()
	{
		entersceneFlag = true;
		EnterSceneController.mobileDownload = true;
		downloadAsset();
	}
}
