/*
 * A job pickup and drop-off zone for the player's truck, matched by this GameObject's name against
 * Prefs.Job.From and Prefs.Job.To. Entering hides the truck's guide arrow. When a job with a
 * nonzero JobID ends here and the trailer flag is set, entering also opens the Autopark prompt.
 * Leaving the pickup zone without the trailer flag re-aims the arrow at the trailer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Utility;

public class DeliverArea : MonoBehaviour {

	private void OnTriggerEnter(Collider collider) {
        // Only a collider whose parent is tagged Player and that sits under an RCC_CarControllerV3
        // counts; the parent null check must come first.
        if (collider.transform.parent != null && collider.transform.parent.tag == "Player" && collider.transform.GetComponentInParent<RCC_CarControllerV3>() != null) {
            GameObject.Find("Truck").transform.Find("Arrow").gameObject.SetActive(false);
            if (Prefs.Job.JobID != 0 && Prefs.Job.To == name && Prefs.IsTrailerContacted) {
                GameObject.Find("UI").transform.Find("Autopark").gameObject.SetActive(true);
                GameObject.Find("UI").transform.Find("JobDone").GetComponent<JobFunctions>().ShowParkUi("button");
                GameObject.Find("UI").transform.Find("Autopark").GetComponent<Animation>().Play();
                // Clearing first keeps repeated entries from stacking several AutoPark calls on
                // one click.
                GameObject.Find("UI").transform.Find("Autopark/Bg/Button").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("UI").transform.Find("Autopark/Bg/Button").GetComponent<Button>().onClick.AddListener(() => {
                    GameObject.Find("UI").transform.Find("JobDone").GetComponent<JobFunctions>().AutoPark(true);
                });
            }
            
        }

    }
    private void OnTriggerExit(Collider collider) {
        if (collider.transform.parent != null && collider.transform.parent.tag == "Player" && collider.transform.GetComponentInParent<RCC_CarControllerV3>() != null) {
            if (Prefs.Job.JobID != 0 && !Prefs.IsTrailerContacted && Prefs.Job.From == name) {
                GameObject.Find("Truck").transform.Find("Arrow").GetComponent<LookatTarget>().SetTarget(GameObject.FindWithTag("Trailer").transform);
                // The arrow rides on the truck's Chassis/Head child while pointing at the
                // Trailer-tagged object.
                GameObject.Find("Truck").transform.Find("Arrow").GetComponent<FollowTarget>().target = collider.transform.GetComponentInParent<RCC_CarControllerV3>().transform.Find("Chassis/Head");
                GameObject.Find("Truck").transform.Find("Arrow").gameObject.SetActive(true);
            } else if (Prefs.Job.JobID != 0 && Prefs.IsTrailerContacted) {
                GameObject.Find("UI").transform.Find("Autopark").gameObject.SetActive(false);
                GameObject.Find("UI").transform.Find("Autopark/Bg/Button").GetComponent<Button>().onClick.RemoveAllListeners();
            }
        }
        }
}
