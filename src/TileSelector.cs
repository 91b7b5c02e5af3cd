/*
 * Picks a tile variant from which of eight numbered triggers touched a tile. TileTrigger objects
 * report their number through CheckCollider. One second after Awake, SetState activates Tiles[0]
 * when all eight fired and Tiles[14] when none did. It activates Tiles[6] when 1 to 5 stayed off
 * but some of 6 to 8 fired; any other mix activates nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TileSelector : MonoBehaviour
{
    public GameObject[] Tiles;
    bool Trigger1, Trigger2, Trigger3, Trigger4, Trigger5, Trigger6, Trigger7, Trigger8;

    private void Awake() {
        StartCoroutine(SetState());
    }

    public void CheckCollider(int Trigger){
        if(Trigger == 1){
            Trigger1 = true;
        }else if(Trigger == 2){
            Trigger2 = true;
        }else if(Trigger == 3){
            Trigger3 = true;
        }else if(Trigger == 4){
            Trigger4 = true;
        }else if(Trigger == 5){
            Trigger5 = true;
        }else if(Trigger == 6){
            Trigger6 = true;
        }else if(Trigger == 7){
            Trigger7 = true;
        }else if(Trigger == 8){
            Trigger8 = true;
        }
    }

    IEnumerator SetState()
    {
        // The wait gives the triggers time to report their contacts before the flags are read.
        yield return new WaitForSeconds(1);
        if(Trigger1 && Trigger2 && Trigger3 && Trigger4 && Trigger5 && Trigger6 && Trigger7 && Trigger8){
            Tiles[0].SetActive(true);
        }else if(!Trigger1 && !Trigger2 && !Trigger3 && !Trigger4 && !Trigger5 && !Trigger6 && !Trigger7 && !Trigger8){
            Tiles[14].SetActive(true);
        }else if(!Trigger1 && !Trigger2 && !Trigger3 && !Trigger4 && !Trigger5){
            Tiles[6].SetActive(true);
        }
    }
}
