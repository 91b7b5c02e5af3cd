/*
 * Loads a level from the menu and then switches to scene 1. Import copies a chosen .rsr over the
 * working file, and SetData pulls its layout PNG into outputTex and its music into the music file.
 * LoadLevel instead copies a built-in texture.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using SimpleFileBrowser;

public class LevelLoader : MonoBehaviour
{
    public Sprite icon;
    public Texture2D outputTex;
    public SceneChanger scnChg;
    public Text browse;
    public Texture2D[] tex;
    public GameObject panel;

    /// <summary>
    /// Cleared after the first successful LoadLevel so repeated clicks do not load twice.
    /// </summary>
    private bool fastTrigger = true;
    void Start() {
        FileBrowser.SetFilters(false, new FileBrowser.Filter("Rolling Sky Level", ".rsr"));
        FileBrowser.SetDefaultFilter( ".rsr" );
	    FileBrowser.AddQuickLink( "Users", "C:\\Users", icon );
    }

    public void choose() {
        StartCoroutine( Import() );
    }

    IEnumerator Import()
    {
        // The panel is hidden again only if the dialog is cancelled.
        panel.SetActive(true);
        yield return FileBrowser.WaitForLoadDialog( FileBrowser.PickMode.Files, false, null, null, "Load Level File", "Play" );

        Debug.Log( FileBrowser.Success );

        if( FileBrowser.Success )
        {
            File.WriteAllBytes(Application.persistentDataPath + "/Holders/LevelBase.rsr" , File.ReadAllBytes(FileBrowser.Result[0]));
            SetData();
            scnChg.change(1);
        } else {
            panel.SetActive(false);
        }
    }
    public void SetData() {
        byte[] tempHolder;
        byte[] music;
        using (var stream = new FileStream(Application.persistentDataPath + "/Holders/LevelBase.rsr", FileMode.OpenOrCreate)) {
            using (var reader = new BinaryReader(stream)) {
                // The name, author and description blocks are read only to move past them.
                ReadBlock(reader);
                ReadBlock(reader);
                ReadBlock(reader);
                tempHolder = ReadBlock(reader);
                music = ReadBlock(reader);
            }
        }
        
        outputTex.LoadImage(tempHolder);
        // Music blocks of 5 bytes or fewer, such as the two-byte placeholder, leave the existing
        // music file unchanged.
        if(music.Length > 5) {
            File.WriteAllBytes(Application.persistentDataPath + "/Holders/MusicBase.musicholder", music);
        }
    }

    /// <summary>
    /// Same block reader as in FileManager: negative lengths throw, and lengths past the end are
    /// cut to the bytes left.
    /// </summary>
    private static byte[] ReadBlock(BinaryReader reader) {
        int length = reader.ReadInt32();
        if (length < 0) {
            throw new InvalidDataException("Invalid block length in level file.");
        }
        long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
        return reader.ReadBytes(length > remaining ? (int)remaining : length);
    }

    public void LoadLevel(int level) {
        Debug.Log(level);
        if(fastTrigger)
        {
            // Layouts must be 10 columns wide; any other width only shows the failure text.
            if(tex[level].width == 10) {
                outputTex.Resize(tex[level].width, tex[level].height);
                outputTex.SetPixels(tex[level].GetPixels());
                outputTex.Apply();
                scnChg.change(1);
                fastTrigger = false;
            } else {
                browse.text = "Fail: Something went wrong";
            }
        }
    }

}
