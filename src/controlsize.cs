/*
 * Animates a menu background overlay. Four edge pieces (A1, A2, B1, B2) and three images slide and
 * fade in, along with one inner panel plus its back button and name label. Update runs Init once
 * to size everything from the screen, then eases toward the shown or hidden layout each frame
 * based on ShowBG. ShowMenu picks the panel and sets ShowBG, and Hide clears it and restores the
 * menu state.
 */
using UnityEngine;
using UnityEngine.UI;

public class controlsize : MonoBehaviour {
	public RectTransform A1,B1,B2,A2;
	private Vector2 A1Show,B1Show,B2Show,A2Show,GBanchored,NLanchored;
	public RectTransform GoBack, NameLabel;
	public RectTransform[] InnerPanel,Fields;
	public RectTransform hiderUp,hiderDown;
	float hght,wdth,hvw;
	Vector2 lscale;
	public RawImage[] image;
	Vector2 minusSCRwdth;
	bool inited = false;
	int BGid = 0;
	public bool ShowBG = false;
	float TDT3;
	/// <summary>
	/// Init turns every element on, scales and positions it, then turns it off so all start hidden.
	/// </summary>
	private void Init(){
		inited=true;
		// Parks the inner panel, back button and label 1.5 screen widths to the left, off screen.
		minusSCRwdth = new Vector2(-Screen.width*1.5f,0);
		UserData.currMenuState=UserData.MenuState.Main;
		UserData.isPlayClicked=false;
		for(int i = 0;i<InnerPanel.Length;i++){
			InnerPanel[i].gameObject.SetActive(true);
		}
		A1.gameObject.SetActive(true);
		A2.gameObject.SetActive(true);
		B1.gameObject.SetActive(true);
		B2.gameObject.SetActive(true);
		GoBack.gameObject.SetActive(true);
		NameLabel.gameObject.SetActive(true);
		wdth = Screen.width;
		hght = Screen.height;
		// At 1920x1080, hvw is about 1.185, and lscale is (1.6, 1.2) against a 1200x900 reference.
		hvw = wdth/hght/1.5f;
		lscale = new Vector2(wdth/1200,hght/900);
		A1Show = new Vector2(wdth/-2,hght/-7.5f);
		A2Show = new Vector2(wdth/2,hght/7.5f);
		B1Show = new Vector2(wdth/-8.3f,hght/-6f*hvw);
		B2Show = new Vector2(wdth/8.3f,hght/6f*hvw);
		// The A pieces start with x mirrored from their shown spot, and the B pieces with y
		// mirrored. BGLerp case 0 slides them back to these mirrored spots.
		A1.anchoredPosition = new Vector2(-wdth/-2,hght/-7.5f);
		A1.localScale = new Vector3(lscale.x,lscale.y,1);
		A2.anchoredPosition = new Vector2(-wdth/2,hght/7.5f);
		A2.localScale = new Vector3(lscale.x,lscale.y,1);
		B1.anchoredPosition = new Vector2(wdth/-8.3f,-hght/-6f*hvw);
		B1.localScale = new Vector3(lscale.y,lscale.x,1);
		B2.anchoredPosition = new Vector2(wdth/8.3f,-hght/6f*hvw);
		B2.localScale = new Vector3(lscale.y,lscale.x,1);
		GBanchored = new Vector2(wdth/19.2f,hght/-15);
		NLanchored = new Vector2(GBanchored.x+7*GoBack.localScale.x,hght/-15);
		GoBack.anchoredPosition = minusSCRwdth;
		GoBack.localScale = new Vector3(lscale.y*1.2f,lscale.y*1.2f,1);
		NameLabel.anchoredPosition = minusSCRwdth;
		NameLabel.localScale = new Vector3(lscale.y/1.666f,lscale.y/1.666f,1);
		hiderUp.localScale = new Vector3(1,lscale.y*3,1);
		hiderDown.localScale = new Vector3(1,lscale.y*3,1);
		for (int i = 0; i < Fields.Length; i++) {
			Fields[i].localScale = new Vector3(Fields[i].localScale.x,Fields[i].localScale.y*hvw,Fields[i].localScale.z);
		}
		Vector3 innerPanelScale = new Vector3(lscale.x*2.533f,lscale.y*3,1);

		for (int i = 0; i < InnerPanel.Length; i++) {
			InnerPanel[i].localScale = innerPanelScale;
			InnerPanel[i].anchoredPosition = minusSCRwdth;
			InnerPanel[i].gameObject.SetActive(false);
		}

		A1.gameObject.SetActive(false);
		A2.gameObject.SetActive(false);
		B1.gameObject.SetActive(false);
		B2.gameObject.SetActive(false);
		GoBack.gameObject.SetActive(false);
		NameLabel.gameObject.SetActive(false);

	}
	public void ShowHide(){
		if (ShowBG) {
			ShowBG = false;
		}
	}
	/// <summary>
	/// Panels 1 and 3 do not switch car choosing to track choosing. They show the carousel only in
	/// the main state outside choose mode.
	/// </summary>
	public void Hide(){
		ShowBG = false;

		if (UserData.currMenuState != UserData.MenuState.ChoosingCar) {
			UserData.isPlayClicked = false;
			UserData.currMenuState = UserData.MenuState.Main;
		} else  if (BGid!=1 && BGid!=3)
			UserData.currMenuState = UserData.MenuState.ChoosingTrack;
		if (BGid!=1 && BGid!=3) {
			if(!UserData.isPlayClicked || UserData.currMenuState == UserData.MenuState.Main)
				Carousel.Instance.JustShowHideCarousel(true);
		} else {
			if(UserData.currMenuState == UserData.MenuState.Main && !ChooseCarPanel.Instance.IsChooseMode)
				Carousel.Instance.JustShowHideCarousel(true);
		}
	}
	/// <summary>
	/// Button ids map to panels 2→0, 3→1, 4→2, 6→3, and any other id to 0, so InnerPanel needs at
	/// least four entries.
	/// </summary>
	public void ShowMenu (int id){
		if (!ShowBG) {
			ShowBG = true;
		}
		switch (id) {
		case 2: //GetShop
			BGid = 0;
			break;
		case 3: //GetTurb
			BGid = 1;
			break;
		case 4: //GetCars
			BGid = 2; 
			break;
		case 6: //GetGrfx
			BGid = 3;
			break;
		default: 
			BGid = 0;
			break;
		}
		InnerPanel[BGid].gameObject.SetActive(true);
		GoBack.gameObject.SetActive(true);
		NameLabel.gameObject.SetActive(true);
		NameLabel.gameObject.GetComponent<Text>().text = InnerPanel[BGid].name;
	}
	void Update(){
		if (!inited) {
			Init();
		}
		// The lerp factor covers about 5% of the remaining distance per frame at 60 fps, so
		// movement eases toward its target.
		TDT3 = Time.deltaTime*3;
		if (!ShowBG) {
			if (image[0].color.a > 0) {
				BGLerp (0);
			}
			// Images are disabled once almost transparent. The panel, button and label are
			// disabled within 10 units of their parked spot.
			if (image [0].color.a < 0.05f) {
				image [0].enabled = false;
				image [1].enabled = false;
				image [2].enabled = false;
			}
			InnerPanel[BGid].anchoredPosition = Vector2.Lerp(InnerPanel[BGid].anchoredPosition,minusSCRwdth,TDT3);
			GoBack.anchoredPosition = Vector2.Lerp(GoBack.anchoredPosition,minusSCRwdth,TDT3);
			NameLabel.anchoredPosition = Vector2.Lerp(NameLabel.anchoredPosition,minusSCRwdth,TDT3);
			if(Vector2.Distance(InnerPanel[BGid].anchoredPosition,minusSCRwdth)<10){
				InnerPanel[BGid].gameObject.SetActive(false);
				GoBack.gameObject.SetActive(false);
				NameLabel.gameObject.SetActive(false);
			}
		} else if (ShowBG) {
			if (image [0].color.a < 1) {
				BGLerp (1);
			}
			if (!image[0].enabled){
				image [0].enabled = true;
				image [1].enabled = true;
				image [2].enabled = true;
			}
			
			InnerPanel[BGid].anchoredPosition = Vector2.Lerp(InnerPanel[BGid].anchoredPosition,new Vector2(0,0),TDT3);
			GoBack.anchoredPosition = Vector2.Lerp(GoBack.anchoredPosition,GBanchored,TDT3);
			NameLabel.anchoredPosition = Vector2.Lerp(NameLabel.anchoredPosition,NLanchored,TDT3);
		}

	}
	/// <summary>
	/// Case 1 fades image 0 to full alpha and images 1 and 2 to 0.9, turning on the edge pieces if
	/// A1 is off. Case 0 fades all three out and disables the pieces within 5 units of hidden.
	/// </summary>
	void BGLerp(int theCase){
		switch (theCase) {
		case 1:
			image [0].color=Color.Lerp(image [0].color,new Color(image [0].color.r, image [0].color.g, image [0].color.b, 1),TDT3);
			image [1].color=Color.Lerp(image [1].color,new Color(image [1].color.r, image [1].color.g, image [1].color.b, 0.9f),TDT3);
			image [2].color=Color.Lerp(image [2].color,new Color(image [2].color.r, image [2].color.g, image [2].color.b, 0.9f),TDT3);
			if(!A1.gameObject.activeSelf){
				A1.gameObject.SetActive(true);
				A2.gameObject.SetActive(true);
				B1.gameObject.SetActive(true);
				B2.gameObject.SetActive(true);
			}
			A1.anchoredPosition = Vector2.Lerp(A1.anchoredPosition,A1Show,TDT3);
			A2.anchoredPosition = Vector2.Lerp(A2.anchoredPosition,A2Show,TDT3);
			B1.anchoredPosition = Vector2.Lerp(B1.anchoredPosition,B1Show,TDT3);
			B2.anchoredPosition = Vector2.Lerp(B2.anchoredPosition,B2Show,TDT3);
			break;
		case 0:
			image [0].color=Color.Lerp(image [0].color,new Color(image [0].color.r, image [0].color.g, image [0].color.b, 0),TDT3);
			image [1].color=Color.Lerp(image [1].color,new Color(image [1].color.r, image [1].color.g, image [1].color.b, 0),TDT3);
			image [2].color=Color.Lerp(image [2].color,new Color(image [2].color.r, image [2].color.g, image [2].color.b, 0),TDT3);
			A1.anchoredPosition = Vector2.Lerp(A1.anchoredPosition,new Vector2(-A1Show.x,A1Show.y),TDT3);
			A2.anchoredPosition = Vector2.Lerp(A2.anchoredPosition,new Vector2(-A2Show.x,A2Show.y),TDT3);
			B1.anchoredPosition = Vector2.Lerp(B1.anchoredPosition,new Vector2(B1Show.x,-B1Show.y),TDT3);
			B2.anchoredPosition = Vector2.Lerp(B2.anchoredPosition,new Vector2(B2Show.x,-B2Show.y),TDT3);
			if(Vector2.Distance(A1.anchoredPosition,new Vector2(-A1Show.x,A1Show.y))<5){
				A1.gameObject.SetActive(false);
				A2.gameObject.SetActive(false);
				B1.gameObject.SetActive(false);
				B2.gameObject.SetActive(false);
			}
			break;
		default:
			print ("Something Is wrong");
			break;
		}
	}
}
