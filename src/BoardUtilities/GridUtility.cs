using System.Collections.Generic;
using UnityEngine;

namespace BoardUtilities
{
    /// <summary>
    /// The battle grid's cells: rows run down from the origin, columns to the right.
    /// </summary>
    public static class GridUtility
    {
        public static Vector3 CellToWorld (CellCoordinates cell, Vector3 origin, float cellSize)
        {
            return origin + new Vector3 (cell.col * cellSize, -cell.row * cellSize, 0f);
        }

        // the first cell, row by row, that no live grid object holds
        public static CellCoordinates FreeCell (List<TileCharacter> objects, int columns)
        {
            for (int i = 0; ; i++)
            {
                CellCoordinates cell = new CellCoordinates ();
                cell.row = i / columns;
                cell.col = i % columns;
                if (!objects.Exists (o => o != null && o.gameObject.activeInHierarchy && o.coordinates.row == cell.row && o.coordinates.col == cell.col))
                    return cell;
            }
        }
    }
}
