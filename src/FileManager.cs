/*
 * Keeps one working level file, LevelBase.rsr under the persistent Holders folder. It holds five
 * blocks in a fixed order: name, author, description, a PNG of the holder texture, and music.
 * SaveLocal writes the blocks, and Load, SetLevelData, LoadMainData and ImportFile read them back
 * through ReadBlock in the same order. OpenWindow starts file-browser coroutines that copy that
 * file to or from a chosen path, import music, or load a bare PNG layout. Imports overwrite the
 * working file first and then refresh the UI and the three editors through SetLevelData and
 * restart. The description block doubles as a password, checked through the SetPassWord and
 * Confirm handshake.
 */
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SimpleFileBrowser;

public class FileManager : MonoBehaviour
{
    /// <summary>
    /// Editing is switched back on through this after each dialog closes.
    /// </summary>
    public PauseEditing PE;

    /// <summary>
    /// Level layout texture: SaveLocal stores it as PNG, pixel (0,1) red holds the music choice,
    /// green the speed, and the alpha of (2,2) the theme.
    /// </summary>
    public Texture2D holder;

    public Editor GEditor;
    public EditorEnemy EEditor;
    public EditorBackground BEditor;

    public InputField inputName;
    public InputField inputAuthor;

    public GameObject chooseButton;
    public Dropdown musicSelecion;
    public Slider levelSpeed;

    public ThemeChanger themeChanger;

    public GameObject passwordPanel;




    private string LevelName = "Untitled Level";

    private string Author = "???";

    private byte[] levelData;

    private byte[] levelNameData;

    private byte[] authorData;

    /// <summary>
    /// "0" is what ImportFile treats as having no password.
    /// </summary>
    private string Description = "0";

    /// <summary>
    /// Two-byte placeholder used when no music file was imported.
    /// </summary>
    private byte[] MusicData = {1, 1};

    private byte[] descriptionData;

    private string Password = "0";

    /// <summary>
    /// Set by Confirm; ImportFile polls it every frame while the password panel is open.
    /// </summary>
    private bool waitPassword;

    /// <summary>
    /// Kept so the import coroutine can stop itself after a wrong password.
    /// </summary>
    private IEnumerator coroutine;

    void Start()
    {
        FileBrowser.AddQuickLink("Users", "C:\\Users", null);

        // When "pm" is 1, name, author and music are restored from the last saved working file,
        // which stays empty until a level is saved or imported.
        if(PlayerPrefs.GetInt("pm") == 1 && new FileInfo(Application.persistentDataPath + "/Holders/LevelBase.rsr").Length > 0) {
            LoadMainData();
        }
    }

    /// <summary>
    /// Each block is a 4-byte Int32 length followed by that many bytes, so "Untitled Level" is
    /// written as 14 and then 14 bytes. FileMode.Create truncates any older, longer file.
    /// </summary>
    public void SaveLocal() {
        levelNameData = Encoding.ASCII.GetBytes(LevelName);
        authorData = Encoding.ASCII.GetBytes(Author);
        descriptionData = Encoding.ASCII.GetBytes(Description);
        levelData = holder.EncodeToPNG();
        using (var stream = new FileStream(Application.persistentDataPath + "/Holders/LevelBase.rsr", FileMode.Create)) {
            using (var writer = new BinaryWriter(stream)) {
                writer.Write(levelNameData.Length);
                writer.Write(levelNameData, 0, levelNameData.Length);
                writer.Write(authorData.Length);
                writer.Write(authorData, 0, authorData.Length);
                writer.Write(descriptionData.Length);
                writer.Write(descriptionData, 0, descriptionData.Length);
                writer.Write(levelData.Length);
                writer.Write(levelData, 0, levelData.Length);
                writer.Write(MusicData.Length);
                writer.Write(MusicData, 0, MusicData.Length);
            }
        }
    }

