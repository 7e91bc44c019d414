/*
 * Shows one of three modal prompts (yes/no, confirm-with-value, and OK) over a touch blocker and
 * reports the answer by calling a named method on a receiving GameObject through SendMessage. Each
 * New method turns on the blocker, the shared panel and its own sub-panel, stores the receiver and
 * method name in shared fields and sets the message text; the matching confirm method hides them
 * and sends the reply. Because the receiver fields are shared, opening a second prompt before the
 * first is answered redirects the first prompt's reply.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUp : MonoBehaviour
{
    public static PopUp instance = null;
    public static PopUp Instance
    {
        get { return instance; }
    }

    public GameObject Panel;
    public GameObject TouchBlocker;

    public GameObject ConfirmBoolPanel;
    public GameObject ConfirmStringPanel;
    public GameObject ConfirmOkPanel;
    public Text UItext;


    [HideInInspector]
    public GameObject Reciever;
    [HideInInspector]
    public string RecieverFunction;

    private string recieverFunctionString;
    private string OkrecieverFunctionString;

    /// <summary>
    /// A second PopUp destroys only its own component and returns, keeping the first instance in
    /// place.
    /// </summary>
    void Awake()
    {
        if (instance)
        {
            DestroyImmediate(this);
            return;
        }

        instance = this;
    }

    /// <summary>
    /// Sub-panels and blocker start hidden on each enable; Panel itself is left in whatever state
    /// it had.
    /// </summary>
    void OnEnable()
    {
        ConfirmBoolPanel.SetActive(false);
        ConfirmStringPanel.SetActive(false);
        ConfirmOkPanel.SetActive(false);
        TouchBlocker.SetActive(false);
    }

    public void NewBoolConfirm(GameObject reciever, string recieverFunction, string UiText)
    {
        TouchBlocker.SetActive(true);
        Panel.SetActive(true);
        ConfirmBoolPanel.SetActive(true);
        this.Reciever = reciever;
        this.RecieverFunction = recieverFunction;
        this.UItext.text = UiText;
    }
    public void BoolConfirm(bool value)
    {
        TouchBlocker.SetActive(false);
        Panel.SetActive(false);
        ConfirmBoolPanel.SetActive(false);
        if (Reciever)
        {
            // The answer is sent whether true or false, so the receiving method takes a bool.
            Reciever.SendMessage(RecieverFunction, value);
        }
    }

    public void NewStringConfirm(GameObject reciever, string recieverFunction, string recieverFunctionValue, string UiText)
    {
        TouchBlocker.SetActive(true);
        Panel.SetActive(true);
        ConfirmStringPanel.SetActive(true);
        Reciever = reciever;
        RecieverFunction = recieverFunction;
        this.recieverFunctionString = recieverFunctionValue;
        this.UItext.text = UiText;
    }
    public void StringConfirm(bool value)
    {
        TouchBlocker.SetActive(false);
        Panel.SetActive(false);
        ConfirmStringPanel.SetActive(false);
        // Nothing is sent on a cancel or an empty value, and the stored value is cleared either
        // way.
        if (Reciever && value)
        {
            if (recieverFunctionString != string.Empty && recieverFunctionString != null)
            {
                Reciever.SendMessage(RecieverFunction, recieverFunctionString);
            }
        }
        recieverFunctionString = null;
    }

    public void NewOkConfirm(GameObject reciever, string recieverFunction, string OkRecieverFunctionValue, string UiText)
    {
        TouchBlocker.SetActive(true);
        Panel.SetActive(true);
        ConfirmOkPanel.SetActive(true);
        Reciever = reciever;
        RecieverFunction = recieverFunction;
        this.OkrecieverFunctionString = OkRecieverFunctionValue;
        this.UItext.text = UiText;
    }
    public void OkConfirm()
    {
        TouchBlocker.SetActive(false);
        Panel.SetActive(false);
        ConfirmOkPanel.SetActive(false);
        if (Reciever)
        {
            // With an empty or null value, as ClickOnTrack passes, OK only closes the prompt.
            if (OkrecieverFunctionString != string.Empty && OkrecieverFunctionString != null)
            {
                Reciever.SendMessage(RecieverFunction, OkrecieverFunctionString);
            }
        }
        OkrecieverFunctionString = null;
    }
}
