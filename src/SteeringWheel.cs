using UnityEngine;

/// <summary>
/// The on-screen steering wheel. Init.Start stores its first place in "steerx" and "steery".
/// </summary>
public class SteeringWheel : MonoBehaviour
{
    public float sensitivity = 1f;

    public void SetChanges()
    {
        sensitivity = Prefs.Sensitivity;
        Vector3 pos = transform.position;
        transform.position = new Vector3(PlayerPrefs.GetFloat("steerx", pos.x), PlayerPrefs.GetFloat("steery", pos.y), pos.z);
    }
}
