/*
 * Runs a swipeable carousel of track cards: the centre card sits enlarged and opaque, its two
 * neighbours smaller and translucent at each side, and the rest slide off to hidden positions.
 * OnEnable caches each card's image and lock overlay and shows the overlay for tracks the player's
 * rating has not unlocked. Each Update eases cards toward their slots, turns a finished swipe into
 * a wrapped change of the centre index, then recomputes the neighbour indices. ClickOnTrack passes
 * an unlocked track to the carousel or shows the rating it needs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChooseTrack : MonoBehaviour
{
    /// <summary>
    /// Each card needs a RawImage as child 0, a Text under that, and a RawImage under the Text;
    /// OnEnable caches this chain per card.
    /// </summary>
    public RectTransform[] States;
    private Image[] StateImages;
    private RawImage[] LockedRaws;
    private RawImage[] R_LockedRaws;
    private Text[] TextRatingRequried;
    /// <summary>
    /// Unlock flags are computed once in OnEnable, so the overlays follow rating changes only after
    /// a re-enable; ClickOnTrack checks again on its own.
    /// </summary>
    private bool[] TracksAvialabilites;

    private int currentStateID;
    private int currentRightID = 1;
    private int currentLeftID = 4;

    private Vector2 LeftHide = new Vector2(-3000, 0);
    private Vector2 LeftPos = new Vector2(-1300, 0);
    private Vector2 CenterPos = new Vector2(0, 0);
    private Vector2 RightPos = new Vector2(1300, 0);
    private Vector2 RightHide = new Vector2(3000, 0);

    private Color NormalColor = Color.white;
    private Color TransparentColor = new Color(1, 1, 1, 0.55f);

    private Vector3 currentStateScale = new Vector3(2, 2, 1);
    private Vector3 otherStateScale = new Vector3(1.5f, 1.5f, 1);

    private float TouchdeltaMove;

    /// <summary>
    /// Easing fraction, four times the frame time: at 60 frames per second it is about 0.067, so a
    /// card covers roughly 6.7 percent of its remaining distance each frame.
    /// </summary>
    private float TDT4;


    void OnEnable()
    {
        currentStateID = 0;
        currentRightID = 1;
        currentLeftID = States.Length - 1;
        TracksAvialabilites = null;
        LockedRaws = null;
        StateImages = null;
        // Array.Resize builds a new array from null and keeps existing entries otherwise, so every
        // cache ends up with one slot per card.
        Array.Resize(ref StateImages, States.Length);
        Array.Resize(ref TracksAvialabilites, States.Length);
        Array.Resize(ref LockedRaws, States.Length);
        Array.Resize(ref TextRatingRequried, States.Length);
        Array.Resize(ref R_LockedRaws, States.Length);
        for (int i = 0; i < States.Length; i++)
        {
            StateImages[i] = States[i].gameObject.GetComponent<Image>();
            States[i].anchoredPosition = RightHide;
            States[i].localScale = otherStateScale;
            StateImages[i].color = TransparentColor;
            TracksAvialabilites[i] = isCurrTrackAvialable(i);
            LockedRaws[i] = States[i].GetChild(0).GetComponent<RawImage>();
            TextRatingRequried[i] = LockedRaws[i].transform.GetChild(0).GetComponent<Text>();
            R_LockedRaws[i] = TextRatingRequried[i].transform.GetChild(0).GetComponent<RawImage>();
            TextRatingRequried[i].text = IntString.Int2StringSorted(GetRequriedRatingForTrack(i));
            R_LockedRaws[i].enabled = !TracksAvialabilites[i];
            TextRatingRequried[i].enabled = !TracksAvialabilites[i];
            LockedRaws[i].enabled = !TracksAvialabilites[i];
        }
        // setting current
        States[currentStateID].anchoredPosition = CenterPos;
        States[currentStateID].localScale = currentStateScale;
        StateImages[currentStateID].enabled = true;
        StateImages[currentStateID].color = NormalColor;

        // Both neighbours are placed on enable, so neither sweeps across the centre card.
        int rightID = currentStateID + 1 >= States.Length ? 0 : currentStateID + 1;
        States[rightID].anchoredPosition = RightPos;
        StateImages[rightID].enabled = true;
        States[currentLeftID].anchoredPosition = LeftPos;
        StateImages[currentLeftID].enabled = true;
    }

    void Update()
    {
        TDT4 = Time.deltaTime * 4;

        // Only cards away from their slot are animated; a card that changes role slides, scales
        // and fades from wherever it currently is.
        if (States[currentStateID].anchoredPosition != CenterPos)
        {
            States[currentStateID].anchoredPosition = Vector2.Lerp(States[currentStateID].anchoredPosition, CenterPos, TDT4);
            States[currentStateID].localScale = Vector3.Lerp(States[currentStateID].localScale, currentStateScale, TDT4);
            StateImages[currentStateID].color = Color.Lerp(StateImages[currentStateID].color, NormalColor, TDT4);
        }
        if (States[currentLeftID].anchoredPosition != LeftPos)
        {
            States[currentLeftID].anchoredPosition = Vector2.Lerp(States[currentLeftID].anchoredPosition, LeftPos, TDT4);
            States[currentLeftID].localScale = Vector3.Lerp(States[currentLeftID].localScale, otherStateScale, TDT4);
            StateImages[currentLeftID].color = Color.Lerp(StateImages[currentLeftID].color, TransparentColor, TDT4);
        }
        if (States[currentRightID].anchoredPosition != RightPos)
        {
            States[currentRightID].anchoredPosition = Vector2.Lerp(States[currentRightID].anchoredPosition, RightPos, TDT4);
            States[currentRightID].localScale = Vector3.Lerp(States[currentRightID].localScale, otherStateScale, TDT4);

            StateImages[currentRightID].color = Color.Lerp(StateImages[currentRightID].color, TransparentColor, TDT4);
        }

        // Cards outside the three visible slots leave the screen. The first three cases snap a
        // card next to the wrap point straight to a hidden side instead of sliding it across the
        // view: with five cards and centre 0, left is 4 and right is 1, so card 3 snaps to
        // LeftHide while card 2 slides toward RightHide.
        for (int i = 0; i < States.Length; i++)
        {
            
            if (i != currentLeftID && i != currentRightID && i != currentStateID)
            {
                if (currentLeftID == 0 && i == States.Length - 1)
                {
                    States[i].anchoredPosition = LeftHide;
                }
                else if (currentLeftID == States.Length - 1 && i == States.Length - 2)
                {
                    States[States.Length - 2].anchoredPosition = LeftHide;
                }
                else if (currentLeftID == States.Length - 2 && i == States.Length - 3)
                {
                    States[States.Length - 3].anchoredPosition = LeftHide;
                }
                else if (currentRightID == States.Length - 1 && i == 0)
                {
                    States[i].anchoredPosition = RightHide;
                }
                else if (i > currentRightID)
                {
                    States[i].anchoredPosition = Vector2.Lerp(States[i].anchoredPosition, RightHide, TDT4);
                }
                else if (i < currentLeftID)
                {
                    States[i].anchoredPosition = Vector2.Lerp(States[i].anchoredPosition, LeftHide, TDT4);
                }
                // Within 200 units of a hidden position the card and its whole lock overlay are
                // switched off; cards still in transit keep their current visibility.
                if (Vector2.Distance(States[i].anchoredPosition, LeftHide) < 200)
                {
                    StateImages[i].enabled = false;
                    LockedRaws[i].enabled = false;
                    R_LockedRaws[i].enabled = false;
                    TextRatingRequried[i].enabled = false;
                }
                else if (Vector2.Distance(States[i].anchoredPosition, RightHide) < 200)
                {
                    StateImages[i].enabled = false;
                    LockedRaws[i].enabled = false;
                    R_LockedRaws[i].enabled = false;
                    TextRatingRequried[i].enabled = false;
                }
            }
            else
            {
                // Visible slots always show the card image, and the lock overlay only while the
                // cached flag says the track is locked.
                StateImages[i].enabled = true;
                TextRatingRequried[i].enabled = !TracksAvialabilites[i];
                LockedRaws[i].enabled = !TracksAvialabilites[i];
                R_LockedRaws[i].enabled = !TracksAvialabilites[i];
            }
        }

        // Only the first touch is read. Movement is summed while the finger moves; on release a
        // leftward total advances to the next card, a rightward one goes back, and zero net
        // movement changes nothing.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).deltaPosition.x != 0)
            {
                TouchdeltaMove += Input.GetTouch(0).deltaPosition.x;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (TouchdeltaMove < 0)
                {
                    changeStateRight();
                }
                else if (TouchdeltaMove > 0)
                {
                    changeStateLeft();
                }
                TouchdeltaMove = 0;
            }
        }

        // Neighbours are rederived here, wrapping at both ends, so the next frame animates them
        // toward their slots; a change made through the public methods between frames is animated
        // with the old neighbours until this runs.
        currentLeftID = currentStateID - 1;
        currentRightID = currentStateID + 1;
        if (currentLeftID < 0)
        {
            currentLeftID = States.Length - 1;
        }
        if (currentRightID >= States.Length)
        {
            currentRightID = 0;
        }
    }
    /// <summary>
    /// Both step methods wrap: back from 0 lands on the last card, forward from the last card lands
    /// on 0.
    /// </summary>
    public void changeStateLeft()
    {
        if (currentStateID > 0)
        {
            currentStateID--;
        }
        else
        {
            currentStateID = States.Length - 1;
        }
    }
    public void changeStateRight()
    {
        if (currentStateID < States.Length - 1)
        {
            currentStateID++;
        }
        else
        {
            currentStateID = 0;
        }
    }
    /// <summary>
    /// Unlock is rechecked against the current rating. A locked track opens an OK prompt with an
    /// empty method name and value, so confirming it only closes the prompt.
    /// </summary>
    public void ClickOnTrack(int id)
    {
        if (isCurrTrackAvialable(id))
        {
            Carousel.Instance.ChooseTrack(id);
            // Moves on to car choice only when UserData.isPlayClicked is set; otherwise only the
            // carousel selection changes.
            if (UserData.isPlayClicked)
            {
                UserData.currMenuState = UserData.MenuState.ChoosingCar;
            }
        }
        else
        {
            PopUp.Instance.NewOkConfirm(gameObject, string.Empty, string.Empty
                , "You have not enough rating  \n requried R " + GetRequriedRatingForTrack(id));
        }
    }
    private bool isCurrTrackAvialable(int id)
    {
        return id == 0 || GetRequriedRatingForTrack(id) <= UserData.currentRating();
    }
    private int GetRequriedRatingForTrack(int id)
    {
        // Track 0 needs 500 and is unlocked anyway; the need grows with the square of the index: 1
        // needs 1000, 2 needs 2500, 3 needs 5000.
        return id * id * 500 + 500;
    }
}
