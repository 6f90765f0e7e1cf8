// Stands in for the client's item grid: one DXItemCell per slot of GridSize, bound to ItemGrid.
using Library;
using UnityEngine;

namespace Client.Controls
{
    /// <summary>
    /// Builds one cell per slot and pushes its ItemGrid, GridType and ReadOnly into every cell, so
    /// all cells share the one array.
    /// </summary>
    public class DXItemGrid : DXControl
    {
        private Vector2Int gridSize;
        private ClientUserItem[] itemGrid;
        private GridType gridType;
        private bool readOnly;
        public DXItemCell[] Grid = new DXItemCell[0];

        /// <summary>
        /// Changing GridSize disposes every old cell and builds new ones. Each new cell copies the
        /// current gridType, readOnly and itemGrid, so those can be set before or after GridSize.
        /// </summary>
        public Vector2Int GridSize
        {
            get => gridSize;
            set
            {
                gridSize = value;
                foreach (DXItemCell cell in Grid) cell.Dispose();
                Grid = new DXItemCell[value.x * value.y];
                for (int i = 0; i < Grid.Length; i++)
                {
                    DXItemCell cell = Grid[i] = Client.Envir.DXManager.InitObject<DXItemCell>();
                    cell.Parent = this;
                    // Cells are laid out row by row with a 37 px pitch (a 36 px cell plus a 1 px
                    // gap). For a width of 8, slot 10 lands at (2*37, 1*37) = (74, 37).
                    cell.Location = new Vector2Int(i % value.x * 37, i / value.x * 37);
                    cell.Size = new Vector2Int(36, 36);
                    cell.GridType = gridType;
                    cell.ReadOnly = readOnly;
                    cell.Slot = i;
                    // Slot and ItemGrid each call RefreshItem; by the second call the cell shows
                    // the item for its slot.
                    cell.ItemGrid = itemGrid;
                }
                // The size covers x*37 by y*37, including the gap after the last column and row.
                Size = new Vector2Int(value.x * 37, value.y * 37);
            }
        }

        public ClientUserItem[] ItemGrid
        {
            get => itemGrid;
            set
            {
                itemGrid = value;
                // Cells keep this same array, so a cell's Item setter writes into it directly.
                foreach (DXItemCell cell in Grid) cell.ItemGrid = value;
            }
        }

        public GridType GridType
        {
            get => gridType;
            set
            {
                gridType = value;
                foreach (DXItemCell cell in Grid) cell.GridType = value;
            }
        }

        public bool ReadOnly
        {
            get => readOnly;
            set
            {
                readOnly = value;
                foreach (DXItemCell cell in Grid) cell.ReadOnly = value;
            }
        }

        public void ClearLinks()
        {
        }
    }
}
