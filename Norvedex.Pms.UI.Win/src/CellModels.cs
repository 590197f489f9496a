/*
 * Builds SourceGrid2 cell looks and cell behaviors out of delegates, so a calendar can supply its
 * painting and mouse handling as plain methods. VisualModel runs up to three painters for each
 * cell. BehaviorModel passes each event to its own handler first and then to each sub-model.
 * ConditionalTooltip is a behavior that sets the grid's tooltip text for the cell under the mouse.
 * It remembers the last grid and position, so moves within one cell leave the text alone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2;
using SourceGrid2.BehaviorModels;
using SourceGrid2.VisualModels;
using Cell = SourceGrid2.Cells.Real.Cell;

namespace Norvedex.Pms.UI.Win
{
    /// <summary>Paints one part of a calendar cell.</summary>
    public delegate void PaintCellDelegate(ICellVirtual cell, Position position, PaintEventArgs e, Rectangle rectangle);

    /// <summary>A cell look made of three painters, any of them null: background, content, border.</summary>
    public class VisualModel : IVisualModel
    {
        private readonly PaintCellDelegate _background, _border, _content;

        /// <summary>
        /// The constructor takes the border before the content, but DrawCell paints the content
        /// before the border.
        /// </summary>
        public VisualModel(PaintCellDelegate background, PaintCellDelegate border, PaintCellDelegate content)
        {
            _background = background;
            _border = border;
            _content = content;
        }

        public void DrawCell(ICellVirtual cell, Position position, PaintEventArgs e, Rectangle rectangle)
        {
            // The order matters: the background goes down first and the border last, so the border
            // stays on top of the content.
            if (_background != null) _background(cell, position, e, rectangle);
            if (_content != null) _content(cell, position, e, rectangle);
            if (_border != null) _border(cell, position, e, rectangle);
        }
    }

    /// <summary>A cell behavior made of handlers, any of them null, followed by its sub-models.</summary>
    public class BehaviorModel : IBehaviorModel
    {
        public BehaviorModel()
        {
            SubModels = new List<IBehaviorModel>();
        }

        public Action<PositionMouseEventArgs> MouseDown { get; set; }
        public Action<PositionMouseEventArgs> MouseUp { get; set; }
        public Action<PositionMouseEventArgs> MouseMove { get; set; }
        public Action<PositionEventArgs> MouseLeave { get; set; }
        public List<IBehaviorModel> SubModels { get; private set; }

        public void OnMouseDown(PositionMouseEventArgs e)
        {
            if (MouseDown != null) MouseDown(e);
            // The loop runs over a copy, so a handler may add or remove sub-models during
            // dispatch; such changes take effect from the next event.
            foreach (IBehaviorModel model in SubModels.ToArray()) model.OnMouseDown(e);
        }

        public void OnMouseUp(PositionMouseEventArgs e)
        {
            if (MouseUp != null) MouseUp(e);
            foreach (IBehaviorModel model in SubModels.ToArray()) model.OnMouseUp(e);
        }

        public void OnMouseMove(PositionMouseEventArgs e)
        {
            if (MouseMove != null) MouseMove(e);
            foreach (IBehaviorModel model in SubModels.ToArray()) model.OnMouseMove(e);
        }

        public void OnMouseLeave(PositionEventArgs e)
        {
            if (MouseLeave != null) MouseLeave(e);
            foreach (IBehaviorModel model in SubModels.ToArray()) model.OnMouseLeave(e);
        }

        /// <summary>
        /// There is no handler of its own for context menus, so only the sub-models see this event.
        /// </summary>
        public void OnContextMenuPopUp(PositionContextMenuEventArgs e)
        {
            foreach (IBehaviorModel model in SubModels.ToArray()) model.OnContextMenuPopUp(e);
        }
    }

    /// <summary>
    /// Shows the tooltip that the function gives for the cell under the mouse, when it gives one.
    /// Without a function the cell's own ToolTipText is shown.
    /// </summary>
    public class ConditionalTooltip : IBehaviorModel
    {
        private readonly Func<Position, string> _text;
        /// <summary>
        /// _grid and _shown together mark the cell whose tooltip is current; Position.Empty means
        /// no cell.
        /// </summary>
        private Grid _grid;
        private Position _shown = Position.Empty;

        public ConditionalTooltip(Func<Position, string> text)
        {
            _text = text;
        }

        public void OnMouseMove(PositionMouseEventArgs e)
        {
            // A move within the same cell keeps the current text, so the tooltip is not reset on
            // every mouse move.
            if (e.Grid == _grid && e.Position == _shown) return;
            _grid = e.Grid;
            _shown = e.Position;
            Cell cell = e.Cell as Cell;
            // A null from the function clears the tooltip. Without a function, a cell that is not
            // a real Cell also gives null.
            e.Grid.ToolTipText = _text != null ? _text(e.Position) : cell == null ? null : cell.ToolTipText;
        }

        public void OnMouseLeave(PositionEventArgs e)
        {
            // The cell is forgotten only when the mouse leaves the same grid, so coming back to
            // that cell sets the text again; the text is cleared in every case.
            if (e.Grid == _grid) _shown = Position.Empty;
            e.Grid.ToolTipText = null;
        }

        public void OnMouseDown(PositionMouseEventArgs e) { }
        public void OnMouseUp(PositionMouseEventArgs e) { }
        public void OnContextMenuPopUp(PositionContextMenuEventArgs e) { }
    }
}
