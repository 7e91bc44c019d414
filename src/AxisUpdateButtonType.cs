/*
 * Drives the shared "Horizontal" and "Vertical" virtual axes from four on-screen button flags,
 * easing each axis toward -1, 0 or +1 at a capped rate every physics step. LeftTurn, RightTurn,
 * DownAxis and UpAxis store the pressed states. FixedUpdate calls UpdateAxis for steering and then
 * handles brake and accelerate, while OnEnable and OnDisable zero both axes. Each button image
 * fades toward an active or passive color to show which flag is acting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AxisUpdateButtonType : MonoBehaviour
{
    private CrossPlatformInput.VirtualAxis DownUpaxis;
    private CrossPlatformInput.VirtualAxis LeftRightaxis;

    /// <summary>
    /// Backing fields for the steering properties. Writing them directly skips the clearing of the
    /// opposite button that the properties perform.
    /// </summary>
    public bool m_LeftButton;
    public bool m_RightButton;
    public bool LeftButton
    {
        get { return m_LeftButton; }
        set
        {
            // Setting left to true clears right through its property. That nested call passes
            // false, so it does not call back into this setter.
            if (value)
            {
                RightButton = false;
            }
            m_LeftButton = value;
        }
    }

    public bool RightButton
    {
        get { return m_RightButton; }
        set
        {
            if (value)
            {
                LeftButton = false;
            }
            m_RightButton = value;
        }
    }

    public bool DownButton;
    public bool UpButton;

    [SerializeField]
    RawImage AccelButtonRaw;
    [SerializeField]
    RawImage BrakeButtonRaw;
    [SerializeField]
    RawImage LeftButtonRaw;
    [SerializeField]
    RawImage RightButtonRaw;
    [SerializeField]
    Color activeColor;
    [SerializeField]
    Color pasiveColor;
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
    /// Goes through the LeftButton property, so a left press also releases the right button.
    /// </summary>
    public void LeftTurn(bool value)
    {
        LeftButton = value;
    }

    public void RightTurn(bool value)
    {
        RightButton = value;
    }

    /// <summary>
    /// Left is checked before right in case both fields are set. With neither set, the axis eases
    /// back to 0 and both images fade to the passive color.
    /// </summary>
    private void UpdateAxis()
    {
        // At a 0.02 s step, each call moves a color 0.06 of the remaining way to its target, so
        // the fade slows as it nears it.
        float lerp = Time.deltaTime * 3;

        if (LeftButton)
        {
            // MoveTowards caps the change per step. With speed 6 and a 0.02 s step the value moves
            // 0.12, reaching -1 from 0 in nine steps and never passing it.
            LeftRightaxis.Update(Mathf.MoveTowards(LeftRightaxis.GetValue, -1, returnToCentreSpeed * Time.deltaTime));
            LeftButtonRaw.color = Color.Lerp(LeftButtonRaw.color, activeColor, lerp);
            RightButtonRaw.color = Color.Lerp(RightButtonRaw.color, pasiveColor, lerp);
        }
        else if (RightButton)
        {
            LeftRightaxis.Update(Mathf.MoveTowards(LeftRightaxis.GetValue, 1, returnToCentreSpeed * Time.deltaTime));
            LeftButtonRaw.color = Color.Lerp(LeftButtonRaw.color, pasiveColor, lerp);
            RightButtonRaw.color = Color.Lerp(RightButtonRaw.color, activeColor, lerp);
        }
        else
        {
            LeftRightaxis.Update(Mathf.MoveTowards(LeftRightaxis.GetValue, 0, returnToCentreSpeed * Time.deltaTime));
            LeftButtonRaw.color = Color.Lerp(LeftButtonRaw.color, pasiveColor, lerp);
            RightButtonRaw.color = Color.Lerp(RightButtonRaw.color, pasiveColor, lerp);
        }
    }

    void FixedUpdate()
    {
        float lerp = Time.deltaTime * 3;

        UpdateAxis();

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
        // Resets both axes so steering and throttle are not left held after this component stops
        // updating them. The null checks skip axes never assigned.
        if (LeftRightaxis != null)
            LeftRightaxis.Update(0);
        if (DownUpaxis != null)
            DownUpaxis.Update(0);
    }

    public void DownAxis(bool value)
    {
        DownButton = value;
    }

    public void UpAxis(bool value)
    {
        UpButton = value;

    }
}
