/*
 * Base for camera behaviours: five empty virtual hooks, taking the camera's transform, a target
 * and an offset, for subclasses to override.
 */
using UnityEngine;

public class CameraMode
{
	public virtual void Initialize(Transform self)
	{
	}

	public virtual void OnEnable(Transform self, Transform target, Vector3 targetOffset)
	{
	}

	public virtual void Reset(Transform self, Transform target, Vector3 targetOffset)
	{
	}

	public virtual void Update(Transform self, Transform target, Vector3 targetOffset, float z)
	{
	}

	public virtual void OnDisable(Transform self, Transform target, Vector3 targetOffset)
	{
	}

	public static float GetInputForAxis(string axisName)
	{
		// A null or empty axis name reads as zero input.
		return string.IsNullOrEmpty(axisName) ? 0f : Input.GetAxis(axisName);
	}
}
