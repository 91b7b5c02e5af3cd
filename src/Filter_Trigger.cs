/*
 * Once this object's z drops below 3.75, it shows at most one of three objects according to theme.
 * Theme 0 hides all three and themes 1 to 3 show only the matching one. canChange makes this run
 * once, and any other theme value changes nothing but still uses up the trigger.
 */
using UnityEngine;

public class Filter_Trigger : MonoBehaviour
{
    public GameObject[] gameObj;
    public int theme;

    private bool canChange = true;
    private float z;

    // Update is called once per frame
    void Update()
    {   
        z = transform.position.z;
        if(z < 3.75 && canChange) {
            if(theme == 0) {
                gameObj[0].SetActive(false);
                gameObj[1].SetActive(false);
                gameObj[2].SetActive(false);
            } else if (theme == 1) {
                gameObj[0].SetActive(true);
                gameObj[1].SetActive(false);
                gameObj[2].SetActive(false);
            } else if(theme == 2) {
                gameObj[0].SetActive(false);
                gameObj[1].SetActive(true);
                gameObj[2].SetActive(false);
            } else if(theme == 3) {
                gameObj[0].SetActive(false);
                gameObj[1].SetActive(false);
                gameObj[2].SetActive(true);
            }
            canChange = false;
        }
    }
}
