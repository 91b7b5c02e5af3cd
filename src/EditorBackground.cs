/*
 * Background editor working on a single column of 2000 cells. It stores each choice in the alpha
 * of texture column 0 as 255 minus the selected index, so alpha 254 stands for the first sprite.
 * SetObj snaps any click across the floor width to that column, instantiates mainTransform rotated
 * 90 degrees about x with the chosen sprite, and writes the alpha while keeping any floor RGB
 * already there. LoadLevel reads the alphas back and picks each sprite by the inverse formula.
 * Alpha 0 and alpha 1 both mean no background, which matches how the floor editor treats the same
 * pixel.
 */
using UnityEngine;

public class EditorBackground : MonoBehaviour
{
    private Grid<GridObject> grid;


    private int selectedObj;

    private bool Swipe = true;

    public bool themeChooser;

    public Transform mainTransform;

    public bool canBuild;

    public Sprite[] sprites;

    public Texture2D holder;

    private Vector3 mousePos;

    private void Start()
    {
        grid = new Grid<GridObject>(1, 2000, (Grid<GridObject> g, int x, int z) => new GridObject(g, x, z));
        if (PlayerPrefs.GetInt("pm") == 1)
            LoadLevel();
    }
    public void SelectObject(int ID)
    {
        selectedObj = ID;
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
                    SetObj();
            }
            else
            {
                if (Input.GetMouseButton(0))
                    SetObj();
            }
        }
    }

    public void LoadLevel()
    {
        for (int y = 0; y < holder.height - 3; y++)
        {
            SetBG(y);
        }
    }
    private void SetBG(int y)
    {
        Color col = holder.GetPixel(0, y + 3);
        GridObject actualgridobj = grid.GetGridObject(0, y);
        if (col.a == 0f || col.a == 1f)
            return;

        Transform transform = Instantiate(mainTransform, grid.GetWorldPosition(0, y), Quaternion.Euler(90f, 0f, 0f), this.transform);
        SpriteRenderer mysprite = transform.gameObject.GetComponent<SpriteRenderer>();
        // Multiplying by 255 turns the channel back into a 0 to 255 value, and the index is 255 -
        // alpha - 1. So alpha 254 gives sprites[0] and 253 gives sprites[1], the inverse of the
        // 255 - selectedObj that SetObj writes.
        float alpha = col.a * 255;
        Debug.Log((255 - (int)alpha-1) + ", Y:" + (y + 3) + ", Alpha Color: " + col.a * 255);
        mysprite.sprite = sprites[255 - (int)alpha-1];
        actualgridobj.SetTransform(transform);
    }
    public void ClearGrid()
    {
        for (int z = 0; z < 2000; z++)
        {
                GridObject gridobj = grid.GetGridObject(0, z);
                if (!gridobj.CanBuild())
                {
                    Destroy(gridobj.transform.gameObject);
                    gridobj.ClearTransform();
                }
        }
    }

    private void SetObj()
    {
        mousePos = utils.GetMouseWorldPostion();
        // Any x inside the floor width collapses to 0, the only column, so the next bounds check
        // passes for every such click.
        if (mousePos.x > -0.5 && mousePos.x < 4.5)
        {
            mousePos.x = 0;
        }
        if (mousePos.x >= -0.5 && mousePos.x <= 4.5 && mousePos.z >= -0.5)
        {
            grid.GetXZ(mousePos, out int x, out int z);
            GridObject actualgridobj = grid.GetGridObject(x, z);
            if (actualgridobj.CanBuild())
            {
                if (selectedObj >= 1)
                {
                    Transform transform = Instantiate(mainTransform, grid.GetWorldPosition(x, z), Quaternion.Euler(90f,0f,0f), this.transform);
                    transform.gameObject.GetComponent<SpriteRenderer>().sprite = sprites[selectedObj - 1];
                    // Black RGB means there is no floor colour here, so a fresh black pixel is
                    // written. Otherwise the floor RGB is scaled back to 0 to 255 and kept with
                    // the new alpha.
                    if (holder.GetPixel(x, z + 3).r == 0 && holder.GetPixel(x, z + 3).g == 0 && holder.GetPixel(x, z + 3).b == 0)
                    {
                        holder.SetPixel(x, z + 3,ConvertColor ( 0,0,0, 255-selectedObj));
                        holder.Apply(false);
                    }
                    else
                    {
                        holder.SetPixel(x, z + 3, ConvertColor(holder.GetPixel(x, z + 3).r * 255, holder.GetPixel(x, z + 3).g * 255, holder.GetPixel(x, z + 3).b * 255, 255 - selectedObj));
                        holder.Apply(false);
                    }

                    actualgridobj.SetTransform(transform);
                }
            }
            else
            {
                if (selectedObj == 0)
                {
                    // As in the floor editor, removal needs the enemy pixel at column 5 of this
                    // row to be clear; otherwise nothing happens.
                    if (holder.GetPixel(x + 5, z + 3) == Color.clear)
                    {
                        // Without floor RGB the pixel is cleared; with it, only the alpha is
                        // zeroed so the floor tile remains.
                        if (holder.GetPixel(x, z + 3).r == 0 && holder.GetPixel(x, z + 3).g == 0 && holder.GetPixel(x, z + 3).b == 0)
                        {
                            holder.SetPixel(x, z + 3, Color.clear);
                            holder.Apply(false);
                        }
                        else
                        {
                            holder.SetPixel(x, z + 3, new Color(holder.GetPixel(x, z + 3).r, holder.GetPixel(x, z + 3).g, holder.GetPixel(x, z + 3).b, 0));
                            holder.Apply(false);
                        }
                        Destroy(actualgridobj.transform.gameObject);
                        actualgridobj.ClearTransform();
                    }
                }
            }
        }
    }
       
    /// <summary>
    /// Same cell type as the floor editor's: occupied while transform is set, with a grid
    /// notification on each change.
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
    /// <summary>
    /// Takes 0 to 255 components and returns a Color with components from 0 to 1.
    /// </summary>
    static Color ConvertColor(float r, float g, float b, float a)
    {
        return new Color(r / 255f, g / 255f, b / 255, a / 255f);
    }
}
