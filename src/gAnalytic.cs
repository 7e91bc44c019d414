/*
 * Keeps one analytics object across scenes. It starts a session with a launch event, logs each
 * loaded scene's name as a screen, and stops the session on quit.
 */
using UnityEngine;

public class gAnalytic : MonoBehaviour {
	
	private static gAnalytic instance;
	public static gAnalytic Instance {
		get { return instance; }	
	}
	
	public GoogleAnalyticsV4 analytic;
	
	void Awake(){
		if(!instance){
			instance = this;
			DontDestroyOnLoad(this.gameObject);	
		}	
		else
		{
			// Only this component is removed from the duplicate, not its GameObject.
			DestroyImmediate(this);	
		}
	}
	
	void Start(){
		analytic.sendLaunchEvent = true;
		analytic.StartSession();
		analytic.LogScreen(Application.loadedLevelName);
	}
	
	void OnApplicationQuit(){
		analytic.StopSession();
	}
	
	void OnLevelWasLoaded(int level){
		analytic.LogScreen(Application.loadedLevelName);
		
	}
	
}
