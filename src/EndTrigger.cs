/*
 * Calls Win on the LevelManager when this collider meets one tagged "EndLvl".
 */
using UnityEngine;

public class EndTrigger : MonoBehaviour
{
    public LevelManager mng;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("EndLvl"))
        {
            mng.Win();
        }

    }
}
