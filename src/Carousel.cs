/*
 * Drives a rotating UI carousel of animated items that the user drags around the z axis and that
 * snaps to fixed angles. Each Update marks as hovered, through the Animator bool "ishover", the
 * item nearest the point (0, screen height / 2, 0), unless an item is held. Pressed starts a drag
 * that DragCarousel follows while the mouse button is down. On release, Update turns the last
 * vertical pointer step into a target angle from torotationangle and eases toward it. A second
 * Pressed call counts as a click only if the carousel barely turned, and then opens play, car
 * choice or a menu.
 */
using UnityEngine;

public class Carousel: MonoBehaviour {

	public Animator[] States;
	/// <summary>
	/// One target z angle per state, each 72 degrees less than the last modulo 360, for five evenly
	/// spaced states.
	/// </summary>
	private float[] torotationangle={0,288,216,144,72};
	private Animator CurrentHoverState;
	public int CurrentStateId=0;
	float anglediff=0;
	float PivotDist=250f;
	bool isTouching=false;
	float hght;
	public Transform temptarget;
	float difference;
	bool caruselupdate = false;
	bool GetRelativeAngle=false;
	int PressedId=-1;

	[SerializeField] private ChooseCarPanel CarChoosePanel;

	private static Carousel instance=null;
	public static Carousel Instance{get {return instance;}}

	RectTransform thisRect;

	void Awake()
	{
		// A second instance removes only this component, not its GameObject, and never registers
		// itself.
		if(instance)
		{
			DestroyImmediate(this);
			return;
		}

		instance = this;
	}

	bool inited = false;

	void Init()
	{	inited = true;

		hght = Screen.height;
		ChangeState ();

		thisRect = gameObject.GetComponent<RectTransform> ();
		// Scale follows screen height, so a height of 1080 gives 3.6 in x and y.
		thisRect.localScale = new Vector3 (hght / 300, hght / 300, 1);
	}

	int lastStateId = 0;

	int stateChangeCount = 0;

