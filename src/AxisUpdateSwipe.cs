/*
 * Turns touches into the shared "Horizontal" and "Vertical" virtual axes and moves four RawImage
 * markers to show them. OnEnable looks up or creates both axes, caches screen thresholds and the
 * markers' resting positions, and OnDisable zeroes the axes and hides the markers. Each frame
 * Update first sorts touches into the left and right screen halves, then picks a mode: one low
 * touch steers Horizontal toward -1 or +1, two low touches on opposite halves drive Vertical from
 * their vertical movement, and otherwise Horizontal eases back to 0. RawToTransform is the shared
 * step that places a marker and blends its rotation and alpha.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class AxisUpdateSwipe : MonoBehaviour
{
    private CrossPlatformInput.VirtualAxis DownUpaxis;
    private CrossPlatformInput.VirtualAxis LeftRightaxis;
    /// <summary>
    /// Running vertical swipe value, clamped to -1..1 and sent to Vertical; nothing in this class
    /// resets it, so a new two-finger gesture continues from the last value.
    /// </summary>
    private float deltaSwipe;
    /// <summary>
    /// Units per second for MoveTowards on Horizontal: at 6 and 60 fps each frame moves 0.1, so
    /// going from 0 to 1 takes about 10 frames.
    /// </summary>
    public float returnToCentreSpeed = 6f;
    private float screenCenter;
    /// <summary>
    /// Furthest a marker follows a finger vertically from where the two-finger gesture started, a
    /// quarter of the screen height.
    /// </summary>
    private float SwipeMax;

    [SerializeField]
    private RawImage TouchPositionL;
    [SerializeField]
    private RawImage TouchPositionR;
    [SerializeField]
    private RawImage InnerL;
    [SerializeField]
    private RawImage InnerR;

    /// <summary>
    /// Resting positions read from the markers' layout in OnEnable; idle markers return here.
    /// </summary>
    private Vector2 StartPosL;
    private Vector2 StartPosR;

    private float RotationL;
    private float RotationR;

    /// <summary>
    /// Touches at or above this y, 65% of the screen height, do not steer or swipe.
    /// </summary>
    private float HighestTouchPos;

    /// <summary>
    /// True once StartTouchPosL and StartTouchPosR are captured for the current two-finger gesture;
    /// the other modes clear it so the next gesture captures again.
    /// </summary>
    private bool IsStartValueIn = false;
    private Vector2 StartTouchPosL;
    private Vector2 StartTouchPosR;

    /// <summary>
    /// Last touch seen on each half; a half with no touch this frame keeps its old value.
    /// </summary>
    private Touch LTouch;
    private Touch RTouch;

    /// <summary>
    /// Last y of each finger that was still within SwipeMax of its start.
    /// </summary>
    private float LTouchInRangeY;
    private float RTouchInRangeY;

    private bool isTouchesInDifferentParts;




    private void OnEnable()
    {
        LeftRightaxis = CrossPlatformInput.VirtualAxisReference("Horizontal") ?? new CrossPlatformInput.VirtualAxis("Horizontal");
        DownUpaxis = CrossPlatformInput.VirtualAxisReference("Vertical") ?? new CrossPlatformInput.VirtualAxis("Vertical");
        // Screen.width / 2 is integer division, so a width of 1081 gives 540.
        screenCenter = Screen.width / 2;
        LeftRightaxis.Update(0);
        DownUpaxis.Update(0);

        TouchPositionL.enabled = true;
        TouchPositionR.enabled = true;
        InnerL.enabled = true;
        InnerR.enabled = true;

        StartPosL = TouchPositionL.rectTransform.position;
        StartPosR = TouchPositionR.rectTransform.position;

        TouchPositionL.rectTransform.position = StartPosL;
        // Outer markers start fully transparent and inner markers at 0.2 alpha, the same idle look
        // Update eases back to.
        TouchPositionL.color = new Color(1f, 1f, 1f, 0);

        TouchPositionR.rectTransform.position = StartPosR;
        TouchPositionR.color = new Color(1f, 1f, 1f, 0);

        InnerL.rectTransform.position = StartPosL;
        InnerL.color = new Color(1f, 1f, 1f, 0.2f);

        InnerR.rectTransform.position = StartPosR;
        InnerR.color = new Color(1f, 1f, 1f, 0.2f);

        HighestTouchPos = Screen.height * 0.65f;

        SwipeMax = Screen.height * 0.25f;

    }
    private void OnDisable()
    {
        if (LeftRightaxis != null)
            LeftRightaxis.Update(0);
        if (DownUpaxis != null)
            DownUpaxis.Update(0);

        TouchPositionL.rectTransform.position = StartPosL;
        TouchPositionL.color = new Color(1f, 1f, 1f, 0);

        TouchPositionR.rectTransform.position = StartPosR;
        TouchPositionR.color = new Color(1f, 1f, 1f, 0);

        InnerL.rectTransform.position = StartPosL;
        InnerL.color = new Color(1f, 1f, 1f, 0.2f);

        InnerR.rectTransform.position = StartPosR;
        InnerR.color = new Color(1f, 1f, 1f, 0.2f);

        TouchPositionL.enabled = false;
        TouchPositionR.enabled = false;
        InnerL.enabled = false;
        InnerR.enabled = false;
    }
    /// <summary>
    /// Position snaps at once, while rotation and color move by t = Time.deltaTime * 5, so at 60
    /// fps each frame covers about 8% of the remaining gap.
    /// </summary>
    private void RawToTransform(RawImage raw, Vector2 Fpos, float Frotation, float ColorAlpha)
    {
        raw.rectTransform.position = Fpos;
        raw.rectTransform.rotation = Quaternion.Lerp(raw.rectTransform.rotation, Quaternion.Euler(0f, 0f, Frotation), Time.deltaTime * 5f);
        raw.color = Color.Lerp(raw.color, new Color(1f, 1f, 1f, ColorAlpha), Time.deltaTime * 5f);
    }
    private void Update()
    {            
         // This block only records which half each touch is on; the mode is chosen below.
         if (Input.touchCount == 1)
        {
            if(Input.GetTouch(0).position.x <= screenCenter){
                LTouch = Input.GetTouch(0);
            }
            else
            {
                RTouch = Input.GetTouch(0);
            }
        }
        else if((Input.touchCount > 1 && Input.GetTouch(0).position.x <= screenCenter && Input.GetTouch(1).position.x >= screenCenter)||
            (Input.touchCount > 1 && Input.GetTouch(0).position.x >= screenCenter && Input.GetTouch(1).position.x <= screenCenter))
        {          
            //MOBA game like left and right handed
            if(Input.GetTouch(0).position.x <= screenCenter)
            {
                LTouch = Input.GetTouch(0);
            }
            else
            {
                RTouch = Input.GetTouch(0);
            }
            if (Input.GetTouch(1).position.x <= screenCenter)
            {
                LTouch = Input.GetTouch(1);
            }
            else
            {
                RTouch = Input.GetTouch(1);
            }
            // A touch exactly on screenCenter passes both half tests, so two touches on the centre
            // line also count as different halves.
            isTouchesInDifferentParts = true;
        }
        else
        {
            isTouchesInDifferentParts = false;
        }

        // A single touch exactly on screenCenter matches neither half below and leaves everything
        // unchanged this frame.
        if (Input.touchCount == 1)
        {
            // Dropping to one finger ends the two-finger gesture, so its start points are captured
            // again next time.
            IsStartValueIn = false;
            if (Input.GetTouch(0).position.x > screenCenter)
            { 
                // A low touch on the right half eases Horizontal toward +1 and shows the right
                // markers at the finger, rotated -90, while the left markers return to rest.
                if(Input.GetTouch(0).position.y < HighestTouchPos)
                {
                    LeftRightaxis.Update(Mathf.MoveTowards(LeftRightaxis.GetValue, +1, returnToCentreSpeed * Time.deltaTime));
                    RotationR = -90;

                    RawToTransform(TouchPositionL, StartPosL, 0, 0);
                    RawToTransform(InnerL, StartPosL, 0, 0.2f);
                    RawToTransform(TouchPositionR, Input.GetTouch(0).position, RotationR, 1);
                    RawToTransform(InnerR, Input.GetTouch(0).position, 0, 1);
                }
                else
                {
                    // A touch above HighestTouchPos is treated like no input.
                    LeftRightaxis.Update(Mathf.MoveTowards(LeftRightaxis.GetValue, 0, returnToCentreSpeed * Time.deltaTime));

                    RawToTransform(TouchPositionL, StartPosL, 0, 0);
                    RawToTransform(InnerL, StartPosL, 0, 0.2f);
                    RawToTransform(TouchPositionR, StartPosR, 0, 0);
                    RawToTransform(InnerR, StartPosR, 0, 0.2f);
                }
            }
            else if(Input.GetTouch(0).position.x < screenCenter)
            {
                if (Input.GetTouch(0).position.y < HighestTouchPos)
                {
                    LeftRightaxis.Update(Mathf.MoveTowards(LeftRightaxis.GetValue, -1, returnToCentreSpeed * Time.deltaTime));
                    RotationL = 90;

                    RawToTransform(TouchPositionL, Input.GetTouch(0).position, RotationL, 1);
                    RawToTransform(InnerL, Input.GetTouch(0).position, 0, 1);
                    RawToTransform(TouchPositionR, StartPosR, 0, 0);
                    RawToTransform(InnerR, StartPosR, 0, 0.2f);
                }
                else
                {
                    LeftRightaxis.Update(Mathf.MoveTowards(LeftRightaxis.GetValue, 0, returnToCentreSpeed * Time.deltaTime));

                    RawToTransform(TouchPositionL, StartPosL, 0, 0);
                    RawToTransform(InnerL, StartPosL, 0, 0.2f);
                    RawToTransform(TouchPositionR, StartPosR, 0, 0);
                    RawToTransform(InnerR, StartPosR, 0, 0.2f);
                }
            }

        }
        else if (Input.touchCount > 1 && LTouch.position.y < HighestTouchPos && RTouch.position.y < HighestTouchPos && isTouchesInDifferentParts == true)
        {
            if(IsStartValueIn == false)//to make sure isStartValuew setted only once when touches are in correct area
            {
                StartTouchPosL = LTouch.position;
                StartTouchPosR = RTouch.position;
                IsStartValueIn = true;
            }
         

            // Adds the y movement of every current touch divided by 10: two fingers each moving up
            // 5 pixels add 1.0 in one frame and reach the clamp.
            foreach (Touch touch in Input.touches)
            {
                if (touch.deltaPosition.y != 0)
                {
                    deltaSwipe += touch.deltaPosition.y / 10;

                }
            }
            deltaSwipe = Mathf.Clamp(deltaSwipe, -1, 1);
            DownUpaxis.Update(deltaSwipe);
            // Horizontal eases to 0 while swiping, so steering and swiping do not mix.
            LeftRightaxis.Update(Mathf.MoveTowards(LeftRightaxis.GetValue, 0, returnToCentreSpeed * Time.deltaTime));

            // Both outer markers point up while Vertical is zero or positive and turn 180 degrees
            // when it is negative.
            RotationR = RotationL = DownUpaxis.GetValue >= 0 ? 0 : 180;

            // With a screen height of 1000, SwipeMax is 250: a finger that starts at y 300 moves
            // its marker up to just under 550, and beyond that the marker stays at its last
            // in-range y.
            if (Math.Abs(LTouch.position.y - StartTouchPosL.y) < SwipeMax)
            {
                LTouchInRangeY = LTouch.position.y;
            }
            if (Math.Abs(RTouch.position.y - StartTouchPosR.y) < SwipeMax)
            {
                RTouchInRangeY = RTouch.position.y;
            }

            // Outer markers keep the gesture's start x and move only vertically; the inner markers
            // stay at the start points.
            RawToTransform(TouchPositionL, new Vector2(StartTouchPosL.x, LTouchInRangeY), RotationL, 1);
            RawToTransform(TouchPositionR, new Vector2(StartTouchPosR.x, RTouchInRangeY), RotationR, 1);
            RawToTransform(InnerL, StartTouchPosL, 0, 1);
            RawToTransform(InnerR, StartTouchPosR, 0, 1);
        }
        else
        {
            // No usable input: the gesture ends, Horizontal eases to 0 and all markers fade back
            // to rest.
            IsStartValueIn = false;
            LeftRightaxis.Update(Mathf.MoveTowards(LeftRightaxis.GetValue, 0, returnToCentreSpeed * Time.deltaTime));

            RawToTransform(TouchPositionL, StartPosL, 0, 0);
            RawToTransform(InnerL, StartPosL, 0, 0.2f);
            RawToTransform(TouchPositionR, StartPosR, 0, 0);
            RawToTransform(InnerR, StartPosR, 0, 0.2f);
        }
        
     }
  


}
