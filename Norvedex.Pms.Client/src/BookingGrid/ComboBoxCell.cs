/*
 * Hosts a ComboBox in a booking grid cell that lists the Contacts of its ContactCellInfo and
 * writes the chosen guest back to that info's SelectedGuest. Enabling the cell binds the list
 * once; later enables only resync the selection. When the drop-down closes, a selected value of 0
 * opens the guest assignment dialog, adds any new guest to the shared list and raises TurnOff. Any
 * other value is stored directly.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using Norvedex.Pms.Client;

namespace Norvedex.Pms.Client.BookingGrid
{
    public class ComboBoxCell : ControlCell
    {
        public delegate void TurnRowOff();

        /// <summary>
        /// Ensures the binding and the DropDownClosed handler are attached only once.
        /// </summary>
        private bool binded = false;

        /// <summary>
        /// The empty default handler keeps TurnOff non-null, so it can be raised without a null
        /// check.
        /// </summary>
        public event TurnRowOff TurnOff = () =>
        {
            return;
        };

        private bool ComboClosed = false;

        public ComboBoxCell(ContactCellInfo info) : base(info, typeof(System.Windows.Forms.ComboBox)) 
        {
            this.Text = info.Text;
        }


        public override bool CellEnabled
        {
            get { return base.CellEnabled; }
            set { 
                base.CellEnabled = value;

                if ((value) && (_innerControl != null) && (!binded))
                {
                    ComboBox cb = _innerControl as ComboBox;


                    BindingContext = new BindingContext();
                    cb.DataBindings.Add("DataSource", _info, "Contacts", false, DataSourceUpdateMode.OnValidation);

                    cb.DisplayMember = "FullName";
                    cb.ValueMember = "ID";
                    cb.SelectedItem = (this._info as ContactCellInfo).SelectedGuest;

                    cb.DropDownClosed += new EventHandler(combo_DropDownClosed);
                    binded = true;
                }
                else if ((value) && (_innerControl != null))
                {
                    ComboBox cb = _innerControl as ComboBox;
                    // On a re-enable, the selection is pushed from SelectedGuest.ID instead of
                    // rebinding.
                    cb.SelectedValue = (this._info as ContactCellInfo).SelectedGuest.ID;
                }
               
                
            }

        }

        private void combo_DropDownClosed(object sender, EventArgs e)
        {
            ComboBox cb = _innerControl as ComboBox;
            // This point is taken before any change, 10 pixels in from the combo's top-right
            // corner; the cursor is moved back to it only on the non-zero path.
            Point compos = PointToScreen(new System.Drawing.Point(cb.Location.X+cb.Width-10, cb.Location.Y+10));


            if ((double)cb.SelectedValue == 0d)
            {
                ContactCellInfo.Guest guest = GuestRequest();

                if (guest != null)
                {
                    if (!ContactCellInfo.ContactList.Contains(guest))
                    {
                        // A new guest goes to the front of the list, which is reached through the
                        // type and so is shared by every cell.
                        ContactCellInfo.ContactList.Insert(0, guest);
                    }

                    (this._info as ContactCellInfo).SelectedGuest = guest;
                }

                // Raised whether or not a guest was picked.
                TurnOff();
                return;
            }
            else
            {
                (this._info as ContactCellInfo).SelectedGuest = (ContactCellInfo.Guest)cb.SelectedItem;  
            }

            Cursor.Position = compos;
        }

        static protected ContactCellInfo.Guest GuestRequest()
        {
            AssignGuestForm f = new AssignGuestForm(0d);

            // Returns null when the dialog is cancelled or yields a UserID of 0.
            if (DialogResult.OK == f.ShowDialog() && f.UserID != 0d)
            {
                return new ContactCellInfo.Guest() { FullName = f.UserName, ID = f.UserID };
            }

            return null;
        }
    }
}
