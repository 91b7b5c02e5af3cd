/*
 * Shows one midground object: change activates the entry whose index equals id and deactivates the
 * rest, so an id out of range hides all of them.
 */
using UnityEngine;

public class MidGround : MonoBehaviour
{
    public GameObject[] MidGrounds;

    public void change(int id)
    {
        for(int i = 0; i < MidGrounds.Length; i++)
        {
            if(id == i)
            {
                MidGrounds[i].SetActive(true);
            }else{
                MidGrounds[i].SetActive(false);
            }
        }
    }
}
