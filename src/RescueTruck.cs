/*
 * Runs a paid or ad-rewarded rescue for the player's vehicle. ShowUI pauses time and fills in the
 * RescueMenu, Video requests a Rescue ad, and Rescue moves the vehicle, charges 500 unless
 * rewarded, then calls HideUI to resume time. Without Prefs.IsTrailerContacted the truck goes to
 * the TruckSpawn of the place with the nearest TrailerSpawn. With it, the truck and the
 * Trailer-tagged object are placed on the nearest NavigationPath point and re-hitched.
 */
using UnityEngine;
using UnityEngine.UI;

public class RescueTruck: MonoBehaviour
{

    public void ShowUI()
    {
        // Stops scaled time and physics steps while the menu is open; only HideUI restores both.
        Time.timeScale = 0f;
        Time.fixedDeltaTime = 0f;

        GameObject.Find("UI").transform.Find("RescueMenu").gameObject.SetActive(true);

        if(Prefs.IsTrailerContacted)
        {
            GameObject.Find("UI/RescueMenu/Window/Text").GetComponent<Text>().text = "Road assistance will take your vehicle to the road for " + TsTools.MoneyStr(500) + " \r\n\r\n Alternatively you can watch an ad video for <color=#008000ff>free</color> assistance";
        }
        
        else
        {
            string point = string.Empty;
            // A place counts only if it is closer than this bound, so point stays empty when none
            // is.
            float minDistance = 1500000f;
            Transform player = FindObjectOfType<RCC_CarControllerV3>().transform;

            // Distance is measured from each place's TrailerSpawn, the same measure Rescue uses to
            // pick its destination.
            foreach (Transform place in GameObject.Find("Areas/SpawnPoints").transform)
            {
                float distance = Vector3.Distance(place.Find("TrailerSpawn").position, player.position);

                if (distance < minDistance)
                {
                    minDistance = distance;
                    point = place.name;
                }
            }

            GameObject.Find("UI/RescueMenu/Window/Text").GetComponent<Text>().text = "Road assistance will take your vehicle to "+ point+" for " + TsTools.MoneyStr(500) + " \r\n\r\n Alternatively you can watch an ad video for <color=#008000ff>free</color> assistance";
        }

        // The button labels and the video button's state are reset on every opening, whichever
        // branch ran.
        GameObject.Find("UI/RescueMenu/Window/Yes/Text").GetComponent<Text>().text = "Pay " + TsTools.MoneyStr(500);
        GameObject.Find("UI/RescueMenu/Window/Video/Text").GetComponent<Text>().text = "Watch Video";
        GameObject.Find("UI/RescueMenu/Window/Video").GetComponent<Button>().interactable = true;
    }

    public void HideUI()
    {
        Time.timeScale = 1f;
        Time.fixedDeltaTime = RCC_Settings.instance.fixedTimeStep;

        GameObject.Find("UI").transform.Find("RescueMenu").gameObject.SetActive(false);
    }

    public void Video()
    {
        RewardedAdsManager rewardedAdsManager = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
        rewardedAdsManager.type = "Rescue";
        rewardedAdsManager.ShowAd();
    }

