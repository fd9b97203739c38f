/*
 * Turns off the RainScript on the Rain object under Assets while the player is inside this
 * trigger, and turns it back on on exit.
 */
using UnityEngine;
using DigitalRuby.RainMaker;

public class TunnelEnterExit : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            GameObject.Find("Assets").transform.Find("Rain").GetComponent<RainScript>().enabled = false;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            GameObject.Find("Assets").transform.Find("Rain").GetComponent<RainScript>().enabled = true;
        }
    }

}
