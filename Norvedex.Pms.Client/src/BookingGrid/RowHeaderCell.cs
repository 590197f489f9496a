namespace Norvedex.Pms.Client.BookingGrid
{
    public class RowHeaderCell : BaseCell
    {
        /// <summary>
        /// Backing delegate for HeaderClicked; it stays null until a handler subscribes.
        /// </summary>
        BaseCell.CellActionPeformed headerClicked;

        public RowHeaderCell(string headerText)
            : base(-1, 0)
        {
            Text = headerText;
        }

        public RowHeaderCell(CellInfo info)
            : base(info)
        {
            // Replaces whatever column index base(info) assigned, so this cell always reports
            // column -1.
            ColumnIndex = -1;

            Text = info.Text;
        }

        protected override void AddBasicBehavior()
        {
            base.AddBasicBehavior();

            // Subscribing here links the control's Click to RowHeaderCell_Click, which passes the
            // click on as HeaderClicked.
            Click += new System.EventHandler(RowHeaderCell_Click);
        }

        /// <summary>
        /// The add and remove accessors store subscribers in the private headerClicked field.
        /// </summary>
        public event BaseCell.CellActionPeformed HeaderClicked
        {
            add
            {
                headerClicked += value;
            }
            remove
            {
                headerClicked -= value;
            }
        }

        void RowHeaderCell_Click(object sender, System.EventArgs e)
        {
            // Raises HeaderClicked with this cell as the argument.
            if (headerClicked != null)
                headerClicked(this);
        }
    }
}
