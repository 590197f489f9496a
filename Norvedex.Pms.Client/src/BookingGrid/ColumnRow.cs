/*
 * Builds the header row of a booking grid. GenerateHeaderData creates light-gray cells for the row
 * header, guest assignment, adults and children columns, then one cell per night. Each cell sits
 * at its own X offset on TopPanel and is also recorded in the row's cell list.
 * MeassureArrangements has to run afterwards, because it takes the panel height from _rowHeader
 * and clips the width to the visible area before attaching the panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Norvedex.Pms.Client.BookingGrid
{
	public class ColumnRow : BaseRow
	{
		Panel TopPanel;
		BaseCell _rowHeader;
		BaseCell _guestAssigment;
		BaseCell _numAdults;
		BaseCell _numChilds;

		public List<string> GuestList = new List<string>();

		protected DateTime _startDate;

		public DateTime StartDate
		{ 
			get { return _startDate; }
			set { _startDate = value; }
		}

		public ColumnRow( int position ) : base( position ) 
		{
			TopPanel = new Panel();
		}

		public void GenerateHeaderData( ColumnRowInfo info )
		{
			_rowHeader = new BaseCell( info.RowHeader );
			_rowHeader.Location = new Point( info.RowHeader.X, 0 );
			_rowHeader.BackColor = Color.LightGray;
            _rowHeader.Height = info.ColumnRowHeight; 
			
			TopPanel.Controls.Add( _rowHeader );

			_rowCells.Add( _rowHeader );


			_guestAssigment = new BaseCell( info.Contacts );
			_guestAssigment.Location = new Point( info.Contacts.X, 0 );
			_guestAssigment.BackColor = Color.LightGray;
            _guestAssigment.Height = info.ColumnRowHeight;
            

			TopPanel.Controls.Add( _guestAssigment );

			_rowCells.Add( _guestAssigment );

			_numAdults = new BaseCell( info.Adults );
			_numAdults.Location = new Point( info.Adults.X, 0 );
			_numAdults.BackColor = Color.LightGray;
			_numAdults.Height = info.ColumnRowHeight;
            

			TopPanel.Controls.Add( _numAdults );

			_rowCells.Add( _numAdults );

			_numChilds = new BaseCell( info.Children );
			_numChilds.Location = new Point( info.Children.X, 0 );
			_numChilds.BackColor = Color.LightGray;
			_numChilds.Height = info.ColumnRowHeight;
            

			TopPanel.Controls.Add( _numChilds );

			_rowCells.Add( _numChilds );

			// Each night cell is stored in _rowHeader as well, so after the loop that field holds
			// the last night cell. If Nights is empty, it still holds the first header cell.
			// MeassureArrangements reads this field for the row height.
			foreach( CellInfo nightInfo in info.Nights )
			{
				_rowHeader = new BaseCell( nightInfo );
				_rowHeader.Location = new Point( nightInfo.X, 0 );
				_rowHeader.BackColor = Color.LightGray;
				_rowHeader.Height = info.ColumnRowHeight;


				TopPanel.Controls.Add( _rowHeader );

				_rowCells.Add( _rowHeader );
			}

			// RowWidth is the full logical width of the row, which can be wider than what fits on
			// screen.
			RowWidth = info.RowWidth;
		}

		public override void MeassureArrangements()
		{
			// The panel is clipped to the visible part of the row. For example, RowWidth 1200 with
			// VisibleWidth 800 gives a panel 800 wide.
			TopPanel.Width = Math.Min( VisibleWidth, RowWidth );
			// _rowHeader is only assigned in GenerateHeaderData, so that method must already have
			// run.
			TopPanel.Height = _rowHeader.Height;

			Width = TopPanel.Width;
			TopPanel.Location = new Point( 0, 0 );
			Controls.Add( TopPanel );
			Height = TopPanel.Height;

			Invalidate();
		}
	}
}
