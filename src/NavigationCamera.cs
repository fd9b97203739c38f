using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Renders the mirror about 20 times a second (every 0.05 s) rather than every frame.
/// </summary>
public class MirrorCamera : MonoBehaviour {
    Camera cam;
    WaitForSeconds shortWait = new WaitForSeconds(0.05f);
    private void OnEnable() {
        cam = GetComponent<Camera>();
        // Stops any earlier loop so re-enabling never runs two render loops.
        StopAllCoroutines();
        StartCoroutine(DelayedRendering());
    }
    public IEnumerator DelayedRendering() {
        while (true) {
            cam.Render();
            yield return shortWait;
        }
    }
    private void OnDisable() {
        StopAllCoroutines();
    }
}
/// <summary>
/// Top-down map camera kept 70 units above and 80 behind the target, rendered about 11.5 times a
/// second.
/// </summary>
public class NavigationCamera : MonoBehaviour {
    public Shader navShader;
	public float distance = 80f;
	public float height = 70f;
    Camera cam;
    public Transform target;

    float currentRotationAngle;

    WaitForSeconds shortWait = new WaitForSeconds(0.0866667f); // 1 / 11.54
    // Use this for initialization
    void Start() {
        if (navShader != null) {
            GetComponent<Camera>().SetReplacementShader(this.navShader, "RenderType");
        }

        cam = GetComponent<Camera>();
        // Takes the first RCC_CarControllerV3 in the scene as target; Start throws if none exists.
        target = FindObjectOfType<RCC_CarControllerV3>().transform;
        StartCoroutine(DelayedRendering());
    }

    public IEnumerator DelayedRendering() {
        while (true) {
        // Time.deltaTime is the last frame's time, not the 0.087 s wait, so each step turns only
        // part of the way.
        currentRotationAngle = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, Time.deltaTime * 15);

        // Throughout the rest of the example, we'll keep the current height of the camera.
        // Thus, we save the target's position and add our height to it.

        Vector3 currentTargetPosition = new Vector3(target.position.x, target.position.y + height, target.position.z);

        // Using our rotation, we can rotate around the target and keep the distance
        // just by putting it back behind by the distance amount.
        // The rotation determines the direction, the target position the starting
        // point and the distance determines how much it gets moved.

        transform.position = currentTargetPosition - Quaternion.Euler(0, currentRotationAngle, 0) * Vector3.forward * distance;
        transform.LookAt(target);

        cam.Render();
        yield return shortWait;
        }
    }
}
