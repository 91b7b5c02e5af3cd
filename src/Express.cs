/*
 * When tryM is set, the next Update runs Compile once and clears the flag. Compile packs both
 * textures and the music clip into a LevelData object and logs it as JSON through JsonUtility.
 */
using UnityEngine;

public class Express : MonoBehaviour
{
    public Texture2D outFloorTexture;
    public Texture2D outEnemyTexture;

    public AudioClip mus;

    public bool tryM;

    class LevelData
    {
        public Texture2D floor;
        public Texture2D Enemy;
        public AudioClip music;
    }

    private void Update()
    {
        if (tryM)
        {
            Compile();
            tryM = false;
        }
    }

    public void Compile()
    {
        LevelData lvlData = new LevelData();
        lvlData.floor = outFloorTexture;
        lvlData.Enemy = outEnemyTexture;
        lvlData.music = mus;
        Debug.Log(JsonUtility.ToJson(lvlData));
    }


}
