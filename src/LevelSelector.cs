/*
 * Scrolls a horizontal level list in steps of 1000 units and reacts to the selected entry.
 * switchLevel moves the target x by one step, but only after the list has reached its previous
 * target. Update slides the list toward that target at 2000 units per second. checkLevel turns the
 * target into an index into levelList and switches theme and music when the index changes.
 * Stepping back from the first entry swaps the level panel for the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelector : MonoBehaviour
{
    public RectTransform LevelList;
    public GameObject LevelG, MenuG;
    public _MLevelSet[] levelList;
    public ThemeChanger themChg;
    public AudioSource audSoc;
    public GameObject nextButton;
    /// <summary>
    /// clamps and clampe are the first and last x positions; at 1000 per step, 0 to -5000 gives six
    /// entries.
    /// </summary>
    float actualPos, goalPos, clamps = 0, clampe = -5000;
    int updatechange;
    bool reached;
    Vector2 pos;

    void Start()
    {
        pos.x = LevelList.localPosition.x;
        pos.y = LevelList.localPosition.y;
    }

    void Update()
    {
        checkLevel();

        LevelList.localPosition = Vector2.MoveTowards(LevelList.localPosition, pos, (Time.deltaTime * 2000));

        if(LevelList.transform.localPosition.x == pos.x){
            reached = true;
        }else{
            reached = false;
        }

        // Below -4000 the list is moving to or showing the last entry, so there is no next entry
        // to offer.
        if(LevelList.transform.localPosition.x < (clampe + 1000)){
            nextButton.SetActive(false);
        }else{
            nextButton.SetActive(true);
        }
    }

   public void switchLevel(bool prev)
    {
        if(reached)
        {
            actualPos = LevelList.localPosition.x;

            if(prev){
                if(actualPos != clamps){
                    goalPos = actualPos + 1000;
                    pos.x = goalPos;
                }else{
                    MenuG.SetActive(true);
                    LevelG.SetActive(false);
                }
            }else{
                if(actualPos != clampe){
                    goalPos = actualPos - 1000;
                    pos.x = goalPos;
                }
            }
        }
    }

    public void checkLevel()
    {
        // Example: goalPos -3000 gives index 3. updatechange starts at 0, so index 0 triggers no
        // change until another index has been shown.
        int idx =(int)goalPos / -1000;
        int idt = levelList[idx].themeId;

        if(updatechange != idx)
        {
            updatechange = idx;

            themChg.Change(idt);
            audSoc.Stop();
            audSoc.PlayOneShot(levelList[idx].music);
        }
    }
}
