/*
 * Loads, applies and saves player settings. On Start, values stored under tags of "settings.txt"
 * are pushed into the UI controls. UpdateSettings then writes every control back to the file and
 * copies the values into static fields that other code can read without a reference.
 * UpdateSettings returns early until Start sets initialize, so earlier calls save nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using ES3Internal;

public class settings : MonoBehaviour
{
    public Slider musicVolume;
    public static float mVol;
    public Slider sfxVolume;
    public static float sfxVol;
    public Slider colorIntensity;
    public static float cInt;
    public Slider sensitivity;
    public static float sFloat;
    public Toggle invertToggle;
    public static bool invert;
    public Dropdown dropdown;
    public Toggle postFX;
    public globalBehaviour gScript;
    bool initialize;
    int iniCount;
    public FxPro postScript;
    public Material[] effects;

    // Start is called before the first frame update
    void Start()
    {
        
        if (ES2.Exists("settings.txt"))
        {
            string txtFile = "settings.txt?tag=";
            Debug.Log("Settings Loaded" + "//" + ES2.Load<float>(txtFile + "cInt") + "//" + ES2.Load<float>(txtFile + "sens") + "//" + ES2.Load<float>(txtFile + "sfx") + "//" + ES2.Load<float>(txtFile + "music"));
            colorIntensity.value = ES2.Load<float>(txtFile + "cInt");
            sensitivity.value = ES2.Load<float>(txtFile + "sens");
            sfxVolume.value = ES2.Load<float>(txtFile + "sfx");
            musicVolume.value = ES2.Load<float>(txtFile + "music");
            invertToggle.isOn = ES2.Load<bool>(txtFile + "invert");
            postFX.isOn = ES2.Load<bool>(txtFile + "postFX");
            initialize = true;
            UpdateSettings();
        }
        else
        {
            Debug.Log("Settings Not Found");
            initialize = true;
            UpdateSettings();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateSettings()
    {
        if (!initialize)
        {
            return;
        }

        string txtFile = "settings.txt?tag=";
        ES2.Save<float>(colorIntensity.value, txtFile + "cInt");
        ES2.Save<float>(sensitivity.value, txtFile + "sens");
        ES2.Save<float>(sfxVolume.value, txtFile + "sfx");
        ES2.Save<float>(musicVolume.value, txtFile + "music");
        ES2.Save<bool>(invertToggle.isOn, txtFile + "invert");
        ES2.Save<bool>(postFX.isOn, txtFile + "postFX");

        // Only the sliders and the invert toggle are copied to statics; postFX is stored but is
        // applied only through PostFX.
        cInt = colorIntensity.value;
        sFloat = sensitivity.value;
        mVol = musicVolume.value;
        sfxVol = sfxVolume.value;
        invert = invertToggle.isOn;
        Debug.Log("Settings Saved" + "//" + ES2.Load<float>(txtFile + "cInt") + "//" + ES2.Load<float>(txtFile + "sens") + "//" + ES2.Load<float>(txtFile + "sfx") + "//" + ES2.Load<float>(txtFile + "music"));
    }

    /// <summary>
    /// Enables or disables the post-processing component to match the postFX toggle.
    /// </summary>
    public void PostFX()
    {
        postScript.enabled = postFX.isOn;
    }
}
