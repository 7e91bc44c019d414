/*
 * Drives the shared "Horizontal" and "Vertical" virtual axes from the first touch's screen side
 * and two button flags, easing each axis toward its target at a capped rate every physics step.
 * OnEnable finds or creates both axes and zeroes them. FixedUpdate reads the touches and the
 * DownButton/UpButton flags that DownAxis and UpAxis set, and OnDisable zeroes the axes again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AxisUpdate : MonoBehaviour
{
    private CrossPlatformInput.VirtualAxis DownUpaxis; 
    private CrossPlatformInput.VirtualAxis LeftRightaxis; 

    public bool DownButton;
    public bool UpButton;

    [SerializeField]
    RawImage AccelButtonRaw;
    [SerializeField]
    RawImage BrakeButtonRaw;
    [SerializeField]
    Color activeColor;
    [SerializeField]
    Color pasiveColor;
    /// <summary>
    /// Largest change per second for either axis. With 6 and a 0.02 s fixed step, each call moves
    /// the value 0.12, so going from 0 to 1 takes nine steps.
    /// </summary>
    [SerializeField]
    private float returnToCentreSpeed = 6;

    private void OnEnable()
    {
        LeftRightaxis = CrossPlatformInput.VirtualAxisReference("Horizontal") ?? new CrossPlatformInput.VirtualAxis("Horizontal");
        DownUpaxis = CrossPlatformInput.VirtualAxisReference("Vertical") ?? new CrossPlatformInput.VirtualAxis("Vertical");
        LeftRightaxis.Update(0f);
        DownUpaxis.Update(0f);
    }

    /// <summary>
    /// Steers from the first touch only. Left of the integer screen midpoint eases toward -1, right
    /// of it toward +1, and exactly on it toward 0. Without more than touchMinValue touches, the
    /// axis eases back to 0.
    /// </summary>
    void InputTouchSteer(int touchMinValue)
    {
        if (Input.touchCount > touchMinValue)
        {
            if (Input.GetTouch(0).position.x < Screen.width / 2)
            {
                LeftRightaxis.Update(Mathf.MoveTowards(LeftRightaxis.GetValue, -1, returnToCentreSpeed * Time.deltaTime));
            }
            else if (Input.GetTouch(0).position.x > Screen.width / 2)
            {
                LeftRightaxis.Update(Mathf.MoveTowards(LeftRightaxis.GetValue, 1, returnToCentreSpeed * Time.deltaTime));
            }
            else
            {
                LeftRightaxis.Update(Mathf.MoveTowards(LeftRightaxis.GetValue, 0, returnToCentreSpeed * Time.deltaTime));
            }
        }        
        else
        {
            LeftRightaxis.Update(Mathf.MoveTowards(LeftRightaxis.GetValue, 0, returnToCentreSpeed * Time.deltaTime));
        }
    }


    void FixedUpdate()
    {
        // Blend factor for the button colors, so each image closes a fixed share of the gap to its
        // target color each step.
        float lerp = Time.deltaTime * 3;

        if (Input.touchCount > 0)
            InputTouchSteer(0);
        else
            LeftRightaxis.Update(Mathf.MoveTowards(LeftRightaxis.GetValue, 0, returnToCentreSpeed * Time.deltaTime));

        // DownButton is checked first, so holding brake and accelerate together brakes.
        if (DownButton)
        {
            DownUpaxis.Update(Mathf.MoveTowards(DownUpaxis.GetValue, -1, returnToCentreSpeed * Time.deltaTime));
            AccelButtonRaw.color = Color.Lerp(AccelButtonRaw.color, pasiveColor, lerp);
            BrakeButtonRaw.color = Color.Lerp(BrakeButtonRaw.color, activeColor, lerp);
        }
        else if (UpButton)
        {
            DownUpaxis.Update(Mathf.MoveTowards(DownUpaxis.GetValue, 1, returnToCentreSpeed * Time.deltaTime));
            AccelButtonRaw.color = Color.Lerp(AccelButtonRaw.color, activeColor, lerp);
            BrakeButtonRaw.color = Color.Lerp(BrakeButtonRaw.color, pasiveColor, lerp);
        }
        else
        {
            DownUpaxis.Update(Mathf.MoveTowards(DownUpaxis.GetValue, 0, returnToCentreSpeed * Time.deltaTime));
            AccelButtonRaw.color = Color.Lerp(AccelButtonRaw.color, pasiveColor, lerp);
            BrakeButtonRaw.color = Color.Lerp(BrakeButtonRaw.color, pasiveColor, lerp);
        }
    }

    private void OnDisable()
    {
        // Zeroing keeps the shared axes from staying deflected once this component stops updating
        // them. The null checks skip axes that were never assigned.
        if (LeftRightaxis != null)
            LeftRightaxis.Update(0);
        if (DownUpaxis != null)
            DownUpaxis.Update(0);
    }

    /// <summary>
    /// Stores the brake state, which FixedUpdate reads on its next step.
    /// </summary>
    public void DownAxis(bool pressed)
    {
        DownButton = pressed;
    }

    /// <summary>
    /// Sets the accelerate flag to the button's pressed state.
    /// </summary>
    public void UpAxis(bool pressed)
    {
        UpButton = pressed;
    }
}
