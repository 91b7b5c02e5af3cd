/*
 * Adds occasional surprises to a screen at start. Three fixed month/day values replace the version
 * text with a colored message. About one start in 49 replaces the graphics label with one of four
 * phrases. About one in 99 swaps in the extra image and theme 5; otherwise theme 1 is applied.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Random=UnityEngine.Random;

public class RareEvents : MonoBehaviour
{
    public Texture2D extra;
    public RawImage img;
    public Text vfxInd;
    public Text versionInfo;
    public ThemeChanger themChg;
    public Color[] color;
    /// <summary>
    /// Read once, when the component is created, as month/day text that the checks in Start compare
    /// against.
    /// </summary>
    string day = DateTime.Now.ToString("MM/dd");

    // Start is called before the first frame update
    void Start()
    {
        if(day == "03/14")
        {
            versionInfo.color = color[0];
            versionInfo.text = "Today is my birthday :)";
        }else if(day == "03/13")
        {
            versionInfo.color = color[0];
            versionInfo.text = "Tomorrow is my birthday :v";
        }else if(day == "03/15")
        {
            versionInfo.color = color[0];
            versionInfo.text = "Yesterday was my birthday :o";
        }

        // Random.Range with ints excludes its upper bound, so this is 1 to 49, and the phrase pick
        // is 1 to 4.
        if(Random.Range(1, 50) == 1)
        {
            int num = Random.Range(1, 5);

            vfxInd.color = color[0];
            if(num == 1){
                vfxInd.text = "You are amazing";
            }
            else if(num == 2){
                vfxInd.text = "TurboChilli";
            }
            else if(num == 3){
                vfxInd.text = "Pão";
            }
            else if(num == 4){
                vfxInd.text = "Forest is Back";
            }
        }

        if(Random.Range(1, 100) == 1)
        {
            img.texture = extra;
            themChg.Change(5);
        }else{
            themChg.Change(1);
        }


    }
}
