/*
 * Builds a scrolling level from a texture, turning each pixel row into a z row and each column
 * into an x lane, and spawning as children the prefabs of every mapping whose RGB matches the
 * pixel. Start lays down rows 0 to 26 at once; Update adds one further row for each whole unit the
 * object's z falls, and can also spawn a single cell on request. For mappings with several
 * prefabs, GenerateTObj picks the piece and its rotation from which of the eight neighbouring
 * pixels share the colour. Update writes prevPos and modPos, and GenerateTObj reads them to place
 * each new row.
 */
using System;
using UnityEngine;

public class _MTileBuilder : MonoBehaviour
{
    /// <summary>
    /// Level source image; a cell at row y reads texture row y+2, and Start and Update scan columns
    /// 0 to width-6.
    /// </summary>
    public Texture2D tiles;
    /// <summary>
    /// Theme-change prefabs, chosen by the pixel's alpha in GenerateTObj; the array must cover
    /// every index the texture's alpha values produce.
    /// </summary>
    public GameObject[] themeChg;
    /// <summary>
    /// Each entry pairs an RGB colour with either one prefab or a set of at least fifteen shaped
    /// pieces, since the neighbour chain indexes up to prefab[14].
    /// </summary>
    public _MTileReader[] colorMappings;
    public bool isTile;
    /// <summary>
    /// Cell coordinates spawned by Update the next time generate is set.
    /// </summary>
    public int posX;
    public int posY;
    /// <summary>
    /// One-shot flag that Update clears right after spawning the cell at posX, posY.
    /// </summary>
    public bool generate;
    /// <summary>
    /// currentPos is the object's z truncated to an int each frame; prevPos is the lowest such
    /// value rows have been built for, starting at 0.
    /// </summary>
    int currentPos, prevPos;
    /// <summary>
    /// Fraction of a unit by which the object's z lies past prevPos when a row is built; it is
    /// subtracted from the new row's z.
    /// </summary>
    float modPos;

    void Start()
    {
        // Rows 0 to 26 give 27 initial rows; the first row Update adds is 27, so the strip
        // continues without a gap or overlap.
        for (int j = 0; j < 27; j++){
            for (int i = 0; i < tiles.width-5; i++) { GenerateTObj(i,j); }
        }   
    }

	void Update () {
        if(generate){
            GenerateTObj(posX,posY);
            generate = false;
        }

        // The int cast truncates toward zero, so any z between 0 and -0.99 still gives 0 and the
        // first added row waits until z reaches -1.
        currentPos = (int)gameObject.transform.position.z;

        // Runs while the truncated z is below the last value seen, so each whole unit of backward
        // movement adds one row, even when a frame moves several units. Moving forward never
        // removes or rebuilds rows.
        while(prevPos > currentPos){
            prevPos--;
            // For z = -1.2, prevPos becomes -1 and modPos = -1 - (-1.2) = 0.2.
            modPos = prevPos - gameObject.transform.position.z;

            for(int i = 0; i < tiles.width-5; i++){
                // Row index is 26 - prevPos, so prevPos -1 gives row 27 and -2 gives row 28.
                GenerateTObj(i,(prevPos*-1)+26);
            }
        }
    }

