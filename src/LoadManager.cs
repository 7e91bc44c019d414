/*
 * Shows a loading screen that stays across scenes and loads scenes by build index. Awake finds the
 * splash, spinner and advice children, keeps one instance, may lower the resolution and loads
 * scene 1. LoadLevel shows the screen with one random splash image, then starts loadLevel and
 * RotateIcon. loadLevel waits about a second, loads the scene asynchronously, then clears
 * isLoading, which stops the spinner and hides the screen. Each new scene re-enables a camera's
 * AudioListener and shows random advice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class LoadManager : MonoBehaviour 
{
	private static LoadManager instance = null;
	public static LoadManager Instance {get {return instance;} set {}}

	[SerializeField]
	private string[] Advises;

	private GameObject SplashImage;		//Загрузочный экран
	private RectTransform LoadingIco;	//Иконка, что ведется загрузка
	private Text AdviseText;			//Текст с подсказкой

	private List<GameObject> LoaderChilds;

	private bool m_isLoading;

	/// <summary>
	/// Setting this shows or hides every child and the splash image together.
	/// </summary>
	public bool isLoading {
		get {
			return m_isLoading;
		}
		private set {
			ChildsActivity (value);
			SplashImage.SetActive (value);
			m_isLoading = value;
		}
	}

	private AudioListener CurrLevelListener;


	public RawImage[] SplashImages;

	void Awake()
	{	SetupVars ();



		// SetupVars has already run, so a duplicate hides its children before it is destroyed.
		if (instance) 
		{
			DestroyImmediate(gameObject);
			return;
		}
		instance = this;

		InitResolution ();

		LoadLevel (1);

		DontDestroyOnLoad(gameObject);
	}

	void InitResolution()
	{int pixelCount = Screen.width * Screen.height;

		// Above one million pixels the width becomes 1280 and keeps the aspect ratio: 1920x1080
		// has a ratio of 1.777, and 1280 divided by that gives a height of 720.
		if (pixelCount >1000000) 
		{float W = Screen.width;
		 float H = Screen.height;

		 float Ratio = W / H;

		 Vector2 NewResolution = new Vector2 (1280, Mathf.Round (1280 / Ratio));

		 Screen.SetResolution ((int)NewResolution.x, (int)NewResolution.y, true);
		 Debug.Log ("Changing Resolution to "+(int)NewResolution.x+"   "+(int)NewResolution.y);
		}
	}

	void OnLevelWasLoaded()
	{
		// Re-enables the AudioListener on the first camera found, which loadLevel turns off for
		// the load.
		CurrLevelListener = Camera.FindObjectOfType<Camera> ().GetComponent<AudioListener>();
		CurrLevelListener.enabled = true;

		RefreshCanvas ();
	}

	// Use this for initialization
	void Start () 
	{
	RefreshCanvas ();
	}

	/// <summary>
	/// Load Level by its ID
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void LoadLevel(int id)
	{
		// With timeScale at 0, deltaTime would stay 0 and the one-second wait in loadLevel would
		// never finish.
		Time.timeScale = 1f;
		isLoading = true;

		//Choose Splash Image
		int SplashID = Random.Range(0, SplashImages.Length);
		for (int i = 0; i < SplashImages.Length; i++) 
		{
			SplashImages[i].enabled = i == SplashID;
		}

		// If no expansion path is found, it returns while the loading screen is still shown.
		if (string.IsNullOrEmpty (GooglePlayDownloader.GetMainOBBPath (GooglePlayDownloader.GetExpansionFilePath ()))) 
		{
			return;
		}

		// Ids from levelCount up name no level and are rejected here.
		if (Application.levelCount <= id)
			return;
		
		StartCoroutine ("loadLevel", id);
		StartCoroutine ("RotateIcon");
	}

	IEnumerator loadLevel(int id)
	{
		if(CurrLevelListener)
		CurrLevelListener.enabled = false;

		float AnimTime = 1f;
		float midTime = AnimTime/2f;
		float alpha = 0.3f;

		while(AnimTime>0)
		{
			AnimTime-= Time.deltaTime;

			float desiredAlpha;

			if (AnimTime > midTime) {
				desiredAlpha = 1.1f;
			} else {
				desiredAlpha = 0.2f;
			}


			alpha = Mathf.Lerp(alpha,desiredAlpha,Time.deltaTime*0.5f*midTime);

			yield return null;
		}


		// A negative id skips the scene load and only plays the wait.
		if (id >= 0)
		{
			AsyncOperation async = Application.LoadLevelAsync (id);
			while (!async.isDone)
			{
				yield return 0;
			}
		}

		if(CurrLevelListener)
		CurrLevelListener.enabled = true;

		//Обнуление анимации колесика
		LoadingIco.localRotation = Quaternion.Euler(LoadingIco.localRotation.eulerAngles-Time.deltaTime*Vector3.forward*200f);

		isLoading = false;
	}

	IEnumerator RotateIcon()
	{
		// Ends on the first frame after loadLevel sets isLoading to false.
		while (isLoading) 
		{
			LoadingIco.localRotation = Quaternion.Euler(LoadingIco.localRotation.eulerAngles-Time.deltaTime*Vector3.forward*200f);
			yield return null;
		}
	}

	//Обработка видимости всех компонентов canvas-а
	void ChildsActivity(bool value)
	{
		for (int i = 0; i < LoaderChilds.Count; i++) 
		{
			LoaderChilds[i].SetActive(value);
		}
	}

	/// <summary>
	/// Child 0 is taken as the splash, child 1 as the spinner and child 2 as the advice text. All
	/// children also go into LoaderChilds.
	/// </summary>
	void SetupVars()
	{	
		if (!SplashImage) 
		{
			SplashImage = transform.GetChild (0).gameObject;
		}
		SplashImage.SetActive (false);

		if (!LoadingIco) 
		{
			LoadingIco = transform.GetChild (1).GetComponent<RectTransform> ();
		}

		LoaderChilds = new List<GameObject> ();
		foreach (Transform T in transform)
			LoaderChilds.Add (T.gameObject);

		if (!AdviseText) 
		{
			AdviseText = transform.GetChild (2).GetComponent<Text> ();
		}

		ChildsActivity (false);
	}

	void RefreshCanvas()
	{

		gameObject.GetComponent<Canvas> ().enabled = false;
		gameObject.GetComponent<Canvas> ().enabled = true;


		AdviseText.text = Advises [Random.Range (0, Advises.Length)];


	}
}
