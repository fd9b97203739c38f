/*
 * While the player is inside this trigger, Prefs.CurrentCity holds this object's name, and leaving
 * clears it to empty.
 */
using UnityEngine;

public class SetCity : MonoBehaviour {

    public Job[] jobs = new Job[0];

    [System.Serializable]
    public class Job {

        public Custom.Cities City;
        public int Km;

    }

    void OnTriggerEnter(Collider c)
    {
        if(c.tag == "Player")
        {
            Prefs.CurrentCity = this.transform.name;
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.tag == "Player")
        {
            Prefs.CurrentCity = string.Empty;
        }
    }

}
