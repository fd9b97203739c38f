/*
 * Shows the ConnectTrailer control while a collider named ConnectCollider overlaps this object's
 * trigger and hides it on exit. The control is looked up once, in Start.
 */
using UnityEngine;

public class ConnectCollider: MonoBehaviour
{

    GameObject connectTrailerButton;

    void Start()
    {
        connectTrailerButton = GameObject.Find("UI/Controls").transform.Find("ConnectTrailer").gameObject;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if(collider.name == "ConnectCollider")
        {
            connectTrailerButton.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.name == "ConnectCollider")
        {
            connectTrailerButton.SetActive(false);
        }
    }

}
