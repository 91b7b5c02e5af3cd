/*
 * Saves a 127 by 127 PNG of what the attached camera renders, in edit mode too. Setting shot makes
 * Update redirect the camera to a temporary render texture and arm a flag. The next OnPostRender
 * reads the texture back and writes FileName.png into the streaming assets folder. It then
 * releases the texture and returns the camera to the screen.
 */
using UnityEngine;

[ExecuteInEditMode]

public class ScreenShot : MonoBehaviour
{
    public bool shot;
    Camera cam;
    public string FileName;
    private bool takeScreenshotOnNextFrame;

    // Start is called before the first frame update
    void Awake()
    {
        cam = gameObject.GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if(shot)
        {
            shot = false;
            TakeScreenShot();
        }
    }

    private void OnPostRender() 
    {
        if(takeScreenshotOnNextFrame)
        {
            takeScreenshotOnNextFrame = false;
            RenderTexture renderTexture = cam.targetTexture;
            Texture2D renderresult = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.ARGB32, false);
            Rect rect = new Rect(0,0, renderTexture.width, renderTexture.height);
            renderresult.ReadPixels(rect, 0, 0);
            byte[] byteArray = renderresult.EncodeToPNG();
            Destroy(renderresult);
            System.IO.File.WriteAllBytes(Application.streamingAssetsPath + "/" + FileName + ".png", byteArray);
            Debug.Log("Sucefull ScreenShot: " + FileName);
            // The temporary texture is released only after the pixels are copied and encoded, and
            // the camera is detached from it so later frames render normally.
            RenderTexture.ReleaseTemporary(renderTexture);
            cam.targetTexture = null;
        }
    }
    private void TakeScreenShot()
    {
        // The third argument is the depth buffer size in bits.
        cam.targetTexture = RenderTexture.GetTemporary(127,127,16);
        takeScreenshotOnNextFrame = true;
    }
    
}
