/*
 * Base for a grid row control that keeps an ordered list of cells and shows only the ones inside
 * the horizontal viewport. A derived row fills _rowCells and sets RowWidth, and
 * MeassureArrangements sizes the control. Before each paint, PrePaint is given the grid's scroll
 * offset. It works out a new window of cell indices from the previous window and the scroll
 * direction, hides the cells that left it, and moves the rest to InitialXPosition minus ScrollX.
 * VisibleWidth changes are flagged so the next PrePaint recomputes the window even when the scroll
 * offset has not moved.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

namespace Norvedex.Pms.Client.BookingGrid
{
    public abstract class BaseRow : Control
    {
        private int? _visibleWidth;
        private bool _visibleWidthChanged;
        /// <summary>
        /// Direction hint used by PrePaint after a width change;
        /// InvertVisibleWidthIncreaseDirection can flip it.
        /// </summary>
        private bool _visibleWidthincreased;
        public bool _rowEnable;
        protected int _rowHeight;
        protected List<BaseCell> _rowCells = new List<BaseCell>();
       
        #region Constructor
        public BaseRow(int position)
        {
            RowIndex = position;
        }

        public abstract void MeassureArrangements();

        #endregion

        #region Public Properties

            #region ScrollX
            public Point RowLocation { get; set; }

            public int ScrollX { get; set; }
            #endregion

            #region VisibleWidth
            public virtual int VisibleWidth
            {
                get { return _visibleWidth == null ? 0 : (int)_visibleWidth; }

                set
                {
                    int oldValue = VisibleWidth;
                    _visibleWidth = value;

                    // Only a real change sets the flag, so assigning the same width again forces
                    // no recalculation. When the width grows, the scan direction counts as
                    // increasing only if the row still extends past ScrollX plus the control
                    // width. When it shrinks, the direction is always treated as increasing.
                    if (_visibleWidth > oldValue)
                    {
                        _visibleWidthChanged = true;
                        _visibleWidthincreased = RowWidth > ScrollX + Size.Width;
                    }
                    else if (_visibleWidth < oldValue)
                    {

                        _visibleWidthChanged = true;
                        _visibleWidthincreased = true;
                    }
                }
            }


            public void InvertVisibleWidthIncreaseDirection()
            {
                _visibleWidthincreased = !_visibleWidthincreased;
            }
            #endregion

            #region RowIndex
            public int RowIndex { get; protected set; }

            #endregion

            #region Override Equals

            public override bool Equals(object obj)
            {
                // Equality is by row index alone: any object whose GetHashCode equals RowIndex is
                // equal to this row, so two rows with the same index compare equal.
                return obj != null && obj.GetHashCode() == RowIndex;
            }

            public override int GetHashCode()
            {
                return RowIndex;
            }
            #endregion

            #region RowEnable
            /// <summary>
            /// Controls whether the controls located on the row are Enabled.
            /// </summary>
            public virtual bool RowEnabled
            {
                get { return _rowEnable; }
                set { _rowEnable = value; }
            }
            #endregion

            #region RowWidth
            /// <summary>
            /// Read-only property, specifies the width of the row. 
            /// </summary>
            public int RowWidth { get; protected set; }
            #endregion
        #endregion

        #region PrePaint

        /// <summary>
        /// First and last indices of the visible cell window. endIndex is null until the first
        /// recalculation.
        /// </summary>
        private int startIndex;
        private int? endIndex;


        public void PrePaint(int xscrollPosition)
        {
            // Recalculates only when the offset moved and RowWidth still reaches offset plus
            // VisibleWidth, or when the visible width changed. For example, with VisibleWidth 150
            // a scroll to 120 needs RowWidth of at least 270.
            if ((xscrollPosition != ScrollX && RowWidth >= xscrollPosition + VisibleWidth) || _visibleWidthChanged)
            {
                bool increasing = ScrollX < xscrollPosition;

                if (_visibleWidthChanged)
                {
                    // After a width change the direction comes from the flag, and a row still at
                    // offset 0 always scans forward.
                    increasing = ScrollX == 0 || _visibleWidthincreased;
                }

                int newStart = NewStart(increasing, xscrollPosition);

                // On the first pass there is no previous end, so the end scan starts from the new
                // start index.
                if (endIndex == null)
                    endIndex = newStart;
                int newEnd = NewEnd(increasing, xscrollPosition);

                // ScrollX is updated only after NewStart, so the cells that NewStart hides are
                // placed using the old offset.
                ScrollX = xscrollPosition;
                startIndex = newStart;
                endIndex = newEnd;

                for (int x = startIndex; x <= endIndex; x++)
                {
                    _rowCells[x].Location = new Point(_rowCells[x].InitialXPosition - ScrollX, 0);
                    _rowCells[x].Visible = true;
                }
            }

            _visibleWidthChanged = false;
        }

        /// <summary>
        /// Finds the first visible cell, starting from the previous startIndex. With cells at x 0,
        /// 100, 200 and 300, each 100 wide, scrolling forward to 120 gives: cell 0 ends at 100,
        /// which is not past 120; cell 1 ends at 200, so it becomes the new start and cell 0 is
        /// hidden. If nothing matches, the result stays 0.
        /// </summary>
        private int NewStart(bool increasing, int xscrollPosition)
        {
            int newStart = 0;

            if (increasing)
            {
                for (int x = startIndex; x < _rowCells.Count; x++)
                {
                    if (_rowCells[x].InitialXPosition + _rowCells[x].Width > xscrollPosition)
                    {
                        newStart = x;
                        break;
                    }
                }

                for (int x = startIndex; x < newStart; x++)
                {
                    _rowCells[x].Visible = false;
                    _rowCells[x].Location = new Point(_rowCells[x].InitialXPosition - ScrollX, 0);
                }
            }
            else
            {
                // When scrolling back, walks left from the previous start to the last cell whose
                // left edge is at or before the offset.
                for (int x = startIndex; x >= 0; x--)
                {
                    if (_rowCells[x].InitialXPosition <= xscrollPosition)
                    {
                        newStart = x;
                        break;
                    }
                }
            }
            return newStart;
        }

        /// <summary>
        /// Finds the last cell to show, starting from endIndex. It defaults to the final cell when
        /// nothing matches.
        /// </summary>
        private int NewEnd(bool increasing, int xscrollPosition)
        {
            int newEnd = _rowCells.Count - 1;

            if (increasing)
            {
                for (int x = (int)endIndex; x <= newEnd; x++)
                {
                    // The scan stops at the first cell that begins past the right edge, so that
                    // cell is included. In the example above, offset 120 plus width 150 gives 270,
                    // so the cell at 300 becomes the end.
                    if (_rowCells[x].InitialXPosition > xscrollPosition + VisibleWidth)
                    {
                        newEnd = x;
                        break;
                    }
                }
            }
            else
            {
                for (int x = (int)endIndex; x >= 0; x--)
                {
                    if (_rowCells[x].InitialXPosition < xscrollPosition + VisibleWidth)
                    {
                        newEnd = x;
                        break;
                    }
                }

                // Hides everything from the new end to the previous end; the new end itself is
                // shown again by PrePaint's loop.
                for (int x = newEnd; x <= endIndex; x++)
                {
                    _rowCells[x].Visible = false;
                    _rowCells[x].Location = new Point(_rowCells[x].InitialXPosition - xscrollPosition, 0);
                }
            }
            return newEnd;
        }


        #endregion

        #region Helpers, Visual Studio culture

        public int NumberCells
        {
            get
            {
                return _rowCells.Count;
            }
        }
        #endregion
    }
}
