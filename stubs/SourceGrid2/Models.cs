// Stands in for SourceGrid 2.x (SourceGrid2.dll, not on NuGet): the position, event-argument, cell,
// visual-model and behavior-model types that Norvedex.Pms.UI.Win's calendar grids and the client's
// occupancy map, add-room grid and rate grid use. Written from those callers; see Grid.cs for the grid.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.BehaviorModels;
using SourceGrid2.VisualModels;

namespace SourceGrid2
{
    /// <summary>A cell address: row first, then column.</summary>
    public struct Position : IEquatable<Position>
    {
        private const int EmptyIndex = int.MinValue;
        public static readonly Position Empty = new Position(EmptyIndex, EmptyIndex);

        private readonly int _row, _column;

        public Position(int row, int column)
        {
            _row = row;
            _column = column;
        }

        public int Row { get { return _row; } }
        public int Column { get { return _column; } }

        public bool IsEmpty()
        {
            return _row == EmptyIndex || _column == EmptyIndex;
        }

        public bool Equals(Position other) { return _row == other._row && _column == other._column; }
        public override bool Equals(object obj) { return obj is Position && Equals((Position)obj); }
        public override int GetHashCode() { return _row * 397 ^ _column; }
        public static bool operator ==(Position a, Position b) { return a.Equals(b); }
        public static bool operator !=(Position a, Position b) { return !a.Equals(b); }
        public override string ToString() { return "(" + _row + ", " + _column + ")"; }
    }

    /// <summary>Any cell of a grid.</summary>
    public interface ICellVirtual
    {
    }

    public enum ContextMenuStyle
    {
        None,
        /// <summary>A right click shows the menu that the clicked cell's behaviors fill.</summary>
        CellContextMenu
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position, ICellVirtual cell, Grid grid)
        {
            Position = position;
            Cell = cell;
            Grid = grid;
        }

        public Position Position { get; private set; }
        public ICellVirtual Cell { get; private set; }
        public Grid Grid { get; private set; }
    }

    public class PositionMouseEventArgs : PositionEventArgs
    {
        public PositionMouseEventArgs(Position position, ICellVirtual cell, Grid grid, MouseEventArgs mouseEventArgs)
            : base(position, cell, grid)
        {
            MouseEventArgs = mouseEventArgs;
        }

        /// <summary>Coordinates are relative to the grid control.</summary>
        public MouseEventArgs MouseEventArgs { get; private set; }
    }

    public class PositionContextMenuEventArgs : PositionEventArgs
    {
        public PositionContextMenuEventArgs(Position position, ICellVirtual cell, Grid grid)
            : base(position, cell, grid)
        {
            ContextMenu = new List<MenuItem>();
        }

        /// <summary>The items to show; behaviors add theirs.</summary>
        public List<MenuItem> ContextMenu { get; private set; }
    }
}

namespace SourceGrid2.VisualModels
{
    /// <summary>Paints a cell into the rectangle the grid gives it.</summary>
    public interface IVisualModel
    {
        void DrawCell(ICellVirtual cell, Position position, PaintEventArgs e, Rectangle rectangle);
    }
}

namespace SourceGrid2.BehaviorModels
{
    /// <summary>Reacts to the mouse over a cell. Mouse moves and the button release go to the cell
    /// where the button went down while it is held.</summary>
    public interface IBehaviorModel
    {
        void OnMouseDown(PositionMouseEventArgs e);
        void OnMouseUp(PositionMouseEventArgs e);
        void OnMouseMove(PositionMouseEventArgs e);
        void OnMouseLeave(PositionEventArgs e);
        void OnContextMenuPopUp(PositionContextMenuEventArgs e);
    }

    /// <summary>Base for a behavior that only fills the cell's context menu.</summary>
    public class ContextMenu : IBehaviorModel
    {
        public virtual void OnMouseDown(PositionMouseEventArgs e) { }
        public virtual void OnMouseUp(PositionMouseEventArgs e) { }
        public virtual void OnMouseMove(PositionMouseEventArgs e) { }
        public virtual void OnMouseLeave(PositionEventArgs e) { }
        public virtual void OnContextMenuPopUp(PositionContextMenuEventArgs e) { }
    }
}

namespace SourceGrid2.Cells.Real
{
    /// <summary>A cell that holds its own value, span, tooltip, look and behaviors.</summary>
    public class Cell : ICellVirtual
    {
        private int _columnSpan = 1;

        public Cell()
        {
            Focusable = true;
            Behaviors = new List<IBehaviorModel>();
        }

        public object Value { get; set; }

        /// <summary>Number of columns, from this one to the right, that the cell covers.</summary>
        public int ColumnSpan
        {
            get { return _columnSpan; }
            set { _columnSpan = Math.Max(1, value); }
        }

        public string ToolTipText { get; set; }
        public bool Focusable { get; set; }

        /// <summary>Null paints the value as text.</summary>
        public IVisualModel VisualModel { get; set; }

        public List<IBehaviorModel> Behaviors { get; private set; }
    }
}
