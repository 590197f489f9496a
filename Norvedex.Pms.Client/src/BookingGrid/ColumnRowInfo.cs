/*
 * Lays out a booking grid's header row and backs its contact-choice cells. ColumnRowInfo places
 * four fixed columns and then one column per night, and each cell's X is the running sum of the
 * widths before it. Every ContactCellInfo draws its options from one static list. Guest equality
 * is by ID, so that list only gains guests whose ID it lacks. InitContactList or CleanContactList
 * must run before any ContactCellInfo is built, because the constructors read ContactList.
 */
using System;

namespace Norvedex.Pms.Client.BookingGrid
{
    public class ContactCellInfo : CellInfo
    {
        /// <summary>
        /// This list is static, so every cell reads and extends the same options. It stays null
        /// until one of the reset methods assigns it.
        /// </summary>
        public static System.Collections.Generic.List<Guest> ContactList;
        private Guest _selectedGuest;

        public ContactCellInfo()
        {
            // After either reset, the first entry is the "Unassigned" guest with ID -1.
            this._selectedGuest = Contacts[0];
        }

        public ContactCellInfo(Guest selectedGuest)
        {
            this._selectedGuest = selectedGuest;
            // Contains goes through Guest.Equals, so a guest whose ID is already present is not
            // added again, even under a different name.
            if (!ContactList.Contains(_selectedGuest))
                Contacts.Add(_selectedGuest);
        }

        public static void InitContactList()
        {
            // Each reset replaces the list with the two fixed entries (IDs -1 and 0) and drops
            // every guest added since.
            ContactList = new System.Collections.Generic.List<Guest>
            {
                new Guest{FullName = "Unassigned", ID = -1},
                new Guest{FullName = "Assign Contact", ID = 0}
            };

        }

        public static void CleanContactList()
        {
            ContactList = new System.Collections.Generic.List<Guest>
            {
                new Guest{FullName = "Unassigned", ID = -1},
                new Guest{FullName = "Assign Contact", ID=0}                
            };
        }

        public System.Collections.Generic.List<Guest> Contacts
        {
            get { return ContactList; }
        }

        public Guest SelectedGuest
        {
            get
            {
                return this._selectedGuest;
            }
            set
            {
                this._selectedGuest = value;
                // Assigning a guest also adds it as an option, unless its ID is already in the
                // list.
                if (!ContactList.Contains(_selectedGuest))
                Contacts.Add(_selectedGuest);
            }
        }

        public override string Text
        {
            get
            {
                return this.SelectedGuest.FullName;
            }
        }

        public class Guest
        {
            public string FullName { get; set; }
            public double ID { get; set; }

            public override string ToString()
            {
                return this.FullName;
            }

            public override bool Equals(object obj)
            {
                Guest other = obj as Guest;
                // GetHashCode below hashes the same ID, so hashing agrees with this equality.
                return other != null && other.ID == this.ID;
            }

            public override int GetHashCode()
            {
                return this.ID.GetHashCode();
            }
        }
    }

    public class ColumnRowInfo
    {
        public CellInfo RowHeader { get; protected set; }
        public CellInfo Contacts { get; protected set; }
        public CellInfo Adults { get; protected set; }
        public CellInfo Children { get; protected set; }
        public CellInfo[] Nights { get; protected set; }
        public System.DateTime StartDate { get; protected set; }
        public int RowWidth { get; protected set; }
        public int TotalDays { get; protected set; }
        public int ColumnRowHeight = 25;

        public static int DefaultCellWidth = BaseCell.CELLSWIDTH - 10 ;
        public static int DefaultCellHeight = BaseCell.CELLSHEIGHT;

        /// <summary>
        /// Example, writing W for BaseCell.CELLSWIDTH with HeaderWidth null: the header is W+20
        /// wide, the contact column W+30, and the adults and kids columns W-30 each, so 4W-10 in
        /// total. With days 3, each night adds W-10, and RowWidth ends at 7W-40.
        /// </summary>
        public ColumnRowInfo( System.DateTime startDate, int days, int? HeaderWidth )
        {
            this.StartDate = startDate;
            this.TotalDays = days;
            this.RowWidth = 0;

            this.RowHeader = new CellInfo();
            RowHeader.X = RowWidth;
            RowHeader.ColumnIndex = -1;
            RowHeader.Text = "Rooms";
            // The assignment yields the width, so this one line both sizes the cell and advances
            // RowWidth, which becomes the next column's X.
            RowWidth += RowHeader.Width = HeaderWidth != null ? (int)HeaderWidth : BaseCell.CELLSWIDTH + 20;

            this.Contacts = new CellInfo();
            Contacts.X = RowWidth;
            Contacts.ColumnIndex = -1;
            Contacts.Text = "Room Contact";
            RowWidth += Contacts.Width = BaseCell.CELLSWIDTH + 30;

            this.Adults = new CellInfo();
            Adults.X = RowWidth;
            Adults.ColumnIndex = -1;
            Adults.Text = "# Adults";
            RowWidth += Adults.Width = BaseCell.CELLSWIDTH - 30;

            this.Children = new CellInfo();
            Children.X = RowWidth;
            Children.ColumnIndex = -1;
            Children.Text = "# Kids";
            RowWidth += Children.Width = BaseCell.CELLSWIDTH - 30;

            // These statics are rewritten on every construction, so all instances share the values
            // set by the latest one.
            DefaultCellWidth = BaseCell.CELLSWIDTH - 10;
            DefaultCellHeight = BaseCell.CELLSHEIGHT;

            Nights = new CellInfo[days];
            for ( int i = 0; i < days; i++ )
            {
                Nights[i] = new CellInfo();
                Nights[i].X = RowWidth;
                Nights[i].ColumnIndex = i;
                Nights[i].Text = StartDate.AddDays( i ).ToString( "MMM dd" );
                RowWidth += Nights[i].Width = DefaultCellWidth; 
            }
        }
    }
}
