using UnityEngine;

/// <summary>
/// Sits on each wiper beside its Animator. WeatherTs switches the wiper on by activating it.
/// </summary>
public class WiperAnim : MonoBehaviour
{
    public void off()
    {
        GetComponent<Animator>().speed = 0f;
        gameObject.SetActive(false);
    }
}
