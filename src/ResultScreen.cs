/*
 * Animates the result once Finish is called. t grows by 3 per second, so the slider and text count
 * from 0 to finalPercentage in about a third of a second. After that the buttons become
 * interactable and the animation stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultScreen : MonoBehaviour
{
    public Text percentage;
    public Slider percentageSlider;
    public Button[] button;
    public float finalPercentage;
    float t;
    bool loop;

    public void Finish(){
        loop = true;
    }

    private void Update() 
    {
        if(loop)
        {
            t += 3 * Time.deltaTime;
            percentageSlider.value = Mathf.Lerp(0, finalPercentage, t);
            percentage.text = Mathf.Lerp(0, finalPercentage, t).ToString("0") + "%";
            if(t > 1)
            {
                for(int i = 0; i < button.Length; i++)
                {
                    button[i].interactable = true;
                }
                loop = false;
            }
        }
    }
}
