/*
 * Moves a UI dot around its starting anchored position from the horizontal and vertical input
 * axes, keeping the dot roughly within a circle of RadarRadiius. The vertical axis is scaled by
 * the player's CarAudio UIRevFact and clamped to ±1.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUiRadar : MonoBehaviour
{
    private Vector2 centerPos;
    private Vector2 futurePos;

    private RectTransform PivotTransform;
    [SerializeField]
    private float RadarRadiius = 30;
    [Range(-1,1)]
    public float X;
    [Range(-1, 1)]
    public float Y;
    private float Hypot;
    private float AngleX, AngleY;
    private float tempX, tempXX;
    private float  tempY,tempYY;

    private CarAudio CarUiUpDown;
    private CrossPlatformInput.VirtualAxis DownUpaxis;
    private CrossPlatformInput.VirtualAxis LeftRightaxis;
    // Use this for initialization
    void Start()
    {
        PivotTransform = gameObject.GetComponent<RectTransform>();
        centerPos = PivotTransform.anchoredPosition;
        CarUiUpDown = Level.Instance.Player.GetComponent<CarAudio>();
        // Reuses a registered virtual axis or creates one, so the axis fields are never null.
        LeftRightaxis = CrossPlatformInput.VirtualAxisReference("Horizontal")
                    ?? new CrossPlatformInput.VirtualAxis("Horizontal");
        DownUpaxis = CrossPlatformInput.VirtualAxisReference("Vertical")
                    ?? new CrossPlatformInput.VirtualAxis("Vertical");
    }

    // Update is called once per frame
    void Update()
    {
        // The clamp keeps the boosted vertical value within the same range as the horizontal axis.
        Y = Mathf.Clamp( CarUiUpDown.UIRevFact*1.15f * DownUpaxis.GetValue, -1f, 1f);
        X = LeftRightaxis.GetValue;

        futurePos = new Vector2(centerPos.x + X * RadarRadiius, centerPos.y + Y * RadarRadiius);
        Hypot = (futurePos - centerPos).magnitude;


        // The sine of the normalized offset stands in for its angle component; e.g. X=1, Y=0 gives
        // sin(1) ≈ 0.84.
        AngleX = Mathf.Sin((futurePos.x - centerPos.x) / Hypot);
        AngleY = Mathf.Sin((futurePos.y - centerPos.y) / Hypot);
        tempX = AngleX * RadarRadiius;
        tempY = AngleY * RadarRadiius;

        // Each axis is limited by the circle's chord at the other axis's offset, then scaled by
        // its own input: with R=30, X=1, Y=0, tempXX = 30 and tempYY = 0.
        tempYY = Mathf.Sqrt(RadarRadiius * RadarRadiius - tempX * tempX)*Y;
        tempXX = Mathf.Sqrt(RadarRadiius * RadarRadiius - tempY * tempY)*X;

        // Guards the zero-length case, where the divisions above give NaN, by putting the dot at
        // its centre.
        if (Hypot == 0)
            tempXX = tempYY = Hypot;

        PivotTransform.anchoredPosition = centerPos + new Vector2(tempXX, tempYY);

    }


}
