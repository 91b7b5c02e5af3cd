/*
 * Turns enemy button presses into EditorEnemy.selectedObj. ID 0 selects erasing, a new ID picks
 * the first id of its EnemySet, and pressing the same ID again cycles through that set's ids,
 * relabelling the button each time. A button that loses the selection is reset to its first name.
 */
using UnityEngine;

public class EnemyChooser : MonoBehaviour
{
    public EditorEnemy eEditor;
    public EnemySet[] eSet;
    private int lastSelected;
    private int selectProgress;
    

    public void ChangeEnemy(int ID)
    {
        if (ID == 0)
        {

            eEditor.selectedObj = 0;
            if (lastSelected != 0)
            {
                eSet[lastSelected-1].text.text = eSet[lastSelected - 1].name[0];
            }
            selectProgress = 0;
            lastSelected = 0;
            
        }
        else
        {
            if (lastSelected == ID)
            {

                selectProgress += 1;
                // Wraps around: with three ids, progress 2 steps to 3, which exceeds 2, so it
                // returns to 0.
                if (selectProgress > eSet[ID - 1].id.Length - 1)
                {
                    selectProgress = 0;
                }
                Set(ID - 1, selectProgress);
            }
            else
            {
                if (lastSelected != 0)
                {
                    eSet[lastSelected-1].text.text = eSet[lastSelected-1].name[0];
                }
                lastSelected = ID;
                selectProgress = 0;
                Set(ID - 1, 0);
            }
            
        }
    }

    private void Set(int objId, int objProgress)
    {
        eEditor.selectedObj = eSet[objId].id[objProgress];
        eSet[objId].text.text = eSet[objId].name[objProgress];
    }
}
