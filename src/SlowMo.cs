/*
 * Runs a slow-motion mode that SlowMoTion toggles on and off. While it is on, FillValue drains and
 * the fill image turns gray. Time.timeScale eases toward 0.5, Level's canPlaySound fades to 0, and
 * Source plays with its pitch climbing toward 2. While it is off, FillValue refills, timeScale
 * eases back to 1 and canPlaySound eases toward 1 or 0, depending on canPlaySoundbool. OnDisable
 * snaps these values back at once instead of easing them.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlowMo : MonoBehaviour {

	[SerializeField] private Image Fill;
	[SerializeField] [Range(0, 1)] private float FillValue;
	public bool inSlowMo;
	[SerializeField] private AudioSource Source;
	/// <summary>
	/// Set on the first slow-mo frame once the sound values are captured, and cleared when slow-mo
	/// ends so the next entry captures them again.
	/// </summary>
	private bool slowMoJustStarted;
	private float slowMoVolume = 0.5f;
	[SerializeField] private int howLongCollect = 15;
	[SerializeField] private int howLongExpend = 2;
	private float targetCanPlaySound = -1f;

	void Start() {
		if(Fill == null)Fill = gameObject.GetComponent<Image>();
		slowMoVolume = Level.SoundValue;
		targetCanPlaySound = Level.Instance.canPlaySound;
		Source.pitch = 0.9f;
	}

	void Update() {
		// The refill also runs during slow-mo, so with the defaults the net drain is 1/2 - 1/15 ≈
		// 0.43 per scaled second, and a full bar lasts about 2.3 s.
		if(FillValue < 1)FillValue += Time.deltaTime / howLongCollect;
		// Running out of fill is the only automatic exit from slow-mo.
		if(FillValue < 0)inSlowMo = false;
		
		if(inSlowMo) {
			if(!slowMoJustStarted) {
				slowMoJustStarted = true;
				slowMoVolume = Level.SoundValue;
				targetCanPlaySound = Level.Instance.canPlaySound;
			}
			
			//Sound
			if(Level.Instance.canPlaySound != 0)Level.Instance.canPlaySound = Mathf.Lerp(Level.Instance.canPlaySound,0,Time.deltaTime*5);

			Source.pitch = Mathf.Lerp(Source.pitch, 2, Time.deltaTime / 4);
			if(!Source.isPlaying) {
				Source.volume = slowMoVolume;
				Source.Play();
			}
			if(!Level.Instance.canPlaySoundbool && Source.isPlaying)Source.Pause();
			
			Fill.color = new Color (0.5F, 0.5F, 0.5F);
			FillValue -= Time.deltaTime / howLongExpend;
			if(Time.timeScale != 0.5F)Time.timeScale = Mathf.Lerp(Time.timeScale,0.5F,Time.deltaTime*5);
		}
		//Disable
		else {
			//Sound
			if(Level.Instance.canPlaySoundbool)targetCanPlaySound = 1;
			else targetCanPlaySound = 0;
			if(slowMoJustStarted) {
				slowMoJustStarted = false;
				Source.Pause();
				Source.pitch = Random.Range(0.8F,1.2F);
			}
			// Once Source has faded, its volume stays near zero until the next slow-mo start
			// resets it to slowMoVolume.
			if(Level.Instance.canPlaySound != targetCanPlaySound) {
				if(Level.Instance.canPlaySound != 0)Level.Instance.canPlaySound = Mathf.Lerp(Level.Instance.canPlaySound,targetCanPlaySound,Time.deltaTime/1.5F);
				Source.volume = Mathf.Lerp(Source.volume,0,Time.deltaTime);
			}
			
			Fill.color = Color.white;
			if(Time.timeScale != 1)Time.timeScale = Mathf.Lerp(Time.timeScale ,1,Time.deltaTime*5);
		}
		Fill.fillAmount = Mathf.Clamp01(FillValue);
	}

	void OnDisable() {
		if(Level.Instance.canPlaySoundbool)targetCanPlaySound = 1;
		else targetCanPlaySound = 0;
		if(slowMoJustStarted) {
			slowMoJustStarted = false;
			if(Source) {
				Source.Pause();
				Source.pitch = Random.Range(0.8F,1.2F);
			}
		}
		if(Level.Instance.canPlaySound != targetCanPlaySound) {
			if(Level.Instance.canPlaySound != 0)Level.Instance.canPlaySound = targetCanPlaySound;
			if(Source)Source.volume = 0;
		}
		
		Fill.color = Color.white;
		// The time scale is restored here only when the race status reads "ended".
		if(Time.timeScale != 1 && Level.Instance.RaceStatus == "ended")Time.timeScale = 1;
	}

	public void SlowMoTion() {
		inSlowMo = !inSlowMo;
	}
}
