// Stand-in for the Time of Day plug-in: the sky with its day cycle, atmosphere, clouds and sun light.
using System;
using UnityEngine;

public enum TOD_ColorRangeType { HDR, LDR }

// Ticks (DateTime ticks) and Hour are one time: Hour is read from Ticks, setting it moves Ticks.
public class TOD_CycleParameters
{
    public long Ticks;

    public float Hour
    {
        get { return (float)new TimeSpan(Ticks % TimeSpan.TicksPerDay).TotalHours; }
        set { Ticks += (long)((value - Hour) * TimeSpan.TicksPerHour); }
    }
}

public class TOD_AtmosphereParameters
{
    public float Brightness = 1.5f;
    public float Fogginess = 0f;
}

public class TOD_CloudParameters
{
    public float Coverage = 0.5f;
    public float Attenuation = 0.6f;
    public float Sharpness = 0.5f;
    public float Brightness = 1.5f;
}

public class TOD_Components
{
    public Light LightSource;
}

public class TOD_Sky : MonoBehaviour
{
    // One game day lasts this many real minutes.
    public float DayLengthInMinutes = 30f;
    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
    public TOD_AtmosphereParameters Atmosphere = new TOD_AtmosphereParameters();
    public TOD_CloudParameters Clouds = new TOD_CloudParameters();
    public TOD_Components Components = new TOD_Components();
    public TOD_ColorRangeType ColorRange = TOD_ColorRangeType.HDR;

    public bool IsDay { get; private set; }
    public bool IsNight { get; private set; }
    // 0 while the sun is down, rising to 1 at noon.
    public float LerpValue { get; private set; }
    public Color FogColor { get; private set; }

    void Awake()
    {
        Transform t = transform.Find("Light");
        if (!t)
        {
            t = new GameObject("Light").transform;
            t.SetParent(transform, false);
        }
        Components.LightSource = t.GetComponent<Light>();
        if (!Components.LightSource)
            Components.LightSource = t.gameObject.AddComponent<Light>();
        UpdateCelestials();
    }

    void Update()
    {
        Cycle.Ticks += (long)(Time.deltaTime * (24f * 60f / DayLengthInMinutes) * TimeSpan.TicksPerSecond);
        UpdateCelestials();
    }

    public void UpdateCelestials()
    {
        // Sun height: -1 at midnight, 0 at 6 and 18, 1 at noon.
        float sun = (float)-Math.Cos(Cycle.Hour / 24.0 * 2.0 * Math.PI);
        IsDay = sun > 0f;
        IsNight = !IsDay;
        LerpValue = Math.Max(0f, sun);
        FogColor = new Color(0.05f + 0.65f * LerpValue, 0.06f + 0.69f * LerpValue, 0.1f + 0.72f * LerpValue, 1f);
    }
}
