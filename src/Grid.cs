using System;
using UnityEngine;

/// <summary>
/// A width by height grid of one-unit cells centred on whole numbers from the origin, with x
/// along world x and z along world z.
/// </summary>
public class Grid<TGridObject>
{
    public event EventHandler<OnGridObjectChangedEventArgs> OnGridObjectChanged;

    public class OnGridObjectChangedEventArgs : EventArgs
    {
        public int x;
        public int z;
    }

    private int width;
    private int height;
    private TGridObject[,] gridArray;

    public Grid(int width, int height, Func<Grid<TGridObject>, int, int, TGridObject> createGridObject)
    {
        this.width = width;
        this.height = height;
        gridArray = new TGridObject[width, height];
        for (int x = 0; x < width; x++)
        {
            for (int z = 0; z < height; z++)
            {
                gridArray[x, z] = createGridObject(this, x, z);
            }
        }
    }

    public Vector3 GetWorldPosition(int x, int z)
    {
        return new Vector3(x, 0, z);
    }

    /// <summary>
    /// Rounds to the nearest cell, so a cell takes the clicks within half a unit of its centre.
    /// </summary>
    public void GetXZ(Vector3 worldPosition, out int x, out int z)
    {
        x = Mathf.RoundToInt(worldPosition.x);
        z = Mathf.RoundToInt(worldPosition.z);
    }

    /// <summary>
    /// Cells outside the grid give the default value.
    /// </summary>
    public TGridObject GetGridObject(int x, int z)
    {
        if (x >= 0 && z >= 0 && x < width && z < height)
            return gridArray[x, z];
        return default(TGridObject);
    }

    public void TriggerGridObjectChanged(int x, int z)
    {
        OnGridObjectChanged?.Invoke(this, new OnGridObjectChangedEventArgs { x = x, z = z });
    }
}
