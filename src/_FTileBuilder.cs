/*
 * Builds tiles from a level texture, either as a scrolling track or as a single lawn row. In track
 * mode Start builds rows 0 to 26, and Update adds rows as the object moves toward -z. Generator
 * and reverseGenerator place the whole-row prefab of colorMappings[0] or [1] when any of a row's
 * first four pixels matches its color. In lawn mode Start calls GenerateTObj for five columns,
 * reading texture row local z + 2.
 */
using UnityEngine;

public class _FTileBuilder : MonoBehaviour
{
    public Texture2D tiles;

    public _MTileReader[] colorMappings;
    public bool generateLawn;
    int currentPos, prevPos;
    float modPos;

    // Start is called before the first frame update
    void Start()
    {
        if(!generateLawn)
        { 
            // Rows 0 to 26 each get both passes, filling the track before any movement.
            for(int i = 0; i < 27; i++)
            {
                Generator(i);
                reverseGenerator(i);
            }
        }else{
            for(int x = 0; x < 5; x++)
            {
                GenerateTObj(x, (int)transform.localPosition.z - 2);
            }
        }
    }
    
    private void Update() 
    {
        if(!generateLawn)
        {
            // Each time the object moves one more whole unit toward -z, the row 26 ahead is built,
            // one row for each unit a frame moves.
            currentPos = (int)gameObject.transform.position.z;
            while(prevPos > currentPos)
            {
                prevPos--;
                modPos = prevPos - gameObject.transform.position.z;
                // Example: when prevPos steps from 0 to -1, row 1 + 26 = 27 is built, continuing
                // right after the rows Start made.
                Generator(((prevPos * -1) + 26));
                reverseGenerator(((prevPos * -1) + 26));
            }
        }
    }

    void GenerateTObj(int x, int y)
    {
        Color color = tiles.GetPixel(x, y + 4);
        // A transparent pixel means no tile.
        if(color.a == 0) {return;}

        foreach(_MTileReader colorMapping in colorMappings)
        {
            // Only RGB is compared, so alpha need not match. Each mapping whose color matches
            // spawns its own prefab.
            if(colorMapping.color.r.Equals(color.r) && colorMapping.color.g.Equals(color.g) && colorMapping.color.b.Equals(color.b))
            {
                bool[] bTiles = new bool[] {false, false};
                // Columns 0 to 4 are centered on x = 0, from -2 to 2.
                Vector3 pos = new Vector3((x - 2), 0, transform.position.z);

                // Mappings with more than one prefab pick a shape from the same-colored pixels on
                // either side in row y + 2. Prefab 0 is used when neither side matches and prefab
                // 1 when both do. Prefab 2 is turned -90 degrees about y when only the left side
                // matches, or 90 degrees when only the right side does.
                if(colorMapping.prefab.Length > 1){
                    // The x checks keep edge columns 0 and 4 from counting a neighbor beyond the
                    // five columns.
                    if(color == tiles.GetPixel(x - 1, y + 2)  && x > 0)
                    {
                        bTiles[0] = true;
                    }

                    if(color == tiles.GetPixel(x + 1, y + 2 )  && x < 4)
                    {
                        bTiles[1] = true;
                    }

                    if(!bTiles[0] && !bTiles[1]){
                        Instantiate(colorMapping.prefab[0], pos, Quaternion.Euler(new Vector3(90, 0, 0)), transform);
                    }else if(bTiles[0] && bTiles[1]){
                        Instantiate(colorMapping.prefab[1], pos, Quaternion.Euler(new Vector3(90, 0, 0)), transform);
                    }else if(bTiles[0] && !bTiles[1]){
                        Instantiate(colorMapping.prefab[2], pos, Quaternion.Euler(new Vector3(90, -90, 0)), transform);
                    }else if(!bTiles[0] && bTiles[1]){
                        Instantiate(colorMapping.prefab[2], pos, Quaternion.Euler(new Vector3(90, 90, 0)), transform);
                    }else{
                        Instantiate(colorMapping.prefab[0], pos, Quaternion.identity, transform);
                    }
                }else{
                    Instantiate(colorMapping.prefab[0], pos, Quaternion.identity, transform);
                }
            }
        }
    }

    void Generator(int i)
    {
        bool lawnCheck = false;
        for(int j = 0; j < 4; j++)
        {
            Color color = tiles.GetPixel(j, i);
            if(colorMappings[0].color.r.Equals(color.r) && colorMappings[0].color.g.Equals(color.g) && colorMappings[0].color.b.Equals(color.b))
            {
                lawnCheck = true;
            }
        }

        if(lawnCheck)
        {
            // Row i is placed at z = i + the builder's z - 2; with the builder at z 0, row 5 sits
            // at z 3.
            Instantiate(colorMappings[0].prefab[0], new Vector3(0, 0, i + transform.position.z - 2), Quaternion.identity, transform);
        }
    }

    void reverseGenerator(int i)
    {
        bool lawnCheck = false;
        for(int j = 0; j < 4; j++)
        {
            Color color = tiles.GetPixel(j, i);
            if(colorMappings[1].color.r.Equals(color.r) && colorMappings[1].color.g.Equals(color.g) && colorMappings[1].color.b.Equals(color.b))
            {
                lawnCheck = true;
            }
        }

        if(lawnCheck)
        {
            Instantiate(colorMappings[1].prefab[0], new Vector3(0, 0, i + transform.position.z - 2), Quaternion.identity, transform);
        }
    }
}
