using UnityEngine;
using UnityEngine.UI;

public class OffScreenWidget : WaypointWidget {

	[SerializeField] private RotatableGUITexture m_Arrow;
	
	protected override void Update() {
		// update state (must do first before overriden update)
		base.Update();

		// get position as viewport needs it
		Vector3 widgetScreenPos = GetScreenPos();

		// update position (must do after so we catch any deactivation)
		Position( widgetScreenPos );

		// content calls must be done after base added to catch any disable
		// but after position update (to give a chance for drawcall elimination)
		if (m_Waypoint == null)
			return;

		// check for onscreen and set OffscreenWidget appropriately
		Enable( ! OnScreen(widgetScreenPos) );

		// rotate arrow to point to waypoint
		// no point rotating the arrow if we can't draw it!
		if (m_Arrow != null) {

			Color newColor = m_Waypoint.IconTint;
			// The arrow fades together with the widget through the shared alpha factor.
			newColor.a *= m_AlphaFactor;
			m_Arrow.Color = newColor;

			// Local position is in 0..1 screen space, so this is the direction from the screen
			// centre to the widget.
			Vector2 dir = new Vector2(
				m_CachedTransform.localPosition.x - 0.5f,
				m_CachedTransform.localPosition.y - 0.5f
				).normalized;
			
			// Angle is unsigned (0 to 180), so the sign is flipped for the left half; straight
			// left gives -90.
			m_Arrow.Rotation = Vector2.Angle( Vector2.up, dir );
			if (dir.x < 0) {
				m_Arrow.Rotation *= -1;
			}
		}
	}

	protected override void Position(Vector3 screenPos) {
		// Without a waypoint or camera, the raw screen position is used unchanged.
		if (m_Waypoint == null || WaypointSystem.Instance.Camera == null) {
			transform.localPosition = screenPos;
			return;
		}

		// select method of handling offscreen
		WaypointSystem.OffscreenStyle type = WaypointSystem.Instance.Style;
		switch (type) {
			case WaypointSystem.OffscreenStyle.Compass: {

				// Keep all waypoints at an edge, determined by angle to point.
				Vector3 v = m_Waypoint.transform.position - WaypointSystem.Instance.Camera.transform.position;
				Vector3 vc = WaypointSystem.Instance.Camera.transform.InverseTransformDirection(v);
				vc.z = 0;
				// Depth is dropped and the direction halved to a radius of 0.5. A waypoint dead
				// ahead or behind normalizes to zero and sits at the centre.
				vc = vc.normalized / 2;

				// Dividing by aspect keeps the ring round: pointing right with size 1 at 16:9
				// gives x ≈ 0.78.
				screenPos.x = 0.5f + vc.x * WaypointSystem.Instance.CompassSize / WaypointSystem.Instance.Camera.aspect;
				screenPos.y = 0.5f + vc.y * WaypointSystem.Instance.CompassSize;

				// commit position
				m_CachedTransform.localPosition = screenPos;
				break;
			}
			
			case WaypointSystem.OffscreenStyle.Clamp: {

				// Clamp to offscreen by a given margin
				float margin = WaypointSystem.Instance.SafeMargin;
				screenPos.x = Mathf.Clamp(screenPos.x, margin, 1 - margin);
				screenPos.y = Mathf.Clamp(screenPos.y, margin, 1 - margin);

				// Check if behind the camera, logic deduced because ScreenPointToRay has no negative inputs
				bool isBehind = Vector3.Dot(
					WaypointSystem.Instance.Camera.transform.forward, 
					WaypointSystem.Instance.Camera.transform.position - m_Waypoint.transform.position
				) <= 0;

				// if behind camera, invert the position
				screenPos.x = isBehind ? screenPos.x : 1 - screenPos.x;
				// When the dot product is positive the waypoint lies behind the camera and the
				// clamped point is mirrored through the centre.
				screenPos.y = isBehind ? screenPos.y : 1 - screenPos.y;

				// commit position
				m_CachedTransform.localPosition = screenPos;
				break;
			}
			
			default: {
				// Any new style must be handled here, or this throws every frame.
				throw new UnityException("WaypointSystem.OffscreenStyle enumeration element not implemented in OffScreenWidget::Widget");
			}
		}
	}

	protected override void Enable(bool enable) {
		base.Enable(enable);

		// enable arrow on all platforms except none
		if (m_Arrow != null) {
			m_Arrow.gameObject.SetActive(enable);
		}
	}

}
