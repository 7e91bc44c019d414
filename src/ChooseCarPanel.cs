/*
 * Drives the menu's car selection panel: it keeps one car of M_Cars active, lets the player cycle
 * cars, rims and decals, shows price, rating and stat sliders, and sends purchases through PopUp
 * confirmations into UserData. The mode is held in four flags (choose, tuning, rim, decal), and
 * the button handlers TyuningMode, DecalChooseMode and RimChooseMode switch one on and the others
 * off. Update reads those flags every frame to slide and resize leftContainer and to toggle the
 * tuning panel. Each visible change goes through EnableJustCurrentCar or RatingPriceRefresh, which
 * run the for-sale check for the current mode and then rewrite the labels and the
 * isEnoughCash/isEnoughRating flags that BuyCurrentItem later reads. The last owned car, rim and
 * decal IDs are kept so that leaving a mode can revert an unbought preview.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single instance exposed through Instance; a second copy removes itself in Awake, so the static
/// refers to whichever panel woke first.
/// </summary>
public class ChooseCarPanel : MonoBehaviour {
    #region OutVars

    [SerializeField]
    AutoCam CameraRig;
    [SerializeField]
    MenuCar[] M_Cars;

    [SerializeField]
    Carousel carusell;

    [SerializeField]
    RectTransform leftContainer;
    [SerializeField]
    GameObject NextObj;
    [SerializeField]
    GameObject PrewObj;
    [SerializeField]
    GameObject ReturnObj;
    #endregion

    private static ChooseCarPanel instance = null;
    public static ChooseCarPanel Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Index into M_Cars of the car on show; ChangeCar keeps it in range by wrapping at both ends.
    /// </summary>
    int currentcarID;
    /// <summary>
    /// Last index that IsCarForSale found owned or free; EnableChoosedCar falls back to it when
    /// choose mode ends on an unbought car.
    /// </summary>
    int lastAvialableCarID;
    bool m_IsChooseMode = false;
    /// <summary>
    /// Setting true also moves the menu camera to the car-choosing pivot; setting false leaves the
    /// camera to the caller, as GoBack does with DynamicChange.
    /// </summary>
    [HideInInspector]
    public bool IsChooseMode
    {
        get
        {
            return m_IsChooseMode;
        }
        set
        {
            m_IsChooseMode = value;
            if (value)
            {
                InteractiveMenuCamera.Instance.SetCurrentCameraState(InteractiveMenuCamera.CameraPivotState.ChoosingCar);
            }
        }
    }
     [SerializeField]
    bool IsTyuningMode = false;
    [SerializeField]
    GameObject TyuningPanel;
     /// <summary>
     /// Objects hidden while TyuningPanel is shown and shown again when it closes; Update flips
     /// both together only when the panel's state changes.
     /// </summary>
     [SerializeField]
    GameObject[] DissableOnTyuningMode;
     [SerializeField]
    GameObject customizingObj;

    [SerializeField]
    Text name_CarOnUI;
    [SerializeField]
    Slider Speed_CarOnUI;
    [SerializeField]
    Slider SpeedTuned_CarOnUI;
    [SerializeField]
    Text Current_SpeedT;
    [SerializeField]
    Slider Acceleration_CarOnUI;
    [SerializeField]
    Slider AccelerationTuned_CarOnUI;
    [SerializeField]
    Text Current_AccelerationT;
    [SerializeField]
    Slider Handling_CarOnUI;
    [SerializeField]
    Slider HandlingTuned_CarOnUI; 
    [SerializeField]
    Text Current_HandlingT;
    [SerializeField]
    Slider Breaking_CarOnUI;
    [SerializeField]
    Slider BreakingTuned_CarOnUI;
    [SerializeField]
    Text Current_BreakingT;

    [SerializeField]
    Text Rating_CarOnUI;
    [SerializeField]
    Text Price_CarOnUI;
    [SerializeField]
    GameObject RatingRequiredGO;
    [SerializeField]
    GameObject PriceGO;
    [SerializeField]
    GameObject buyGO;
    public UpBorderValues UPBorder;


    /// <summary>
    /// Position of the previously shown car, copied in ChangeCar; EnableJustCurrentCar treats
    /// Vector3.zero as nothing saved, so the car shown after Awake keeps its own placement.
    /// </summary>
    Vector3 TempCar_pos = Vector3.zero;
    [SerializeField]
    RectTransform Cars_Canvas;

    /// <summary>
    /// Stats of the current car after tuning, read from UserData in EnableJustCurrentCar; the main
    /// sliders ease toward these.
    /// </summary>
    CarParams C_carTunedParams;
    /// <summary>
    /// Tuned stats plus a previewed upgrade from AddTuningParams; set equal to C_carTunedParams on
    /// each car switch, so the tuned sliders then match the main ones.
    /// </summary>
    CarParams C_carAdditiveparams;

    #region ModesReady



    bool m_IsDecalMode = false;
    bool m_IsRimMode = false;

    #endregion
    [SerializeField]
    RawImage GoAhead;
    [SerializeField]
    Text GoAheadtext;

    Vector3 TempCar_veloc;
    Quaternion TempCar_rot;

    /// <summary>
    /// Affordability of the item on show, set by LeftContainerUITextToCurrent for the car, rim or
    /// decal depending on mode; BuyCurrentItem reads them without recomputing.
    /// </summary>
    bool isEnoughCash;
    bool isEnoughRating;


    [SerializeField]
    Text AdditiveSpeed;
    [SerializeField]
    Text AdditiveAcceleration;
    [SerializeField]
    Text AdditiveHandling;
    [SerializeField]
    Text AdditiveBraking;

    void Awake()
    {
        // DestroyImmediate(this) removes only this component, not its GameObject.
        if (instance != null)
        {
            DestroyImmediate(this);
            return;
        }


        instance = this;

        // Restores the saved car before the first OnEnable. EnableJustCurrentCar also runs
        // IsCarForSale, which sets lastAvialableCarID, so the Start_End_ChooseMode(false) call in
        // OnEnable keeps this car when it is owned and switches to lastAvialableCarID otherwise.
        currentcarID = UserData.CurentCarID();
        EnableJustCurrentCar();
    }

    /// <summary>
    /// Applies the saved rim and decal IDs to the current car's shader controller and mirrors them
    /// into currentRimID and currentDecalID, so the price formulas match what is shown.
    /// </summary>
    void RimAndDecalFromData()
    {
        currentRimID = UserData.GetCurrentRim();
        currentDecalID = UserData.GetCurrentDecal();
        current_ShaderController().wheellId = currentRimID;
        current_ShaderController().decalId = currentDecalID;
        current_ShaderController().SetDecal();
        current_ShaderController().SetWheels();
    }

    /// <summary>
    /// Goes back to the first car; TempCar_pos is not cleared here, so a saved placement can still
    /// be applied to it.
    /// </summary>
    public void Reset()
    {
        currentcarID = 0;
        lastAvialableCarID = 0;

        EnableJustCurrentCar();
    }

    /// <summary>
    /// Runs every frame to animate the sliders and the side panel from the mode flags; it changes
    /// no chosen item, and only clears IsTyuningMode when choose mode is off.
    /// </summary>
    void Update()
    {
        // Each slider moves by a fraction Time.deltaTime * 3 of its remaining gap per frame, which
        // is 5% at 60 fps; Lerp clamps that fraction to 1, so a bar never overshoots. The Tuned
        // sliders follow the preview values and the plain ones follow the tuned values, leaving
        // the gap between them visible as the upgrade.
        SpeedTuned_CarOnUI.value = Mathf.Lerp(SpeedTuned_CarOnUI.value, C_carAdditiveparams.Speed, Time.deltaTime * 3);
        AccelerationTuned_CarOnUI.value = Mathf.Lerp(AccelerationTuned_CarOnUI.value, C_carAdditiveparams.Acceleration, Time.deltaTime * 3);
        HandlingTuned_CarOnUI.value = Mathf.Lerp(HandlingTuned_CarOnUI.value, C_carAdditiveparams.Handling, Time.deltaTime * 3);
        BreakingTuned_CarOnUI.value = Mathf.Lerp(BreakingTuned_CarOnUI.value, C_carAdditiveparams.Breaking, Time.deltaTime * 3);
        

        Speed_CarOnUI.value = Mathf.Lerp(Speed_CarOnUI.value, C_carTunedParams.Speed, Time.deltaTime * 3);
        Acceleration_CarOnUI.value = Mathf.Lerp(Acceleration_CarOnUI.value, C_carTunedParams.Acceleration, Time.deltaTime * 3);
        Handling_CarOnUI.value = Mathf.Lerp(Handling_CarOnUI.value, C_carTunedParams.Handling, Time.deltaTime * 3);
        Breaking_CarOnUI.value = Mathf.Lerp(Breaking_CarOnUI.value, C_carTunedParams.Breaking, Time.deltaTime * 3);
       
        
       
          if (IsChooseMode)
        {
            if (!IsDecalMode && !IsRimMode)
            {
                // In plain choose mode the panel is reactivated first, then slid back toward x = 0
                // at rate Time.deltaTime * 2.
                if (!leftContainer.gameObject.activeSelf) leftContainer.gameObject.SetActive(true);
                leftContainer.anchoredPosition = Vector2.Lerp(leftContainer.anchoredPosition, new Vector2(0, leftContainer.anchoredPosition.y), Time.deltaTime * 2);
                if (!IsTyuningMode) InteractiveMenuCamera.Instance.SetCurrentCameraState(InteractiveMenuCamera.CameraPivotState.ChoosingCar);
            }
            else
            {

                // Lerp toward -200 only approaches it, so the panel is switched off once it passes
                // -199 instead of waiting for an exact -200.
                if (leftContainer.anchoredPosition.x < -199)
                {
                    leftContainer.gameObject.SetActive(false);
                }
                leftContainer.anchoredPosition = Vector2.Lerp(leftContainer.anchoredPosition, new Vector2(-200, leftContainer.anchoredPosition.y), Time.deltaTime * 2);
                leftContainer.sizeDelta = Vector2.Lerp(leftContainer.sizeDelta, new Vector2(200, leftContainer.sizeDelta.y), Time.deltaTime * 4);
            }
            if (IsTyuningMode)
            {

                // Dividing by the canvas scale turns screen pixels into canvas units, so the panel
                // widens to the full screen; a 1920-pixel screen with scale 1.5 gives a target
                // width of 1280.
                leftContainer.sizeDelta = Vector2.Lerp(leftContainer.sizeDelta,
                 new Vector2(Screen.width / Cars_Canvas.transform.localScale.x, leftContainer.sizeDelta.y), Time.deltaTime * 6);


                // The activeSelf check makes the swap happen once when tuning starts rather than
                // every frame.
                if (!TyuningPanel.activeSelf)
                {
                    TyuningPanel.SetActive(true);
                    for (int i = 0; i < DissableOnTyuningMode.Length; i++)
                    {
                        DissableOnTyuningMode[i].SetActive(false);
                    }
                }
            }
            else
            {
                // On leaving tuning the hidden objects return, and IsCarForSale sets the buy and
                // customizing objects for the current car again.
                if (TyuningPanel.activeSelf)
                {
                    TyuningPanel.SetActive(false);
                    for (int i = 0; i < DissableOnTyuningMode.Length; i++)
                    {
                        DissableOnTyuningMode[i].SetActive(true);
                        IsCarForSale();
                    }
                }
                leftContainer.sizeDelta = Vector2.Lerp(leftContainer.sizeDelta, new Vector2(200, leftContainer.sizeDelta.y), Time.deltaTime * 6);
            }
        }
        else
        {

            // Outside choose mode the panel slides off and narrows to 200, and tuning is cleared
            // here so it cannot stay on after choose mode ends.
            if (leftContainer.anchoredPosition.x < -199)
            {
                leftContainer.gameObject.SetActive(false);
            }
            leftContainer.anchoredPosition = Vector2.Lerp(leftContainer.anchoredPosition, new Vector2(-200, leftContainer.anchoredPosition.y), Time.deltaTime * 2);
            leftContainer.sizeDelta = Vector2.Lerp(leftContainer.sizeDelta, new Vector2(200, leftContainer.sizeDelta.y), Time.deltaTime * 4);
            if (IsTyuningMode)
            {
                IsTyuningMode = false;
                if (TyuningPanel.activeSelf)
                {
                    TyuningPanel.SetActive(false);
                    for (int i = 0; i < DissableOnTyuningMode.Length; i++)
                    {
                        DissableOnTyuningMode[i].SetActive(true);
                    }
                }
            }
        }



    }

    /// <summary>
    /// Every enable starts outside choose mode, which reverts to the last owned car and sets all
    /// cars driving again.
    /// </summary>
    void OnEnable()
    {
        Start_End_ChooseMode(false);
        GoAhead.enabled = false;
        GoAheadtext.enabled = false;
    }

    #region Mode byButton

    /// <summary>
    /// Turning tuning on switches rim and decal modes off. Those calls pass false, and the false
    /// path of each mode method calls no other mode method, so the calls stop after one level.
    /// </summary>
    public void TyuningMode(bool value)
    {

        IsTyuningMode = value;
        if (IsTyuningMode)
        {
            DecalChooseMode(false);
            RimChooseMode(false);
        }


        // GoAhead is hidden while a sub-mode is on; otherwise it shows in every menu state but
        // Main.
        GoAhead.enabled = value ? false : UserData.currMenuState != UserData.MenuState.Main;
        GoAheadtext.enabled = GoAhead.enabled;
    }

    bool IsDecalMode
    {
        get
        {
            return m_IsDecalMode;
        }
        set
        {
            m_IsDecalMode = value;
            if (value)
            {
                InteractiveMenuCamera.Instance.SetCurrentCameraState(InteractiveMenuCamera.CameraPivotState.ChoosingDecal);
            }
        }
    }
    /// <summary>
    /// The flag is set before RatingPriceRefresh so that the refresh takes the decal branch; tuning
    /// and rim modes are switched off first.
    /// </summary>
    public void DecalChooseMode(bool value)
    {

        IsDecalMode = value;
        if (IsDecalMode)
        {
            TyuningMode(false);
            RimChooseMode(false);
            RatingPriceRefresh();
        }


        GoAhead.enabled = value ? false : UserData.currMenuState != UserData.MenuState.Main;
        GoAheadtext.enabled = GoAhead.enabled;
    }

    bool IsRimMode
    {
        get
        {
            return m_IsRimMode;
        }
        set
        {
            m_IsRimMode = value;
            if (value)
            {
                InteractiveMenuCamera.Instance.SetCurrentCameraState(InteractiveMenuCamera.CameraPivotState.ChoosingRim);
            }
        }
    }
    public void RimChooseMode(bool value)
    {

        // Same order as DecalChooseMode: the flag comes first so the refresh takes the rim branch.
        IsRimMode = value;
        if (IsRimMode)
        {
            DecalChooseMode(false);
            TyuningMode(false);
            RatingPriceRefresh();
        }


        GoAhead.enabled = value ? false : UserData.currMenuState != UserData.MenuState.Main;
        GoAheadtext.enabled = GoAhead.enabled;
    }

    /// <summary>
    /// Backs out one level. Open sub-modes are checked in the order tuning, rim, decal, and choose
    /// mode is left only when none of them is open.
    /// </summary>
    public void GoBack()
    {
        if (!IsTyuningMode && !IsRimMode && !IsDecalMode)
        {
            InteractiveMenuCamera.Instance.SetCurrentCameraState(InteractiveMenuCamera.CameraPivotState.DynamicChange);

            Start_End_ChooseMode(false);


            // When the menu was on the car step, backing out returns the menu state to track
            // choosing and calls Carousel.Instance.StartPlayClick.
            if (UserData.currMenuState == UserData.MenuState.ChoosingCar)
            {
                UserData.currMenuState = UserData.MenuState.ChoosingTrack;
                Carousel.Instance.StartPlayClick();
            }


            GoAhead.enabled = false;
            GoAheadtext.enabled = GoAhead.enabled;
        }
        else if (IsTyuningMode)
        {
            // Tuning is cleared directly, and EnableJustCurrentCar reloads the tuned stats, which
            // drops any upgrade previewed through AddTuningParams.
            IsTyuningMode = false;
            EnableJustCurrentCar();
        }
        else if (IsRimMode)
        {
            // The rim flag is cleared before the refresh so RatingPriceRefresh takes the car
            // branch; EnableChoosedRim then swaps an unbought previewed rim back to the last owned
            // one.
            IsRimMode = false;
            RatingPriceRefresh();
            EnableChoosedRim();
        }
        else if (IsDecalMode)
        {
            // Same order as the rim case, applied to decals.
            IsDecalMode = false;
            RatingPriceRefresh();
            EnableChoosedDecal();
        }

    }
    #endregion


    /// <summary>
    /// Shows or hides the next, previous and return buttons together.
    /// </summary>
    void turnChoosingbuttons(bool value)
    {
        NextObj.SetActive(value);
        PrewObj.SetActive(value);
        ReturnObj.SetActive(value);
    }

    /// <summary>
    /// Enters or leaves choose mode. The carousel is shown or hidden only while play has not been
    /// clicked, and each car's AI driving is set to the inverse of chooseMode, so cars stand still
    /// while being chosen. Leaving reverts to the last owned car; entering refreshes the buy state
    /// and GoAhead.
    /// </summary>
    public void Start_End_ChooseMode(bool chooseMode)
    {
        IsChooseMode = chooseMode;
        if (!UserData.isPlayClicked)
        {
           carusell.JustShowHideCarousel(!chooseMode);
        }
        
        turnChoosingbuttons(chooseMode);
       
        #region Carsturn
        for (int i = 0; i < M_Cars.Length; i++)
        {
            M_Cars[i].GO.GetComponent<CarAIControl>().driving = !chooseMode;
        }

        if (!chooseMode)
        {
            EnableChoosedCar();


        }
        else
        {
            

            IsCarForSale();
            GoAhead.enabled = UserData.currMenuState != UserData.MenuState.Main;
            GoAheadtext.enabled = GoAhead.enabled;
        }

        #endregion
    }

    /// <summary>
    /// Routes the next and previous buttons: cars cycle only in plain choose mode, decals and rims
    /// cycle in their own modes, and nothing happens in tuning mode or when no mode is on.
    /// </summary>
    public void ChangeItem(int toChange)
    {
        if (IsChooseMode && !IsTyuningMode && !IsDecalMode && !IsRimMode)
        {
            ChangeCar(toChange);
        }
        else if (IsDecalMode)
        {
            ChangeDecal(toChange);


        }
        else if (IsRimMode)
        {
            ChangeRim(toChange);
        }
    }



    #region Colie/Rims

    void ChangeDecal(int toChange)
    {

        // The decal ID is read back from the controller after the step, so currentDecalID matches
        // what the controller shows.
        current_ShaderController().ChangeDecal(toChange);
        currentDecalID = current_ShaderController().decalId;
        RatingPriceRefresh();
    }

    void ChangeRim(int toChange)
    {

        current_ShaderController().ChangeWheel(toChange);
        currentRimID = current_ShaderController().wheellId;
        RatingPriceRefresh();
    }

    /// <summary>
    /// Picks the for-sale check for the current mode, which toggles the price, rating and buy
    /// objects, then rewrites the labels and the affordability flags.
    /// </summary>
    void RatingPriceRefresh()
    {
        if (IsDecalMode)
        {
            IsDecalForSale();


        }
        else if (IsRimMode)
        {
            IsRimForSale();
        }
        else if (!IsDecalMode && !IsRimMode)
        {
            IsCarForSale();
        }

        LeftContainerUITextToCurrent();
    }

    /// <summary>
    /// Searches the scene for the path of the car's name plus /body on every call; GameObject.Find
    /// returns only active objects, which works here because EnableJustCurrentCar activates the
    /// current car before any of these calls.
    /// </summary>
    CarShaderController current_ShaderController()
    {
        return GameObject.Find(M_Cars[currentcarID].GO.name + "/body").GetComponent<CarShaderController>();
    }
    public void ChangeColor()
    {

        current_ShaderController().ChangeColor();
    }

    #endregion


    void ChangeCar(int toChange)
    {
        // The outgoing car's position, velocity and rotation are saved before the ID changes, so
        // the next car takes over its place and motion.
        TempCar_pos = M_Cars[currentcarID].GO.transform.position;
        TempCar_veloc = M_Cars[currentcarID].GO.transform.rigidbody.velocity;
        TempCar_rot = M_Cars[currentcarID].GO.transform.rotation;

        if (toChange > 0)
        {
            currentcarID++;
        }
        else if (toChange < 0)
        {
            currentcarID--;
        }

        // Wraps at both ends. With five cars, ID 4 and toChange 1 give 5, which becomes 0; ID 0
        // and toChange -1 give -1, which becomes 4. A toChange of 0 keeps the ID but still
        // re-enables the car.
        currentcarID = (currentcarID >= M_Cars.Length) ? 0 : (currentcarID < 0) ? M_Cars.Length - 1 : currentcarID;

        UserData.SetCurrentCarID(currentcarID);
        EnableJustCurrentCar();
    }

    #region Buy Decal/Rim/Car
    /// <summary>
    /// A purchase prompt appears only when both isEnoughCash and isEnoughRating hold; otherwise a
    /// message names what is short. The flags come from the last LeftContainerUITextToCurrent call,
    /// so they describe the item on show.
    /// </summary>
    public void BuyCurrentItem()
    {
        if (!IsDecalMode && !IsRimMode)
        {
            if (isEnoughCash && isEnoughRating)
            {
                // The second argument matches the name of JustBuyCurrentCar below, which takes the
                // bool answer; rename both together.
                PopUp.Instance.NewBoolConfirm(gameObject, "JustBuyCurrentCar", "Do you want to purchase this vehicle? \n \n Cost $" + M_Cars[currentcarID].Price);
            }
            else if (!isEnoughCash && !isEnoughRating)
            {
                PopUp.Instance.NewOkConfirm(gameObject, string.Empty, string.Empty, "You do not have enough money and rating");
            }
            else if (!isEnoughCash && isEnoughRating)
            {
                PopUp.Instance.NewOkConfirm(gameObject, string.Empty, string.Empty, "You do not have enough money");
            }
            else if (isEnoughCash && !isEnoughRating)
            {
                PopUp.Instance.NewOkConfirm(gameObject, string.Empty, string.Empty, "You do not have enough rating");
            }
        }
        else if (IsRimMode)
        {
            if (isEnoughCash && isEnoughRating)
            {
                // The price shown here and the price charged in JustBuyCurrentRim both come from
                // Current_RimPriceOfCar.
                PopUp.Instance.NewBoolConfirm(gameObject, "JustBuyCurrentRim", "Do you want to purchase this Rim? \n \n Cost $" + Current_RimPriceOfCar());
            }
            else if (!isEnoughCash && !isEnoughRating)
            {
                PopUp.Instance.NewOkConfirm(gameObject, string.Empty, string.Empty, "You do not have enough money and rating");
            }
            else if (!isEnoughCash && isEnoughRating)
            {
                PopUp.Instance.NewOkConfirm(gameObject, string.Empty, string.Empty, "You do not have enough money");
            }
            else if (isEnoughCash && !isEnoughRating)
            {
                PopUp.Instance.NewOkConfirm(gameObject, string.Empty, string.Empty, "You do not have enough rating");
            }
        }
        else if (IsDecalMode)
        {
            if (isEnoughCash && isEnoughRating)
            {
                PopUp.Instance.NewBoolConfirm(gameObject, "JustBuyCurrentDecal", "Do you want to purchase this Decal? \n \n Cost $" + Current_DecalPriceOfCar());
            }
            else if (!isEnoughCash && !isEnoughRating)
            {
                PopUp.Instance.NewOkConfirm(gameObject, string.Empty, string.Empty, "You do not have enough money and rating");
            }
            else if (!isEnoughCash && isEnoughRating)
            {
                PopUp.Instance.NewOkConfirm(gameObject, string.Empty, string.Empty, "You do not have enough money");
            }
            else if (isEnoughCash && !isEnoughRating)
            {
                PopUp.Instance.NewOkConfirm(gameObject, string.Empty, string.Empty, "You do not have enough rating");
            }
        }
    }
    /// <summary>
    /// Acts only on a yes answer. It records the car in UserData by object name and price, then
    /// EnableJustCurrentCar reruns IsCarForSale, which hides the buy objects and makes this car the
    /// fallback.
    /// </summary>
    public void JustBuyCurrentCar(bool value)
    {
        if (value)
        {
            UserData.buyCar(M_Cars[currentcarID].GO.name, M_Cars[currentcarID].Price);
            EnableJustCurrentCar();
            UPBorder.RefreshValues();

            GoAhead.enabled = UserData.currMenuState != UserData.MenuState.Main;
            GoAheadtext.enabled = GoAhead.enabled;
        }
    }

    public void JustBuyCurrentRim(bool value)
    {
        if (value)
        {
            // Purchases are keyed by car name, then R for rims or D for decals, then the ID, so a
            // rim bought for one car is not owned on another; RatingPriceRefresh then stores the
            // now owned rim as current.
            UserData.RimOrDecalbuy(M_Cars[currentcarID].GO.name + "R" + currentRimID, Current_RimPriceOfCar());
            UPBorder.RefreshValues();
            RatingPriceRefresh();
        }
    }

    public void JustBuyCurrentDecal(bool value)
    {
        if (value)
        {
            UserData.RimOrDecalbuy(M_Cars[currentcarID].GO.name + "D" + currentDecalID, Current_DecalPriceOfCar());
            UPBorder.RefreshValues();
            RatingPriceRefresh();
        }
    }
    #endregion

    /// <summary>
    /// Fills the rating, price and stat labels for the item on show and paints a shortfall red. The
    /// checks use strict greater-than, so a price of 5000 against 5000 cash counts as enough.
    /// </summary>
    public void LeftContainerUITextToCurrent()
    {
        if (!IsRimMode && !IsDecalMode)
        {
            // Only car mode writes the name and stats; rim and decal modes replace just the rating
            // and price, leaving the car's name and stats as they were.
            name_CarOnUI.text = M_Cars[currentcarID].GO.name;

            Rating_CarOnUI.text = IntString.Int2StringSorted(M_Cars[currentcarID].RatingRequried);
            Price_CarOnUI.text = IntString.Int2StringSorted(M_Cars[currentcarID].Price);


            Current_SpeedT.text = IntString.Int2FloatTypeStr(C_carTunedParams.Speed);
            Current_AccelerationT.text = IntString.Int2FloatTypeStr(C_carTunedParams.Acceleration);
            Current_HandlingT.text = IntString.Int2FloatTypeStr(C_carTunedParams.Handling);
            Current_BreakingT.text = IntString.Int2FloatTypeStr(C_carTunedParams.Breaking);
            

            if (M_Cars[currentcarID].RatingRequried > UserData.currentRating())
            {
                isEnoughRating = false;
                Rating_CarOnUI.color = Color.red;
            }
            else
            {
                isEnoughRating = true;
                Rating_CarOnUI.color = Color.black;
            }


            if (M_Cars[currentcarID].Price > UserData.currentCash())
            {
                isEnoughCash = false;
                Price_CarOnUI.color = Color.red;
            }
            else
            {
                isEnoughCash = true;
                Price_CarOnUI.color = Color.black;
            }
        }
        else if (IsRimMode)
        {
            Rating_CarOnUI.text = IntString.Int2StringSorted(Current_RimRatingOfCar());
            Price_CarOnUI.text = IntString.Int2StringSorted(Current_RimPriceOfCar());

            if (Current_RimRatingOfCar() > UserData.currentRating())
            {
                isEnoughRating = false;
                Rating_CarOnUI.color = Color.red;
            }
            else
            {
                isEnoughRating = true;
                Rating_CarOnUI.color = Color.black;
            }


            if (Current_RimPriceOfCar() > UserData.currentCash())
            {
                isEnoughCash = false;
                Price_CarOnUI.color = Color.red;
            }
            else
            {
                isEnoughCash = true;
                Price_CarOnUI.color = Color.black;
            }

        }
        else if (IsDecalMode)
        {
            Rating_CarOnUI.text = IntString.Int2StringSorted(Current_DecalRatingOfCar());
            Price_CarOnUI.text = IntString.Int2StringSorted(Current_DecalPriceOfCar());

            if (Current_DecalRatingOfCar() > UserData.currentRating())
            {
                isEnoughRating = false;
                Rating_CarOnUI.color = Color.red;
            }
            else
            {
                isEnoughRating = true;
                Rating_CarOnUI.color = Color.black;
            }


            if (Current_DecalPriceOfCar() > UserData.currentCash())
            {
                isEnoughCash = false;
                Price_CarOnUI.color = Color.red;
            }
            else
            {
                isEnoughCash = true;
                Price_CarOnUI.color = Color.black;
            }

        }
    }


    /// <summary>
    /// Rim rating is a thirtieth of the car's required rating plus 100 per rim ID, rounded down to
    /// a multiple of 10. Rating 1000 with rim 2 gives 33 + 200 = 233, which is shown as 230.
    /// </summary>
    int Current_RimRatingOfCar()
    {
        return ((M_Cars[currentcarID].RatingRequried / 30 + currentRimID * 100) / 10 * 10);
    }
    /// <summary>
    /// Rim price grows with the square of the ID: a hundredth of the car's price plus 50 times ID
    /// squared, rounded down to a multiple of 100. Price 31000 with rim 2 gives 310 + 200 = 510,
    /// charged as 500.
    /// </summary>
    int Current_RimPriceOfCar()
    {
        return ((M_Cars[currentcarID].Price / 100 + currentRimID * currentRimID * 50) / 100 * 100);
    }
    /// <summary>
    /// Rating 1000 with decal 3 gives 33 + 150 = 183, shown as 180.
    /// </summary>
    int Current_DecalRatingOfCar()
    {
        return ((CurrRatingAdder() + currentDecalID * 50) / 10 * 10);
    }
    /// <summary>
    /// Price 31000 with decal 2 gives 310 + 4 * 30 = 430, charged as 400.
    /// </summary>
    int Current_DecalPriceOfCar()
    {
        return ((CurrPriceAdder()  + currentDecalID * currentDecalID * 30) / 100 * 100);
    }

    /// <summary>
    /// Base parts of the decal formulas; integer division drops the remainder, so a car price under
    /// 100 adds 0.
    /// </summary>
    public int CurrPriceAdder()
    {
        return M_Cars[currentcarID].Price / 100;
    }
    public int CurrRatingAdder()
    {
        return M_Cars[currentcarID].RatingRequried / 30;
    }
    /// <summary>
    /// Makes the current car the only active one, aims the camera at it, carries over the previous
    /// car's motion, stores the choice in UserData, reloads stats and applies the saved rim and
    /// decal. Callers set currentcarID before calling.
    /// </summary>
    public void EnableJustCurrentCar()
    {
        for (int i = 0; i < M_Cars.Length; i++)
        {
            M_Cars[i].GO.SetActive(false);
        }
        M_Cars[currentcarID].GO.SetActive(true);
        CameraRig.SetTarget(M_Cars[currentcarID].GO.transform);
        if (TempCar_pos != Vector3.zero)
        {
            M_Cars[currentcarID].GO.transform.position = TempCar_pos;
            M_Cars[currentcarID].GO.rigidbody.velocity = TempCar_veloc;
            M_Cars[currentcarID].GO.transform.rotation = TempCar_rot;
        }
        UserData.SetCurrentCar(M_Cars[currentcarID].GO.name);
        UserData.SetCurrentCarID(currentcarID);

        // Base stats are pushed to UserData before the tuned set is read back, so the tuned values
        // belong to this car; the preview then starts equal to them and the plus labels are
        // cleared.
        UserData.Set_CurrentCarParams(M_Cars[currentcarID].Speed, M_Cars[currentcarID].Acceleration, M_Cars[currentcarID].Handling, M_Cars[currentcarID].Breaking);
        C_carTunedParams = UserData.Get_CurrentCarparams_Tuned();
        C_carAdditiveparams = C_carTunedParams;
        AdditiveTextIsOnCurrent(false);

        RatingPriceRefresh();
        RimAndDecalFromData();
    }
    /// <summary>
    /// The preview is rebuilt from the tuned stats on each call, so later calls replace an earlier
    /// upgrade rather than add to it; Update then eases the tuned sliders toward the sum.
    /// </summary>
    public void AddTuningParams(CarParams additiveParams)
    {
        C_carAdditiveparams = C_carTunedParams;

        C_carAdditiveparams.Speed += additiveParams.Speed;
        C_carAdditiveparams.Acceleration += additiveParams.Acceleration;
        C_carAdditiveparams.Handling += additiveParams.Handling;
        C_carAdditiveparams.Breaking += additiveParams.Breaking;

        AdditiveTextIsOnCurrent(true , additiveParams);
    }


    /// <summary>
    /// Shows a plus label for each nonzero part of the upgrade and leaves zero parts blank.
    /// </summary>
    void AdditiveTextIsOnCurrent(bool isOn, CarParams carParams)
    {
        if (isOn)
        {
            AdditiveSpeed.enabled = isOn;
            AdditiveAcceleration.enabled = isOn;
            AdditiveHandling.enabled = isOn;
            AdditiveBraking.enabled = isOn;

            AdditiveSpeed.text = carParams.Speed != 0 ? "+ " + IntString.Int2FloatTypeStr(carParams.Speed) : string.Empty;
            AdditiveAcceleration.text = carParams.Acceleration != 0 ? "+ " + IntString.Int2FloatTypeStr(carParams.Acceleration) : string.Empty;
            AdditiveHandling.text = carParams.Handling != 0 ? "+ " + IntString.Int2FloatTypeStr(carParams.Handling) : string.Empty;
            AdditiveBraking.text = carParams.Breaking != 0 ? "+ " + IntString.Int2FloatTypeStr(carParams.Breaking) : string.Empty;
        }
        else
        {
            AdditiveSpeed.text = string.Empty;
            AdditiveAcceleration.text = string.Empty;
            AdditiveHandling.text = string.Empty;
            AdditiveBraking.text = string.Empty;

            AdditiveSpeed.enabled = isOn;
            AdditiveAcceleration.enabled = isOn;
            AdditiveHandling.enabled = isOn;
            AdditiveBraking.enabled = isOn;
        }
    }

    /// <summary>
    /// Both branches blank the labels; isOn only decides whether they stay enabled.
    /// </summary>
    void AdditiveTextIsOnCurrent(bool isOn)
    {
        if (isOn)
        {
            AdditiveSpeed.enabled = isOn;
            AdditiveAcceleration.enabled = isOn;
            AdditiveHandling.enabled = isOn;
            AdditiveBraking.enabled = isOn;

            AdditiveSpeed.text = string.Empty;
            AdditiveAcceleration.text = string.Empty;
            AdditiveHandling.text = string.Empty;
            AdditiveBraking.text = string.Empty;
        }
        else
        {
            AdditiveSpeed.text = string.Empty;
            AdditiveAcceleration.text = string.Empty;
            AdditiveHandling.text = string.Empty;
            AdditiveBraking.text = string.Empty;

            AdditiveSpeed.enabled = isOn;
            AdditiveAcceleration.enabled = isOn;
            AdditiveHandling.enabled = isOn;
            AdditiveBraking.enabled = isOn;
        }
    }


    /// <summary>
    /// Car 0 and any car with zero price and zero rating count as owned without a UserData record.
    /// An owned car becomes lastAvialableCarID, hides price, rating and buy, shows customizing
    /// outside tuning and lets GoAhead show outside Main; an unowned car shows buy and hides
    /// customizing and GoAhead.
    /// </summary>
    void IsCarForSale()
    {
        if (currentcarID == 0 || ((M_Cars[currentcarID].Price == 0 && M_Cars[currentcarID].RatingRequried == 0) || UserData.isCarAvialable(M_Cars[currentcarID].GO.name)))
        {
            lastAvialableCarID = currentcarID;

            PriceGO.SetActive(false);
            RatingRequiredGO.SetActive(false);

            buyGO.SetActive(false);

            if (!IsTyuningMode)
            {
                customizingObj.SetActive(true);
            }

            GoAhead.enabled = UserData.currMenuState != UserData.MenuState.Main;
            GoAheadtext.enabled = GoAhead.enabled;
        }
        else
        {
            PriceGO.SetActive(true);
            RatingRequiredGO.SetActive(true);

            buyGO.SetActive(true);

            customizingObj.SetActive(false);

            GoAhead.enabled = false;
            GoAheadtext.enabled = GoAhead.enabled;
        }
    }

    /// <summary>
    /// Called when choose mode ends so the player leaves on an owned car; when the shown car
    /// already is that car, nothing is reloaded.
    /// </summary>
    void EnableChoosedCar()
    {
        if (lastAvialableCarID != currentcarID)
        {
            currentcarID = lastAvialableCarID;
            EnableJustCurrentCar();
        }
    }

    #region Decals/Rims Choosing.Enabling,Buying
    void IsRimForSale()
    {
        bool isRimBuyed = UserData.RimOrDecalIsBuyed(M_Cars[currentcarID].GO.name + "R" + currentRimID);

        // Only rim 0 or a bought rim is stored as the current rim and becomes the fallback for
        // EnableChoosedRim. An unbought rim is shown but never saved.
        if (currentRimID == 0 || isRimBuyed)
        {
            lastAvialableRimID = currentRimID;
            UserData.SetCurrentRim(currentRimID);

            PriceGO.SetActive(false);
            RatingRequiredGO.SetActive(false);

            buyGO.SetActive(false);
        }
        // This condition is the exact opposite of the one above, so each call runs one of the two
        // blocks.
        if (!isRimBuyed && currentRimID != 0)
        {
            PriceGO.SetActive(true);
            RatingRequiredGO.SetActive(true);

            buyGO.SetActive(true);
        }
    }

    /// <summary>
    /// When leaving rim mode, puts the last owned rim back on the car through the shader controller
    /// only; IsRimForSale had already stored that rim in UserData.
    /// </summary>
    void EnableChoosedRim()
    {
        if (lastAvialableRimID != currentRimID)
        {
            currentRimID = lastAvialableRimID;
            current_ShaderController().wheellId = currentRimID;
            current_ShaderController().SetWheels();
        }
    }

    void IsDecalForSale()
    {
        bool isDecalBuyed = UserData.RimOrDecalIsBuyed(M_Cars[currentcarID].GO.name + "D" + currentDecalID);
        // Only decal 0 or a bought decal is stored as current and becomes the fallback for
        // EnableChoosedDecal.
        if (currentDecalID == 0 || isDecalBuyed)
        {
            lastAvialableDecalID = currentDecalID;

          
            UserData.SetCurrentDecal(currentDecalID);
            PriceGO.SetActive(false);
            RatingRequiredGO.SetActive(false);

            buyGO.SetActive(false);
        }
        // The opposite of the condition above, as in IsRimForSale.
        if (!isDecalBuyed && currentDecalID != 0)
        {
            PriceGO.SetActive(true);
            RatingRequiredGO.SetActive(true);

            buyGO.SetActive(true);
        }
    }

    /// <summary>
    /// Decal counterpart of EnableChoosedRim, used when leaving decal mode.
    /// </summary>
    void EnableChoosedDecal()
    {
        if (lastAvialableDecalID != currentDecalID)
        {
            currentDecalID = lastAvialableDecalID;
            current_ShaderController().decalId = currentDecalID;
            current_ShaderController().SetDecal();
        }
    }
    /// <summary>
    /// Shown rim ID and the last rim that was 0 or bought; the decal pair below works the same way,
    /// and RimAndDecalFromData reloads the shown IDs after each car switch.
    /// </summary>
    int currentRimID;
    int lastAvialableRimID;

    int currentDecalID;
    int lastAvialableDecalID;
    #endregion
    /// <summary>
    /// Asks UserData to save each time the panel is disabled, covering car, rim and decal choices
    /// made while it was enabled.
    /// </summary>
    void OnDisable()
    {
        UserData.Save();
    }
}
