using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class MoveRoad : MonoBehaviour
{
    private Transform selectedTraffic;
    private bool isTrafficRunning;
    public float roadSpeed = 1;
    public float mountainSpeed = 1;
    public float treeSpeed = 1;

    public Transform[] roads = new Transform[0], mountains = new Transform[0], trees = new Transform[0];
    public Transform[] traffic = new Transform[0], trafficSpawned = new Transform[0];

    WaitForSeconds w = new WaitForSeconds(0.005f);

    private void Start()
    {
        // One hidden copy per traffic prefab, matched by index. An empty traffic array leaves
        // trafficSpawned empty.
        trafficSpawned = new Transform[traffic.Length]; int q = 0;
        foreach (Transform t in traffic)
        {
            GameObject tsf = Instantiate(t.gameObject, transform.Find("Traffic"));
            tsf.transform.localPosition = new Vector3(-4, -1.94f, -60);
            // The driving, AI, navigation and physics parts are stripped, so this loop alone moves
            // the copy.
            Destroy(tsf.GetComponent<TSSimpleCar2>());
            Destroy(tsf.GetComponent<TSTrafficAI>());
            Destroy(tsf.GetComponent<TSNavigation>());
            Destroy(tsf.GetComponent<Rigidbody>());
            // Expects a "Wheels" child, and a RenderCam under "Bg" holding WelcomeInit. Only FL
            // and RL get the spin animator.
            foreach (Transform tr in tsf.transform.Find("Wheels"))
            { if (tr.name == "FL" || tr.name == "RL") { tr.gameObject.AddComponent<Animator>(); tr.gameObject.GetComponent<Animator>().runtimeAnimatorController = GameObject.Find("Bg").transform.Find("RenderCam").GetComponent<WelcomeInit>().spin; } }
            tsf.gameObject.SetActive(false);
            trafficSpawned[q] = tsf.transform; q++;
        }
        StartCoroutine(UpdateRoad());
    }

    IEnumerator UpdateRoad()
    {
        while (true)
        {
            // Each road piece moves back at roadSpeed per second and jumps from z -166 to z 83
            // once it falls behind, so the pieces loop as an endless strip.
            foreach (var transform in roads) { if (transform.localPosition.z <= -166) { transform.localPosition = new Vector3(0, 0, 83); } transform.Translate(Vector3.back * roadSpeed * Time.deltaTime); }
            // Same loop for mountains: reset from z -1800 to z 600. The reset point is checked
            // before the move, so a piece can sit one step past -1800 for a frame.
            foreach (var transform in mountains) { if (transform.localPosition.z <= -1800) { transform.localPosition = new Vector3(0, 0, 600); } transform.Translate(Vector3.back * mountainSpeed * Time.deltaTime); }
            foreach (var transform in trees) { if (transform.localPosition.z <= -380) { transform.localPosition = new Vector3(0, 0, 380); } transform.Translate(Vector3.back * treeSpeed * Time.deltaTime); }
            if (isTrafficRunning)
            {
                // A car that passes z 20 goes back to its start point and is hidden. It is still
                // moved this pass while inactive.
                if (selectedTraffic.localPosition.z >= 20)
                { selectedTraffic.localPosition = new Vector3(-4, -1.94f, -60); isTrafficRunning = false; selectedTraffic.gameObject.SetActive(false); }
                selectedTraffic.Translate(Vector3.forward * 15 * Time.deltaTime);
            }
            else
            { int t = UnityEngine.Random.Range(0, 1000); if (t == 7 && trafficSpawned.Length > 0) { isTrafficRunning = true; selectedTraffic = trafficSpawned[UnityEngine.Random.Range(0, trafficSpawned.Length)].transform; selectedTraffic.gameObject.SetActive(true); } }
            yield return w;
        }
    }
}