    /// <summary>
    /// When isRewarded is true the 500 charge is skipped; both branches end by hiding the menu.
    /// </summary>
    public void Rescue(bool isRewarded)
    {
        GameObject player = FindObjectOfType<RCC_CarControllerV3>().gameObject;
        
        if(!Prefs.IsTrailerContacted)
        {
            string point = string.Empty;
            Transform truckSpawn = null;
            // Runs the same nearest-place search as ShowUI but keeps the winning place's
            // TruckSpawn as the destination.
            float minDistance = 1500000f;

            foreach (Transform place in GameObject.Find("Areas/SpawnPoints").transform)
            {
                float distance = Vector3.Distance(place.Find("TrailerSpawn").position, player.transform.position);

                if (distance < minDistance)
                {
                    minDistance = distance;
                    point = place.name;
                    truckSpawn = place.Find("TruckSpawn");
                }
            }

            // Motion is cleared before the teleport so the old velocity is not carried to the new
            // spot.
            player.GetComponent<Rigidbody>().Sleep();
            player.GetComponent<Rigidbody>().velocity = new Vector3();
            player.transform.Find("Chassis/Head").GetComponent<Rigidbody>().velocity = new Vector3();

            player.transform.position = truckSpawn.position;
            player.transform.rotation = truckSpawn.rotation;

            // The head is reset to a fixed local offset. It is rotated -90 degrees about x for the
            // five listed names and left at identity for any other name.
            player.transform.Find("Chassis/Head").localPosition = new Vector3(0, 1.85f, 1.7f);
            player.transform.Find("Chassis/Head").localRotation = player.name != "Daf" && player.name != "Iveco" && player.name != "Ford"
                && player.name != "Renault" && player.name != "Scania" ? Quaternion.Euler(0f, 0f, 0f) : Quaternion.Euler(-90f, 0f, 0f);

            player.GetComponent<Rigidbody>().WakeUp();
        }

        else
        {
            GameObject trailer = GameObject.FindWithTag("Trailer");

            float minDistance = 1500000f;
            Transform nearestPoint = null;
            bool turnAround = false;

            // Every point of every route under NavigationPath is checked for the one nearest the
            // truck.
            foreach (Transform route in GameObject.Find("NavigationPath").transform)
            {
                foreach (Transform place in route)
                {
                    float distance = Vector3.Distance(place.position, player.transform.position);

                    if (distance < minDistance)
                    {
                        minDistance = distance;

                        nearestPoint = place;

                        // This reads as (has NavigationPath and arrows not straight) or name
                        // contains "enter". It is re-evaluated at each new nearest point, so it
                        // ends up describing the winning route.
                        if (route.GetComponent<NavigationPath>() && !route.GetComponent<NavigationPath>().IsArrowsStraight || route.name.ToLower().Contains("enter")) 
                            turnAround = true;
                        else
                            turnAround = false;
                    }
                }
            }
         
            // The orientation is baked before this point's rotation is copied to the truck below.
            nearestPoint.GetComponent<FluffyUnderware.Curvy.CurvySplineSegment>().BakeOrientation(true);

            // Truck, head and trailer are all stopped and put to sleep before moving, then woken
            // together.
            player.GetComponent<Rigidbody>().velocity = Vector3.zero;
            player.GetComponent<Rigidbody>().Sleep();

            player.transform.Find("Chassis/Head").GetComponent<Rigidbody>().velocity = Vector3.zero;
            player.transform.Find("Chassis/Head").GetComponent<Rigidbody>().Sleep();

            trailer.GetComponent<Rigidbody>().velocity = Vector3.zero;
            trailer.GetComponent<Rigidbody>().Sleep();

            // The truck is placed 3 units below the point's height.
            player.transform.position = new Vector3(nearestPoint.position.x, nearestPoint.position.y - 3, nearestPoint.position.z);
            player.transform.Find("Chassis/Head").localPosition = new Vector3(0, 1.85f, 1.7f);
            player.transform.Find("Chassis/Head").localRotation = player.name != "Daf" && player.name != "Iveco" && player.name != "Ford"
                && player.name != "Renault" && player.name != "Scania" ? Quaternion.Euler(0f, 0f, 0f) : Quaternion.Euler(-90f, 0f, 0f);
            player.transform.rotation = nearestPoint.rotation;

            player.GetComponent<Rigidbody>().WakeUp();
            player.transform.Find("Chassis/Head").GetComponent<Rigidbody>().WakeUp();
            trailer.GetComponent<Rigidbody>().WakeUp();

            // Turns the truck 180 degrees about y after it takes the point's rotation, so it faces
            // the other way along that route.
            if (turnAround) player.transform.Rotate(0f, 180f, 0f);

            // The trailer takes the truck's final heading so the hitch offset below is computed in
            // that heading.
            trailer.transform.rotation = player.transform.rotation;

            Vector3 trailerConnectPointPlayer = player.transform.Find("Static/ConnectPoint").position;
            Vector3 trailerConnectPointTrailer = trailer.transform.Find("Static/ConnectPoint").localPosition;

            // The trailer's local hitch, with y made positive, is turned by its yaw minus 180 and
            // added to the truck's hitch. For example, at yaw 0 a local hitch of (0, -0.5, 4)
            // becomes (0, 0.5, -4).
            trailer.transform.position = trailerConnectPointPlayer + Quaternion.Euler(0, trailer.transform.eulerAngles.y - 180f, 0) * new Vector3(0, Mathf.Abs(trailerConnectPointTrailer.y), trailerConnectPointTrailer.z);

            // Trailer physics is re-enabled, and the joint anchor is set to the truck hitch's
            // local y and z with x zeroed.
            trailer.GetComponent<Rigidbody>().isKinematic = false;
            trailer.GetComponent<ConfigurableJoint>().connectedAnchor = new Vector3(0, player.transform.Find("Static/ConnectPoint").localPosition.y, player.transform.Find("Static/ConnectPoint").localPosition.z);

            // Any collider named Player Sensor within 15 units of the chosen point has its parent
            // object deactivated.
            foreach (Collider col in Physics.OverlapSphere(nearestPoint.position, 15f))
            {
                if (col.name == "Player Sensor")
                {
                    col.transform.parent.gameObject.SetActive(false);
                }
            }
        }

        if (!isRewarded)
        {
            // Only a paid rescue takes 500 from Money and adds the same amount to MoneySpent.
            Prefs.Money -= 500f;
            Prefs.MoneySpent += 500f;
        }

        HideUI();
    }

}
