/*
 * Fades one text label in or out through its canvas group's alpha, and exposes the first instance
 * to wake as a static handle that other scripts use.
 */
using UnityEngine;
using UnityEngine.UI;

public class CacheText : MonoBehaviour
{
    public Text cText;
    public CanvasGroup canvasGroup;

    public string textVal {
        get { return cText.text; }
        // Non-empty text shows the label, while null or empty text hides it.
        set { 
            if(!string.IsNullOrEmpty(value))
            {
                Show();
            }
            else
                Hide();

            cText.text = value;
        }
    }
    public static CacheText Inst { get; private set; }

    void Awake()
    {
        if(Inst == null)
            Inst = this;
    }

    public void Show()
    {
        canvasGroup.alpha = 1f;
    }

    public void Hide()
    {
        canvasGroup.alpha = 0f;
    }

    public void StartDownload()
    {
        FindObjectOfType<DownloadObbExample>().StartDownloading();
    }

    /// <summary>
    /// Hides the label whenever a new level loads.
    /// </summary>
    void OnLevelWasLoaded(int lvl)
    {
        Hide();
    }
}
