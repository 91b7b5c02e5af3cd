/*
 * On the loading scene, handles two one-shot flags from PlayerPrefs. If PlayPreview set "spec",
 * the ball is hidden once and the flag cleared. If "pm" is 1, the scene changer is put into editor
 * mode and the credits are hidden.
 */
using UnityEngine;

public class LevelRunInManager : MonoBehaviour
{
    public bool isLoad;
    public GameObject Ball;
    public SceneChanger scnC;
    public GameObject Credits;

    public void PlayPreview() {
        PlayerPrefs.SetInt("spec", 1);
    }

    // Start is called before the first frame update
    void Start()
    {
        if(isLoad) {
            if(PlayerPrefs.GetInt("spec") == 1) {
                PlayerPrefs.SetInt("spec", 0);
                Ball.SetActive(false);
            }

            if(PlayerPrefs.GetInt("pm") == 1) {
                scnC.Editor = true;
                Credits.SetActive(false);
            }
        }
    }
}
