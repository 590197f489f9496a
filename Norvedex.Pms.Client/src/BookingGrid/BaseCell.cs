/*
 * Grid cells are WinForms controls that take their size, column and x position from a CellInfo,
 * falling back to an 85 by 35 default when a dimension is 0. The cell's text lives in that
 * CellInfo. Painting happens entirely in the background pass: the text is drawn centred on one
 * line, ellipsis-trimmed, with a one-pixel black border. Both constructors finish by calling the
 * virtual AddBasicBehavior, where derived cells can extend the text format setup.
 */
namespace Norvedex.Pms.Client.BookingGrid
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;

    public class BaseCell : Control
    {
        /// <summary>
        /// Default cell height, used when CellInfo.Height is 0 and by the obsolete constructor;
        /// these statics are mutable, so changing them affects cells created afterwards.
        /// </summary>
        internal static int CELLSHEIGHT = 35;
        internal static int CELLSWIDTH = 85;
        protected CellInfo _info;
        /// <summary>
        /// One pen is created in the static constructor and shared by every cell for its border, so
        /// individual cells must not dispose it.
        /// </summary>
        public static readonly Pen BorderPen;
        private IContainer components;

        static BaseCell()
        {
            BorderPen = new Pen(Brushes.Black);
        }

        /// <summary>
        /// Owned components are released only on an explicit Dispose (disposing true), not from the
        /// finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Configured in AddBasicBehavior and passed to both MeasureString and DrawString, so
        /// measurement and drawing use the same no-wrap and ellipsis rules.
        /// </summary>
        protected StringFormat _format = new StringFormat();
        protected bool _showBaseText = true;
        protected bool _enabled = true;

        [Obsolete]
        public BaseCell(int position, int index)
        {
            this.ColumnIndex = index;
            this.InitialXPosition = position;
            this.Height = CELLSHEIGHT;
            this.Width = CELLSWIDTH;
            this.BackColor = Color.White;
            AddBasicBehavior();
        }

        /// <summary>
        /// The CellInfo is kept as the backing store for Text, so the same instance stays shared
        /// with whoever built it.
        /// </summary>
        public BaseCell(CellInfo info)
        {
            _info = info;
            this.Width = info.Width != 0 ? info.Width : CELLSWIDTH;
            this.Height = info.Height != 0 ? info.Height : CELLSHEIGHT;
            this.ColumnIndex = info.ColumnIndex;
            this.InitialXPosition = info.X;
            this.BackColor = Color.White;
            AddBasicBehavior();
        }

        /// <summary>
        /// Re-applies width, column and x only. Height and the stored _info are left as they were,
        /// and a 0 width is not replaced by the default here.
        /// </summary>
        public void UpdateInfo(CellInfo info)
        {
            this.Width = info.Width;
            this.ColumnIndex = info.ColumnIndex;
            this.InitialXPosition = info.X;
        }

        public virtual bool CellEnabled
        {
            get
            {
                return _enabled;
            }

            set
            {
                _enabled = value;
            }
        }

        public int ColumnIndex { get; protected set; }

        public int InitialXPosition { get; protected set; }

        /// <summary>
        /// Because this is called from the base constructors, an override runs before the derived
        /// class's own constructor body and its field initialisers are the only derived state it
        /// can rely on.
        /// </summary>
        protected virtual void AddBasicBehavior()
        {
            _format.FormatFlags = StringFormatFlags.NoWrap;
            _format.Trimming = StringTrimming.EllipsisCharacter;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (_showBaseText)
            {
                // Example: cell 85 wide and 35 high, text measuring 40.3 pixels, FontHeight 13:
                // width becomes min(41, 85) = 41, x = (85 - 41) / 2 = 22, y = (35 - 13) / 2 = 11.
                var textSize = e.Graphics.MeasureString(this.Text, this.Font, this.Size, _format);
                var textRect = e.ClipRectangle;
                // The +1 absorbs truncation of the measured float; capping at the cell width lets
                // the ellipsis trimming take over for long text.
                textRect.Width = Math.Min((int)textSize.Width + 1, this.Width);
                textRect.Height = this.FontHeight;
                textRect.X = (this.Width - textRect.Width) / 2;
                textRect.Y = (this.Height - this.FontHeight) / 2;
                e.Graphics.DrawString(this.Text, this.Font, Brushes.Black, textRect, _format);
            }
            // Width - 1 and Height - 1 keep the right and bottom border lines inside the client
            // area.
            e.Graphics.DrawRectangle(BorderPen, 0, 0, Width - 1, Height - 1);
        }

        /// <summary>
        /// Reads and writes go through _info, so the text follows the CellInfo rather than the
        /// control's own copy.
        /// </summary>
        public override string Text
        {
            get
            {
                return _info.Text;
            }
            // base.Text is also set so the control itself sees the new text as well as the
            // CellInfo.
            set
            {
                _info.Text = value;
                base.Text = value;
            }
        }


        public delegate void CellActionPeformed(BaseCell sender);
    }
}
