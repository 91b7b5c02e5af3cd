/*
 * Applies a numbered theme: Change sets the fog color, recolors and retextures the shared
 * materials, and picks the matching midground. Themes start at 1, so theme n reads entry n - 1 of
 * every array. While imediateChange is set, Update applies theme directly on system objects. Other
 * objects wait until their world z drops below 3.75, then apply their theme and destroy
 * themselves. The midground is found by tag at start when hasMidground is set.
 */
using UnityEngine;

public class ThemeChanger : MonoBehaviour
{
    public bool isSystem;
    public bool hasMidground = true;
    public int theme = 1;
    GameObject midObj;
    public MidGround midG;
    public Material Mat0;
    public Material Mat6;
    public Material General;
    public Material Fragile;
    public Material FragileActive;
    public Material[] Enemy;
    public Material BackGround;
    public Color[] fog;
    public Color[] fog_m; 
    public Color[] tex0; 
    public Texture2D[] generalS;
    public Texture2D[] enemyS;
    public Texture2D[] backgroundS;
    public Texture2D[] fragileS;
    public Texture2D[] fragileActiveS;
    float z;
    public bool imediateChange;

    private void Start() 
    {
        if(hasMidground)
        {
            midObj = GameObject.FindGameObjectWithTag("MidGround");
            midG = midObj.GetComponent<MidGround>();
        }
    }

    private void Update()
    {
        if(imediateChange)
        {
            if(isSystem)
            {
                Change(theme);
            }else{
                Trigger();
            }
        }
    }


    void Trigger()
    {
        z = transform.position.z;

        if(z < 3.75)
        {
            Change(theme);
            Destroy(gameObject);
        }
    }

    public void Change(int set)
    {
        ChangeMidGround(set);

        // set must be at least 1 and no larger than the length of each array used below.
        RenderSettings.fogColor = fog[set - 1];
        Mat0.SetColor("_Color", tex0[set - 1]);
        Mat6.SetColor("_FogColor", fog_m[set - 1]);
        Mat6.SetTexture("_MainTex", fragileS[set-1]);
        General.SetTexture("_MainTex", generalS[set-1]);
        Fragile.SetTexture("_MainTex", fragileS[set-1]);
        FragileActive.SetTexture("_MainTex", fragileActiveS[set-1]);
        BackGround.SetTexture("_MainTex", backgroundS[set-1]);
        for(int i = 0; i < Enemy.Length; i++)
        {
            Enemy[i].SetTexture("_MainTex", enemyS[set-1]);
        }
        // Clearing the flag stops Update from applying the theme again on every frame.
        imediateChange = false;
    }

    void ChangeMidGround(int midId)
    {
        if(hasMidground)
        {
            // Maps theme ids 1 to 21 onto midground indices 0 to 7; for example theme 16 shows
            // midground 4. Ids outside these lists leave the midground as it was.
            if(midId == 11 || midId == 19 || midId == 20 || midId == 21)
            {
                midG.change(0);
            }
            else if(midId == 1 || midId == 5 || midId == 7 || midId == 10)
            {
                midG.change(1);
            }
            else if(midId == 2 || midId == 6)
            {
                midG.change(2);
            }
            else if(midId == 3)
            {
                midG.change(3);
            }
            else if(midId == 4 || midId == 16 || midId == 17 || midId == 18)
            {
                midG.change(4);
            }
            else if(midId == 8 || midId == 9)
            {
                midG.change(5);
            }
            else if(midId == 12 || midId == 13)
            {
                midG.change(6);
            }
            else if(midId == 14 || midId == 15)
            {
                midG.change(7);
            }
        }
    }
}
