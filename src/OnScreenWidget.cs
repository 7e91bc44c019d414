using UnityEngine;

public class OnScreenWidget : WaypointWidget
{

    /// <summary>
    /// Unlike the off-screen widget, this enables before positioning.
    /// </summary>
    protected override void Update() {
		
		// update state (must do first before overriden update)
		base.Update();

		// get position as viewport needs it
		Vector3 widgetScreenPos = GetScreenPos();

		// check for onscreen and set OffscenWidget appropriately
		Enable(OnScreen(widgetScreenPos));

		// update position (must do after so we catch any disable)
		Position( widgetScreenPos );
	}

	protected override void Position(Vector3 screenPos) {
		// Without a waypoint, the transform takes the raw position directly.
		if (m_Waypoint == null) {
			transform.localPosition = screenPos;
			return;
		}

		m_CachedTransform.localPosition = screenPos;
	}

}
