/*
 * Reads a title and then an author from LevelBase.rsr in the Holders folder of the persistent data
 * path; each is an Int32 byte count followed by that many UTF-8 bytes. The author fills this
 * object's TextMesh and cAuthor, and the title fills cName.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Text;

public class nameReader : MonoBehaviour {
    private TextMesh text;
    public Text cName;
    public Text cAuthor;

    void Start(){
        byte[] title;
        byte[] author;
        text = GetComponent<TextMesh>();

        using(FileStream fileStream = new FileStream(Application.persistentDataPath + "/Holders/LevelBase.rsr", FileMode.Open)){
            using(BinaryReader binaryReader = new BinaryReader(fileStream)){

                title = binaryReader.ReadBytes(binaryReader.ReadInt32());
                author = binaryReader.ReadBytes(binaryReader.ReadInt32());
            }
        }

        text.text = Encoding.UTF8.GetString(author);
        cName.text = Encoding.UTF8.GetString(title);
        cAuthor.text = Encoding.UTF8.GetString(author);
    }
}