    /// <summary>
    /// Fills the byte fields only; the texture and UI are untouched. OpenOrCreate turns a missing
    /// file into an empty one, on which the first ReadInt32 throws EndOfStreamException.
    /// </summary>
    public void Load() {
        using (var stream = new FileStream(Application.persistentDataPath + "/Holders/LevelBase.rsr", FileMode.OpenOrCreate)) {
            using (var reader = new BinaryReader(stream)) {
                levelNameData = ReadBlock(reader);
                authorData = ReadBlock(reader);
                descriptionData = ReadBlock(reader);
                levelData = ReadBlock(reader);
                MusicData = ReadBlock(reader);
            }
        }
    }

    public void SetName(string name) {
        LevelName = name;
    }

    public void SetAuthor(string name) {
        Author = name;
    }

    public void SetDescription(string name) {
        Description = name;
    }

    /// <summary>
    /// 1 saves, 2 imports music, 3 imports a level, 4 loads an old PNG layout; any other Id does
    /// nothing.
    /// </summary>
    public void OpenWindow(int Id) {
        if(Id == 1) {
            FileBrowser.SetFilters(false, new FileBrowser.Filter("Rolling Sky Level", ".rsr"));
            FileBrowser.SetDefaultFilter( ".rsr" );
            StartCoroutine(SaveFile());
        } else if (Id == 2){
            FileBrowser.SetFilters(false, new FileBrowser.Filter("Music File", ".mp3"));
            FileBrowser.SetDefaultFilter( ".mp3" );
            StartCoroutine(ImportMusic());
        } else if (Id == 3){
            FileBrowser.SetFilters(false, new FileBrowser.Filter("Rolling Sky Level", ".rsr"));
            FileBrowser.SetDefaultFilter( ".rsr" );
            coroutine = ImportFile();
            StartCoroutine(coroutine);
        } else if(Id == 4) {
            FileBrowser.SetFilters(false, new FileBrowser.Filter("Rolling Sky Level", ".png"));
            FileBrowser.SetDefaultFilter( ".png" );
            StartCoroutine(LoadImage());
        }
    }

    /// <summary>
    /// Reads the working file, loads its PNG into holder, normalises the layout size and pushes
    /// name, author, speed, theme and music choice into the UI.
    /// </summary>
    public void SetLevelData() {
        byte[] levelNameByte;
        byte[] authorByte;
        byte[] tempholder;
        using (var stream = new FileStream(Application.persistentDataPath + "/Holders/LevelBase.rsr", FileMode.OpenOrCreate)) {
            using (var reader = new BinaryReader(stream)) {
                levelNameByte = ReadBlock(reader);
                authorByte = ReadBlock(reader);
                descriptionData = ReadBlock(reader);
                tempholder = ReadBlock(reader);
                MusicData =  ReadBlock(reader);
            }
        }

        // LoadImage gives holder the PNG's own width and height, which the copy loops below rely
        // on.
        holder.LoadImage(tempholder);

        // x1 is incremented before use, so index 0 stays empty and the array needs one extra slot.
        Color[] tempColor = new Color[holder.width * holder.height + 1];
        int x1 = 0;
        for(int y = 0; y < holder.height; y++) {
            for(int x = 0; x < holder.width; x++) {
                x1++;
                tempColor[x1] = holder.GetPixel(x, y);
            }
        }
        
        int olderHeight = holder.height;
        int olderWidth = holder.width;

        x1 = 0;
        // Every layout becomes 10 columns by 2002 rows. Resize leaves the pixels undefined, so the
        // whole texture is cleared before the old rows are written back at their old width, cut to
        // 10 columns. Rows above the old height and columns past the old width stay transparent.
        holder.Resize(10, 2002);
        for(int y = 0; y < holder.height; y++) {
            for(int x = 0; x < holder.width; x++) {
                holder.SetPixel(x, y, Color.clear);
            }
        }
        // For an 8 x 100 source, row y gets its 8 pixels at x 0-7 and rows 100-2001 stay clear.
        // For a 12-wide source, x1 still advances over columns 10 and 11, so the next row starts
        // at the right pixel.
        for(int y = 0; y < olderHeight; y++) {
            for(int x = 0; x < olderWidth; x++) {
                x1++;
                if(x < holder.width) {
                    holder.SetPixel(x, y, tempColor[x1]);
                }
            }
        }

        inputName.text = Encoding.UTF8.GetString(levelNameByte);
        inputAuthor.text = Encoding.UTF8.GetString(authorByte);
        // The green channel scaled back to 0-255 is the level speed.
        levelSpeed.value = holder.GetPixel(0,1).g * 255;
        Debug.Log(holder.GetPixel(0,1).g * 255);

        // An alpha of 1 gives theme 0; an alpha of 250/255 gives theme 5.
        themeChanger.Change(255 - (int)(holder.GetPixel(2, 2).a * 255));

        // The red channel of pixel (0,1) selects built-in music n, shown as dropdown entry n - 1. A
        // value of 0 means custom music, shown as entry 5 with the choose button visible.
        if((int)(holder.GetPixel(0, 1).r * 255) == 0) {
            musicSelecion.value = 5;
        } else {
            musicSelecion.value = (int)(holder.GetPixel(0, 1).r * 255) - 1;
        }

        if(holder.GetPixel(0, 1).r * 255 == 0) {
            chooseButton.SetActive(true);
        } else
        {
            chooseButton.SetActive(false);
        }
    }