    void GenerateTObj(int x, int y)
    {
        // The +2 row offset means cell 0 reads texture row 2, with rows 1 and 3 as its below and
        // above neighbours.
        Color pixel = tiles.GetPixel(x,y+2);

        // Alpha 0 spawns nothing at all, not even a theme-change object.
        if(pixel.a == 0){
            return;
        }

        // The loop has no break, so every mapping whose RGB matches spawns its own object; alpha
        // plays no part in the match, and channels must be exactly equal.
        foreach (_MTileReader colorMapping in colorMappings) {
            if(colorMapping.color.r.Equals(pixel.r) && colorMapping.color.g.Equals(pixel.g) && colorMapping.color.b.Equals(pixel.b)){
                // Flags start false, so a neighbour outside the lane bounds counts as a different
                // colour.
                bool[] tile = new bool[8];
                // x-2 centres the lanes, columns 0 to 4 becoming x -2 to 2. z is y + prevPos -
                // modPos, which is y plus the object's z when the row was built: in the -1.2
                // example row 27 lands at z 25.8. In Start both values are 0, so z equals y.
                Vector3 pos = new Vector3(x-2, 0, y+prevPos-modPos);

                if(colorMapping.prefab.Length>1){
                    // Neighbour order: 0 1 2 is the row above (left, centre, right), 3 and 4 are
                    // left and right, 5 6 7 is the row below. The x bounds keep pieces from
                    // joining across the lane edges; left checks need x > 0 and right checks need
                    // x < 4.
                    if(pixel.r == tiles.GetPixel(x-1,y+3).r && pixel.g == tiles.GetPixel(x-1,y+3).g && pixel.b == tiles.GetPixel(x-1,y+3).b && x > 0){                    
                        tile[0] = true;
                    }

                    if(pixel.r == tiles.GetPixel(x,y+3).r && pixel.g == tiles.GetPixel(x,y+3).g && pixel.b == tiles.GetPixel(x,y+3).b){
                        tile[1] = true;
                    }

                    if(pixel.r == tiles.GetPixel(x+1,y+3).r && pixel.g == tiles.GetPixel(x+1,y+3).g && pixel.b == tiles.GetPixel(x+1,y+3).b && x < 4){
                        tile[2] = true;
                    }

                    if(pixel.r == tiles.GetPixel(x-1,y+2).r && pixel.g == tiles.GetPixel(x-1,y+2).g && pixel.b == tiles.GetPixel(x-1,y+2).b && x > 0){
                        tile[3] = true;
                    }

                    if(pixel.r == tiles.GetPixel(x+1,y+2).r && pixel.g == tiles.GetPixel(x+1,y+2).g && pixel.b == tiles.GetPixel(x+1,y+2).b && x < 4){
                        tile[4] = true;
                    }

                    if(pixel.r == tiles.GetPixel(x-1,y+1).r && pixel.g == tiles.GetPixel(x-1,y+1).g && pixel.b == tiles.GetPixel(x-1,y+1).b && x > 0){
                        tile[5] = true;
                    }

                    if(pixel.r == tiles.GetPixel(x,y+1).r && pixel.g == tiles.GetPixel(x,y+1).g && pixel.b == tiles.GetPixel(x,y+1).b){
                        tile[6] = true;
                    }

                    if(pixel.r == tiles.GetPixel(x+1,y+1).r && pixel.g == tiles.GetPixel(x+1,y+1).g && pixel.b == tiles.GetPixel(x+1,y+1).b && x < 4){
                        tile[7] = true;
                    }

                    // Branches are tested in order and the first match wins, so a full
                    // eight-neighbour block is caught here before the looser patterns below;
                    // moving a branch changes which piece later cases get.
                    if(tile[0] && tile[1] && tile[2] && tile[3] && tile[4] && tile[5] && tile[6] && tile[7]){
                        Instantiate(colorMapping.prefab[0],pos,Quaternion.Euler(new Vector3(90,0,0)),transform);
                    }else if (!tile[1] && !tile[3] && !tile[4] && !tile[6]){
                        Instantiate(colorMapping.prefab[1],pos,Quaternion.Euler(new Vector3(90,0,0)),transform);
                    }else if (tile[1] && tile[2] && !tile[3] && tile[4] && tile[6] && tile[7]){
                        Instantiate(colorMapping.prefab[2],pos,Quaternion.Euler(new Vector3(90,0,90)),transform);
                    }else if (tile[0] && tile[1] && tile[3] && !tile[4] && tile[5] && tile[6]){
                        Instantiate(colorMapping.prefab[2],pos,Quaternion.Euler(new Vector3(90,0,270)),transform);
                    }else if (!tile[1] && tile[3] && tile[4] && tile[5] && tile[6] && tile[7]){
                        Instantiate(colorMapping.prefab[2],pos,Quaternion.Euler(new Vector3(90,0,0)),transform);
                    }else if (tile[0] && tile[1] && tile[2] && tile[3] && tile[4] && !tile[6]){
                        Instantiate(colorMapping.prefab[2],pos,Quaternion.Euler(new Vector3(90,0,180)),transform);
                    }else if (!tile[1] && !tile[3] && tile[4] && tile[6] && tile[7]){
                        Instantiate(colorMapping.prefab[3],pos,Quaternion.Euler(new Vector3(90,0,90)),transform);
                    }else if (!tile[1] && tile[3] && !tile[4] && tile[5] && tile[6]){
                        Instantiate(colorMapping.prefab[3],pos,Quaternion.Euler(new Vector3(90,0,0)),transform);
                    }else if (tile[0] && tile[1] && tile[3] && !tile[4] && !tile[6]){
                        Instantiate(colorMapping.prefab[3],pos,Quaternion.Euler(new Vector3(90,0,270)),transform);
                    }else if (tile[1] && tile[2] && !tile[3] && tile[4] && !tile[6]){
                        Instantiate(colorMapping.prefab[3],pos,Quaternion.Euler(new Vector3(90,0,180)),transform);
                    }else if (!tile[1] && tile[3] && tile[4] && !tile[6]){
                        Instantiate(colorMapping.prefab[4],pos,Quaternion.Euler(new Vector3(90,0,0)),transform);
                    }else if (tile[1] && !tile[3] && !tile[4] && tile[6]){
                        Instantiate(colorMapping.prefab[4],pos,Quaternion.Euler(new Vector3(90,0,90)),transform);
                    }else if (tile[1] && !tile[3] && !tile[4] && !tile[6]){
                        Instantiate(colorMapping.prefab[5],pos,Quaternion.Euler(new Vector3(90,0,0)),transform);
                    }else if (!tile[1] && tile[3] && !tile[4] && !tile[6]){
                        Instantiate(colorMapping.prefab[5],pos,Quaternion.Euler(new Vector3(90,0,90)),transform);
                    }else if (!tile[1] && !tile[3] && tile[4] && !tile[6]){
                        Instantiate(colorMapping.prefab[5],pos,Quaternion.Euler(new Vector3(90,0,270)),transform);
                    }else if (!tile[1] && !tile[3] && !tile[4] && tile[6]){
                        Instantiate(colorMapping.prefab[5],pos,Quaternion.Euler(new Vector3(90,0,180)),transform);
                    }else if (!tile[0] && tile[1] && !tile[2] && tile[3] && tile[4] && !tile[5] && tile[6] && !tile[7]){
                        Instantiate(colorMapping.prefab[6],pos,Quaternion.Euler(new Vector3(90,0,0)),transform);
                    }else if (tile[0] && tile[1] && !tile[2] && tile[3] && tile[4] && !tile[5] && tile[6] && !tile[7]){
                        Instantiate(colorMapping.prefab[7],pos,Quaternion.Euler(new Vector3(90,0,90)),transform);
                    }else if (!tile[0] && tile[1] && tile[2] && tile[3] && tile[4] && !tile[5] && tile[6] && !tile[7]){
                        Instantiate(colorMapping.prefab[7],pos,Quaternion.Euler(new Vector3(90,0,0)),transform);
                    }else if (!tile[0] && tile[1] && !tile[2] && tile[3] && tile[4] && tile[5] && tile[6] && !tile[7]){
                        Instantiate(colorMapping.prefab[7],pos,Quaternion.Euler(new Vector3(90,0,180)),transform);
                    }else if (!tile[0] && tile[1] && !tile[2] && tile[3] && tile[4] && !tile[5] && tile[6] && tile[7]){
                        Instantiate(colorMapping.prefab[7],pos,Quaternion.Euler(new Vector3(90,0,270)),transform);
                    }else if (!tile[0] && tile[1] && !tile[2] && tile[3] && tile[4] && tile[5] && tile[6] && tile[7]){
                        Instantiate(colorMapping.prefab[8],pos,Quaternion.Euler(new Vector3(90,0,90)),transform);
                    }else if (tile[0] && tile[1] && !tile[2] && tile[3] && tile[4] && tile[5] && tile[6] && !tile[7]){
                        Instantiate(colorMapping.prefab[8],pos,Quaternion.Euler(new Vector3(90,0,0)),transform);
                    }else if (tile[0] && tile[1] && tile[2] && tile[3] && tile[4] && !tile[5] && tile[6] && !tile[7]){
                        Instantiate(colorMapping.prefab[8],pos,Quaternion.Euler(new Vector3(90,0,270)),transform);
                    }else if (!tile[0] && tile[1] && tile[2] && tile[3] && tile[4] && !tile[5] && tile[6] && tile[7]){
                        Instantiate(colorMapping.prefab[8],pos,Quaternion.Euler(new Vector3(90,0,180)),transform);
                    }else if (!tile[0] && tile[1] && tile[2] && tile[3] && tile[4] && tile[5] && tile[6] && !tile[7]){
                        Instantiate(colorMapping.prefab[9],pos,Quaternion.Euler(new Vector3(90,0,90)),transform);
                    }else if (tile[0] && tile[1] && !tile[2] && tile[3] && tile[4] && !tile[5] && tile[6] && tile[7]){
                        Instantiate(colorMapping.prefab[9],pos,Quaternion.Euler(new Vector3(90,0,0)),transform);
                    }else if (!tile[0] && tile[1] && tile[2] && tile[3] && tile[4] && tile[5] && tile[6] && tile[7]){
                        Instantiate(colorMapping.prefab[10],pos,Quaternion.Euler(new Vector3(90,0,90)),transform);
                    }else if (tile[0] && tile[1] && !tile[2] && tile[3] && tile[4] && tile[5] && tile[6] && tile[7]){
                        Instantiate(colorMapping.prefab[10],pos,Quaternion.Euler(new Vector3(90,0,0)),transform);
                    }else if (tile[0] && tile[1] && tile[2] && tile[3] && tile[4] && !tile[5] && tile[6] && tile[7]){
                        Instantiate(colorMapping.prefab[10],pos,Quaternion.Euler(new Vector3(90,0,180)),transform);
                    }else if (tile[0] && tile[1] && tile[2] && tile[3] && tile[4] && tile[5] && tile[6] && !tile[7]){
                        Instantiate(colorMapping.prefab[10],pos,Quaternion.Euler(new Vector3(90,0,270)),transform);
                    }else if (!tile[1] && tile[3] && tile[4] && !tile[5] && tile[6] && !tile[7]){
                        Instantiate(colorMapping.prefab[11],pos,Quaternion.Euler(new Vector3(90,0,0)),transform);
                    }else if (tile[1] && !tile[2] && !tile[3] && tile[4] && tile[6] && !tile[7]){
                        Instantiate(colorMapping.prefab[11],pos,Quaternion.Euler(new Vector3(90,0,90)),transform);
                    }else if (!tile[0] && tile[1] && !tile[2] && tile[3] && tile[4] && !tile[6]){
                        Instantiate(colorMapping.prefab[11],pos,Quaternion.Euler(new Vector3(90,0,180)),transform);
                    }else if (!tile[0] && tile[1] && tile[3] && !tile[4] && !tile[5] && tile[6]){
                        Instantiate(colorMapping.prefab[11],pos,Quaternion.Euler(new Vector3(90,0,270)),transform);
                    }else if (!tile[1] && !tile[3] && tile[4] && tile[6] && !tile[7]){
                        Instantiate(colorMapping.prefab[12],pos,Quaternion.Euler(new Vector3(90,0,90)),transform);
                    }else if (tile[1] && !tile[2] && !tile[3] && tile[4] && !tile[6]){
                        Instantiate(colorMapping.prefab[12],pos,Quaternion.Euler(new Vector3(90,0,180)),transform);
                    }else if (!tile[0] && tile[1] && tile[3] && !tile[4] && !tile[6]){
                        Instantiate(colorMapping.prefab[12],pos,Quaternion.Euler(new Vector3(90,0,270)),transform);
                    }else if (!tile[1] && tile[3] && !tile[4] && !tile[5] && tile[6]){
                        Instantiate(colorMapping.prefab[12],pos,Quaternion.Euler(new Vector3(90,0,0)),transform);
                    }else if (!tile[1] && tile[3] && tile[4] && tile[5] && tile[6] && !tile[7]){
                        Instantiate(colorMapping.prefab[13],pos,Quaternion.Euler(new Vector3(90,0,0)),transform);
                    }else if (tile[1] && !tile[2] && !tile[3] && tile[4] && tile[6] && tile[7]){
                        Instantiate(colorMapping.prefab[13],pos,Quaternion.Euler(new Vector3(90,0,90)),transform);
                    }else if (!tile[0] && tile[1] && tile[2] && tile[3] && tile[4] && !tile[6]){
                        Instantiate(colorMapping.prefab[13],pos,Quaternion.Euler(new Vector3(90,0,180)),transform);
                    }else if (tile[0] && tile[1] && tile[3] && !tile[4] && !tile[5] && tile[6]){
                        Instantiate(colorMapping.prefab[13],pos,Quaternion.Euler(new Vector3(90,0,270)),transform);
                    }else if (!tile[1] && tile[3] && tile[4] && !tile[5] && tile[6] && tile[7]){
                        Instantiate(colorMapping.prefab[14],pos,Quaternion.Euler(new Vector3(90,0,0)),transform);
                    }else if (tile[1] && tile[2] && !tile[3] && tile[4] && tile[6] && !tile[7]){
                        Instantiate(colorMapping.prefab[14],pos,Quaternion.Euler(new Vector3(90,0,90)),transform);
                    }else if (tile[0] && tile[1] && !tile[2] && tile[3] && tile[4] && !tile[6]){
                        Instantiate(colorMapping.prefab[14],pos,Quaternion.Euler(new Vector3(90,0,180)),transform);
                    }else if (!tile[0] && tile[1] && tile[3] && !tile[4] && tile[5] && tile[6]){
                        Instantiate(colorMapping.prefab[14],pos,Quaternion.Euler(new Vector3(90,0,270)),transform);
                    }else{
                        Instantiate(colorMapping.prefab[0],pos,Quaternion.Euler(new Vector3(90,0,0)),transform);
                    }
                }else{
                    // A single-prefab mapping skips the neighbour test and spawns with no rotation
                    // at all, unlike the 90 degrees about x used above.
                    Instantiate(colorMapping.prefab[0],pos,Quaternion.identity,transform);
                }
            }
        }
        // Any alpha below 1 also places a theme-change object, indexed from the alpha byte. An
        // alpha of 254/255 gives index 0, and each step lower gives the next index. This runs
        // once for the pixel, whatever its colour.
        if(pixel.a < 1){
            // Same x and z as the tile spawn above, so the theme object sits in the same cell.
            Vector3 pos = new Vector3(x-2, 0, y+prevPos-modPos);
            float colorPos = pixel.a * -255;

            colorPos += 254;
            
            Instantiate(themeChg[((int)colorPos)],pos,Quaternion.identity,transform);
        }
    }
}

[Serializable]
public class _MTileReader {
    public Color color;
    public GameObject[] prefab;
}
