/*
 * Enemy editor over a 5 by 2000 grid that writes to texture columns 5 to 9 (grid x plus 5) from
 * row 3, beside the floor columns it reads. SetObj places the selected enemy only on a floor pixel
 * whose RGB matches one of the set's canPlaceOn colours, and erases when selectedObj is 0;
 * EnemyChooser sets selectedObj from outside. A failed placement shows particle 1 for an
 * unsuitable floor and particle 0 for an occupied cell, at most once per held press through
 * emited. LoadLevel recreates enemies from the texture.
 */
using UnityEngine;

public class EditorEnemy : MonoBehaviour
{
    private Grid<GridObject> grid;

    /// <summary>
    /// Index into Objs plus one; 0 selects erasing.
    /// </summary>
    public int selectedObj;
    
    private bool emited;

    private bool Swipe = true;

    public EditorSetPack[] Objs;

    public Texture2D holder;

    public bool canBuild;

    public ParticleSystem[] particle;

    private Vector3 mousePos;

    private void Start()
    {
        grid = new Grid<GridObject>(5, 2000, (Grid<GridObject> g, int x, int z) => new GridObject(g, x, z));
        if (PlayerPrefs.GetInt("pm") == 1)
            LoadLevel();
    }
    public void Build(bool active)
    {
        canBuild = active;
    }
    public void SetBool(bool swipe)
    {
        Swipe = swipe;
    }
    private void Update()
    {
        if (canBuild)
        {
            if (Swipe)
            {
                if (Input.GetMouseButtonUp(0))
                    SetObj(0);
            }
            else
            {
                if (Input.GetMouseButton(0))
                    SetObj(1);
            }
            // Release clears emited so the next press can show a particle again.
            if (Input.GetMouseButtonUp(0))
                emited = false;
        }
    }

    /// <summary>
    /// Same effect as Build.
    /// </summary>
    public void Setbool(bool active)
    {
        canBuild = active;
    }

    public void LoadLevel()
    {
        // The loops cover the grid area; SetEnemy adds 5 to x and 3 to y to reach the enemy
        // pixels.
        for (int y = 0; y < holder.height - 3; y++)
        {
            for (int x = 0; x < holder.width - 5; x++)
            {
                SetEnemy(x, y);
            }
        }
    }

    private void SetEnemy(int x, int y)
    {
        Color col = holder.GetPixel(x + 5, y + 3);
        GridObject actualgridobj = grid.GetGridObject(x, y);

        if (col.a == 0f)
            return;

        foreach (EditorSetPack z in Objs)
        {
            // Full colour equality, alpha included, unlike the RGB-only match in the floor loader.
            if (z.color.Equals(col))
            {
                Transform transform = Instantiate(z.visualization, grid.GetWorldPosition(x, y), Quaternion.identity, this.transform);
                actualgridobj.SetTransform(transform);
            }
        }
    }
    public void ClearGrid()
    {
        for (int z = 0; z < 2000; z++)
        {
            for (int x = 0; x < 5; x++)
            {
                GridObject gridobj = grid.GetGridObject(x, z);
                if (!gridobj.CanBuild())
                {
                    Destroy(gridobj.transform.gameObject);
                    gridobj.ClearTransform();
                }
            }
        }
    }

    private void SetObj(int mouseId )
    {
        mousePos = utils.GetMouseWorldPostion();
        
        // Clicks outside the five columns or below row 0 do nothing here.
        if (mousePos.x >= -0.5 && mousePos.x <= 4.5 && mousePos.z >= -0.5)
        {
            grid.GetXZ(mousePos, out int x, out int z);
            GridObject actualgridobj = grid.GetGridObject(x, z);
            if (actualgridobj.CanBuild())
            {
                if (selectedObj >= 1)
                {
                    bool placed = false;
                    // Checks the floor pixel in the same row and grid column, without the 5
                    // offset, against each allowed floor colour.
                    for (int i = 0; i < Objs[selectedObj - 1].canPlaceOn.Length; i++)
                    {
                        if (holder.GetPixel(x, z + 3).r == Objs[selectedObj - 1].canPlaceOn[i].r && holder.GetPixel(x, z + 3).g == Objs[selectedObj - 1].canPlaceOn[i].g && holder.GetPixel(x, z + 3).b == Objs[selectedObj - 1].canPlaceOn[i].b)
                        {
                            Transform transform = Instantiate(Objs[selectedObj - 1].visualization, grid.GetWorldPosition(x, z), Quaternion.identity, this.transform);
                            // The enemy colour goes into the shifted column, so it never
                            // overwrites the floor pixel.
                            holder.SetPixel(x + 5, z + 3, Objs[selectedObj - 1].color);
                            holder.Apply(false);
                            actualgridobj.SetTransform(transform);
                            emited = true;
                            placed = true;
                        }
                    }
                    // No allowed colour matched: a click shows particle 1, and a drag shows it
                    // once per press.
                    if (!placed)
                    {
                        if (mouseId == 0)
                            particle[1].Emit(1);
                        else if (mouseId == 1)
                        {
                            if (!emited)
                            {
                                particle[1].Emit(1);
                                emited = true;
                            }
                        }
                    }
                }
            }
            else
            {
                // Erasing makes no check against the floor; only the enemy pixel is cleared.
                if (selectedObj == 0)
                {

                    holder.SetPixel(x + 5, z + 3, Color.clear);
                    holder.Apply(false);
                    Destroy(actualgridobj.transform.gameObject);
                    actualgridobj.ClearTransform();
                }
                else
                {
                    // The cell is already occupied, so particle 0 is shown.
                    if (mouseId == 0)
                        particle[0].Emit(1);
                    else if (mouseId == 1)
                    {
                        if (!emited)
                        {
                            
                            particle[0].Emit(1);
                            emited = true;

                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cell state for this grid: occupied while transform is non-null; every change calls the
    /// grid's change notification.
    /// </summary>
    public class GridObject
    {
        private Grid<GridObject> grid;
        private int x;
        private int z;
        public Transform transform;

        public GridObject(Grid<GridObject> grid, int x, int z)
        {
            this.grid = grid;
            this.x = x;
            this.z = z;
        }
        public void SetTransform(Transform transform)
        {
            this.transform = transform;
            grid.TriggerGridObjectChanged(x, z);
        }
        public void ClearTransform()
        {
            this.transform = null;
            grid.TriggerGridObjectChanged(x, z);
        }
        public bool CanBuild()
        {
            return transform == null;
        }
    }
}
