/*
 * Applies three stored display settings on start and lets UI buttons change them. The settings are
 * tile transparency, vsync and texture quality, saved in PlayerPrefs under "transparent", "vsync"
 * and "texquality". Each toggle flips its flag, swaps the button sprite, applies the change and
 * saves the new value right away.
 */
using UnityEngine;
using UnityEngine.UI;


public class Graphics : MonoBehaviour
{
    /// <summary>
    /// state[0] is the "on" sprite, state[1] the "off" one.
    /// </summary>
    public Sprite[] state;

    public Image vSync;
    public Image transparency;
    public Dropdown imageQuality;

    public Material tile;

    public Shader transparentShader;
    public Shader nonTransparentShader;

    private bool isTransparent;
    private bool VSync;
    // Start is called before the first frame update
    void Start()
    {
        isTransparent = PlayerPrefs.GetInt("transparent") == 1 ? true : false;
        VSync = PlayerPrefs.GetInt("vsync") == 1 ? true : false; 
        imageQuality.value = PlayerPrefs.GetInt("texquality");
        // Each step of masterTextureLimit halves texture resolution; 0 is full size.
        QualitySettings.masterTextureLimit = PlayerPrefs.GetInt("texquality");

        // Swapping the shader on the shared material changes every tile that uses it.
        if(isTransparent) {
            transparency.sprite = state[0];
            tile.shader = transparentShader; 
        } else {
            transparency.sprite = state[1];
            tile.shader = nonTransparentShader; 
        }


        if (VSync) {
            vSync.sprite = state[0];
            QualitySettings.vSyncCount = 1;
        } else {
            vSync.sprite = state[1];
            QualitySettings.vSyncCount = 0;
        }
    }



    public void ToggleTransparency() {
        if(isTransparent) {
            transparency.sprite = state[1];
            tile.shader = nonTransparentShader;
            isTransparent = false; 
        } else {
            transparency.sprite = state[0];
            tile.shader = transparentShader;
            isTransparent = true; 
        }
        PlayerPrefs.SetInt("transparent", isTransparent ? 1 : 0);
    }

    public void ToggleVSync() {
        if (VSync) {
            vSync.sprite = state[1];
            QualitySettings.vSyncCount = 0;
            VSync = false;
        } else {
            vSync.sprite = state[0];
            QualitySettings.vSyncCount = 1;
            VSync = true;
        }
        PlayerPrefs.SetInt("vsync", VSync ? 1 : 0);
    }

    public void ImageQuality(int qualityIndex) {
        PlayerPrefs.SetInt("texquality", qualityIndex);
        QualitySettings.masterTextureLimit = qualityIndex;
    }
}