	void Update()
	{	
		if (!inited) 
		{
			Init ();
		}



		if(lastStateId!=CurrentStateId)
		{
			stateChangeCount++;
			lastStateId = CurrentStateId;
		}

		// PivotDist is reset at index 0 each frame, and the >= test gives ties to the higher
		// index.
		for(int i=0;i<States.Length;i++)
		{
			
			float dist = Vector3.Distance(new Vector3(0,Screen.height/2,0),States[i].transform.position);


			if (i == 0) 
			{
				PivotDist = dist;
			}

			if (PivotDist >= dist) 
			{
				PivotDist = dist;
				CurrentStateId = i;
			}
		}

		// Hover flags stay as they are while an item is held.
		if (PressedId < 0)
		{
			ChangeState ();
		}
		if (isTouching) 
		{
			DragCarousel ();
		}
		if (GetRelativeAngle) 
		{
			int tempid = CurrentStateId;

			// yMovement is old minus new pointer y, so a positive value steps back one state, or
			// two past 50 pixels; from state 0 with yMovement 60, tempid is -2, wraps to 3, and
			// the target angle is 144.
			if(yMovement>0)
			{
				tempid--;
				if(yMovement>50)
				{
					tempid--;
				}
			}
			else  if(yMovement<0)
			{
				tempid++;
				if(yMovement<-50)
				{
					tempid++;
				}
			}

			// Wraps the id into the range of torotationangle, which holds one angle per state.
			if (tempid < 0) 
			{
				tempid=torotationangle.Length + tempid;
			}
			else if(tempid>torotationangle.Length - 1) 
			{
				tempid=-torotationangle.Length + tempid;
			}

			anglediff = torotationangle [tempid];


			GetRelativeAngle = false;
		}
		if (!GetRelativeAngle&&isvisiablemenu) 
		{
			// Each frame moves a Time.deltaTime * 2 share of the way to the target; a hidden menu
			// instead resets the rotation to zero at once.
			if (transform.rotation.eulerAngles.z != anglediff) 
			{
				transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler (0, 0, anglediff), Time.deltaTime*2f);
			}
		} else if(!isvisiablemenu) {
			transform.rotation = Quaternion.Euler (Vector3.zero);
			anglediff = 0;
		}
	}

	[SerializeField]
	bool isvisiablemenu =true;

	public bool IsMenuVisiable
	{get{ return isvisiablemenu;}}

	public Animator hidemenuanim;



	Vector2 oldMousePosition = Vector2.zero;
	float yMovement=0;
	float xMovement=0;

	float MovementDeltaTime=0;
	float deltaRotationCarousel = 0;

	public controlsize bgcontroller;
	public void hidemenu()
	{
		if (!hidemenuanim.GetBool ("dohide")) 
		{
			hidemenuanim.SetBool ("dohide", true);
			isvisiablemenu =false;
		} 
		else 
		{
			hidemenuanim.SetBool ("dohide", false);
			isvisiablemenu =true;
		}
	}

	public void JustShowHideCarousel(bool showCarousel)
	{
		if (showCarousel) 
		{
			if (hidemenuanim.GetBool ("dohide")) 
			{
				hidemenuanim.SetBool ("dohide", false);
				isvisiablemenu =true;
			}
		}
		else 
		{
			if (!hidemenuanim.GetBool ("dohide")) 
			{
				hidemenuanim.SetBool ("dohide", true);
				isvisiablemenu =false;
			}
		}
	}
	/// <summary>
	/// Runs from Update only while isTouching is set by Pressed.
	/// </summary>
	void DragCarousel()
	{

		temptarget.transform.LookAt (Input.mousePosition);


		if (Input.GetMouseButtonDown (0)) 
		{
			caruselupdate = true;
			// Keeps the offset between pointer angle and carousel angle at the press, so the
			// carousel does not jump on the first drag frame.
			difference = temptarget.transform.rotation.eulerAngles.x - gameObject.transform.rotation.eulerAngles.z;
			MovementDeltaTime = 0;
		}


		Vector2 mousePosition = Input.mousePosition;

		yMovement = oldMousePosition.y -mousePosition.y;
		xMovement = oldMousePosition.x - mousePosition.x;
		oldMousePosition = mousePosition;

		if (yMovement + xMovement != 0) 
		{
			MovementDeltaTime += Time.deltaTime;
		}
		// Release also sets GetRelativeAngle, which Update handles later in the same frame using
		// this frame's yMovement.
		if (Input.GetMouseButtonUp (0)) 
		{
			caruselupdate = false;
			isTouching = false;
			GetRelativeAngle = true;

		}
		if (caruselupdate) 
		{
			float zrot = temptarget.transform.rotation.eulerAngles.x - difference;
			gameObject.transform.rotation = Quaternion.Euler (0, 0, zrot);
		}
	}

	void ChangeState()
	{	
		// Only an id equal to States.Length is wrapped to 0.
		if (CurrentStateId == States.Length) 
		{
			CurrentStateId = 0;
		}

		for (int i = 0; i < States.Length; i++) 
		{
			States[i].SetBool ("ishover", false);
		}

		CurrentHoverState = States [CurrentStateId];

		CurrentHoverState.SetBool ("ishover", true);

	}
	/// <summary>
	/// Each item is pressed twice: the first call stores the carousel angle, and the second
	/// compares against it. Starting at 2 and ending at 359 gives 357, which is above 355 and
	/// counts as a click; starting at 10 and ending at 30 gives 20, which does not.
	/// </summary>
	public void Pressed(int id)
	{	
		if (!States [id].GetBool ("pressed")) 
		{
			States [id].SetBool ("pressed", true);
			PressedId = id;

			isTouching = true;
			deltaRotationCarousel = Mathf.Abs(thisRect.rotation.eulerAngles.z);
		} 
		else 
		{
			States [id].SetBool ("pressed", false);

			float turnedAngle = Mathf.Abs ( deltaRotationCarousel - Mathf.Abs ( thisRect.rotation.eulerAngles.z ) );

			if (turnedAngle < 5 || turnedAngle > 355) 
			{
				if (PressedId == 0) 
				{
					StartPlayClick ();                        
				} 
				else if (PressedId == 1) 
				{
					CarChoosePanel.Start_End_ChooseMode (true);
				} 
				else if (id > 1 && id <= 4) 
				{
					ClickOn (id);
				}
			}
			PressedId = -1;
		}
	}

	public void StartPlayClick()
	{bgcontroller.ShowMenu (4);
		JustShowHideCarousel (false);
		UserData.isPlayClicked = true;
		UserData.currMenuState = UserData.MenuState.ChoosingTrack;
	}

	public void ChooseTrack(int TrackId)
	{	UserData.ChoosedTrackID = TrackId+2;

		if(UserData.isPlayClicked)
		{	CarChoosePanel.Start_End_ChooseMode (true);
			UserData.currMenuState = UserData.MenuState.ChoosingCar;

			bgcontroller.Hide ();

			Instance.JustShowHideCarousel (false);
		}
	}

	public void StartCurrentTrack()
	{
		// Only ids from 1 to levelCount - 1 start a load.
		if (UserData.ChoosedTrackID > 0 && UserData.ChoosedTrackID < Application.levelCount) 
		{
			LoadManager.Instance.LoadLevel (UserData.ChoosedTrackID);
		}
	}

	public void ClickOn(int ClickID)
	{	bgcontroller.ShowMenu (ClickID);
		JustShowHideCarousel (false);
	}

	void OnDisable()
	{
		// Adds the time since the current scene loaded to the play total whenever this component
		// is disabled.
		UserData.SecondsPlayed += Time.timeSinceLevelLoad;
	}
}
