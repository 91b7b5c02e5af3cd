/*
 * Spawns the object prefab whose color matches the pixel for this position, then removes the
 * component so it runs once. The pixel is read at (x + 7, y + 2). At local z 0, x comes from world
 * x and y from the parent's local z; otherwise both come from local x and z. Prefabs go under
 * parent when one is set, or else under this object.
 */
using UnityEngine;

public class _MEnemyBuilder : MonoBehaviour
{
    public Texture2D tiles;
    public Transform parent;
    public _MObjReader[] colorMappings;

    void Start()
    {        
        if(transform.localPosition.z == 0){
            GenerateTObj((int)transform.position.x, (int)transform.parent.localPosition.z);
        }else{
            GenerateTObj((int)transform.localPosition.x, (int)transform.localPosition.z);
        }
        Destroy(this);
    }

    void GenerateTObj(int x, int y)
    {
        Color color = tiles.GetPixel(x + 7, y + 2);
        if(color.a == 0) {return;}

        foreach(_MObjReader colorMapping in colorMappings)
        {
            // Color.Equals compares all four channels exactly, so alpha must match too.
            if(colorMapping.color.Equals(color))
            {
                Vector3 pos = new Vector3(transform.position.x, 0, transform.position.z);
                if(parent == null){
                    Instantiate(colorMapping.prefab, pos, Quaternion.identity, transform);
                }else{
                    Instantiate(colorMapping.prefab, pos, Quaternion.identity, parent);
                }
            }
        }
    }
}
