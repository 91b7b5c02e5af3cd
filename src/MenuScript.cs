/*
 * Runs the menu settings. Start restores the saved volumes and graphics level, caps the frame rate
 * at 60 with vsync off, resets the spec and pm preferences to 0, and makes sure the holder folder
 * and its two files exist in persistent data. The volume sliders call chgMus and chgAud, which
 * send the value to a mixer, save it and show it as a percentage. chgGraph cycles the quality
 * level that setGraph applies and labels.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour
{
    public AudioMixer audMix;
    public AudioMixer musMix;
    public Slider audSld;
    public Slider musSld;
    public GameObject audInd;
    public GameObject musInd;
    public Text audText;
    public Text musText;
    public Text vfxInd;
    public Text rotInd;
    int settingIdx = 1;
    float aud, mus;
    public Color color;
    public bool reset;
    private void Start()
    {
        PlayerPrefs.SetInt("spec",0);
        PlayerPrefs.SetInt("pm",0);
        // An unset key reads as 0, which the percentage mapping in chgMus and chgAud shows as
        // 100%.
        aud = PlayerPrefs.GetFloat("aud"); 
        mus = PlayerPrefs.GetFloat("mus");
        // The level saved by chgGraph is applied again on start.
        settingIdx = PlayerPrefs.GetInt("grafic"); 
        setGraph(settingIdx);
        Screen.orientation = ScreenOrientation.AutoRotation;
        audSld.value = aud;
        musSld.value = mus;
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;

        if(!Directory.Exists(Application.persistentDataPath + "/Holders"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Holders");
        }
        if(!File.Exists(Application.persistentDataPath + "/Holders/LevelBase.rsr"))
        {
            // The empty holder files only need to exist, so the streams are closed at once.
            File.Create(Application.persistentDataPath + "/Holders/LevelBase.rsr").Close();
        }
        if(!File.Exists(Application.persistentDataPath + "/Holders/MusicBase.musicholder"))
        {
            File.Create(Application.persistentDataPath + "/Holders/MusicBase.musicholder").Close();
        }
    }

    public void chgMus(float volM)
    {
        mus = volM;
        // The slider value goes straight to the mixer's exposed volume parameter, so the slider
        // range is in decibels.
        musMix.SetFloat("volume", mus);
        PlayerPrefs.SetFloat("mus", mus);

        // Maps decibels to a percentage: -20 / -80 = 0.25, times -100 = -25, plus 100 gives 75%;
        // -80 shows 0% and 0 shows 100%.
        volM /= -80;
        volM *= -100;
        volM += 100;
        musText.text = volM.ToString("0") + "%";

        // At -80 or below the indicator object is hidden, marking the channel as silent.
        if(mus <= -80)
        {
            musInd.SetActive(false);
        }else{
            musInd.SetActive(true);
        }
    }

    public void chgAud(float volA)
    {

        // Same decibel handling and percentage mapping as chgMus, applied to the effects mixer and
        // the aud key.
        aud = volA;
        audMix.SetFloat("volume", aud);
        PlayerPrefs.SetFloat("aud", aud);

        volA /= -80;
        volA *= -100;
        volA += 100;
        audText.text = volA.ToString("0") + "%";

        if(aud <= -80)
        {
            audInd.SetActive(false);
        }else{
            audInd.SetActive(true);
        }
    }

    public void changeRotation()
    {
    }

    public void chgGraph()
    {
        vfxInd.color = color;
        // Steps through 0..3, wraps back to 0, and applies and saves the new level.
        settingIdx++;

        if(settingIdx >= 4)
        {
            settingIdx = 0;
        }

        setGraph(settingIdx);
        PlayerPrefs.SetInt("grafic", settingIdx);
    }


    void setGraph(int setInd)
    {
        // Indices outside 0 to 3 change neither the quality level nor the label.
        if(setInd == 0)
        {
            QualitySettings.SetQualityLevel(0);
            vfxInd.text = "Low";
        }
        else if(setInd == 1)
        {
            QualitySettings.SetQualityLevel(1);
            vfxInd.text = "Medium";
        }
        else if(setInd == 2)
        {
            QualitySettings.SetQualityLevel(2);
            vfxInd.text = "High";
        }else if (setInd == 3)
        {
            QualitySettings.SetQualityLevel(3);
            vfxInd.text = "Ultra";
        }
    }

    public void crash(){
        UnityEngine.Diagnostics.Utils.ForceCrash(UnityEngine.Diagnostics.ForcedCrashCategory.Abort);
    }

}
