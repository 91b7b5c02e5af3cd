/*
 * Each frame compares the top-left pixel of the material's main texture against each pixelType
 * color. The entry of set with the same index is shown on a match and hidden otherwise. The object
 * destroys itself once it passes z = -10.
 */
using UnityEngine;

public class Sorter : MonoBehaviour
{

    public Material mat;
    public Color[] pixelType;
    public GameObject[] set;
    Texture2D holder;
    
    // Update is called once per frame
    void Update()
    {
        holder = (mat.GetTexture("_MainTex") as Texture2D);
        for(int i =0; i< pixelType.Length; i++){
            if(holder.GetPixel(0, holder.height-1) == pixelType[i]){
                set[i].SetActive(true);
            }else{
                set[i].SetActive(false);
            }
        }

        if(transform.position.z < -10){
            Destroy(gameObject);
        }
    }
}
