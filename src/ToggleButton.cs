/*
 * Flips a two-state button on each click, invoking ToggleOn or ToggleOff and tinting its Image
 * green when on and red when off. active holds the current state, and presetting it decides which
 * way the first click goes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour
{
    public UnityEvent ToggleOn, ToggleOff;
    Image img;
    public bool active;

    private void Start()
    {
        img = gameObject.GetComponent<Image>();
    }

    public void click()
    {
        if(active){
            ToggleOff.Invoke();
            img.color = new Color(1, 0.2392157f, 0.2392157f);
            active = false;
        }else{
            ToggleOn.Invoke();
            img.color = new Color(0.2392157f, 1, 0.2392157f);
            active = true;
        }
    }
}
