/*
 * Drives a repeating rain cycle and the car's wipers. A coroutine ticks once a second, counts
 * minutes to decide when rain starts and stops, and applies wiper speed changes. Update then eases
 * currentIntensity toward the target or toward zero. SetRain maps that single value, from 0 to 1,
 * onto sky, fog, road materials and rain effects. Awake captures the original sky and fog values,
 * so SetRain offsets from them and a value of 0 restores them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeatherTs : MonoBehaviour
{
    TOD_Sky sky;
    Ligtning ligtning;
    DigitalRuby.RainMaker.RainScript rainParticle;
    /// <summary>
    /// Minutes of dry time before the next rain, rerolled between rainMinuteMin and rainMinuteMax
    /// whenever rain stops.
    /// </summary>
    public float rainMinute;
    public Material[] RoadMaterials = new Material[0];
    [Range(0, 10)]
    public float rainMinuteMin = 2;
    [Range(0, 10)]
    public float rainMinuteMax = 4;
    [Range(1, 10)]
    public float durationMin = 2;
    [Range(1, 10)]
    public float durationMax = 5;
    float duration;
    float intensity;
    float currentIntensity;
    float originalCoverage, originalAttenuation, originalBrightness, originalFog, originalCloudBrightness;
    Transform wipers;
    Material rainDrops;
    WiperAnim wiperAnim1, wiperAnim2;
    Animator wiperAnimator1, wiperAnimator2;
    [HideInInspector]
    public int wiperSpeed;
    WaitForSeconds shortWait = new WaitForSeconds(1f);
    public float timer = 0;
    float minutes;
    bool startRain;
    bool stopRain;
    bool isSlowWiperSet;
    bool isFastWiperSet;

    void Awake()
    {
        sky = GameObject.Find("Assets/Sky Dome").GetComponent<TOD_Sky>();
        rainParticle = GameObject.Find("Assets").transform.Find("Rain").GetComponent<DigitalRuby.RainMaker.RainScript>();
        ligtning = rainParticle.transform.Find("Ligtning").GetComponent<Ligtning>();
        originalCoverage = sky.Clouds.Coverage;
        originalAttenuation = sky.Clouds.Attenuation;
        originalBrightness = sky.Atmosphere.Brightness;
        originalCloudBrightness = sky.Clouds.Brightness;
        originalFog = RenderSettings.fogEndDistance;
        // Road materials start with the dry gloss and occlusion values, which are the same ones
        // SetRain uses at 0.
        foreach (var m in RoadMaterials)
        {
            m.SetFloat("_GlossMapScale", .7f);
            m.SetFloat("_OcclusionStrength", .5f);
        }
        // Float Random.Range is inclusive, so with the defaults rain starts after 2 to 4 minutes,
        // lasts 2 to 5 minutes and aims for an intensity of 0.6 to 1.
        rainMinute = Random.Range(rainMinuteMin, rainMinuteMax);
        duration = Random.Range(durationMin, durationMax);
        intensity = Random.Range(.6f, 1f);
        StartCoroutine(UpdateEverySecond());
    }

    void Start()
    {
        SetWipers();
    }

    /// <summary>
    /// Caches the wiper parts of the car controller that FindObjectOfType returns. The coroutine
    /// and SetRain read wipers, rainDrops and the animators set here, so calling this again rebinds
    /// them to another car.
    /// </summary>
    public void SetWipers()
    {
        wipers = FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head/Interior/Wiper");
        rainDrops = wipers.Find("Rain").GetComponent<MeshRenderer>().sharedMaterial;
        wiperAnim1 = wipers.Find("Wiper1").GetComponent<WiperAnim>();
        wiperAnim2 = wipers.Find("Wiper2").GetComponent<WiperAnim>();
        wiperAnimator1 = wipers.Find("Wiper1").GetComponent<Animator>();
        wiperAnimator2 = wipers.Find("Wiper2").GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Lerp with t = deltaTime * 0.1 closes only a small fraction of the gap each frame. At 60
        // fps t is about 0.0017, so going from 0 toward 0.8 the first frame reaches about 0.0013.
        if (startRain && currentIntensity != intensity)
        {
            currentIntensity = Mathf.Lerp(currentIntensity, intensity, Time.deltaTime * .1f);
            SetRain(currentIntensity);
            if (currentIntensity == intensity)
            {
                startRain = false;
            }
        }
        if (stopRain && currentIntensity != 0)
        {
            currentIntensity = Mathf.Lerp(currentIntensity, 0, Time.deltaTime * .1f);
            SetRain(currentIntensity);
            // The fade-out snaps to 0 at 0.05 so that it finishes, and SetRain(0) then disables
            // the rain objects.
            if (currentIntensity <= .05f)
            {
                currentIntensity = 0;
                SetRain(0);
                stopRain = false;
            }
        }
    }

    IEnumerator UpdateEverySecond()
    {
        while (true)
        {
            // Each pass takes one second, so timer counts seconds and minutes equals timer / 60.
            // With rainMinute at 3, the start check passes on the 180th pass.
            timer += 1;
            minutes = timer / 60f;
            
            // rain start //
            if (!startRain && rainMinute <= minutes)
            {
                startRain = true;
                stopRain = false;
                // Resetting timer makes duration count from the moment rain starts.
                timer = 0;
                minutes = 0;
                rainParticle.gameObject.SetActive(true);
                ligtning.gameObject.SetActive(true);
                sky.transform.Find("Lightning").gameObject.SetActive(true);
                wipers.Find("Rain").gameObject.SetActive(true);
                wipers.Find("Rain2").gameObject.SetActive(true);
            }

            // rain stop //
            if (startRain && !stopRain && duration <= minutes)
            {
                // Stopping hands the fade to Update and rerolls the next dry spell, length and
                // strength. Timer is reset so that the new rainMinute counts from now.
                stopRain = true;
                startRain = false;
                timer = 0;
                minutes = 0;
                rainMinute = Random.Range(rainMinuteMin, rainMinuteMax);
                duration = Random.Range(durationMin, durationMax);
                intensity = Random.Range(.6f, 1f);
            }


            // The Set flags make each speed apply once per change. Slow sets animator speed and
            // audio pitch to 0.7, fast sets them to 1, and the sound starts if it is not already
            // playing.
            if (!isSlowWiperSet && wiperSpeed == 1)
            {
                wipers.Find("Wiper1").gameObject.SetActive(true);
                wipers.Find("Wiper2").gameObject.SetActive(true);
                isSlowWiperSet = true;
                isFastWiperSet = false;
                wiperAnimator1.speed = 0.7f;
                wiperAnimator2.speed = 0.7f;
                GetComponent<AudioSource>().pitch = 0.7f;
                if (!GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<AudioSource>().Play();
                }
            }
            if (!isFastWiperSet && wiperSpeed == 2)
            {
                wipers.Find("Wiper1").gameObject.SetActive(true);
                wipers.Find("Wiper2").gameObject.SetActive(true);
                isFastWiperSet = true;
                isSlowWiperSet = false;
                wiperAnimator1.speed = 1f;
                wiperAnimator2.speed = 1f;
                GetComponent<AudioSource>().pitch = 1f;
                if (!GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<AudioSource>().Play();
                }
            }
            // Speed 0 turns the wipers off only if a speed had been applied, and then stops the
            // sound.
            if ((isSlowWiperSet || isFastWiperSet) && wiperSpeed == 0)
            {
                isSlowWiperSet = false;
                isFastWiperSet = false;
                wiperAnim2.off();
                wiperAnim1.off();
                GetComponent<AudioSource>().Stop();
            }
            yield return shortWait;
        }
    }

    /// <summary>
    /// Each offset scales with value. At 1, cloud coverage rises by 0.5, cloud brightness drops by
    /// 0.3, atmosphere brightness by 0.5 and fog end distance by 600 units, while road gloss
    /// becomes 0.9 and occlusion 0.2.
    /// </summary>
    public void SetRain(float value)
    {
        ligtning.rainIntensity = value;
        rainParticle.RainIntensity = value;
        sky.Atmosphere.Fogginess = value;
        sky.Clouds.Coverage = originalCoverage + value * .5f;
        sky.Clouds.Attenuation = originalAttenuation - value * .1f;
        sky.Clouds.Sharpness = value;
        sky.Clouds.Brightness = originalCloudBrightness - value * .3f;
        sky.Atmosphere.Brightness = originalBrightness - value * .5f;
        RenderSettings.fogEndDistance = originalFog - value * 600;
        // rainDrops is a shared material, so changing its alpha affects every renderer that uses
        // it.
        rainDrops.color = new Color(1, 1, 1, value);
        foreach (var m in RoadMaterials)
        {
            m.SetFloat("_GlossMapScale", .7f + value * .2f);
            m.SetFloat("_OcclusionStrength", .5f - value * .3f);
        }
        // Only an exact 0 hides the rain, lightning and windscreen drop objects, and the fade-out
        // in Update ends by passing that 0.
        if (value == 0)
        {
            rainDrops.color = new Color(1, 1, 1, 0);
            rainParticle.gameObject.SetActive(false);
            sky.transform.Find("Lightning").gameObject.SetActive(false);
            ligtning.gameObject.SetActive(false);
            wipers.Find("Rain").gameObject.SetActive(false);
            wipers.Find("Rain2").gameObject.SetActive(false);
        }
    }
}
