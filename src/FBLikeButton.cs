/*
 * Slides a UI button in from the left while the carousel menu is visible and slides it back out
 * otherwise, and pressing it opens a fixed Facebook page. Update polls
 * Carousel.Instance.IsMenuVisiable and calls CheckValues only when that value changes; CheckValues
 * then calls ShowButton or HideButton, and each of these restarts the single SmoothTransfom
 * coroutine. On the first press only, the button grants 400 rating, stores the like flag in
 * UserData, refreshes the top-bar values and shows a confirmation popup half a second later.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(RectTransform))]
public class FBLikeButton : MonoBehaviour
{
    /// <summary>
    /// Backed by UserData, so once it is true ShowButton refuses to show the button again.
    /// </summary>
    private bool isLikeClicked
    {
        get { return UserData.isLikedFB; }
        set { UserData.isLikedFB = value; }
    }
    
    public void LikePage()
    {
        HideButton();
        if (!isLikeClicked) {
            Application.OpenURL("https://www.facebook.com/examplepage");
            UserData.AddRating(400);
            // Setting the flag right after AddRating keeps the 400 reward to the first press.
            isLikeClicked = true;
            UpBorderValues.Instance.RefreshValues();
            StartCoroutine(youGotRatingPopup());
        }
        else Application.OpenURL("https://www.facebook.com/examplepage");
    }

    IEnumerator youGotRatingPopup() {
        yield return new WaitForSeconds(0.5f);
        PopUp.Instance.NewOkConfirm(gameObject, string.Empty, string.Empty,
            "You got 400 R (rating)");
    }

    RectTransform myRect;
    bool isShowing;
    bool lastCheckedValue;
    /// <summary>
    /// Hidden sits 60 units left of the showing position at the same height.
    /// </summary>
    private Vector2 HiddenPosition   = new Vector2(-60, 65); 
    private Vector2 ShowingPosition  = new Vector2(0, 65);

    void Awake()
    {
        myRect = gameObject.GetComponent<RectTransform>();
        myRect.anchoredPosition = HiddenPosition;
    }

    public void HideButton()
    {
        if (isShowing)
        {
            isShowing = false;
            // Stopping by name first keeps two lerps from fighting over anchoredPosition.
            StopCoroutine("SmoothTransfom");
            StartCoroutine("SmoothTransfom",HiddenPosition);
        }
    }

    public void ShowButton()
    {
        if (!isShowing && !isLikeClicked)
        {
            isShowing = true;
            StopCoroutine("SmoothTransfom");
            StartCoroutine("SmoothTransfom",ShowingPosition);
        }
    }

    IEnumerator SmoothTransfom(Vector2 pos)
    {
       // Each frame covers deltaTime*3 of the remaining gap (about 5% at 60 fps), so the approach
       // is asymptotic and ends only through Vector2's approximate equality.
       while (myRect.anchoredPosition != pos)
       {
           myRect.anchoredPosition = Vector2.Lerp(myRect.anchoredPosition, pos, Time.deltaTime * 3f);
           yield return null;
       }
    }

    void Update()
    {
        // lastCheckedValue starts false, so nothing runs until the menu first becomes visible.
        if( lastCheckedValue != Carousel.Instance.IsMenuVisiable)
        {
            CheckValues();
        }
    }

    void CheckValues()
    {
        if (Carousel.Instance.IsMenuVisiable)
        {
            ShowButton();
        }
        else
        {
            HideButton();
        }
        lastCheckedValue = Carousel.Instance.IsMenuVisiable;
    }


}
