/*
 * Randomises lightning during heavy rain. A coroutine ticks once a second, restarting itself, and
 * counts lastStrike toward nextStrike. On a match with rainIntensity above 0.5 it sets striking,
 * and Update then flickers the Light, sky brightness and two bolt objects every frame until the
 * next tick clears it. isSetFalse lets Update restore the scene once afterward, and a later tick
 * resets the counter and plays thunder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System;
public class Ligtning : MonoBehaviour {
    public AudioClip[] strikeSound;
    AudioSource thunderAudio;
    public bool striking;
    public float rainIntensity;
    public float lastStrike = 6;
    public float nextStrike = 15;
    Light myLight;
    TOD_Sky sky;
    GameObject Lightning, Lightning2;
    VehicleCameraController cameraController;
    float brightness;

    WaitForSeconds shortWait = new WaitForSeconds(1);
    /// <summary>
    /// False from a strike's start until Update has restored brightness, bolts and light once after
    /// it ends.
    /// </summary>
    bool isSetFalse = true;
    // Use this for initialization
    void Start() {
        myLight = GetComponent<Light>();
        Lightning = GameObject.Find("Assets/Sky Dome/Lightning/1");
        Lightning2 = GameObject.Find("Assets/Sky Dome/Lightning/2");
        sky = FindObjectOfType<TOD_Sky>();
        thunderAudio = gameObject.AddComponent<AudioSource>();
        cameraController = Camera.main.GetComponent<VehicleCameraController>();
    }

    void Update() {
        if (striking) {
            // About 90% of frames light the flash at brightness 2; the rest fall back to the saved
            // brightness, which gives the flicker.
            if (UnityEngine.Random.value > 0.1) {
                myLight.enabled = true;
                sky.Atmosphere.Brightness = 2f;
            } else {
                myLight.enabled = false;
                sky.Atmosphere.Brightness = brightness;
            }

            // Chosen independently, bolt 1 shows on about 40% of frames and bolt 2 on about 30%.
            if (UnityEngine.Random.value > 0.6) {
                Lightning.SetActive(true);
            } else {
                Lightning.SetActive(false);
            }
            if (UnityEngine.Random.value > 0.7) {
                Lightning2.SetActive(true);
            } else {
                Lightning2.SetActive(false);
            }
        } else if (!isSetFalse) {
            isSetFalse = true;
            sky.Atmosphere.Brightness = brightness;
            Lightning.SetActive(false);
            Lightning2.SetActive(false);
            myLight.enabled = false;
        }

    }

    IEnumerator CountStrike() {
        yield return shortWait;
        lastStrike++;
        if (lastStrike == nextStrike) {

            if (rainIntensity > 0.5) {
                // The bolts are turned to the main camera's yaw plus up to 50 degrees either way,
                // so they land roughly in view.
                Lightning.transform.parent.rotation = Quaternion.Euler(0f, Camera.main.transform.eulerAngles.y + UnityEngine.Random.Range(-50f, 50f), 0f);
                striking = true;
                // Brightness is saved before the flicker overwrites it, since Update restores this
                // value.
                brightness = sky.Atmosphere.Brightness;
                isSetFalse = false;
            }
        } else {
            striking = false;
        }

        // With nextStrike 15, the strike starts at tick 15, is cleared at 16 and resets to 0 at
        // 17, and thunder plays when lastStrike hits 1 a tick later. Integer Random.Range gives 15
        // to 24.
        if (lastStrike > nextStrike + 1) {
            lastStrike = 0;
            nextStrike = UnityEngine.Random.Range(15, 25);
        }
        // Thunder plays on the first tick after reset, about two seconds after the flash, only in
        // the heavy rain that lets a strike happen, and quieter from the interior camera.
        if (lastStrike == 1 && rainIntensity > 0.5 && !thunderAudio.isPlaying) {
            if (UnityEngine.Random.value > 0.5) {
                thunderAudio.clip = strikeSound[0];
            } else {
                thunderAudio.clip = strikeSound[1];
            }
            if (cameraController.mode == VehicleCameraController.CameraModes.VehicleInterior) {
                thunderAudio.volume = 0.2f;
            } else {
                thunderAudio.volume = 1f;
            }
            thunderAudio.Play();
        }
        // Each tick starts the next, so one chain runs; OnDisable stops it and OnEnable starts a
        // new one.
        StartCoroutine(CountStrike());
    }

    private void OnEnable() {
        StartCoroutine(CountStrike());
    }

    private void OnDisable() {
        isSetFalse = true;
        // Brightness is set to a fixed 1.5 here rather than to the value saved at strike start.
        sky.Atmosphere.Brightness = 1.5f;
        Lightning.SetActive(false);
        Lightning2.SetActive(false);
        myLight.enabled = false;
        striking = false;
        StopAllCoroutines();
    }

}
