/*
 * Drives a settings screen of five option groups, each shown as a row of Text toggles where the
 * chosen one is white and the rest gray. Awake reads every saved value from UserData and applies
 * it through the same change methods the buttons use, so the rows match the stored settings; each
 * change writes back through UserData, and OnDisable calls UserData.Save. A negative argument
 * steps to the next option, any other argument selects that index, and GetSortedToggle wraps the
 * result into range.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    [SerializeField]
    private Text[] GraphicsToggles;
    [SerializeField]
    private Text[] CameraToggles;

    [SerializeField]
    private Text[] SoundToggles;
    [SerializeField]
    private Slider SoundSlider;
    [SerializeField]
    private Text[] ControlsToggles;
    private int CurrControls;

    [SerializeField]
    private Text[] SpeedToggles;
    private int CurrSpeed;

    private int CurrGraphics = 1;
    private int CurrCamera = 1;
    private int CurrSound = 1;
    private float SoundCurrVolume = 0.5f;

    void Awake()
    {
        CurrGraphics = UserData.GraphicsQuality();
        GraphicsQualityChange(CurrGraphics);

        CurrControls = UserData.ContolTypeID();
        ConrolsChange(CurrControls);

        CurrSound = (int)UserData.CanPlaySound();
        SoundCurrVolume = UserData.Volume();
        // The saved volume goes onto the slider first; SoundChange then locks the slider when
        // sound is off.
        SoundSlider.value = SoundCurrVolume;
        SoundChange(CurrSound);

        CurrCamera = UserData.CurrentCamera();
        CameraViewChange(CurrCamera);

        // The saved multiplier is reduced to a toggle index, 1 when above 1 and 0 otherwise, and
        // SetSpeedMultiplier later receives that index.
        CurrSpeed = UserData.SpeedMultiplier() > 1 ? 1 : 0;
        SpeedChange(CurrSpeed);
    }


    #region settings
    public void GraphicsQualityChange(int toChange)
    {
        if (toChange < 0)
        {
            CurrGraphics++;
        }
        else
        {
            CurrGraphics = toChange;
        }
        for (int i = 0; i < GraphicsToggles.Length; i++)
        {
            GraphicsToggles[i].color = Color.gray;
        }

        // Example with three toggles: from index 2 a call with -1 gives 3, which wraps to 0; a
        // direct index of 5 also becomes 0.
        CurrGraphics = GetSortedToggle(CurrGraphics, GraphicsToggles);
        GraphicsToggles[CurrGraphics].color = Color.white;

        UserData.SetGraphicsQuality(CurrGraphics);
    }
    public void CameraViewChange(int toChange)
    {
        if (toChange < 0)
        {
            CurrCamera++;
        }
        else
        {
            CurrCamera = toChange;
        }
        for (int i = 0; i < CameraToggles.Length; i++)
        {
            CameraToggles[i].color = Color.gray;
        }
        CurrCamera = GetSortedToggle(CurrCamera, CameraToggles);
        CameraToggles[CurrCamera].color = Color.white;

        UserData.SetCurrentCamera(CurrCamera);
    }
    public void SoundVolumeRefresh()
    {
        // The slider value is passed to UserData at once, while UserData.Save runs only in
        // OnDisable.
        SoundCurrVolume = SoundSlider.value;
        UserData.SetVolume(SoundCurrVolume);
    }
    public void SoundChange(int toChange)
    {
        if (toChange < 0)
        {
            CurrSound++;
        }
        else
        {
            CurrSound = toChange;
        }
        for (int i = 0; i < SoundToggles.Length; i++)
        {
            SoundToggles[i].color = Color.gray;
        }
        CurrSound = GetSortedToggle(CurrSound, SoundToggles);
        SoundToggles[CurrSound].color = Color.white;
        // Index 0 of the sound row turns the volume slider off.
        SoundSlider.interactable = CurrSound != 0;

        UserData.SetCanPlaySound(CurrSound);
    }
    public void ConrolsChange(int toChange)
    {
        if (toChange < 0)
        {
            CurrControls++;
        }
        else
        {
            CurrControls = toChange;
        }
        for (int i = 0; i < ControlsToggles.Length; i++)
        {
            ControlsToggles[i].color = Color.gray;
        }
        CurrControls = GetSortedToggle(CurrControls, ControlsToggles);
        ControlsToggles[CurrControls].color = Color.white;

        UserData.SetControlTypeID(CurrControls);
    }
    public void SpeedChange(int toChange)
    {
        if (toChange < 0)
        {
            CurrSpeed++;
        }
        else
        {
            CurrSpeed = toChange;
        }
        for (int i = 0; i < SpeedToggles.Length; i++)
        {
            SpeedToggles[i].color = Color.gray;
        }
        CurrSpeed = GetSortedToggle(CurrSpeed, SpeedToggles);
        SpeedToggles[CurrSpeed].color = Color.white;

        UserData.SetSpeedMultiplier(CurrSpeed);
    }

    #endregion


    void OnDisable()
    {
        UserData.Save();
    }


    #region helpers
    private int GetSortedToggle(int currId, Text[] Toggles)
    {
        // Values at or beyond the toggle count wrap to 0 and negatives to the last index.
        return currId >= Toggles.Length ? 0 : currId < 0 ? Toggles.Length - 1 : currId;
    }
    #endregion
}
