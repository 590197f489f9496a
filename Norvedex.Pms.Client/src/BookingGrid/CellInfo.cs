namespace Norvedex.Pms.Client.BookingGrid
{
    /// <summary>
    /// This class contains most information to populate one cell in the grid.
    /// It contains a text property as most common property to be displayed in all cells.
    /// </summary>
    public class CellInfo
    {
        /// <summary>
        /// Index of the column this cell belongs to.
        /// </summary>
        public int ColumnIndex;

        /// <summary>
        /// Horizontal position of the cell.
        /// </summary>
        public int X;

        /// <summary>
        /// Property to set and get the width of a column.
        /// </summary>
        public int Width;

        /// <summary>
        /// Reference to the height of this cell.
        /// </summary>
        public int Height;

        /// <summary>
        /// Default zero parameter constructor.
        /// </summary>
        public CellInfo() { }
        /// <summary>
        /// One parameter costructor.
        /// </summary>
        /// <param name="Name">String representing the text to be displayed in the cell</param>
        public CellInfo(string Name) { Text = Name; }
        /// <summary>
        /// Text property, to be overridable for more complicated cell objects.
        /// </summary>
        public virtual string Text
        {
            // Auto-property so subclasses can override it; here it simply stores the text, and a
            // derived cell may instead compute it from its own value and ignore what is assigned.
            get;
            set;
        }
    }
}
