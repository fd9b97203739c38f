/*
 * Grades how a trailer is parked in this trigger. While a Trailer-parented collider stays inside,
 * the yaw gap chooses a "wrong" prompt or a closeness slider, and 95% closeness calls
 * JobFunctions.AutoPark(false). lastMenu limits ShowParkUi to menu changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkSpot : MonoBehaviour {
    bool entered;
    string lastMenu = string.Empty;
    JobFunctions jobFunctions;
    float perc;
    Slider slider;
    // Use this for initialization
    void Start () {
        slider = GameObject.Find("UI").transform.Find("Autopark/Bg/Slider").GetComponent<Slider>();
        jobFunctions = GameObject.Find("UI").transform.Find("JobDone").GetComponent<JobFunctions>();
        slider.value = 0.1f;
    }

    private void OnTriggerEnter(Collider c) {
        if (c.transform.parent != null && c.transform.parent.tag == "Trailer") {
            entered = true;
        }
    }

    private void OnTriggerExit(Collider c) {
        if (c.transform.parent != null && c.transform.parent.tag == "Trailer") {
            entered = false;
            jobFunctions.ShowParkUi("buton");
            // Clearing lastMenu lets the next stay show its menu again.
            lastMenu = string.Empty;
        }
    }

    private void OnTriggerStay(Collider c) {
        if (entered) {
            if (c.transform.parent == null || c.transform.parent.tag != "Trailer") return;
            float ang = Mathf.DeltaAngle(transform.rotation.eulerAngles.y, c.transform.rotation.eulerAngles.y);
            if (ang < 0)
                ang *= -1;
            string menu = "buton";
            // The absolute yaw gap runs from 0 to 180, and only above 120 does the slider path
            // run, so 150 passes and 90 gives "wrong".
            if (ang > 120) {
                // The percentage falls linearly with squared distance: 17 gives 90%, and 8.5 gives
                // exactly 95%, which finishes parking.
                float dist = (c.transform.position - transform.position).sqrMagnitude;
                // 170 is sqrDist for 0%
                perc = 100f - (dist / 170f) * 100;
                menu = "slider";
                slider.value = perc / 100f;
                if (perc >= 95) {
                    slider.value = 1;
                    // Clearing entered stops further stay checks until the trailer re-enters.
                    entered = false;
                    jobFunctions.AutoPark(false);
                    return;
                }
            } else {
                menu = "wrong";
            }
            if (menu != lastMenu) {
                jobFunctions.ShowParkUi(menu);
                lastMenu = menu;
            }
        }
    }
}