    /// <summary>
    /// Called from the password field; ImportFile compares this to the level's description block.
    /// </summary>
    public void SetPassWord(string pass) {
        Password = pass;
    }

    public void Confirm() {
        waitPassword = true;
    }

    /// <summary>
    /// Reads only the name, author and music blocks from the file. Speed and music choice come from
    /// whatever holder already holds, not from the file's PNG.
    /// </summary>
    public void LoadMainData() {
        byte[] levelNameByte;
        byte[] authorByte;
        using (var stream = new FileStream(Application.persistentDataPath + "/Holders/LevelBase.rsr", FileMode.OpenOrCreate)) {
            using (var reader = new BinaryReader(stream)) {
                levelNameByte = ReadBlock(reader);
                authorByte = ReadBlock(reader);
                ReadBlock(reader);
                ReadBlock(reader);
                MusicData =  ReadBlock(reader);
            }
        }
        levelNameData = levelNameByte;
        authorData = authorByte;

        inputName.text = Encoding.UTF8.GetString(levelNameByte);
        inputAuthor.text = Encoding.UTF8.GetString(authorByte);
        levelSpeed.value = holder.GetPixel(0,1).g * 255;
        
        if((int)(holder.GetPixel(0, 1).r * 255) == 0) {
            musicSelecion.value = 5;
        } else {
            musicSelecion.value = (int)(holder.GetPixel(0, 1).r * 255) - 1;
        }

        if(holder.GetPixel(0, 1).r * 255 == 0) {
            chooseButton.SetActive(true);
        } else
        {
            chooseButton.SetActive(false);
        }
    }


