/*
 * Sets up a level from its map texture at start. Red times 255 of pixel (0, 1) picks the music: 1
 * and up index audlist from 1, and 0 loads the holder file from persistent data. Green times 255
 * of the same pixel sets the run speed. When the texture is wider than 5, the highest row with a
 * non-transparent pixel in the first five columns marks the end. A random end prefab is placed
 * there, and LevelRun receives that row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class LevelSetting : MonoBehaviour
{
    public Texture2D level;
    public AudioSource audScr;
    public AudioClip[] audlist;
    public Transform endPos;
    public LevelRun lvlRun;
    public GameObject[] End;
    public MidGround mid;
    float audioState;
    int audioStatei;
    int HigherPos;
    private void Start()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
        Color color = level.GetPixel(0, 1);
        audioState = color.r * 255;
        audioStatei = (int)audioState;

        if(audioStatei > 0)
        {
            audScr.clip = audlist[audioStatei - 1];
        }else if (audioStatei == 0){
            StartCoroutine(GetAudioClip());
        }

        lvlRun.SetSpeed(color.g * 255);

        if(level.width > 5)
        {
            for(int j = 0; j < 5; j++){
                for(int i = 0; i < level.height; i++)
                {
                    Color pixel = level.GetPixel(j, i);
                    // Only rows above the best found so far are tested, so HigherPos ends as the
                    // top visible row across columns 0 to 4.
                    if(HigherPos < i)
                    {
                        if(pixel.a != 0)
                        {
                            HigherPos = i;
                        }
                    }
                }
            }

            // The end prefab sits one unit before that top row on z.
            Vector3 Pos = new Vector3(0, 0, (HigherPos - 1));
            Instantiate(End[Random.Range(0, End.Length)], Pos, Quaternion.identity, endPos);
            lvlRun.end = HigherPos;
        }
    }

    IEnumerator GetAudioClip()
    {
        using (UnityWebRequest www = UnityWebRequestMultimedia.GetAudioClip("file://" + Application.persistentDataPath + "/" + "Holders" + "/" + "MusicBase" + ".musicholder", AudioType.MPEG))
        {
        yield return www.SendWebRequest();
        audScr.clip = DownloadHandlerAudioClip.GetContent(www);
        }
    }
}
