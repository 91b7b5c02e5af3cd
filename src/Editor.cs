/*
 * Floor-tile editor that places and removes prefabs on a 5 by 2000 cell grid and mirrors every
 * change into the holder texture, whose columns 0 to 4 hold floor colours from row 3 upward.
 * Update routes clicks to SetObj, on release in swipe mode and on every held frame otherwise, and
 * LoadLevel rebuilds the scene from the texture. Alpha is kept when floor colours change, so a
 * background value stored there survives. A floor cell cannot be deleted while the enemy pixel
 * beside it at x + 5 is filled. The emited flag limits error particles to one per press while
 * dragging.
 */
using UnityEngine;

public class Editor : MonoBehaviour
{
    private Grid<GridObject> grid;


    private int selectedObj;
    /// <summary>
    /// Set once a held-press action has shown its particle or built a tile; cleared on mouse
    /// release so the next press can emit again.
    /// </summary>
    private bool emited;

    private bool Swipe = true;
    

    public bool themeChooser;

    public EditorSetPack[] Objs;

    public Texture2D holder;

    public bool canBuild;

    public ParticleSystem[] particle;

    private Vector3 mousePos;

    private void Start()
    {
        grid = new Grid<GridObject>(5, 2000, (Grid<GridObject> g, int x, int z) => new GridObject(g, x, z));
        // Rebuilds from the texture only when the "pm" preference is 1.
        if(PlayerPrefs.GetInt("pm") == 1)
            LoadLevel();
    }
    public void SelectObject(int ID)
    {
        selectedObj = ID;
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
            if (Input.GetMouseButtonUp(0))
                emited = false;
        }
    }
    public void Build(bool active)
    {
        canBuild = active;
    }

    public void LoadLevel()
    {
        // The loops skip the settings rows 0 to 2 and the enemy columns; SetTile adds the row
        // offset back when it reads the pixel.
        for (int y = 0; y < holder.height - 3; y++)
        {
            for (int x = 0; x < holder.width - 5; x++)
            {
                SetTile(x, y);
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
    private void SetTile(int x, int y)
    {
        Color col = holder.GetPixel(x, y+3);
        GridObject actualgridobj = grid.GetGridObject(x, y);

        if (col.a == 0f)
            return;

        foreach (EditorSetPack z  in Objs)
        {
            // Only RGB is compared, because the alpha may carry a background value written by
            // EditorBackground.
            if (z.color.r.Equals(col.r)  && z.color.g.Equals(col.g) && z.color.b.Equals(col.b))
            {
                Transform transform = Instantiate(z.visualization, grid.GetWorldPosition(x, y), Quaternion.identity, this.transform);
                actualgridobj.SetTransform(transform);
            }
        }
    }

    private void SetObj(int mouseId)
    {
        mousePos = utils.GetMouseWorldPostion();
        // Clicks outside x -0.5 to 4.5 do nothing; clicks with z below -0.5 only show particle 0.
        if (mousePos.x >= -0.5 && mousePos.x <= 4.5 && mousePos.z >= -0.5)
        {
            grid.GetXZ(mousePos, out int x, out int z);
            GridObject actualgridobj = grid.GetGridObject(x, z);
            if (actualgridobj.CanBuild())
            {
                if (selectedObj >= 1)
                {
                    Transform transform = Instantiate(Objs[selectedObj - 1].visualization, grid.GetWorldPosition(x, z), Quaternion.identity, this.transform);
                    // An empty pixel takes the full set colour; otherwise the new RGB is written
                    // over the existing alpha so the background index stays.
                    if (holder.GetPixel(x, z + 3).a == 0)
                    {
                        holder.SetPixel(x, z + 3, Objs[selectedObj - 1].color);
                        holder.Apply(false);
                    }
                    else
                    {
                        Color newCol = new Color(Objs[selectedObj - 1].color.r, Objs[selectedObj - 1].color.g, Objs[selectedObj - 1].color.b, holder.GetPixel(x, z + 3).a);
                        holder.SetPixel(x, z + 3, newCol);
                        holder.Apply(false);
                    }


                    actualgridobj.SetTransform(transform);
                }
                // Set even when nothing is placed, as with selectedObj 0 on an empty cell, which
                // stops later error particles during this drag.
                emited = true;
            }
            else
            {
                if (selectedObj == 0)
                {
                    // Deletion is allowed only when the matching enemy pixel is clear; otherwise
                    // particle 1 is shown and the tile stays.
                    if (holder.GetPixel(x + 5, z + 3) == Color.clear)
                    {
                        Color newCol;
                        // Alpha 1 means no background, so the pixel is cleared; any other alpha is
                        // kept on black so the background survives removal of the tile.
                        if (holder.GetPixel(x, z + 3).a == 1)
                            newCol = Color.clear;
                        else
                            newCol = new Color(0f, 0f, 0f, holder.GetPixel(x, z + 3).a);

                        holder.SetPixel(x, z + 3, newCol);
                        holder.Apply(false);
                        Destroy(actualgridobj.transform.gameObject);
                        actualgridobj.ClearTransform();
                    }
                    else
                    {
                        if(mouseId == 0)
                            particle[1].Emit(1);
                        if(mouseId == 1)
                        {
                            if (!emited)
                            {
                                particle[1].Emit(1);
                                emited = true;
                            }
                        }
                    }
                }
                else
                {
                    // Building onto an occupied cell shows particle 0 instead.
                    if (mouseId == 0)
                        particle[0].Emit(1);
                    if (mouseId == 1)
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
        else if(mousePos.z < -0.5f)
        {
            if (mouseId == 0)
                particle[0].Emit(1);
            if(mouseId == 1 && !emited)
            {
                particle[0].Emit(1);
                emited = true;
            }
        }
    }
        /// <summary>
        /// One grid cell: a non-null transform marks it occupied, and each change notifies the
        /// grid.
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
