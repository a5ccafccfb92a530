/*
 * Keeps game options in PlayerPrefs and mirrors some of them in static cached fields.
 * onSceneLoaded writes a default of 1 for each of four integer keys that are not stored yet, then
 * calls getVarsFromPrefs to copy the stored values into the caches, so the caches are only current
 * after that call.
 */
using System;
using UnityEngine;

public class Settings
{
    public static void onSceneLoaded()
    {
        if (!PlayerPrefs.HasKey("Quality"))
        {
            // Going through setSettingsInt also applies quality level 1 at once, but only when the
            // key is missing; an existing Quality value is not reapplied here.
            Settings.setSettingsInt("Quality", 1);
        }
        if (!PlayerPrefs.HasKey("Weather"))
        {
            Settings.setSettingsInt("Weather", 1);
        }
        if (!PlayerPrefs.HasKey("Traffic"))
        {
            Settings.setSettingsInt("Traffic", 1);
        }
        if (!PlayerPrefs.HasKey("DamageSimulation"))
        {
            Settings.setSettingsInt("DamageSimulation", 1);
        }
        Settings.getVarsFromPrefs();
    }

    public static void getVarsFromPrefs()
    {
        Settings.cached_Weather = PlayerPrefs.GetInt("Weather");
        Settings.cached_Traffic = PlayerPrefs.GetInt("Traffic");
        Settings.cached_DamageSimulation = PlayerPrefs.GetInt("DamageSimulation");
        // Traveled gets no default, so PlayerPrefs.GetFloat returns 0 until addTraveledStat first
        // stores it.
        Settings.cached_Traveled = PlayerPrefs.GetFloat("Traveled");
    }

    public static void setSettingsInt(string name, int i)
    {
        // Only the Quality key also changes the live quality level. No key updates the cached
        // fields here, so callers need getVarsFromPrefs to refresh them.
        if (name.CompareTo("Quality") == 0)
        {
            QualitySettings.SetQualityLevel(i);
        }
        PlayerPrefs.SetInt(name, i);
    }

    internal static void addTraveledStat(float traveled)
    {
        // Rereads the stored total before adding, so the cache and prefs agree; for example, a
        // stored 10.5 plus 2 writes back 12.5.
        Settings.cached_Traveled = PlayerPrefs.GetFloat("Traveled");
        Settings.cached_Traveled += traveled;
        PlayerPrefs.SetFloat("Traveled", Settings.cached_Traveled);
    }

    public static WaterQuality Get_WaterQuality()
    {
        // Always Low, whatever the stored settings.
        return WaterQuality.Low;
    }

    public static int cached_Weather;

    public static int cached_Traffic;

    public static int cached_DamageSimulation;

    public static float cached_Traveled;
}
