/*
 * Opens and closes the pause menu. Enabled shows an interstitial, stops camera orbit, mutes every
 * AudioSource and then adds a looping song source, so the song itself stays audible. Disabled
 * reverses this and eases time back to normal speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuEnable : MonoBehaviour {
    public AudioClip song;
    public GameObject MenuNav;

    public void Enabled() {
        Debug.Log("点击暂停埋点");
        GarletraSDKManager.instance.ShowInterstitial();
        Camera.main.GetComponent<VehicleCameraController>().mouseOrbit.orbit = false;
        foreach (AudioSource a in FindObjectsOfType<AudioSource>()) {
            a.mute = true;
        } AudioSource newAudioSource = gameObject.AddComponent<AudioSource>();

        newAudioSource.clip = song;
        newAudioSource.volume = 0.7f;
        newAudioSource.loop = true;
        newAudioSource.Play();
        MenuNav.SetActive(true);
    }

    public void Disabled() {
        // StartCoroutine fails on an inactive object, so the whole restore is skipped then.
        if(!gameObject.activeInHierarchy){
            return;
        }
        Camera.main.GetComponent<VehicleCameraController>().mouseOrbit.orbit = true;

        foreach (AudioSource a in FindObjectsOfType<AudioSource>()) {
            a.mute = false;
        }

        Time.timeScale = 0.02f;
        // Each step adds 0.04 from a start of 0.02, so about 25 steps reach 1. Each step also
        // raises fixedDeltaTime by 0.0008, keeping it at 0.02 times timeScale.
        Time.fixedDeltaTime = 0.0004f;
        StartCoroutine(FadeTimeScale());
        Destroy(gameObject.GetComponent<AudioSource>());
        MenuNav.SetActive(false);
    }

    IEnumerator FadeTimeScale() {
        while (Time.timeScale < 1) {
            Time.timeScale += 0.04f;
            Time.fixedDeltaTime += 0.0008f;
            yield return new WaitForSeconds(.03f);
        }

        Time.fixedDeltaTime = RCC_Settings.instance.fixedTimeStep;
        Time.timeScale = 1;
    }



}
