/*
 * Turns the three editing components on or off together from a single flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseEditing : MonoBehaviour
{
    public Editor scr1;
    public EditorEnemy scr2;
    public EditorBackground scr3;

    public void SetEditingActive(bool activator)
    {
        scr1.enabled = activator;
        scr2.enabled = activator;
        scr3.enabled = activator;
    }
}
