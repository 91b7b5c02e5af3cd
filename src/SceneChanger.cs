/*
 * Loads scenes by build index. With Editor set, change acts only on scene 0, loading scene 2 in
 * its place, and ignores every other index. Otherwise it replaces the open scenes with the
 * requested one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{   
    [HideInInspector]
    public bool Editor;

    public void ExtraLoad(int scene){
        SceneManager.LoadScene(scene, LoadSceneMode.Additive);
    }

    public void Unload(int scene){
        SceneManager.UnloadSceneAsync(scene);
    }

    public void change(int scene)
    {
        if(Editor)
        {
            if(scene == 0)
            {
                SceneManager.LoadScene(2);
            }
        }else{
            SceneManager.LoadScene(scene);
        }
    }

    public void restart(){
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void quit(){
        Application.Quit();
    }
}
