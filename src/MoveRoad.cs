/*
 * Scrolls road, mountain and tree transforms backward at their own speeds and jumps each one
 * forward once it passes a set depth, so the scenery loops without end. Start makes one hidden
 * clone of each traffic prefab under the child "Traffic", strips its driving, AI, navigation and
 * physics components, and gives its left wheels a spin animator. The UpdateRoad coroutine that
 * Start launches then runs for good and shares isTrafficRunning and selectedTraffic with itself,
 * so at most one clone is on the road at a time.
 */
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

    /// <summary>
    /// One cached wait object is reused on every pass of the loop instead of allocating a new one.
    /// </summary>
    WaitForSeconds shortWait = new WaitForSeconds(0.005f);

    private void Start()
    {
        // Each clone is stored at the same index as its source prefab.
        trafficSpawned = new Transform[traffic.Length]; int index = 0;
        foreach (Transform t in traffic)
        {
            GameObject copy = Instantiate(t.gameObject, transform.Find("Traffic"));
            // This start position matches the reset position in UpdateRoad, so every run begins
            // from the same spot.
            copy.transform.localPosition = new Vector3(-4, -1.94f, -60);
            Destroy(copy.GetComponent<TSSimpleCar2>());
            Destroy(copy.GetComponent<TSTrafficAI>());
            Destroy(copy.GetComponent<TSNavigation>());
            Destroy(copy.GetComponent<Rigidbody>());
            // Only the FL and RL wheels get an Animator. Its controller comes from
            // WelcomeInit.spin on Bg/RenderCam, which must already exist when Start runs.
            foreach (Transform tr in copy.transform.Find("Wheels"))
            { if (tr.name == "FL" || tr.name == "RL") { tr.gameObject.AddComponent<Animator>(); tr.gameObject.GetComponent<Animator>().runtimeAnimatorController = GameObject.Find("Bg").transform.Find("RenderCam").GetComponent<WelcomeInit>().spin; } }
            copy.SetActive(false);
            trafficSpawned[index] = copy.transform; index++;
        }
        StartCoroutine(UpdateRoad());
    }

    IEnumerator UpdateRoad()
    {
        while (true)
        {
            // Translate works in local space. A road at z -166 jumps to 83, which is 249 units,
            // and still moves in the same pass.
            foreach (var road in roads) { if (road.localPosition.z <= -166) { road.localPosition = new Vector3(0, 0, 83); } road.Translate(Vector3.back * roadSpeed * Time.deltaTime); }
            foreach (var mountain in mountains) { if (mountain.localPosition.z <= -1800) { mountain.localPosition = new Vector3(0, 0, 600); } mountain.Translate(Vector3.back * mountainSpeed * Time.deltaTime); }
            foreach (var tree in trees) { if (tree.localPosition.z <= -380) { tree.localPosition = new Vector3(0, 0, 380); } tree.Translate(Vector3.back * treeSpeed * Time.deltaTime); }
            // When no car is running, a roll of 7 out of 0 to 999 gives a 1-in-1000 chance per
            // pass to show a random clone.
            if (isTrafficRunning)
            {
                if (selectedTraffic.localPosition.z >= 20)
                { selectedTraffic.localPosition = new Vector3(-4, -1.94f, -60); isTrafficRunning = false; selectedTraffic.gameObject.SetActive(false); }
                selectedTraffic.Translate(Vector3.forward * 15 * Time.deltaTime);
            }
            else
            { int roll = UnityEngine.Random.Range(0, 1000); if (roll == 7 && trafficSpawned.Length > 0) { isTrafficRunning = true; selectedTraffic = trafficSpawned[UnityEngine.Random.Range(0, trafficSpawned.Length)]; selectedTraffic.gameObject.SetActive(true); } }
            // 0.005 s is shorter than a frame, so the loop runs about once per frame. Movement
            // scales with deltaTime.
            yield return shortWait;
        }
    }
}