    /// <summary>
    /// The chosen file overwrites the working file before its password is checked. The old bytes
    /// are kept in memory so a wrong password can put them back.
    /// </summary>
    IEnumerator ImportFile()
    {
        yield return FileBrowser.WaitForLoadDialog(FileBrowser.PickMode.Files, false, null, null, "Load Level File", "load");

        if (FileBrowser.Success)
        {
            // File.ReadAllBytes throws if the working file does not exist yet.
            byte[] last = File.ReadAllBytes(Application.persistentDataPath + "/Holders/LevelBase.rsr");
            File.WriteAllBytes(Application.persistentDataPath + "/Holders/LevelBase.rsr", File.ReadAllBytes(FileBrowser.Result[0]));

            byte[] passByte;
            using (var stream = new FileStream(Application.persistentDataPath + "/Holders/LevelBase.rsr", FileMode.OpenOrCreate)) {
                using (var reader = new BinaryReader(stream)) {
                    ReadBlock(reader);
                    ReadBlock(reader);
                    passByte = ReadBlock(reader);
                }
            }
            // Both "0" and "No Description" count as having no password.
            if(Encoding.ASCII.GetString(passByte) != "0" && Encoding.ASCII.GetString(passByte) != "No Description") {
                passwordPanel.SetActive(true);
                waitPassword = false;
                // Yields one frame at a time until Confirm sets the flag.
                while(!waitPassword) {
                    yield return null;
                }
                if(Password != Encoding.ASCII.GetString(passByte)) {
                    File.WriteAllBytes(Application.persistentDataPath + "/Holders/LevelBase.rsr", last);
                    passwordPanel.SetActive(false);
                    PE.SetEditingActive(true);
                    // Ends this coroutine here, so the level is neither applied nor reloaded.
                    StopCoroutine(coroutine);
                } else {
                    PE.SetEditingActive(true);
                    passwordPanel.SetActive(false);
                    SetLevelData();
                    // The imported music block replaces the current music file.
                    File.WriteAllBytes(Application.persistentDataPath + "/Holders/MusicBase.musicholder" , MusicData);
                    restart();
                }
            } else {
                PE.SetEditingActive(true);
                SetLevelData();
                File.WriteAllBytes(Application.persistentDataPath + "/Holders/MusicBase.musicholder" , MusicData);
                restart();
            }
        }
    }


    /// <summary>
    /// Loads the PNG straight into holder without touching the working file, so name, author and
    /// music stay as they were.
    /// </summary>
    IEnumerator LoadImage() {
        yield return FileBrowser.WaitForLoadDialog(FileBrowser.PickMode.Files, false, null, null, "Load Old Level", "load");
        PE.SetEditingActive(true);
        if(FileBrowser.Success) {
            holder.LoadImage(File.ReadAllBytes(FileBrowser.Result[0]));
            restart();
        }
    }

    /// <summary>
    /// SaveLocal runs first so the copied file holds the current texture and text fields.
    /// </summary>
    IEnumerator SaveFile() {
        yield return FileBrowser.WaitForSaveDialog(FileBrowser.PickMode.Files, false, null, null, "Save Level File", "Save");
        PE.SetEditingActive(true);
        if (FileBrowser.Success)
        {
            SaveLocal();
            File.WriteAllBytes(FileBrowser.Result[0], File.ReadAllBytes(Application.persistentDataPath + "/Holders/LevelBase.rsr"));
        }
    }
    IEnumerator ImportMusic()
    {
        yield return FileBrowser.WaitForLoadDialog(FileBrowser.PickMode.Files, false, null, null, "Load Music", "Select");
        PE.SetEditingActive(true);
        if (FileBrowser.Success)
        {
            // Kept in MusicData so the next SaveLocal embeds it in the level.
            MusicData = File.ReadAllBytes(FileBrowser.Result[0]);
            File.WriteAllBytes(Application.persistentDataPath + "/Holders/MusicBase.musicholder" , MusicData);
        }
    }
    /// <summary>
    /// A negative length throws. A length past the end is cut to what is left, so a length of 100
    /// with 40 bytes remaining returns 40 bytes.
    /// </summary>
    private static byte[] ReadBlock(BinaryReader reader) {
        int length = reader.ReadInt32();
        if (length < 0) {
            throw new InvalidDataException("Invalid block length in level file.");
        }
        long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
        return reader.ReadBytes(length > remaining ? (int)remaining : length);
    }

    /// <summary>
    /// Each editor clears its grid before reloading, so nothing from the previous layout remains.
    /// </summary>
    private void restart() {
        GEditor.ClearGrid();
        GEditor.LoadLevel();
        EEditor.ClearGrid();
        EEditor.LoadLevel();
        BEditor.ClearGrid();
        BEditor.LoadLevel();
    }
}
