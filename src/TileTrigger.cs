/*
 * Reports this trigger's number to the TileSelector whenever a collider tagged Tile enters it.
 */
using UnityEngine;

public class TileTrigger : MonoBehaviour
{
    public TileSelector Ts;
    public int Trigger;

    private void OnTriggerEnter(Collider other) 
    {
        if(other.CompareTag("Tile"))
        {
            Ts.CheckCollider(Trigger);
        }
    }
}
