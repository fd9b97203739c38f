/*
 * Orbits the camera around target. In the editor this happens on mouse drag or scroll; on devices
 * it happens on a single-touch drag. Yaw and pitch accumulate in x and y, pitch is clamped to
 * yMinLimit..yMaxLimit, and the position is the rotation applied to (0, 1, −distance) plus the
 * target's position.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbit : MonoBehaviour {

	public Transform target;
	public float distance = 5.0f;
	public float xSpeed = 120.0f;
	public float ySpeed = 120.0f;

	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;

	public float distanceMin = .5f;
	public float distanceMax = 15f;

	float x = 0.0f;
	float y = 0.0f;

	bool isEditor;
	Touch touch;

	/// <summary>
	/// Starting from the current rotation keeps the first move from jumping.
	/// </summary>
	void Start () {
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		if (Application.isEditor) {
			isEditor = true;
		}
	}

	void LateUpdate () {
		if (isEditor) {
			if (target) {
				if (Input.GetMouseButton (0) || Input.GetAxis ("Mouse ScrollWheel") != 0) {
					// Horizontal mouse speed is multiplied by distance, so orbiting is faster when
					// zoomed out; the touch path does not do this.
					x += Input.GetAxis("Mouse X") * xSpeed * distance * 0.02f;
					y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
					y = ClampAngle (y, yMinLimit, yMaxLimit);

					Quaternion rotation = Quaternion.Euler (y, x, 0);

					// Scroll is multiplied by 5 and clamped. For example, distance 5 with a scroll
					// of 0.1 gives 4.5.
					distance = Mathf.Clamp (distance - Input.GetAxis ("Mouse ScrollWheel") * 5, distanceMin, distanceMax);

					// The offset is 1 unit above the target in the orbit's frame.
					Vector3 position = new Vector3 (0, 1f, -distance);
					Vector3 pos = rotation * position + target.position;

					transform.rotation = rotation;
					transform.position = pos;
				}
			}
		} else {
			if (target) {
				// Only a single moving touch orbits; multi-touch is ignored, and distance never
				// changes on devices.
				if (Input.touchCount == 1) {
					if (Input.GetTouch (0).phase == TouchPhase.Moved) {
						touch = Input.GetTouch (0);

						x += touch.deltaPosition.x * xSpeed * 0.02f;
						y -= touch.deltaPosition.y * ySpeed * 0.02f;
						y = ClampAngle (y, yMinLimit, yMaxLimit);

						Quaternion rotation = Quaternion.Euler (y, x, 0);

						Vector3 position = new Vector3 (0, 1f, -distance);
						Vector3 pos = rotation * position + target.position;

						transform.rotation = rotation;
						transform.position = pos;
					}
				}
			}
		}
	}

	/// <summary>
	/// Wraps once by 360 only beyond ±360, then clamps. For example, 370 becomes 10, which stays 10
	/// within −20..80.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) {
		if (angle < -360f)
			angle += 360f;
		if (angle > 360f)
			angle -= 360f;
		return Mathf.Clamp (angle, min, max);
	}
}
