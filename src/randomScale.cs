/*
 * Gives each ticked axis a random local scale of -1 or 1, since Random.Range(0,2) returns 0 or 1;
 * other axes stay at 1, and then this component removes itself.
 */
using UnityEngine;

public class randomScale : MonoBehaviour {
    public bool x, y, z;
    Vector3 resultPos = Vector3.one;

    void Start () {
        if(x == true){
            resultPos = new Vector3((Random.Range(0,2)*2)-1,1,1);
        }

        if(y == true){
            resultPos = new Vector3(resultPos.x,(Random.Range(0,2)*2)-1,1);
        }

        if(z == true){
            resultPos = new Vector3(resultPos.x,resultPos.y,(Random.Range(0,2)*2)-1);
        }

        transform.localScale = resultPos;
        Destroy(this);
	}
}
