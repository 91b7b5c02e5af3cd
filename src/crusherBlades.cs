/*
 * Spins blade about world Y by rotationSpeed × 100 degrees per second, wrapping the angle once it
 * passes 360.
 */
using UnityEngine;

public class crusherBlades : MonoBehaviour
{
    public Transform blade;
    public float rotationSpeed = 1;
    private float t;

    void Update()
    {
        t += rotationSpeed*100*Time.deltaTime;

        blade.eulerAngles = new Vector3(0,t,0);
        if(t > 360){
            t-=360;
        }
    }
}
