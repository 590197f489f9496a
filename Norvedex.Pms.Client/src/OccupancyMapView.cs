/*
 * Shows a rooms-by-days calendar grid in which each cell paints one room on one date from an
 * occupancy snapshot that the server returns. GetDataForCell is the one lookup that painting,
 * tooltips, context menus and hit tests go through. It lays any selection in progress over the
 * server data, so the screen and the commands always agree about what a cell holds. The mouse
 * handlers form a state machine. Mouse down arms a selection, an erase, a reservation drag or a
 * resize; mouse move makes it active past a small threshold and shows a preview; mouse up commits
 * it. Committed selections are kept as spans and read by the Book and Out of Service menu
 * commands. Most commands end by calling RefreshInvoices, which reloads the snapshot and repaints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.Client.PaymentControls;
using Norvedex.Pms.UI.Win;
using SourceGrid2;
using SourceGrid2.BehaviorModels;
using SourceGrid2.VisualModels;
using Color = System.Drawing.Color;
using Container = Norvedex.Pms.Business.Container;
using LineItem = Norvedex.Pms.Business.LineItem;
using Pen = System.Drawing.Pen;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace Norvedex.Pms.Client {
	
	/// <summary>
	/// Implements IKeyHandler so that Enter and Escape reach the view while it is registered with
	/// the desktop. Registration happens when a selection starts or a reservation is clicked. It is
	/// undone before any reservation editor opens and when a selection is abandoned.
	/// </summary>
	public class OccupancyMapView: XCalendarView, IKeyHandler {

      /// <summary>
      /// The name of the declaring type, found once by reflection. The mouse handlers push it as
      /// the log context around their debug messages.
      /// </summary>
      private static readonly string LogContext = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name;

      /// <summary>
      /// Lower bounds in pixels for the column width and row height. They clamp both the live
      /// preview while a header divider is dragged and the value committed and saved on release.
      /// </summary>
      private const int MinColWidth = 20;
      private const int MinRowHeigt = 20;

      #region OM - MetaInfo
      /// <summary>
      /// Display switches copied once from the server settings in the constructor. They decide
      /// which fields GetInvoiceTextContent adds, whether the status and payment icons are drawn,
      /// and whether payment status colours reservations.
      /// </summary>
      private readonly bool _occMapShowColorBand,
         _occMapShowNOtherName,
         _occMapShowCompany,
         _occMapShowAddress,
         _occMapShowWorkPhone,
         _occMapShowHomePhone,
         _occMapShowCellPhone,
         _occMapShowEmail,
         _occMapShowCheckedInStatus,
         _occMapShowNumPeople,
         _occMapShowPaymentStatus,
         _occMapShowAmountPaid,
         _occMapShowAmountDue;
      #endregion

		#region ISilhouetteHandle
		/// <summary>
		/// A hit test over grid cells, with x as the column and y as the row, plus a way to cut one
		/// cell out. SplitSilhouette returns null when the cell is not covered. Otherwise it
		/// returns the pieces left after the cell is removed, which may be an empty array.
		/// </summary>
		private interface ISilhouetteHandle {
			bool IsSilhouetted(int x, int y);
			ISilhouetteHandle[] SplitSilhouette(int x, int y);
		}
		#endregion

      #region BlobSilhouette
      /// <summary>
      /// A horizontal run of Length cells on row Y, starting at column X. Runs in _multibookManager
      /// use grid coordinates, with header rows and columns included. Runs in _silhouetteManager
      /// use logical coordinates: the day index and the room index.
      /// </summary>
      private class BlobSilhouette : ISilhouetteHandle {
			public int X;
			public int Y;
			public int Length;
			public bool IsActive;

			/// <summary>
			/// Position takes the row first, so Y and X are swapped here.
			/// </summary>
			public Position Position {
				get {
					return new Position(Y, X);
				}
			}

			/// <summary>
			/// The covered range is half open. X=3 with Length=4 covers columns 3 to 6 of row Y. An
			/// inactive run covers nothing.
			/// </summary>
			public bool IsSilhouetted(int x, int y) {
				if (!IsActive) return false;
				if (y != Y) return false;
				if (x < X) return false;
				if (x >= X + Length) return false;
				return true;
			}

			/// <summary>
			/// The pieces keep this run's IsActive flag and row. Removing the only cell of a
			/// one-cell run gives an empty array, which means the run is gone. Removing an end cell
			/// gives one shorter run.
			/// </summary>
			public ISilhouetteHandle[] SplitSilhouette(int x, int y) {
				// Return null if does not intersect
				if (IsSilhouetted(x, y)) {
					// Deal with special cases
					if (Length == 1) {
						return new ISilhouetteHandle[] { };
					}
					// Cutting the first cell. X=3 with Length=4 (cells 3 to 6) becomes X=4 with
					// Length=3.
					if (x == X) {
						return new ISilhouetteHandle[] {
													new BlobSilhouette {
														IsActive = IsActive,
														Length = Length - 1,
														X = X + 1,
														Y = Y
													}
												};
					}
					// Cutting the last cell. X=3 with Length=4 becomes X=3 with Length=3 (cells 3
					// to 5).
					if (x == X + Length - 1) {
						return new ISilhouetteHandle[] {
													new BlobSilhouette {
														IsActive = IsActive,
														Length = Length - 1,
														X = X,
														Y = Y
													}
												};
					}
					// Cutting a middle cell leaves two runs. X=3 with Length=5 (cells 3 to 7), cut
					// at 5, gives X=3 with Length=2 (cells 3 and 4) and X=6 with Length=5-1-2=2
					// (cells 6 and 7).
					return new ISilhouetteHandle[] {
										new BlobSilhouette {
											IsActive = IsActive,
											Length = x - X,
											X = X,
											Y = Y
										},
										new BlobSilhouette {
											IsActive = IsActive,
											Length = Length - 1 - (x - X),
											X = x + 1,
											Y = Y
										}
									};
				}
				// Null means no hit. Callers must tell it apart from the empty array, which means
				// the whole run was removed.
				return null;
			}
		}
		#endregion

		#region SilhouetteManager
		/// <summary>
		/// A flat list of handles that is itself a handle, so a single hit test answers for the
		/// union of all its runs. When runs overlap, the earliest registered one wins in
		/// FindSilhouette and SplitSilhouette.
		/// </summary>
		private class SilhouetteManager : ISilhouetteHandle {

			public readonly List<ISilhouetteHandle> Children = new List<ISilhouetteHandle>();

			public void Clear() {
				Children.Clear();
			}

			/// <summary>
			/// Returns the handle with its own type so the caller can go on setting X, Y and Length
			/// after it is already in the list.
			/// </summary>
			public T Register<T>(T handle) where T : ISilhouetteHandle {
				Children.Add(handle);
				return handle;
			}

			public void Unregister(ISilhouetteHandle handle) {
				Children.Remove(handle);
			}

			public bool IsSilhouetted(int x, int y) {
				foreach (ISilhouetteHandle c in Children) {
					if (c.IsSilhouetted(x, y)) return true;
				}
				return false;
			}

			/// <summary>
			/// Returns the first child that covers the cell, in list order.
			/// </summary>
			public ISilhouetteHandle FindSilhouette(int x, int y) {
				foreach (ISilhouetteHandle c in Children) {
					if (c.IsSilhouetted(x, y)) return c;
				}
				return null;
			}

			/// <summary>
			/// Replaces the child that was hit with its pieces. The pieces go to the end of the
			/// list, so list order changes after each cut. Returns null when no child covers the
			/// cell.
			/// </summary>
			public ISilhouetteHandle[] SplitSilhouette(int x, int y) {
				ISilhouetteHandle c = FindSilhouette(x, y);
				if (c != null) {
					ISilhouetteHandle[] results = c.SplitSilhouette(x, y);
					if (results != null) {
						Children.Remove(c);
						Children.AddRange(results);
						return results;
					}
				}
				return null;
			}
		}
		#endregion

		#region EmptyBlob
		/// <summary>
		/// A marker type for blobs that exist only as on-screen selections, not as reservations.
		/// Tooltips, menus and the content painter test for it to show the booking prompt instead
		/// of guest data.
		/// </summary>
		private class EmptyBlob : OccupancyMapInfo.Blob {
		}
		#endregion

		#region ContextTag
		/// <summary>
		/// The payload stored in each context menu item's Tag and read back by MiOnClick. Command
		/// chooses the action. Command Empty means no command, and RequestType then chooses a
		/// payment or refund dialog. List and Date are filled only for the wait-list item.
		/// </summary>
		private class ContextTag {
			public ContextCommand Command { get; set; }
			public TransactionRequestType RequestType { get; set; }
			public DataForCell Dfc { get; set; }

			public InvoiceCollectionRO List { get; set; }
			public DateTime Date { get; set; }

         public Room Room { get; set; }

		}
		#endregion

		#region ResizeInfo
		/// <summary>
		/// The result of a resize hit test. Left and Right mean the first or last day edge of a
		/// reservation, with ResizeBlob set to it. Row and Column mean a divider in the row or date
		/// header. None means the pointer is not on any resize target.
		/// </summary>
		private class ResizeInfo {
			public enum ResizeType {
				None,
				Left,
				Right,
				Row,
				Column
			}

			public ResizeType Type;
         public Norvedex.Pms.Business.OccupancyMapInfo.Blob ResizeBlob;
		}
		#endregion

		#region ContinueResizeInfo
		/// <summary>
		/// The result of following an edge drag. Start and Length give the preview segment in
		/// logical columns. TotalStart and TotalLength give the whole stay after the resize.
		/// AnalyzeContinueResize sets Length to -1 when the range is blocked.
		/// </summary>
		private class ContinueResizeInfo {
			public int Start;
			public int Length;
			public int TotalStart;
			public int TotalLength;
		}
		#endregion

		#region context commands

		/// <summary>
		/// Actions that MiOnClick routes through its switch. Empty is the sentinel that sends a
		/// click to the transaction branch instead. DoNothing has no case of its own, so a click on
		/// it only reaches the final reload.
		/// </summary>
		public enum ContextCommand {
			CheckIn = 0,
			CheckOut,
			ChangeRoom,
			Cancel,
			Delete,
			AddtoGroup,
			ConvertToGroup,
			Edit,
			DoNothing,
			ColorFlag,
			CustomColorFlag,
         RemoveAllThisColorFlag,
			RemoveAllColorFlag,
         DoNotMove,
         RemoveDoNotMove,
         Empty,
			BookReservation,
         ClearSelection,
         OutOfService,
			ShowWaitList,
			MarkDirty
		}
		#endregion
      
	#region ReservationModels

	// ReSharper disable InconsistentNaming
	private static class ReservationModels {
			/// <summary>
			/// Reservation cells get the mouse handlers and the tooltip and context-menu submodels.
			/// Empty cells get a model with no handlers. ApplyCellType reads these slots when a
			/// cell's type is set, so they must be assigned before PopulateGrid runs.
			/// </summary>
			public static class Behavior {
				public static BehaviorModel Reservation;
				public static BehaviorModel Empty;
			}

			public static class Visual {
				public static IVisualModel Reservation;
				public static IVisualModel Empty;
			}
		}
		#endregion

		#region fields

		/// <summary>
		/// Tells the pen cache how to create and dispose a pen of one colour. Its only state is the
		/// colour, so two instances built from the same colour are equal under struct value
		/// equality.
		/// </summary>
		private struct PenCacheInfo : IDisposableCacheInfo<Pen> {
			private readonly Color _color;

			public Pen Create() {
				return new Pen(_color);
			}

			public void Dispose(Pen item) {
				item.Dispose();
			}

			public PenCacheInfo(Color color) {
				_color = color;
			}
		}

		/// <summary>
		/// Pens reused by PaintReservationBorder across repaints. They are released in Dispose.
		/// </summary>
		private readonly DisposableCacheManager<Pen, PenCacheInfo> _penCache = new DisposableCacheManager<Pen, PenCacheInfo>();
		/// <summary>
		/// A single-line format that trims with an ellipsis. The constructor configures it, and the
		/// content painter uses it for all reservation and selection text.
		/// </summary>
		private readonly StringFormat _sfOneLineWithElipses = new StringFormat();
		/// <summary>
		/// The check-in status icon for each invoice status. It has five entries, and Pending and
		/// Confirmed share one image.
		/// </summary>
		private readonly Dictionary<Norvedex.Pms.Business.Invoice.InvoiceStatus, Bitmap> _reservationBitmaps = new Dictionary<Norvedex.Pms.Business.Invoice.InvoiceStatus, Bitmap>();
      /// <summary>
      /// The payment icon for each of the four payment statuses. The content painter draws it when
      /// the payment-status switch is on.
      /// </summary>
      private readonly Dictionary<Norvedex.Pms.Business.OccupancyMapInfo.PaymentStatus, Bitmap> _paymentStatusBitmaps = new Dictionary<Norvedex.Pms.Business.OccupancyMapInfo.PaymentStatus, Bitmap>();
		/// <summary>
		/// Maps a room ID to its zero-based room index in the sorted _roomArray. It is filled in
		/// the constructor. It is used to write a saved room back into the array after a
		/// dirty-state change.
		/// </summary>
		private readonly Dictionary<double, int> _roomIndexLookup = new Dictionary<double, int>();
		/// <summary>
		/// Tooltip text for each room ID, built once in the constructor and shown over the row
		/// header.
		/// </summary>
		private Dictionary<double, string> _RoomToolTips= new Dictionary<double, string>();
		/// <summary>
		/// Rooms in display order; grid row r shows _roomArray[r - HeaderRows]. RefreshInvoices
		/// refills and re-sorts it in place, so its length stays the one set at construction.
		/// </summary>
		private readonly Room[] _roomArray;
		/// <summary>
		/// The server snapshot for the visible date range: day info for each room and date,
		/// out-of-service and cannot-move flags, blobs for each container, and wait-listed dates.
		/// RefreshInvoices replaces it.
		/// </summary>
		private Norvedex.Pms.Business.OccupancyMapInfo _occupancyMapInfo;
		/// <summary>
		/// Short-lived previews in logical coordinates: the dragged reservation and the edge-resize
		/// segment. Cells they cover are painted with a dark translucent wash.
		/// </summary>
		private readonly SilhouetteManager _silhouetteManager = new SilhouetteManager();
		/// <summary>
		/// The committed selection runs in grid coordinates. Create drags build them, erase clicks
		/// cut them, and ExecuteMultibook and MarkOutOfService consume them.
		/// </summary>
		private readonly SilhouetteManager _multibookManager = new SilhouetteManager();
		/// <summary>
		/// The cell cut most recently during an erase drag. Mouse move only keeps erasing along
		/// this row and skips a column already cut. The value -99 matches no grid cell and is
		/// restored when erasing ends.
		/// </summary>
		public int LastErasedRow = -99;
		public int LastErasedColumn = -99;
		/// <summary>
		/// The column range that the current create drag must keep including. It starts at the
		/// opposite extremes so that the first Min and Max pick the real columns. It is reset at
		/// mouse down and widened when a neighbouring run is joined.
		/// </summary>
		private int _initialBlobStart = int.MaxValue;
		private int _initialBlobEnd = int.MinValue;

		/// <summary>
		/// The pixel width of the room-name column, passed to PrepareGrid and used as the header
		/// column width.
		/// </summary>
		public static readonly int HeaderWidth = 130;

		private readonly int _numDays;

		/// <summary>
		/// The brush for nightly rates in empty cells. RefreshInvoices sets it from a colour-name
		/// setting. Any other value leaves it null, and then no rates are drawn.
		/// </summary>
		public static Brush CurrentRatesBrush;

		/// <summary>
		/// The invoice of the last reservation clicked, or 0 for none. It decides the focus
		/// colouring, what Enter opens and what a double-click opens.
		/// </summary>
		private double _selectedInvoiceId;

		/// <summary>
		/// The invoice that PopulateMenu last filled the Print and Email menus for. The report
		/// click handlers read this field, so each new menu changes which invoice they act on.
		/// </summary>
		private Invoice _reportsMenuInvoice;
		#endregion

		#region SortMethod
		/// <summary>
		/// Row orders used by SortRooms.
		/// </summary>
		public enum SortMethod {
			Name,
			Code,
			TypeName,
			TypeCode
		}
		#endregion

		#region C'tors
		private OccupancyMapView() {
		}
		
		/// <summary>
		/// Reads the display settings once. Changing them needs a new view. The reservation models
		/// and the shared header models are static, so they are re-pointed to this instance's
		/// handlers, and the last view built owns them.
		/// </summary>
		public OccupancyMapView(DateTime minDate, int dayCount, SortMethod sortMethod) {
			// These values feed the readonly flags, so a change in the server settings reaches
			// only views built afterwards.
			_occMapShowColorBand = Session.State.Server.OccMapShowColorBand;
			_occMapShowNOtherName = Session.State.Server.OccMapShowOtherName;
			_occMapShowCompany = Session.State.Server.OccMapShowCompany;
			_occMapShowAddress = Session.State.Server.OccMapShowAddress;
			_occMapShowWorkPhone = Session.State.Server.OccMapShowWorkPhone;
			_occMapShowHomePhone = Session.State.Server.OccMapShowHomePhone;
			_occMapShowCellPhone = Session.State.Server.OccMapShowCellPhone;
			_occMapShowEmail = Session.State.Server.OccMapShowEmail;
			_occMapShowCheckedInStatus = Session.State.Server.OccMapShowCheckedInStatus;
			_occMapShowNumPeople = Session.State.Server.OccMapShowNumPeople;
			_occMapShowPaymentStatus = Session.State.Server.OccMapShowPaymentStatus;
			_occMapShowAmountPaid = Session.State.Server.OccMapShowAmountPaid;
			_occMapShowAmountDue = Session.State.Server.OccMapShowAmountDue;

			EnableHighResolutionMoveEvents = false;

			// Context menus are built per cell by the ConditionalContextMenu submodels attached
			// below, not by one menu for the whole grid.
			Grid.Selection.ConstrainToRow = true;
			Grid.ContextMenuStyle = SourceGrid2.ContextMenuStyle.CellContextMenu;

			#region initialize string formats
			_sfOneLineWithElipses.FormatFlags = StringFormatFlags.NoWrap;
			_sfOneLineWithElipses.Trimming = StringTrimming.EllipsisCharacter;
			#endregion

			// These dictionaries are indexed directly when painting, so each status drawn needs an
			// entry here.
			_reservationBitmaps [Business.Invoice.InvoiceStatus.CheckedIn] = Images.om_checkedIn;
			_reservationBitmaps [Business.Invoice.InvoiceStatus.CheckedOut] = Images.om_checkedOut;
			_reservationBitmaps [Business.Invoice.InvoiceStatus.Pending] = Images.om_pendingOrConfirmed;
			_reservationBitmaps[Business.Invoice.InvoiceStatus.Confirmed] = Images.om_pendingOrConfirmed;
			_reservationBitmaps [Business.Invoice.InvoiceStatus.WaitList] = Images.om_waitlisted;

			_paymentStatusBitmaps [Norvedex.Pms.Business.OccupancyMapInfo.PaymentStatus.PaymentFull] = Images.om_green;
			_paymentStatusBitmaps [Norvedex.Pms.Business.OccupancyMapInfo.PaymentStatus.PaymentNone] = Images.om_red;
			_paymentStatusBitmaps [Norvedex.Pms.Business.OccupancyMapInfo.PaymentStatus.CreditCardHold] = Images.om_orange;
			_paymentStatusBitmaps [Norvedex.Pms.Business.OccupancyMapInfo.PaymentStatus.PaymentPartial] = Images.om_yellow;

			// StartDate must be set before PrepareGrid, because every later date calculation adds
			// day offsets to it.
			StartDate = minDate;
			_numDays = dayCount;
			_sortMethod = sortMethod;

			// behavior model

			#region setup behavior model - Reservation

			ReservationModels.Behavior.Reservation = new BehaviorModel();
			// The same four handlers are attached to the date and row header models below. Header
			// clicks are where grid resizing starts, and the handlers keep following a drag when
			// the pointer crosses a header.
			ReservationModels.Behavior.Reservation.MouseDown = RsvMouseDown;
			ReservationModels.Behavior.Reservation.MouseMove = RsvMouseMove;
			ReservationModels.Behavior.Reservation.MouseUp = RsvMouseUp;
			ReservationModels.Behavior.Reservation.MouseLeave = RsvMouseLeave;
			ReservationModels.Behavior.Reservation.SubModels.Add(new ConditionalTooltip(GetGridTooltip));
			ReservationModels.Behavior.Reservation.SubModels.Add(new ConditionalContextMenu(this));
			#endregion
			#region setup behavior model - DateHeader
			// The header models are shared, so their submodels are cleared before this view adds
			// its own; otherwise each new view would stack another tooltip.
			Models.Behavior.DateHeader.SubModels.Clear();
			Models.Behavior.DateHeader.SubModels.Add(new ConditionalTooltip(GetHeaderTooltip));
			#endregion
			#region setup behavior model - Empty
			ReservationModels.Behavior.Empty = new BehaviorModel();
			#endregion
			#region setup visual model - Reservation
			// The painters are given in the order background, border, content. Empty cells use the
			// base border and draw no content.
			ReservationModels.Visual.Reservation = new VisualModel(PaintReservationBackground, PaintReservationBorder, PaintReservationContent);
			#endregion
			#region setup visual model - Empty

			ReservationModels.Visual.Empty = new VisualModel(PaintEmptyBackground, PaintBorder, null);

			#endregion
			#region setup behavior model - DateHeader
			Models.Behavior.DateHeader.MouseDown = RsvMouseDown;
			Models.Behavior.DateHeader.MouseMove = RsvMouseMove;
			Models.Behavior.DateHeader.MouseUp = RsvMouseUp;
			Models.Behavior.DateHeader.MouseLeave = RsvMouseLeave;
			#endregion
			#region setup behavior model - RowHeader
			Models.Behavior.RowHeader.MouseDown = RsvMouseDown;
			Models.Behavior.RowHeader.MouseMove = RsvMouseMove;
			Models.Behavior.RowHeader.MouseUp = RsvMouseUp;
			Models.Behavior.RowHeader.MouseLeave = RsvMouseLeave;
			// The row header gets the context menu, which offers Mark room as dirty or clean for
			// column 0, and the room tooltip.
			Models.Behavior.RowHeader.SubModels.Clear();
         Models.Behavior.RowHeader.SubModels.Add(new ConditionalContextMenu(this)); 
         Models.Behavior.RowHeader.SubModels.Add(new ConditionalTooltip(GetGridTooltip));
			#endregion

			// Fetched once and reused both to sort the rooms and to build the room tooltips.
			ProductTypeCollection roomTypes = ProductTypeCollection.Get(Session.State.Token);

			IList<string> rows;
			IList<string> rowHeaders = null;

			// In design mode the rows come from placeholder names, and no rooms or invoices are
			// loaded.
			if (IsReallyDesignMode) {
				rows = RoomNames;
			} else {
				EntityCache entityCache = new EntityCache();
				RoomCollection rooms = RoomCollection.Get(Session.State.Token);
				// The rooms are copied into an array so SortRooms can sort them in place.
				_roomArray = new Room[rooms.Count];
				for (int i = 0; i < rooms.Count; ++i) {
					_roomArray[i] = rooms[i];
				}
				SortRooms(roomTypes);

				rows = new List<string>();
				_RoomToolTips.Clear();
				foreach (Room r in _roomArray) {
					// The index is recorded before Add, so it equals the row the label gets, which
					// matches the position in the sorted array.
					_roomIndexLookup[r.ID] = rows.Count;
               // With code-and-name on, code "101" and name "Garden" give "101 - Garden", and an
               // empty code falls back to the name. Otherwise the code alone is shown when by-code
               // is on and the code is not empty, and the name is shown in every other case.
               if(Session.State.Server.ShowRoomsCodeAndName) {
						rows.Add(String.IsNullOrEmpty(r.Code) ? r.Name : r.Code + " - " + r.Name);
					} else if (!String.IsNullOrEmpty(r.Code) && Session.State.Server.OccMapShowRoomsByCode) {
						rows.Add(r.Code);
               } else {
						rows.Add(r.Name);
					}

					_RoomToolTips[r.ID] = Utils.CreateRoomTooltip(r, roomTypes, entityCache);
				}
			}

			int rowCount = rows.Count;

		   HeaderColumnWidth = HeaderWidth;
            ColumnWidth = Session.State.Server.OccMapColumnWidth;

            // A stored height of -1 means use the default of twice the font height plus 2. A font
            // height of 15 gives 32 pixels.
            RowHeight = Session.State.Server.OccMapRowHeight != -1 ? Session.State.Server.OccMapRowHeight : FontHeight * 2 + 2;
			// The end date is inclusive. A dayCount of 14 spans StartDate to StartDate+13, one
			// column per day.
			PrepareGrid(rowCount, StartDate, StartDate.AddDays(dayCount - 1), HeaderWidth, ColumnWidth);

			PopulateRowHeaders(rows, rowHeaders);

			if (!IsReallyDesignMode) {
				WeekDays = Session.State.Property.WeekdayDays;
				// This must follow PrepareGrid, because PopulateGrid walks the grid's rows and
				// columns. WeekDays must be set first, because painting uses it.
				RefreshInvoices();
			}

			// Header painting adds event, weekend and wait-list colours. The row header colour
			// marks dirty rooms.
			AdditionalHeaderPainting += OccupancyMapView_AdditionalHeaderPainting;
			SetHeaderColorInfo(OccupancyMapView_GetRowHeaderBackColor);
		}

		private readonly SortMethod _sortMethod;

      private void SortRooms(ProductTypeCollection roomTypes)
		{
			// Every comparison goes through Lib.MagicSortCompare, with null text treated as empty.
			// Code order breaks ties by room name. TypeName orders by room type name, then room
			// name. TypeCode orders by room type name, then room code.
			switch (_sortMethod) {
				case SortMethod.Name: 
					Array.Sort(_roomArray, (x, y) => Lib.MagicSortCompare(x.Name ?? "", y.Name ?? ""));
					break;
         case SortMethod.Code:
					Array.Sort(_roomArray, (x, y) => {
						int r;
						if ((r = Lib.MagicSortCompare(x.Code ?? "", y.Code ?? "")) == 0) {
							return Lib.MagicSortCompare(x.Name ?? "", y.Name ?? "");
						}
						return r;
					});
					break;
				case SortMethod.TypeName:
					// RefreshInvoices passes null, so the room types are fetched again here when a
					// type-based order needs them.
					if(roomTypes == null) roomTypes = ProductTypeCollection.Get(Session.State.Token);
					Array.Sort(_roomArray, (x, y) => {
						int r;
						if ((r = Lib.MagicSortCompare(roomTypes.GetByID(x.ProductTypeID).Name ?? "", roomTypes.GetByID(y.ProductTypeID).Name ?? "")) == 0) {
							return Lib.MagicSortCompare(x.Name ?? "", y.Name ?? "");
						}
						return r;
					});
					break;
				case SortMethod.TypeCode:
					if(roomTypes == null) roomTypes = ProductTypeCollection.Get(Session.State.Token);
					Array.Sort(_roomArray, (x, y) => {
						int r;
						if ((r = Lib.MagicSortCompare(roomTypes.GetByID(x.ProductTypeID).Name ?? "", roomTypes.GetByID(y.ProductTypeID).Name ?? "")) == 0) {
							return Lib.MagicSortCompare(x.Code ?? "", y.Code ?? "");
						}
						return r;
					});
					break;
			}
		}
		#endregion

		#region PaintHeaders
		private void OccupancyMapView_AdditionalHeaderPainting(ICellVirtual pCell, Position pCellPosition, PaintEventArgs e, Rectangle pClientRectangle) {
			// Header column 0 is the room column, so date column c shows StartDate+(c-1). Column 3
			// is the third day.
			DateTime movedDate = StartDate.AddDays(pCellPosition.Column - 1);
			SpecialEvent specialEvent = Session.State.Server.AnalizeEvents.EventOnDay(movedDate);

			// A special event colours the whole header cell; its Gradient flag chooses the second
			// colour passed. With no event, days outside WeekDays get the weekend colour when that
			// setting is on.
			if (specialEvent != null) {
				Color color = Color.FromArgb(specialEvent.SelectedColor);
				PaintEmptyBackground(pCell, pCellPosition, e, pClientRectangle, color, specialEvent.Gradient ? Color.Transparent : color);
			} else {
				if (!EnumHelper.IsDayOfWeekInDaysInWeek(movedDate.DayOfWeek, WeekDays)) {
					if (Session.State.Server.OccMapWeekendColorActive) {
						Color color = Session.State.Server.OccMapWeekendColor;
						PaintEmptyBackground(pCell, pCellPosition, e, pClientRectangle, color, Color.Transparent);
					}
				}
			}

			// The top half of each date header cell below the first header row is painted in the
			// wait-list colour when that date has wait-listed reservations.
			if (Session.State.Server.OccMapWaitListActive && pCellPosition.Row > 0) {
				if (_occupancyMapInfo.WaitListed.ContainsKey(movedDate)) {
					PaintEmptyBackground(pCell, pCellPosition, e, new Rectangle(pClientRectangle.X, pClientRectangle.Y, pClientRectangle.Width, (pClientRectangle.Height / 2) - 1), Session.State.Server.OccMapWaitListColor, Session.State.Server.OccMapWaitListColor);
				}
			}
		}

		private Color? OccupancyMapView_GetRowHeaderBackColor(Position pCellPosition) {
			// Applies only to column 0 of room rows, and only while dirty-room marking is on.
			// IsRoomDirty holds the moment the room becomes dirty, so a past value means dirty
			// now. Null keeps the default colour.
			if (pCellPosition.Column == 0 && pCellPosition.Row >= 2 && Session.State.Server.OccMapDirtyRoomActive) {
				DataForCell dataForCell = GetDataForCell(pCellPosition);

				if (pCellPosition.Column == 0 && dataForCell.Room != null) {
					if (dataForCell.Room.IsRoomDirty < DateTime.Now) {
						return Session.State.Server.OccMapDirtyRoomColor;
					}
				}
			}

			return null;
		}
		#endregion

		#region RefreshInvoices

		/// <summary>
		/// This method finishes all initialization of the grid after it is constructed.
		/// If called after initialization, grid will be refreshed and repopulated.
		/// </summary>
		internal void RefreshInvoices() {
			// The snapshot covers the grid's date range. The min-stay setting is passed along
			// because tooltips and painting read the IsOverMinStay flags in it.
			_occupancyMapInfo = ClientBusinessProcess.Server.CreateOccupancyMapInfo(Session.State.Token, StartDate, EndDate, Session.State.Server.OccMapMinStayActive);
			RoomCollection rooms = RoomCollection.Get(Session.State.Token);
         
			// The rooms are reloaded and re-sorted so that saved changes, such as dirty dates,
			// appear in the rows.
			for (int i = 0; i < rooms.Count; ++i) {
				_roomArray[i] = rooms[i];
			}
			SortRooms(null);

			// check settings to post dirty rooms
			if (Session.State.Server.OccMapDirtyRoomActive) {
            // Only rooms that are still clean are looked at. For a clean room booked today, the
            // dirty date becomes the earlier of today+ChangeSheets and the day after the booking's
            // End.
            foreach (Room r in _roomArray) {
					if (r.IsRoomDirty < DateTime.Now) {
						continue;
					}
					OccupancyMapInfo.DayInfo dayInfoToday = _occupancyMapInfo.DayInfos[r.ID][DateTime.Today];
					if (dayInfoToday.IsBooked && dayInfoToday.BlobDay != null && dayInfoToday.BlobDay.Blob != null) {

						// A dirty date already scheduled within the ChangeSheets window is kept
						// unless the booking starts today. A far date, such as DateTime.MaxValue,
						// is always recalculated.
						if (dayInfoToday.BlobDay.Blob.Start.Date != DateTime.Today &&
							 r.IsRoomDirty <= DateTime.Today.AddDays(Session.State.Server.RepSettingChangeSheets)) {

							continue;
						}

						Room editedRoom = Room.Get(r.ID);

						// Example: with ChangeSheets 3 and a booking whose End is tomorrow, End+1
						// is in two days and today+3 is in three days. The dirty date becomes the
						// day after tomorrow.
						if (DateTime.Today.AddDays(Session.State.Server.RepSettingChangeSheets).Date <= dayInfoToday.BlobDay.Blob.End.AddDays(1).Date) {
							editedRoom.IsRoomDirty = DateTime.Today.AddDays(Session.State.Server.RepSettingChangeSheets).Date;
						} else {
							editedRoom.IsRoomDirty = dayInfoToday.BlobDay.Blob.End.AddDays(1).Date;
						}
						// The saved room is written back to its row so the header colour and
						// tooltip use the new date.
						_roomArray[_roomIndexLookup[editedRoom.ID]] = (Room)editedRoom.Save();
					}
				}
			}

			CurrentRatesBrush = null;
			// Any value other than these four names leaves the brush null, and rates are then
			// hidden.
			switch (Session.State.Server.OccMapShowRatesColor) {
				case "Black": CurrentRatesBrush = Brushes.Black; break;
				case "DarkGray": CurrentRatesBrush = Brushes.DarkGray; break;
				case "Gray": CurrentRatesBrush = Brushes.Gray; break;
				case "LightGray": CurrentRatesBrush = Brushes.LightGray; break;
			}
			// PopulateGrid resets the cell types of every data cell before the repaint.
			PopulateGrid();
			Refresh();
		}
		#endregion

		#region TryJoin

		/// <summary>
		/// Joins the cell (x, y) to a selection run beside it on the same row. It removes every run
		/// it joins from the manager and returns the merged run, which the caller folds into the
		/// range it is creating. Example: with runs 2 to 3 and 5 to 7 and x=4, the right run grows
		/// to 4 to 7, then absorbs 2 to 3, and the result is X=2 with Length=6.
		/// </summary>
		private BlobSilhouette TryJoin(int x, int y) {
			ISilhouetteHandle c;
			if ((c = _multibookManager.FindSilhouette(x + 1, y)) != null) {
				BlobSilhouette pc = c as BlobSilhouette;
				if (pc != null) {
					pc.X--;
					pc.Length++;
				}
				if ((c = _multibookManager.FindSilhouette(x - 1, y)) != null) {
					BlobSilhouette pd = c as BlobSilhouette;
					if (pc != null && pd != null) {
						pc.X -= pd.Length;
						pc.Length += pd.Length;
					}
					_multibookManager.Children.Remove(pd);
				}
				_multibookManager.Children.Remove(pc);
				return pc;
			}
			// Only a left neighbour: the run 2 to 3 with x=4 becomes Length=3, covering 2 to 4.
			if ((c = _multibookManager.FindSilhouette(x - 1, y)) != null) {
				BlobSilhouette pc = c as BlobSilhouette;
				if (pc != null)
					pc.Length++;
				_multibookManager.FindSilhouette(x + 1, y);
				_multibookManager.Children.Remove(pc);
				return pc;
			}
			return null;
		}
		#endregion

		#region GetDataForCell

		private DataForCell GetDataForCell(Position pos) {
			return GetDataForCell(pos.Row, pos.Column);
		}

		private DataForCell GetDataForCell(int row, int col) {
			// Maps grid coordinates to a room and a date. With one header row and one header
			// column, cell (3, 5) is _roomArray[2] on StartDate+4.
			int roomIndex = row - HeaderRows;
			Room room = _roomArray[roomIndex];

			DateTime date = StartDate.AddDays(col - HeaderColumns);
			OccupancyMapInfo.DayInfo dayInfo;
			bool selected = false;
			// A create or clean drag in progress shows its EmptyBlob on its own row. Each cell's
			// index is its offset from the range start, so painting lays the text out from the
			// run's first day.
			if ((_isCreating || _isCleaningOos) && row == _creatingPosition.Row && col >= _creatingMinCol && col <= _creatingMaxCol) {
				dayInfo = new OccupancyMapInfo.DayInfo();
				dayInfo.AddBlobDay(new OccupancyMapInfo.BlobDay(_creatingBlob, col - _creatingMinCol));
				selected = true;
			} else if (_isMultibooking && _multibookManager.IsSilhouetted(col, row)) {
				dayInfo = new OccupancyMapInfo.DayInfo();
				BlobSilhouette pc = (BlobSilhouette)_multibookManager.FindSilhouette(col, row);
				EmptyBlob eb = new EmptyBlob();
				DateTime pcStart = StartDate.AddDays(pc.X - HeaderColumns);
				DateTime pcEnd = StartDate.AddDays(pc.X + pc.Length - HeaderColumns);
				eb.Start = pcStart;
				eb.End = pcEnd;
				eb.Length = pc.Length;
				dayInfo.AddBlobDay(new OccupancyMapInfo.BlobDay(eb, col - pc.X));
				selected = true;
			} else {
				dayInfo = _occupancyMapInfo.DayInfos[room.ID][date];
			}

			// Free days take the rate and the min-stay flag from the entry stored under the room's
			// ExtendedRateID. They are written into this cell's day info.
			if (dayInfo.BlobDay == null) {
				OccupancyMapInfo.DayInfo dayInfoForOtherRate = _occupancyMapInfo.DayInfos[room.ExtendedRateID][date];
				if (dayInfoForOtherRate != null) {
					dayInfo.IsOverMinStay = dayInfoForOtherRate.IsOverMinStay;
					if (dayInfoForOtherRate.Rate.HasValue) {
						dayInfo.Rate = dayInfoForOtherRate.Rate;
					}
				}
			}
			// The out-of-service and cannot-move flags come from the server snapshot even when a
			// selection covers the cell.
			bool outOfService = _occupancyMapInfo.OutOfServiceDays[room.ID][date];
         bool cantBeMoved = _occupancyMapInfo.CanBeMovedDays[room.ID][date];

			return new DataForCell(roomIndex, room, date, dayInfo, outOfService, cantBeMoved) {
                IsSilhouette = _silhouetteManager.IsSilhouetted(col - HeaderColumns, roomIndex),
                Selected = selected
			};
		}
		#endregion

		#region GetInvoiceTextContent
		/// <summary>
		/// Returns two lines: the guest text, and the payment text. The guest text is the blob
		/// name, or else "Last, First", then ": Group", then each enabled field as "; Label:
		/// value". Example: "Smith, Ann: Reunion; Company: X; 2 Adults, 1 Child".
		/// </summary>
		private string[] GetInvoiceTextContent(OccupancyMapInfo.Blob blob, double roomID) {
			string content = blob.Name;
			if (String.IsNullOrEmpty(content)) {
				string guestName = Str.SmartConcatenate(", ", new string[] { blob.InvoiceInfo.LastName, blob.InvoiceInfo.FirstName });
				if (!String.IsNullOrEmpty(guestName)) {
					content = guestName;
				}
			}
			if (!String.IsNullOrEmpty(blob.InvoiceInfo.GroupName)) {
				content = content + ": " + blob.InvoiceInfo.GroupName;
			}
			if (_occMapShowNOtherName && !String.IsNullOrEmpty(blob.InvoiceInfo.OtherName)) {
				content += String.Format("; AKA: {0}", blob.InvoiceInfo.OtherName);
			}
			if (_occMapShowCompany && !String.IsNullOrEmpty(blob.InvoiceInfo.CompanyName)) {
				content += String.Format("; Company: {0}", blob.InvoiceInfo.CompanyName);
			}
			if (_occMapShowAddress && !String.IsNullOrEmpty(blob.InvoiceInfo.Address)) {
				content += String.Format("; Address: {0}", blob.InvoiceInfo.Address);
			}
			if (_occMapShowWorkPhone && !String.IsNullOrEmpty(blob.InvoiceInfo.WorkPhone)) {
				content += String.Format("; Work: {0}", blob.InvoiceInfo.WorkPhone);
			}
			if (_occMapShowHomePhone && !String.IsNullOrEmpty(blob.InvoiceInfo.HomePhone)) {
				content += String.Format("; Home: {0}", blob.InvoiceInfo.HomePhone);
			}
			if (_occMapShowCellPhone && !String.IsNullOrEmpty(blob.InvoiceInfo.CellPhone)) {
				content += String.Format("; Cell: {0}", blob.InvoiceInfo.CellPhone);
			}
			if (_occMapShowEmail && !String.IsNullOrEmpty(blob.InvoiceInfo.Email)) {
				content += String.Format("; Email: {0}", blob.InvoiceInfo.Email);
			}
			// People counts are per room, because one invoice can book several rooms. A count of 1
			// uses the singular form.
			if (_occMapShowNumPeople) {
				content += String.Format("; {0} Adult{1}, {2} Child{3}",
					blob.InvoiceInfo.AdultCount[roomID],
					blob.InvoiceInfo.AdultCount[roomID] == 1 ? "" : "s",
					blob.InvoiceInfo.ChildCount[roomID],
					blob.InvoiceInfo.ChildCount[roomID] == 1 ? "" : "ren");
			}

			string payments;
			// The amount due is charges minus payments. Charges of 300 and payments of 100 give
			// "100 Paid; 200 Due" with both settings on. The text is empty when neither is on.
			if (_occMapShowAmountPaid) {
				payments = _occMapShowAmountDue
					? String.Format("{0} Paid; {1} Due", Str.FormatMoney(blob.InvoiceInfo.TotalPayments), Str.FormatMoney(blob.InvoiceInfo.TotalCharges - blob.InvoiceInfo.TotalPayments))
					: String.Format("{0} Paid", Str.FormatMoney(blob.InvoiceInfo.TotalPayments));
			} else if (_occMapShowAmountDue) {
				payments = String.Format("{0} Due", Str.FormatMoney(blob.InvoiceInfo.TotalCharges - blob.InvoiceInfo.TotalPayments));
			} else {
				payments = "";
			}
			return new[] { content, payments };
		}
		#endregion

		#region selection support & dirty fields
		/// <summary>
		/// While true, Deactivate does nothing. MarkOutOfService and ExecuteMultibook set it around
		/// their dialogs so the selection they are about to use survives.
		/// </summary>
		private bool _waitForOperation;
		#endregion

		#region struct DataForCell
		/// <summary>
		/// A per-cell snapshot built by GetDataForCell. Being a struct, each menu item keeps its
		/// own copy. FlagID carries the colour-flag key for ColorFlag items, and an empty key means
		/// remove the flag.
		/// </summary>
		private struct DataForCell {
			private readonly int _roomIndex;
			public readonly Room Room;
			public DateTime Date;
			public readonly OccupancyMapInfo.DayInfo DayInfo;
			public readonly bool OutOfService;
            public readonly bool CantBeMoved;
			public bool IsSilhouette;
			public string FlagID;
			public bool Selected;

			public static DataForCell GetSilhouette() {
				return new DataForCell {
					IsSilhouette = true
				};
			}

			public DataForCell(int roomIndex, Room room, DateTime date, OccupancyMapInfo.DayInfo dayInfo, bool outOfService, bool cantbemoved) {
				_roomIndex = roomIndex;
				Room = room;
				Date = date;
				DayInfo = dayInfo;
				OutOfService = outOfService;
				IsSilhouette = false;
            CantBeMoved = cantbemoved;
				Selected = false;
				FlagID = "";
			}

			/// <summary>
			/// The copy resets FlagID so each flag menu item sets only its own key.
			/// </summary>
			public DataForCell(DataForCell cell) {
				_roomIndex = cell._roomIndex;
				Room = cell.Room;
				Date = cell.Date;
				DayInfo = cell.DayInfo;
				OutOfService = cell.OutOfService;
				IsSilhouette = cell.IsSilhouette;
				CantBeMoved = cell.CantBeMoved;
				Selected = cell.Selected;
				FlagID = "";
			}
		}
		#endregion

		#region resize support

		/// <summary>
		/// A resize is armed at mouse down and becomes active once the pointer passes the drag
		/// threshold. For an edge resize, _resizingRow is the logical room row. For a column resize
		/// it is -1, and _resizingColumn is the grid column; a row resize reverses the two.
		/// </summary>
		private bool _isTryingResize;
		private bool _isResizing;

      private int _resizingRow;
      private int _resizingColumn;

		/// <summary>
		/// The press point, used for the threshold and for pixel deltas. _dragLastPos is set to
		/// (-1,-1) when a drag or resize starts, so the first move repaints.
		/// </summary>
		private Point _dragPoint;
		private Position _dragLastPos;

		private ResizeInfo _resizeInfo;
		#endregion

		#region drag support

		/// <summary>
		/// A drag is armed on a reservation press and becomes active past the threshold. _dragRow
		/// is the logical row where it began and decides whether the room changed. _dragOffset is
		/// the pixel distance from the blob's first day to the day that was grabbed.
		/// </summary>
		private bool _isDragging;
		private bool _isTryingDrag;
		private bool _isTryingCreate;
		private bool _isMultibooking;
		private OccupancyMapInfo.Blob _dragBlob;
		private int _dragRow;
		private int _dragOffset;
		private BlobSilhouette _dragBlobSilhouette;
		private bool _erasingSilhouette;
		/// <summary>
		/// _wasCreating records whether the last finished selection booked rooms or cleared
		/// out-of-service days. It decides whether older runs are kept and what Enter does.
		/// </summary>
		private bool _isCleaningOos;
		private bool _wasCreating;
		#endregion

		#region new blob support

		/// <summary>
		/// _creatingPosition holds the cell where the selection began, and its row stays fixed. Min
		/// and Max hold the last valid range. The LastMin and LastMax pair holds the last range
		/// tried, so moves that do not change it do no work.
		/// </summary>
		bool _isCreating;
		Position _creatingPosition;
		int _creatingMinCol;
		int _creatingMaxCol;
		int _creatingLastMinCol;
		int _creatingLastMaxCol;
		EmptyBlob _creatingBlob;
		#endregion

		#region protected overrides

		/// <summary>
		/// Reservation and out-of-service cells cannot take focus. Their behaviours add the
		/// tooltip, and reservation cells also get the shared mouse and menu model. Empty cells are
		/// reset to a single column with no value.
		/// </summary>
		protected override void ApplyCellType(XCalendarView.CalendarCell cell, XCalendarView.CalendarCell.Type type) {
			switch (type) {
				case XCalendarView.CalendarCell.Type.Reservation:
					cell.Focusable = false;
					cell.Behaviors.Add(ReservationModels.Behavior.Reservation);
					cell.Behaviors.Add(Norvedex.Pms.UI.Win.XCalendarView.Models.Behavior.ToolTipText);
					cell.VisualModel = ReservationModels.Visual.Reservation;
					break;
				case XCalendarView.CalendarCell.Type.OutOfService:
					cell.Focusable = false;
					cell.ToolTipText = "Out of Service";
					cell.VisualModel = Norvedex.Pms.UI.Win.XCalendarView.Models.Visual.OutOfService;
					cell.Behaviors.Add(Norvedex.Pms.UI.Win.XCalendarView.Models.Behavior.ToolTipText);
					break;
				case XCalendarView.CalendarCell.Type.Empty:
					cell.ColumnSpan = 1;
					cell.Value = null;
					cell.Focusable = false;
					cell.Behaviors.Add(ReservationModels.Behavior.Empty);
					cell.VisualModel = ReservationModels.Visual.Empty;
					break;
            default:
					base.ApplyCellType(cell, type);
					break;
			}
		}

		/// <summary>
		/// Turns every data cell into a reservation cell. Row headers start at HeaderRows and
		/// column 0 is the room column, so both are skipped.
		/// </summary>
		private void PopulateGrid() {
			int rowCount = Grid.RowsCount;
			int colCount = Grid.ColumnsCount;

			for (int i = HeaderRows; i < rowCount; i++) {
				for (int j = 1; j < colCount; j++) {
					Grid.Cells[i, j].CellType = XCalendarView.CalendarCell.Type.Reservation;
				}
			}
		}

		/// <summary>
		/// Releases the string format and the cached pens after the base control.
		/// </summary>
		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
			_sfOneLineWithElipses.Dispose();
			_penCache.Dispose();
		}
		#endregion

		#region IDataControl Members
		/// <summary>
		/// The index is the zero-based room index, without header rows.
		/// </summary>
		public double RoomIdForIndex(int index) {
				return _roomArray[index].ID;
		}
		#endregion

		public int NumDays {
			get {
				return _numDays;
			}
		}

		#region GetGridTooltip
		/// <summary>
		/// The room column shows the room tooltip, prefixed with a DIRTY line once the dirty time
		/// has passed. Data cells check in this order: out of service, a selection, an event, min
		/// stay, then reservation details.
		/// </summary>
		public string GetGridTooltip(SourceGrid2.Position position) {
			DataForCell datacell = GetDataForCell(position.Row, position.Column);
			if (position.Column == 0) {
				string roomToolTip = _RoomToolTips[datacell.Room.ID];
				if (datacell.Room.IsRoomDirty < DateTime.Now) {
					return "**DIRTY**" + Environment.NewLine + roomToolTip;
				}
				return roomToolTip;
			} else {
				if (datacell.OutOfService) {
					string d = datacell.DayInfo.BlobDay.Blob.Name;
					if (Str.IsEmpty(d)) d = "Out of Service";
					return d;
				}
				if (!datacell.DayInfo.IsEmpty && datacell.DayInfo.BlobDay.Blob is EmptyBlob) {
					return Messages.OccBookingMessage;
				}
				if (datacell.DayInfo.IsEmpty) {
					SpecialEvent evt = Session.State.Server.AnalizeEvents.EventOnDay(datacell.Date);
					if(evt != null) {
						return evt.EventName + (String.IsNullOrEmpty(evt.Description) ? "" : " - "+evt.Description);
					}
					// With OccMapMinStayDays 3 this reads "Room minimum stay is over 3 days.";
					// with 1 the s is dropped.
					if (datacell.DayInfo.IsOverMinStay) {
						return String.Format("Room minimum stay is over {0} day{1}.", Session.State.Server.OccMapMinStayDays, Session.State.Server.OccMapMinStayDays>1?"s":"");
					}
				}
				if (datacell.DayInfo.BlobDay == null) {
					return null;
				}

				if (datacell.DayInfo.BlobDay.Blob is EmptyBlob) {
					return null;
				}

				string[] bp = GetInvoiceTextContent(datacell.DayInfo.BlobDay.Blob, datacell.Room.ID);

				string displayContent = string.Format("{0}\r\n{1}", bp[0], bp[1]);
				// The double-booked line is inserted after the do-not-move line, so it ends up
				// first.
				if (datacell.CantBeMoved) {
					displayContent = displayContent.Insert(0, "DO NOT MOVE"+"\r\n");
				}
            if (datacell.DayInfo.BlobDay.Blob.InvoiceInfo.IsDoubleBooked) {
					displayContent = "** DOUBLE BOOKED **" + "\r\n" + displayContent;
				}
				return displayContent;
			}
		}

		/// <summary>
		/// The wait-list message wins over a special event on the same date.
		/// </summary>
		public string GetHeaderTooltip(SourceGrid2.Position position) {
			DateTime movedDate = StartDate.AddDays(position.Column - 1);
			if (Session.State.Server.OccMapWaitListActive && _occupancyMapInfo.WaitListed.ContainsKey(movedDate)) {
				return "Reservations are on the wait list for this day.";
			}
			SpecialEvent specialEvent = Session.State.Server.AnalizeEvents.EventOnDay(movedDate);

			if (specialEvent != null) {
					return specialEvent.EventName + (String.IsNullOrEmpty(specialEvent.Description)?"":" - "+specialEvent.Description);
			}
			return null;
		}
		#endregion

		#region GetGridContextMenu
		/// <summary>
		/// Asks the view for items each time a menu opens, so they reflect the cell's state at that
		/// moment.
		/// </summary>
		class ConditionalContextMenu : SourceGrid2.BehaviorModels.ContextMenu {
			private readonly OccupancyMapView _omv;

			public ConditionalContextMenu(OccupancyMapView omv) {
				_omv = omv;
			}

			public override void OnContextMenuPopUp(PositionContextMenuEventArgs e) {
				foreach (MenuItem mi in _omv.GetGridContextMenu(e.Position)) {
					e.ContextMenu.Add(mi);
				}
			}
		}

		/// <summary>
		/// Every overload sends clicks to MiOnClick and stores what it needs in a ContextTag.
		/// </summary>
		private MenuItem CreateMenuItem(string name, ContextCommand command, DataForCell dfc) {
			MenuItem item = new MenuItem(name);
			item.Click += MiOnClick;
			item.Tag = new ContextTag {
				Dfc = dfc,
				RequestType = TransactionRequestType.Empty,
				Command = command
			};
			return item;
		}

		private MenuItem CreateMenuItem(string name, ContextCommand command, InvoiceCollectionRO waitList, DateTime date) {
			MenuItem item = new MenuItem(name);
			item.Click += MiOnClick;
			item.Tag = new ContextTag {
				List = waitList,
				Date = date,
				RequestType = TransactionRequestType.Empty,
				Command = command
			};
			return item;
		}

		/// <summary>
		/// Payment and refund items leave Command as Empty, so MiOnClick takes the transaction
		/// branch. The enabled flag comes from the property's payment settings.
		/// </summary>
		private MenuItem CreateMenuItem(string name, TransactionRequestType requestType, DataForCell dfc, bool enabled) {
			MenuItem item = new MenuItem(name);
			item.Enabled = enabled;
			item.Click += MiOnClick;
			item.Tag = new ContextTag {
				Dfc = dfc,
				RequestType = requestType,
				Command = ContextCommand.Empty
			};
			return item;
		}

		/// <summary>
		/// The cell decides the menu: a free room header gives Mark dirty or clean, a free day
		/// gives Show Waitlist, a selection gives booking actions, an out-of-service blob gives no
		/// menu, and a reservation gives the full menu.
		/// </summary>
		public IEnumerable<MenuItem> GetGridContextMenu(Position position) {
			DataForCell datacell = GetDataForCell(position.Row, position.Column);

			if (datacell.DayInfo.BlobDay == null) {
				if (position.Column == 0) {
					string markRoomText = null;
               if (datacell.Room != null && datacell.Room.IsRoomDirty < DateTime.Now) {
						markRoomText = "Mark room as clean";
					} else {
						markRoomText = "Mark room as dirty";
					}
					return new[] {
                  CreateMenuItem(markRoomText, ContextCommand.MarkDirty, datacell)
					};
				} 
				// A free day offers the wait list only when invoices are waiting on that date.
				// Otherwise the menu is empty.
				DateTime date = StartDate.AddDays(position.Column - 1);
				InvoiceCollectionRO waitingList = WaitList.GetInvoices(date, date, true);
				if (waitingList.Count == 0) {
					Refresh();
					return new MenuItem[] { };
				}
				List<MenuItem> waitListMenu = new List<MenuItem>();
				MenuItem item = CreateMenuItem("Show Waitlist", ContextCommand.ShowWaitList, waitingList, date);
				waitListMenu.AddRange(new[] {
					item
				});
				return waitListMenu;
			}

			// Selection cells. Editing items need CanUpdatePmsData, but Clear Selection is always
			// offered. Out-of-service selections get Remove instead of Book and Mark.
			if (datacell.DayInfo.BlobDay.Blob is EmptyBlob && _isMultibooking) {
				if (datacell.OutOfService) {
					List<MenuItem> outOfServiceMenu = new List<MenuItem>();
					if (Session.ActiveUser.CanUpdatePmsData) {
					outOfServiceMenu.Add(CreateMenuItem("Remove Out of Service", ContextCommand.OutOfService, datacell));
				}
					outOfServiceMenu.Add(CreateMenuItem("Clear Selection", ContextCommand.ClearSelection, datacell));
				return outOfServiceMenu;
			}

				List<MenuItem> selectionMenu = new List<MenuItem>();
			if (Session.ActiveUser.CanUpdatePmsData) {
				selectionMenu.Add(CreateMenuItem("Book Reservation", ContextCommand.BookReservation, datacell));
				selectionMenu.Add(CreateMenuItem("Mark Out of Service", ContextCommand.OutOfService, datacell));
			}
				selectionMenu.Add(CreateMenuItem("Clear Selection", ContextCommand.ClearSelection, datacell));
			return selectionMenu;
		}

			// An out-of-service blob that is not part of a selection drops any selection and shows
			// no menu.
			if (datacell.OutOfService) {
				Deactivate();
				Refresh();
				return new MenuItem[] { };
			}

			OccupancyMapInfo.InvoiceInfo info = datacell.DayInfo.BlobDay.Blob.InvoiceInfo;
			Invoice invoice = Invoice.Get(info.ID);

			List<MenuItem> reservationMenu = new List<MenuItem>();

			#region in-house menu items
			MenuItem checkInItem = CreateMenuItem("Check In", ContextCommand.CheckIn, datacell);
			MenuItem checkOutItem = CreateMenuItem("Check Out", ContextCommand.CheckOut, datacell);
			MenuItem editRoomItem = CreateMenuItem("Edit Room", ContextCommand.ChangeRoom, datacell);
			// Check In is offered for pending, confirmed and checked-out stays; MiOnClick asks for
			// confirmation before checking in a checked-out stay again. Check Out is offered only
			// for checked-in stays.
			if (info.Status == Invoice.InvoiceStatus.Confirmed || info.Status == Invoice.InvoiceStatus.Pending) {
				reservationMenu.Add(checkInItem);
			}
			if (info.Status == Invoice.InvoiceStatus.CheckedOut) {
				reservationMenu.Add(checkInItem);
			}
			if (info.Status == Invoice.InvoiceStatus.CheckedIn) {
				reservationMenu.Add(checkOutItem);
			}

			// The do-not-move item toggles its label. While it is set, Edit Room is shown
			// disabled.
			if (invoice.CantBeMoved) {
				reservationMenu.Add(CreateMenuItem("Clear Do Not Move", ContextCommand.RemoveDoNotMove, datacell));
				editRoomItem.Enabled = false;
			} else {
				reservationMenu.Add(CreateMenuItem("Do Not Move", ContextCommand.DoNotMove, datacell));
			}

			if (info.Status == Invoice.InvoiceStatus.Confirmed || info.Status == Invoice.InvoiceStatus.Pending) {
				reservationMenu.Add(editRoomItem);
			}

			reservationMenu.Add(CreateMenuItem("Edit Reservation", ContextCommand.Edit, datacell));
			reservationMenu.Add(new MenuItem("-"));
			#endregion
			#region assign colorflag
			// One item for each configured flag. Each carries a copy of the cell with that flag's
			// key. Remove appears only when the reservation has a flag.
			foreach(KeyValuePair<string, OccMapFlagInfo> kv in Session.State.Server.OccMapFlags)
			{
				DataForCell dfc = new DataForCell(datacell) {FlagID = kv.Key};
				reservationMenu.Add(CreateMenuItem("Flag as "+kv.Value.FlagName, ContextCommand.ColorFlag, dfc));
			}
			if(datacell.DayInfo.BlobDay.Blob.InvoiceInfo.ColorFlag != "") {
				DataForCell dfc = new DataForCell(datacell) { FlagID = "" };
				reservationMenu.Add(CreateMenuItem("Remove Color Flag", ContextCommand.ColorFlag, dfc));
			}
			reservationMenu.Add(new MenuItem("-"));
			#endregion
			#region override payment checking rules
			// Reservations booked on EvdaRiaNetRate get no payment, report, group, cancel or
			// delete items.
			if (info.BookedOn == ReservationBookedOn.EvdaRiaNetRate) {
				return reservationMenu.ToArray();
			}

			// The property settings enable each payment type. Credit card is enabled when any of
			// the four card-acceptance settings is true.
			MetaAttributeCollection mac = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.PropertySettings));
				bool acceptCC = mac.ByCategoryByName[MetaCategory.PropertySettings]["AcceptVisa"].BoolValue ||
									 mac.ByCategoryByName[MetaCategory.PropertySettings]["AcceptMasterCard"].BoolValue ||
									 mac.ByCategoryByName[MetaCategory.PropertySettings]["AcceptAmEx"].BoolValue ||
									 mac.ByCategoryByName[MetaCategory.PropertySettings]["AcceptDiscover"].BoolValue;

			MenuItem addPayment = CreateMenuItem("Add Payment", ContextCommand.DoNothing, datacell);
				addPayment.MenuItems.Add(CreateMenuItem("Credit Card", TransactionRequestType.PaymentCreditCard, datacell, acceptCC));
				addPayment.MenuItems.Add(CreateMenuItem("Cash", TransactionRequestType.PaymentCash, datacell, mac.ByCategoryByName[MetaCategory.PropertySettings]["AcceptCash"].BoolValue));
				addPayment.MenuItems.Add(CreateMenuItem("Check", TransactionRequestType.PaymentCheck, datacell, mac.ByCategoryByName[MetaCategory.PropertySettings]["AcceptChecks"].BoolValue));
				addPayment.MenuItems.Add(CreateMenuItem("House Gift Certificate", TransactionRequestType.PaymentHouseGift, datacell, mac.ByCategoryByName[MetaCategory.PropertySettings]["AcceptGiftCertificates"].BoolValue));
				addPayment.MenuItems.Add(CreateMenuItem("Third Party Gift Certificate", TransactionRequestType.PaymentThirdParty, datacell, mac.ByCategoryByName[MetaCategory.PropertySettings]["AcceptThirdPartyGCs"].BoolValue));
				addPayment.MenuItems.Add(CreateMenuItem("Pre-Paid Account", TransactionRequestType.PaymentPrePaid, datacell, mac.ByCategoryByName[MetaCategory.PropertySettings]["AcceptPrepaidAccounts"].BoolValue));
				addPayment.MenuItems.Add(CreateMenuItem("Other", TransactionRequestType.PaymentOther, datacell, mac.ByCategoryByName[MetaCategory.PropertySettings]["AcceptOtherPayments"].BoolValue));
			MenuItem addRefund = CreateMenuItem("Add Refund", ContextCommand.DoNothing, datacell);
				addRefund.MenuItems.Add(CreateMenuItem("Credit Card", TransactionRequestType.RefundCreditCard, datacell, acceptCC));
				addRefund.MenuItems.Add(CreateMenuItem("Cash", TransactionRequestType.RefundCash, datacell, mac.ByCategoryByName[MetaCategory.PropertySettings]["AcceptCash"].BoolValue));
				addRefund.MenuItems.Add(CreateMenuItem("Check", TransactionRequestType.RefundCheck, datacell, mac.ByCategoryByName[MetaCategory.PropertySettings]["AcceptChecks"].BoolValue));
				addRefund.MenuItems.Add(CreateMenuItem("House Gift Certificate", TransactionRequestType.RefundHouseGift, datacell, mac.ByCategoryByName[MetaCategory.PropertySettings]["AcceptGiftCertificates"].BoolValue));
				addRefund.MenuItems.Add(CreateMenuItem("Third Party Gift Certificate", TransactionRequestType.RefundThirdParty, datacell, mac.ByCategoryByName[MetaCategory.PropertySettings]["AcceptThirdPartyGCs"].BoolValue));
				addRefund.MenuItems.Add(CreateMenuItem("Pre-Paid Account", TransactionRequestType.RefundPrePaid, datacell, mac.ByCategoryByName[MetaCategory.PropertySettings]["AcceptPrepaidAccounts"].BoolValue));
				addRefund.MenuItems.Add(CreateMenuItem("Other", TransactionRequestType.RefundOther, datacell, mac.ByCategoryByName[MetaCategory.PropertySettings]["AcceptOtherPayments"].BoolValue));
			reservationMenu.Add(addPayment);
			reservationMenu.Add(addRefund);
			// When a card is on hold, the item reads Remove Credit Card Hold and is created
			// disabled.
			if (invoice.CardOnHold != null) {
				reservationMenu.Add(CreateMenuItem("Remove Credit Card Hold", TransactionRequestType.CreditCardHold, datacell, false));
			} else {
				reservationMenu.Add(CreateMenuItem("Add Credit Card Hold", TransactionRequestType.CreditCardHold, datacell, true));
			}
			#endregion
			#region reports
			reservationMenu.Add(new MenuItem("-"));
			MenuItem mPrint = new MenuItem("Print");
			PopulateMenu(invoice, mPrint, PrintReport);
			reservationMenu.Add(mPrint);
			MenuItem mEmail = new MenuItem("Email");
			PopulateMenu(invoice, mEmail, EmailReport);
			reservationMenu.Add(mEmail);
			#endregion

			// Group actions are offered only for a stand-alone invoice that is not itself a group.
			if (invoice.GroupInvoiceID == null && invoice.Type != Invoice.InvoiceType.Group) {
				reservationMenu.Add(new MenuItem("-"));
				reservationMenu.Add(CreateMenuItem("Add to Group", ContextCommand.AddtoGroup, datacell));
				if (invoice.BookedOn != ReservationBookedOn.EvdaRiaNetRate) {
					reservationMenu.Add(CreateMenuItem("Convert to Group", ContextCommand.ConvertToGroup, datacell));
				}
			}
			// A separator is added when either permission allows a following item.
			if (Session.ActiveUser.CancelPermission || Session.ActiveUser.DeletePermission) {
				reservationMenu.Add(new MenuItem("-"));
			}
			if (Session.ActiveUser.CancelPermission) {
				reservationMenu.Add(CreateMenuItem("Cancel Reservation", ContextCommand.Cancel, datacell));
			}

			// Delete is shown only with DeletePermission, and it is disabled when the invoice
			// cannot be deleted.
			MenuItem deleteItem = CreateMenuItem("Delete Reservation", ContextCommand.Delete, datacell);
			if (!invoice.CanBeDeleted) {
				deleteItem.Enabled = false;
			}
			if (Session.ActiveUser.DeletePermission) {
				reservationMenu.Add(deleteItem);
			}
			return reservationMenu.ToArray();
		}

		/// <summary>
		/// Group invoices get the group report templates. The invoice is stored in
		/// _reportsMenuInvoice for PrintReport and EmailReport to read when clicked.
		/// </summary>
		protected void PopulateMenu(Invoice inv, MenuItem item, EventHandler onClick) {
			InvoiceReportManager reportManager = new InvoiceReportManager(new ReportTemplateManager());
			reportManager._manager.FolioSubTypes = null;
			if (inv is GroupInvoice) {
				reportManager.PopulateEmailGroupReservation();
			} else {
				reportManager.PopulateEmailReservation();
			}
			_reportsMenuInvoice = inv;
			reportManager._manager.FillMenu(item, onClick);
		}

		protected void PrintReport(object sender, EventArgs e) {
			// The template comes from the clicked item's tag. The invoice comes from the menu most
			// recently built.
			ReportTemplateTag tag = (ReportTemplateTag)((MenuItem)sender).Tag;
			InvoiceReportManager m = new InvoiceReportManager(tag.Manager);
			m.Print(tag, _reportsMenuInvoice, _reportsMenuInvoice.TransactionManager);
		}

		protected void EmailReport(object sender, EventArgs e) {
			ReportTemplateTag tag = (ReportTemplateTag)((MenuItem)sender).Tag;
			InvoiceReportManager m = new InvoiceReportManager(tag.Manager);
			m.SendEmail(new TypicalRegisterCorrespondence().InvoiceProc, (PmsForm)this.ParentForm, tag, new List<Invoice> { _reportsMenuInvoice });
		}

		private void MiOnClick(object sender, EventArgs e) {
			Cursor = Cursors.WaitCursor;
			MenuItem item = (MenuItem)sender;
			ContextTag tag = (ContextTag)item.Tag;
			DataForCell dfc = tag.Dfc;
			Invoice inv = null;
			// The invoice is reloaded from its ID, so each action works on current data. Selection
			// cells with an invoice ID of 0 get no invoice.
			if (dfc.DayInfo != null && dfc.DayInfo.BlobDay != null && dfc.DayInfo.BlobDay.Blob.InvoiceID != 0) inv = Invoice.Get(dfc.DayInfo.BlobDay.Blob.InvoiceID);
			// A break inside the switch still reaches the reload at the end, so even a cancelled
			// action repaints from fresh data.
			if (tag.Command != ContextCommand.Empty) {
				switch (tag.Command) {
					case ContextCommand.ChangeRoom:
						// Room changes require the update permission and an unlocked invoice. The
						// invoice from the dialog is saved only on OK.
						if (!LockablePmsForm.AssertUpdatePmsDataPermission(ParentForm, Session.ActiveUser)) break;
						if (!LockablePmsForm.AssertNotLocked(this, Session.ActiveUser, inv)) break;
						AddRoomForm arf = new AddRoomForm(inv);
						Cursor = Cursors.Default;
						DialogResult res = arf.ShowDialog(this);
						if (res == DialogResult.OK) {
							inv = arf.BookedInvoice;
							inv.Save();
						}
						break;
					case ContextCommand.CheckIn: {
						Cursor = Cursors.Default;
						bool result = true;
						if (inv != null)
						{
							// The confirmation's answer can be remembered in the user settings
							// under the given key.
							if (inv.Status == Invoice.InvoiceStatus.CheckedOut) result = InfoBoxWithMemory.ShowDialog(this, Messages.GenericErrorTitle, Messages.HideCheckinAgainConfirmation, "HideCheckinAgainConfirmation", Session.UserSettings, MessageBoxButtons.YesNo);
						}
						if (!result) break;

						ReservationEdit.CheckInInvoice(ref inv, (PmsForm)ParentForm, false);
						break;
					}
					case ContextCommand.CheckOut:
						Cursor = Cursors.Default;
						if (!LockablePmsForm.AssertUpdatePmsDataPermission(this, Session.ActiveUser)) break;
						if (!LockablePmsForm.AssertNotLocked(this, Session.ActiveUser, inv)) break;
						ReservationEdit.CheckOutInvoice(ref inv, (PmsForm)ParentForm, false);
						break;
					case ContextCommand.Cancel:
						Cursor = Cursors.Default;
						if (!LockablePmsForm.AssertUpdatePmsDataPermission(this, Session.ActiveUser)) break;
						if (!LockablePmsForm.AssertNotLocked(this, Session.ActiveUser, inv)) break;
						if (ReservationEdit.CancelInvoice(ref inv, (PmsForm)ParentForm, true)) {
							Cursor = Cursors.WaitCursor;
							inv = inv.Save();
							RefreshInvoices();
							Refresh();
							Cursor = Cursors.Default;
							// The key handler is removed before an editor opens, so Enter and
							// Escape go to the editor. The wait list for the freed nights,
							// check-in to the day before check-out, is shown even when
							// cancellation is declined.
							Desktop.Instance.UnregisterKeyHandler(this);
							ReservationEdit.ShowReservationEdit(inv, false, this);
						} 
						if(inv.CheckInDate != null && inv.CheckOutDate != null)
							WaitList.ShowWaitList(ParentForm, inv.CheckInDate.Value, inv.CheckOutDate.Value.AddDays(-1), true);
						break;
					case ContextCommand.ColorFlag:
						Cursor = Cursors.Default;
						if (!LockablePmsForm.AssertUpdatePmsDataPermission(this, Session.ActiveUser)) break;
						if (!LockablePmsForm.AssertNotLocked(this, Session.ActiveUser, inv)) break;
						if(inv == null) break;
						// An empty FlagID removes the flag.
						inv.ColorFlag = dfc.FlagID;
						inv.Save();
						break;
					case ContextCommand.CustomColorFlag: {
						Cursor = Cursors.Default;
						if (!LockablePmsForm.AssertUpdatePmsDataPermission(this, Session.ActiveUser)) break;
						if (!LockablePmsForm.AssertNotLocked(this, Session.ActiveUser, inv)) break;
						ColorSelector.ColorPair initialColors = new ColorSelector.ColorPair {
							NormalColor = Color.FromArgb(Session.State.Server.OccMapFlaggedColor),
							FocusColor = Color.FromArgb(Session.State.Server.OccMapFlaggedFocusColor),
						};
						ColorSelector.ColorPair colors = ColorSelector.ShowColorSelector(this, initialColors, true);
						if (inv == null) break;
						if (colors == null) break;
						// The custom flag is stored as two eight-digit hex ARGB values, normal
						// then focus, joined by "|". For example 0xFF336699 and 0xFF99CCFF give
						// "FF336699|FF99CCFF". PaintReservationBackground reads it back at offsets
						// 0 and 9.
						inv.ColorFlag = string.Format("{0:X8}|{1:X8}", colors.NormalColor.ToArgb(), colors.FocusColor.ToArgb());
						inv.Save();
						}
						break;
					case ContextCommand.RemoveAllThisColorFlag:
					case ContextCommand.RemoveAllColorFlag: {
						if (inv == null) break;
						string flagid = inv.ColorFlag;
						// Remove All clears every non-empty flag. The other command clears only
						// flags equal to this invoice's flag.
						bool isRemoveAll = (tag.Command == ContextCommand.RemoveAllColorFlag);
						string colorScopeText = isRemoveAll ? "" : " of this color";
						if (PmsForm.ShowDefaultYesNoWarning(this, "Delete all color flags" + colorScopeText, "Are you sure you want to clear all color flags" + colorScopeText + "?") == DialogResult.No) break;
						Cursor = Cursors.Default;
						if (!LockablePmsForm.AssertUpdatePmsDataPermission(this, Session.ActiveUser)) break;
						if (!LockablePmsForm.AssertNotLocked(this, Session.ActiveUser, inv)) break;
						inv.ColorFlag = "";
						inv.Save();
						// Only invoices with days in the loaded range are reached. This invoice is
						// skipped because it was already saved above.
						foreach (KeyValuePair<double, WorkingDictionary<DateTime, OccupancyMapInfo.DayInfo>> pair in _occupancyMapInfo.DayInfos) {
							foreach (KeyValuePair<DateTime, OccupancyMapInfo.DayInfo> pair2 in pair.Value) {
								OccupancyMapInfo.DayInfo info = pair2.Value;
								foreach (OccupancyMapInfo.BlobDay day in info.BlobDays) {
									if ((day.Blob != null) && (day.Blob.InvoiceInfo != null)) {
										string flag = day.Blob.InvoiceInfo.ColorFlag;
										if (((isRemoveAll && !String.IsNullOrEmpty(flag)) || flag == flagid) && (inv.ID != day.Blob.InvoiceID)) {
											Invoice flaggedInvoice = Invoice.Get(day.Blob.InvoiceID);
											flaggedInvoice.ColorFlag = "";
											flaggedInvoice.Save();
											// The cached flag is cleared as well so the blob stops
											// matching later in the scan.
											day.Blob.InvoiceInfo.ColorFlag = "";
										}
									}
								}
							}
						}
						break;
					}
					case ContextCommand.DoNotMove:
					case ContextCommand.RemoveDoNotMove:
						if (inv == null) break;
						// Both commands toggle the flag; the menu shows whichever one matches the
						// current state.
						inv.CantBeMoved = !inv.CantBeMoved;
						inv.Save();
						break;
					case ContextCommand.Delete:
						Cursor = Cursors.Default;
						if (!LockablePmsForm.AssertUpdatePmsDataPermission(this, Session.ActiveUser)) break;
						if (!LockablePmsForm.AssertNotLocked(this, Session.ActiveUser, inv)) break;
                  ReservationEdit.DeleteInvoice(ref inv, (PmsForm)ParentForm, false, false);
						break;
					case ContextCommand.Edit:
						Cursor = Cursors.Default;
						Desktop.Instance.UnregisterKeyHandler(this);
                  ReservationEdit.ShowReservationEdit(inv, false, this);
						break;
					case ContextCommand.AddtoGroup:
						// The invoice records the group's name and ID and is saved first. Then the
						// group recalculates and is saved. A reload follows at once, as well as
						// the usual one at the end.
						Double? groupId;
						if (DialogResult.OK != GroupInvoiceSearch.ShowGroupList(this, out groupId)) break;
						if (!groupId.HasValue || inv == null) break;
						GroupInvoice g = GroupInvoice.Get(groupId.Value);
						g.AddSubInvoice(inv.ID);
						inv.GroupName = g.GroupName;
						inv.GroupInvoiceID = groupId.Value;
						inv.ApplyEdit();
						inv.Save();
						g.UpdateGroup();
						g.Save();
						MessageBox.Show(ParentForm, g.GroupName + " has been sucessfully updated", "Group Reservations");
						RefreshInvoices();
						break;
					case ContextCommand.ConvertToGroup:
						if (inv == null || MessageBox.Show(ParentForm, Messages.ConvertToGroup, Messages.Group, MessageBoxButtons.YesNo) != DialogResult.Yes) {
							break;
						}

						try {
							Desktop.Instance.UnregisterKeyHandler(this);


							// With no group name, the primary contact dialog supplies the contact
							// and the group name (ExtraInfo) before the group is created. Any
							// exception is shown and ends the action.
							if (String.IsNullOrEmpty(inv.GroupName)) {
								if (inv.PrimaryContactID != null) {
									AssignGuestForm dlg = new AssignGuestForm(inv.PrimaryContactID.Value, true);
									if (dlg.ShowDialog() == DialogResult.OK) {
										if (dlg.UserID != inv.PrimaryContactID) {
											inv.PrimaryContactID = dlg.UserID;
										}
										inv.GroupName = dlg.ExtraInfo;
										inv.ApplyEdit();

										inv = inv.Save();
									}
								}
							}

							GroupInvoice g1 = GroupInvoice.Get(inv.CreateGroupInvoice());
							ReservationEdit.ShowReservationEdit(g1, false, ParentForm);
							RefreshInvoices();
						} catch (Exception ex) {
							MessageBox.Show(ex.Message, "Group Reservations", MessageBoxButtons.OK, MessageBoxIcon.Stop);
						}

						break;
					case ContextCommand.ClearSelection:
						Deactivate();
						break;
					case ContextCommand.BookReservation:
						ExecuteMultibook();
						break;
					case ContextCommand.OutOfService:
						// The clicked cell's state chooses the direction: an out-of-service cell
						// restores the runs, a free cell takes them out of service.
						MarkOutOfService(dfc.OutOfService);
						break;
				case ContextCommand.ShowWaitList:
					WaitList.ShowWaitList(ParentForm, tag.List, tag.Date, tag.Date, true);
					break;
				case ContextCommand.MarkDirty:
					// is room dirty today?
               Room editedRoom = Room.Get(dfc.Room.ID);
					// Dirty now, so mark it clean. When booked today, it becomes dirty again at
					// the earlier of today+ChangeSheets and the day after the booking's End. When
					// free, it is set to DateTime.MaxValue and never becomes dirty by time.
					if (editedRoom.IsRoomDirty < DateTime.Now) {
						OccupancyMapInfo.DayInfo dayInfoToday = _occupancyMapInfo.DayInfos[editedRoom.ID][DateTime.Today];
                  if (dayInfoToday != null && dayInfoToday.IsBooked && dayInfoToday.BlobDay != null && dayInfoToday.BlobDay.Blob != null) {
							if (DateTime.Today.AddDays(Session.State.Server.RepSettingChangeSheets).Date <= dayInfoToday.BlobDay.Blob.End.AddDays(1).Date) {
								editedRoom.IsRoomDirty = DateTime.Today.AddDays(Session.State.Server.RepSettingChangeSheets).Date;
							} else {
								editedRoom.IsRoomDirty = dayInfoToday.BlobDay.Blob.End.AddDays(1).Date;
							}
						} else {
							editedRoom.IsRoomDirty = DateTime.MaxValue;
						}
					} else {
						// Clean, so mark it dirty. Today's midnight has already passed, so the
						// room reads dirty at once.
						editedRoom.IsRoomDirty = DateTime.Today;
				}
               // The saved room replaces its row's entry so the header colour and tooltip follow.
               _roomArray[_roomIndexLookup[dfc.Room.ID]] = (Room)editedRoom.Save();
					break;
				}
			} else if (tag.RequestType != TransactionRequestType.Empty) {
				// A transaction needs an invoice, the update permission and an unlocked invoice.
				// The invoice is saved only when the dialog returns OK.
				if (inv == null || !LockablePmsForm.AssertUpdatePmsDataPermission(ParentForm, Session.ActiveUser)) return;
				if (!LockablePmsForm.AssertNotLocked(this, Session.ActiveUser, inv)) return;
				Transaction trans = null;
				TransactionManager tm = TransactionManager.Get(inv.ID, typeof(Invoice));
				UserCollectionROLite users = UserCollectionROLite.Get();
				Cursor = Cursors.Default;
				if (AddTransactionBaseForm.ShowTransaction(inv, tm, users, tag.RequestType, ParentForm, trans) == DialogResult.OK) {
					Cursor = Cursors.WaitCursor;
					inv.Save();
					Cursor = Cursors.Default;
				}
			}
			// The shared ending: the data is reloaded and repainted after every command.
			Cursor = Cursors.WaitCursor;
			RefreshInvoices();
			Refresh();
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Taking days out of service first asks for a reason, and cancelling that dialog drops the
		/// selection. Restoring asks nothing. _waitForOperation keeps the runs alive while the
		/// dialog is open.
		/// </summary>
		void MarkOutOfService(bool restoring) {
			String outOfServiceReason = "";
			if (!restoring) {
				_waitForOperation = true;
				OutOfServiceReason reasonDlg = new OutOfServiceReason();
				if(reasonDlg.ShowDialog() == DialogResult.OK) {
					outOfServiceReason = reasonDlg.Reason;
				} else {
					_waitForOperation = false;
					Deactivate();
					return;
				}
				_waitForOperation = false;
			}
			DateTime minDay = DateTime.MaxValue, maxDay = DateTime.MinValue;
			BeginLongGuiOperation(delegate {
				List<OutOfServiceWorkRecord> records = new List<OutOfServiceWorkRecord>();
				// One record per run. The end is inclusive: a run starting on day D with Length 3
				// ends on D+2. The range across all runs sizes the manager that saves them.
				foreach(BlobSilhouette c in _multibookManager.Children) {
					DataForCell inventoryCell = GetDataForCell(c.Y, c.X);
					DateTime start = inventoryCell.Date;
					DateTime end = start.AddDays(c.Length - 1);
					if (minDay > start) minDay = start;
					if (maxDay < end) maxDay = end;
					records.Add(new OutOfServiceWorkRecord(new List<Double> { inventoryCell.Room.ID }, start, end, restoring ? OutOfServiceStatus.Open : OutOfServiceStatus.OutOfService, outOfServiceReason));
				}
				if (records.Count > 0) {
					OutOfServiceManager man = ClientBusinessProcess.CreateOutOfServiceManager(Session.State.Token, minDay, maxDay);
					man.Save(records);
				}
			});
			// Restoring frees inventory, so the wait list for the affected range is shown.
			if (restoring) {
				WaitList.ShowWaitList(ParentForm, minDay, maxDay, true);
			}
			Deactivate();
		}

		/// <summary>
		/// Turns the selection runs into one lodging container per room with one line item per
		/// night. Two runs on the same room, of 2 and 3 nights, give one container with 5 line
		/// items.
		/// </summary>
		void ExecuteMultibook() {
			Desktop.Instance.UnregisterKeyHandler(this);
			Dictionary<double, ContainerLite> containersByRoom = new Dictionary<double, ContainerLite>();
			List<ContainerLite> containers = new List<ContainerLite>();
			foreach(BlobSilhouette c in _multibookManager.Children) {
				int roomIndex = c.Y - HeaderRows;
				Room room = _roomArray[roomIndex];
				DateTime start = StartDate.AddDays(c.X - HeaderColumns);
				List<LineItemLite> lineItems = new List<LineItemLite>();
				for(int i = 0; i < c.Length; ++i) {
					LineItemLite li = new LineItemLite();
					li.ProductID = room.ID;
					li.Date = start.AddDays(i);
					lineItems.Add(li);
				}
				if (containersByRoom.ContainsKey(room.ID)) {
					containersByRoom[room.ID].LineItems.AddRange(lineItems);
				} else {
					ContainerLite roomContainer = new ContainerLite(Norvedex.Pms.Business.Container.ContainerType.Lodging, lineItems.ToArray());
					containers.Add(roomContainer);
					containersByRoom.Add(room.ID, roomContainer);
				}
			}
			_waitForOperation = true;
			AddRoomForm arf = null;
			// The dialog is built inside the long operation and shown after it. The booked invoice
			// opens in the editor.
			BeginLongGuiOperation(delegate {
				arf = new AddRoomForm(containers);
			});
			if (arf != null)
			{
				if (arf.ShowDialog(this) == DialogResult.OK)
				{
					Invoice inv = arf.BookedInvoice;
					if (inv != null)
					{
						ReservationEdit.ShowReservationEdit(inv, true, this);
					}
				}
			}
			// The selection is always discarded and the data reloaded, whether or not a booking
			// was made.
			_waitForOperation = false;
			_isMultibooking = false;
			_multibookManager.Clear();
			RefreshInvoices();
			Refresh();
		}

		/// <summary>
		/// Only the cursor is reset; drag and resize state survive leaving a cell.
		/// </summary>
		private void RsvMouseLeave(SourceGrid2.PositionEventArgs e) {
			Grid.GridCursor = Cursors.Default;
		}
		#endregion

		#region OccupancyMapView_MouseUp
		private void RsvMouseUp(PositionMouseEventArgs e) {
         if (Log.IsDebugEnabled) {
				using(Log.PushContext(LogContext)) {
					Log.DebugFormat("[{0}] Up: {1} {2} {3}", Capture, e.MouseEventArgs.X, e.MouseEventArgs.Y, e.MouseEventArgs.Button);
				}
         }

			// Only the left button ends operations. A press that never passed the threshold leaves
			// nothing armed.
			if (e.MouseEventArgs.Button != MouseButtons.Left) return;

			_isTryingCreate = false;
			_isTryingResize = false;
			_isTryingDrag = false;
			Grid.GridCursor = Cursors.Default;

			if (_isResizing) {
				//Finish resize
				_isResizing = false;
				// A column resize takes effect only when released on the header row where it
				// began. Otherwise the width is unchanged, and SizeGrid restores the old size and
				// drops the preview.
				Position pos = e.Grid.PositionAtPoint(e.MouseEventArgs.Location);
				Position logicalPos = PositionCellToLogical(pos);
				if (_resizeInfo.Type == ResizeInfo.ResizeType.Column) {
					_resizeInfo = null;
					Point p = Grid.CurrentPosition;
					if (_resizingRow == logicalPos.Row) {
						int oldColumnWidth = ColumnWidth;
						// The new width is the old width plus the horizontal mouse travel, no less
						// than MinColWidth. The column count cancels in the ratio, so going from
						// 40 to 60 scales a scroll X of -400 to -600. The result is clamped so the
						// view does not scroll past the right edge.
						ColumnWidth = ColumnWidth + e.MouseEventArgs.X - _dragPoint.X;
						ColumnWidth = ColumnWidth < MinColWidth ? MinColWidth : ColumnWidth;
						double adjust = (double)(ColumnWidth * Grid.ColumnsCount) / (double)(oldColumnWidth * Grid.ColumnsCount);
						p = new Point((int)(p.X * adjust), p.Y);
						if (ColumnWidth * Grid.ColumnsCount - Grid.Width < -p.X) {
							p.X = -(ColumnWidth * Grid.ColumnsCount - Grid.Width);
						}
						Session.State.Server.OccMapColumnWidth = ColumnWidth;
					}
					SizeGrid(HeaderColumnWidth, ColumnWidth);
					Grid.CustomScrollPosition = p;
					return;
				} 
				 if (_resizeInfo.Type == ResizeInfo.ResizeType.Row) {
					//Resize row
					_resizeInfo = null;
					// The same for rows, released over the row header column (-1), scaling and
					// clamping the vertical scroll and saving the height setting.
					Point p = Grid.CurrentPosition;
					if (_resizingColumn == logicalPos.Column) {
						int oldRowHeight = RowHeight;
						RowHeight = RowHeight + e.MouseEventArgs.Y - _dragPoint.Y;
						RowHeight = RowHeight < MinRowHeigt ? MinRowHeigt : RowHeight;
						double adjust = (double)(RowHeight * Grid.RowsCount) / (double)(oldRowHeight * Grid.RowsCount);
						p = new Point(p.X, (int)(p.Y * adjust));
						if (RowHeight * Grid.RowsCount - Grid.Height < -p.Y) {
							p.Y = -(RowHeight * Grid.RowsCount - Grid.Height);
						}
						Session.State.Server.OccMapRowHeight = RowHeight;
					}
					SizeGrid(HeaderColumnWidth, ColumnWidth);
					Grid.CustomScrollPosition = p;
					return;
				} 
					 //Resize booking
					 ContinueResizeInfo ccri = AnalyzeContinueResize(e.MouseEventArgs.Location);
					 // An edge release saves only when the length changed. TotalLength 0 or Length
					 // -1 means the edge was dragged past the other end or over a blocked cell.
					 _silhouetteManager.Clear();
					 if (ccri.TotalLength != _resizeInfo.ResizeBlob.Length) {
						 if (ccri.TotalLength == 0 || ccri.Length == -1) {
							 ShowCancelRoomMove("Invalid resize operation.");
						 } else if (_resizeInfo.ResizeBlob.InvoiceInfo.BookedOn.HasValue && _resizeInfo.ResizeBlob.InvoiceInfo.BookedOn.Value == ReservationBookedOn.EvdaRiaNetRate) {
							 ShowCancelRoomMove("Changing dates on a BedandBreakfast.com reservation is not allowed.");
						 } else if (_occupancyMapInfo.ContainerBlobs[_resizeInfo.ResizeBlob.ContainerID].Count > 1) {
							 ShowCancelRoomMove("Resizing a split room is not supported.");
						 } else {
							 Invoice inv = Invoice.Get(_resizeInfo.ResizeBlob.InvoiceID);
							 if (inv.CantBeMoved) {
								 MessageBox.Show(Messages.DoNotMoveReservation);
							 } else {
								 if (MessageBox.Show(this, "Would you like to resize this reservation?", "Confirm Resize", MessageBoxButtons.OKCancel) == DialogResult.OK
									 && LockablePmsForm.AssertUpdatePmsDataPermission(ParentForm, Session.ActiveUser) && LockablePmsForm.AssertNotLocked(this, Session.ActiveUser, inv)) {
									 MoveBlob(inv, _resizeInfo.ResizeBlob, StartDate.AddDays(ccri.TotalStart).Date, ccri.TotalLength);
									 RefreshInvoices();
								 }
							 }
						 }
					 }
					 _resizeInfo = null;
					 Refresh();
			}

			if (_isCreating || _isCleaningOos) {
				_wasCreating = _isCreating;
				_isCreating = false;
				_isCleaningOos = false;
				_creatingBlob = null;
				if (_isMultibooking) {
					// The finished range becomes a selection run in grid coordinates. Min 4 and
					// max 6 give X=4 with Length=3.
					BlobSilhouette r = _multibookManager.Register(new BlobSilhouette());
					r.X = _creatingMinCol;
					r.Length = _creatingMaxCol - _creatingMinCol + 1;
					r.Y = e.Position.Row;
					r.IsActive = true;
					Refresh();
				}
			}

			// Ending an erase resets the last cut cell to the -99 sentinel.
			if (_erasingSilhouette) {
				_erasingSilhouette = false;
				LastErasedRow = -99;
				LastErasedColumn = -99;
			}

			if (_isDragging) {
				_silhouetteManager.Unregister(_dragBlobSilhouette);
				Position nw = e.Grid.PositionAtPoint(e.MouseEventArgs.Location);
				// The preview's columns already include the grab offset. The drop row is the row
				// under the pointer. CheckSpan allows the dragged blob's own old days.
				bool spanIsFree = CheckSpan(nw.Row, _dragBlobSilhouette.X + HeaderColumns, _dragBlobSilhouette.X + HeaderColumns + _dragBlob.Length - 1);
				_isDragging = false;
				if (spanIsFree) {
					Position ad = new Position(_dragBlobSilhouette.Y + HeaderRows, _dragBlobSilhouette.X + HeaderColumns);
					DataForCell dc = GetDataForCell(ad);
					bool datesChanged = dc.Date != _dragBlob.Start;

					if (datesChanged) {
						// A date change is refused for a container split over several blobs and
						// for a net-rate booking.
						if (_occupancyMapInfo.ContainerBlobs[_dragBlob.ContainerID].Count > 1) {
							ShowCancelRoomMove("Dragging a split room is not supported.");
							Refresh();
							return;
						} 

                  Invoice invoiceCheck = Invoice.Get(_dragBlob.InvoiceID);
                  if (invoiceCheck.BookedOn == ReservationBookedOn.EvdaRiaNetRate) {
							ShowCancelRoomMove("Changing dates on a NetRate reservation is not supported.");
							Refresh();
							return;
						}
					}

					// A drop that changes neither the room nor the dates asks no question and saves
					// nothing.
					bool roomChanged = !(PositionCellToLogical(nw).Row == _dragRow);
					bool doMove = roomChanged ? true : datesChanged;

					// A do-not-move reservation is never moved, even when the drop differs.
					// Otherwise the user confirms first.
					Invoice inv = Invoice.Get(_dragBlob.InvoiceID);
					if (inv.CantBeMoved) {
						MessageBox.Show(Messages.DoNotMoveReservation);
						doMove = false;
					}

					if (doMove) doMove = MessageBox.Show(this, "Would you like to move this reservation?", "Confirm Drag", MessageBoxButtons.OKCancel) == DialogResult.OK;

					if (doMove) {
						if (LockablePmsForm.AssertUpdatePmsDataPermission(ParentForm, Session.ActiveUser)) {
							if (!LockablePmsForm.AssertNotLocked(this, Session.ActiveUser, inv)) {
								return;
							}
							try {
								Room room = _roomArray[nw.Row - HeaderRows];

								Container cont = inv.Containers.GetByID(_dragBlob.ContainerID);
								if (cont != null) {

									// When the room changes, the guest count is checked against
									// the room capacity. A package must list the new room. Room
									// line items on the old room are repointed. The discount must
									// still pass its restrictions.
									if (roomChanged) {

                              if (room.MaximumCapacity < (cont.AdultCount + cont.ChildCount)) {
										if (MessageBox.Show("This room has a " + room.MaximumCapacity + " guests capacity. The reservation you are attempting to move " +
											 "\n has " + (cont.AdultCount + cont.ChildCount) + " guests and will exceed the room capacity. Would you like to continue?",
											 "Room Capacity", MessageBoxButtons.YesNo,
											 MessageBoxIcon.Warning) != DialogResult.Yes) {
												Refresh();
												return;
											}
                              }

                              if (cont.IsLodgingPackage) {
												// Verify package is available in the room.
                                 if (cont.PackageID.HasValue) {
                                    // An unlisted room throws InvalidOperationException, which the
                                    // catch below shows as a package restriction and then reloads.
                                    Package p = Package.Get(cont.PackageID.Value);

                                    bool found = false;
                                    foreach (PackageProductLinkBase link in p.LinkedRooms) {
                                       if (link.ProductId == room.ID) {
                                          found = true;
                                    }
                                 }
                                    if (!found) {
                                       throw new InvalidOperationException("Package: " + p.Name + " is not available for Room: " + room.Name);
                                 }
										}
									}

									// Only room-type line items that pointed at the old room
									// change, so other products in the container stay as they are.
									foreach (LineItem li in cont.LineItems) {
										if (li.Type == LineItem.LineItemType.Room) {
											if (li.ProductID == _dragBlob.RoomID) {
												li.ProductID = room.ID;
												li.Description = room.Description;
												li.Name = room.Name;
											}
										}
									}

                              // Verify the discount applied to the container (if any)
                              // is still valid after moving the container.
                              Discount d = Discount.GetDiscount(inv);
                              // The discount is checked against the invoice after its line items
                              // were repointed. A failure throws, and nothing is saved.
                              if (d != null) {
                                 if (!d.PassesRestrictions(inv, inv.GetCreationDate(), null)) {
                                    throw new InvalidOperationException("Sorry, you cannot edit this invoice because it would cause the attached discount \"" + d.Name + "\"" + Environment.NewLine + " to become invalid. Please delete the discount and then try again.");
                                 }
									}
								  }

									// A room change alone keeps the stay's prices when there is no
									// rate adjustment, or when MatchUnitPrices finds them equal;
									// an error there counts as different. If prices differ and the
									// user declines, only the room change is saved, without
									// MoveBlob.
									if (roomChanged && !datesChanged) {
										 bool fgoodrate = cont.RateAdjustment == RateAdjustmentType.None;
										 if (!fgoodrate) {
											 try {
												 fgoodrate = MatchUnitPrices(room, cont, _dragBlob);
											 } catch {
												 fgoodrate = false;
											 }
										 }
										 if (fgoodrate || new UpdatesRatesConfirmation().ShowDialog() == DialogResult.Yes) {
											 MoveBlob(inv, _dragBlob, dc.Date, _dragBlob.Length);
										 } else {
											 inv.Save();
										 }
									} else {
										MoveBlob(inv, _dragBlob, dc.Date, _dragBlob.Length);
									}
									RefreshInvoices();
									Refresh();
								}
							} catch (InvalidOperationException ex2) {
								MessageBox.Show(ex2.Message, "Package Restriction");
								RefreshInvoices();
								Refresh();
							}
						}
					} else {
						Refresh();
						return;
					}
				} else {
					Refresh();
					ShowCancelRoomMove(null);
				}
			}
		}

      /// <summary>
      /// Returns true when every room line item whose date is in the stay is priced at what the
      /// target room would charge. Line items on other dates are ignored. For example, a computed
      /// 120 against a line item priced 100 returns false.
      /// </summary>
      private static bool MatchUnitPrices(Room room, Container container, OccupancyMapInfo.Blob blob) {
			// Dummy rate collection
			Dictionary<DateTime, decimal> collRate = new Dictionary<DateTime, decimal>(blob.Length);
			// The extra-person fees come from the room rate with the container's rate type. When
			// several match, the last one wins, and with no match they stay 0.
			decimal newExtraAdultFee = 0;
			decimal newExtraChildFee = 0;
			foreach (Norvedex.Pms.Business.BaseRate rt in room.Rates) {
				if (rt.RateTypeID == container.RateTypeID) {
					newExtraAdultFee = rt.ExtraAdultFee;
					newExtraChildFee = rt.ExtraChildFee;
				}
			}
			// populate dummy collection
			for (int j = 0; j < blob.Length; j++) {
				// The base rate for each night is read under the room's ExtendedRateID, or 0 when
				// none is found. It is adjusted for guests above the type's standard counts and
				// then by the container's rate adjustment.
				DateTime targetDate = blob.Start.AddDays(j);
				RateMatrix rateMatrix = RateMatrix.Get(targetDate, targetDate.AddDays(1), new List<double> { room.ExtendedRateID }, container.RateTypeID);
				decimal rate = 0;
				if (rateMatrix.Count != 0) {
					rate = rateMatrix[0].Rate;
				}
				decimal adjustedRate = BookingHelper.AdjustRateForExtraPeople(
					rate
					, container.AdultCount
					, container.ChildCount
					, room.ProductType.StandardAdults ?? 0
					, room.ProductType.StandardChildren ?? 0
					, newExtraAdultFee
					, newExtraChildFee);
				adjustedRate = BookingHelper.AdjustRoomRate(adjustedRate, container.RateAdjustment, container.RateAdjustmentValue, adjustedRate);
				collRate.Add(targetDate, adjustedRate);
			}
			// compare with existing line items
			foreach (LineItem li in container.LineItems) {
				// Compares only room-type line items.
				if (li.Type == LineItem.LineItemType.Room) {
					if (collRate.ContainsKey(li.Date) && collRate[li.Date] != li.UnitPrice) {
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// The reason is appended after two spaces, so "Room move was cancelled.  Invalid resize
		/// operation." is shown for a bad resize.
		/// </summary>
		void ShowCancelRoomMove(string reason) {
			var errMsg = "Room move was cancelled.";
			if (!Str.IsEmpty(reason)) {
				errMsg += "  " + reason;
			}
			PmsForm.ShowMessage(this, errMsg);
		}
		#endregion

		#region Deactivate

		public void Deactivate() {
			if (_waitForOperation) return; // trick not to remove selection during modal dialog
			// Clears both kinds of run and every mode flag. The selected invoice and the key
			// handler registration are left as they are.
			_silhouetteManager.Clear();
			_multibookManager.Clear();

			Cursor = Cursors.Default;
			Grid.GridCursor = Cursors.Default;
			_isCreating = false;
			_creatingBlob = null;
			_isMultibooking = false;
			_isTryingCreate = false;
			_isTryingResize = false;
			_isTryingDrag = false;
			_isDragging = false;
			_erasingSilhouette = false;
			_isCleaningOos = false;
		}
		#endregion

		#region MoveBlob
		/// <summary>
		/// ChangeDates gets a start and the day after the last night. Start D with length 3 gives D
		/// to D+3. Net-rate bookings keep their dates but are still saved. A group recalculates
		/// after the save. Package and discount errors are shown here and not passed on.
		/// </summary>
		static void MoveBlob(Invoice inv, Norvedex.Pms.Business.OccupancyMapInfo.Blob blob, DateTime start, int length) {
			try {
            if (inv.BookedOn != ReservationBookedOn.EvdaRiaNetRate) {
               inv.ChangeDates(start, start.AddDays(length), blob.ContainerID);
            }
               inv.Save();
				if (inv.GroupInvoiceID != null) {
					GroupInvoice g = GroupInvoice.Get(inv.GroupInvoiceID.Value);
					g.UpdateGroup();
					g.ApplyEdit();
					g.Save();
				}
			} catch (InvalidOperationException ex) {
				MessageBox.Show(ex.Message, "Package Restriction");
         } catch (DiscountInUseException ex2) {
            MessageBox.Show(ex2.Message, "Discount Restriction");
			}
		}
		#endregion

		/// <summary>
		/// Checks whether the cells of a row between two columns are free for the ongoing operation.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="minCol">The min col.</param>
		/// <param name="maxCol">The max col.</param>
		/// <returns>Is selection valid</returns>
		private bool CheckSpan(int row, int minCol, int maxCol) {
			// Header rows are never valid targets.
			if (row < HeaderRows) return false;
			for (int i = minCol; i <= maxCol; i++) {
				// Only day columns are valid. With one header column and 14 days, that is columns
				// 1 to 14.
				if (i < HeaderColumns || i >= ColCount + HeaderColumns) {
					return false;
				}
				DataForCell dfc = GetDataForCell(row, i);
				// no resize/move on OOSed field
				if (_isDragging || _isResizing) {
					// Drags and edge resizes may not cover out-of-service days.
					if (dfc.OutOfService) {
						return false;
					}
				}
				// can't create blob over OOS
				if (_isCreating && dfc.OutOfService ||_isCleaningOos && !dfc.OutOfService) {
					// A booking selection must avoid out-of-service days, and a cleaning selection
					// must stay entirely on them.
					return false;
				}
				// normal selection of previously added blobs, including dragged/resized cell - allowed
				if (dfc.DayInfo.BlobDay != null && dfc.DayInfo.BlobDay.Blob != _creatingBlob && dfc.DayInfo.BlobDay.Blob != _dragBlob && !dfc.OutOfService) {
					// Any other blob blocks the span, except the selection being built and the
					// reservation being dragged, so a stay can be dropped over its own old days.
					return false;
				}
			}
			return true;
		}

		#region IKeyHandler Members
		/// <summary>
		/// Key down is never handled here.
		/// </summary>
		bool IKeyHandler.HandleKeyDown(KeyEventArgs e) {
			return false;
		}

		bool IKeyHandler.HandleKeyUp(KeyEventArgs e) {
			// Enter books the selection when the last one was a booking selection. Otherwise it
			// opens the selected reservation and reloads.
			if (e.KeyCode == Keys.Return) {
				if (_isMultibooking && _wasCreating) {
					ExecuteMultibook();
				} else {
					if (_selectedInvoiceId != 0) {
						_isTryingDrag = false;
						Invoice inv = Invoice.Get(_selectedInvoiceId);
						Desktop.Instance.UnregisterKeyHandler(this);
                  ReservationEdit.ShowReservationEdit(inv, false, this);
						RefreshInvoices();
						Refresh();
					}
				}
			}
			// Escape drops a booking or cleaning selection and stops listening for keys. With no
			// selection it does nothing.
			if (e.KeyCode == Keys.Escape) {
				if (_isMultibooking) {
					_isMultibooking = false;
					_multibookManager.Clear();
					Desktop.Instance.UnregisterKeyHandler(this);
					Refresh();
				}
				if (_isCleaningOos) {
					_isCleaningOos = false;
					_multibookManager.Clear();
					Desktop.Instance.UnregisterKeyHandler(this);
					Refresh();
				}
			}
			return false;
		}
		#endregion

		#region CheckDragSize
		/// <summary>
		/// Wraps Lib.CheckDragSize with a fixed argument of 2. Mouse move uses it to turn an armed
		/// drag or resize into an active one.
		/// </summary>
		private static bool CheckDragSize(Point startPoint, Point mousePoint) {
			return Norvedex.Common.Lib.CheckDragSize(2, startPoint.X, startPoint.Y, mousePoint.X, mousePoint.Y);
		}
		#endregion

		#region GetStartColumnForBlob

      // ReSharper disable UnusedParameter.Local
		private int GetStartColumnForBlob(OccupancyMapInfo.Blob blob) {
			// The logical column of the blob's first day, in whole days from StartDate. StartDate
			// plus three days gives 3, and a stay that began before the range gives a negative
			// value.
			return (int)Lib.DateDiff(Lib.DateInterval.Day, StartDate, blob.Start);
		}
		// ReSharper restore UnusedParameter.Local
		#endregion

		private void SetCursor(Cursor c) {
		}

		#region RsvMouseMove
		private void RsvMouseMove(PositionMouseEventArgs e) {
			if (Log.IsDebugEnabled) {
				using(Log.PushContext(LogContext)) {
					Log.DebugFormat("[{0}] Move: {1} {2}", Capture, e.MouseEventArgs.X, e.MouseEventArgs.Y);
				}
         }
			// newPos is the grid cell under the pointer. row is its logical room index, negative
			// over the date header.
			Position newPos = e.Grid.PositionAtPoint(e.MouseEventArgs.Location);
			Position newLog = PositionCellToLogical(newPos);
			int row = newLog.Row;

			// Past the threshold an armed resize starts, or an armed drag registers a preview as
			// long as the blob.
			if (_isTryingDrag || _isTryingCreate || _isTryingResize) {
				if (CheckDragSize(_dragPoint, e.MouseEventArgs.Location)) {
					if (_isTryingResize) {
						_isResizing = true;
						_isTryingResize = false;
						_dragLastPos = new Position(-1, -1);
					} else if (_isTryingDrag) {
						_dragBlobSilhouette = _silhouetteManager.Register(new BlobSilhouette());
						_dragBlobSilhouette.Length = _dragBlob.Length;
						_isDragging = true;
						_isTryingDrag = false;
						_dragLastPos = new Position(-1, -1);
					}
				}
			}

			// The range is the press extent joined with the pointer column. Pressed at 5 with the
			// pointer at 8 gives 5 to 8, Length 4; moving back to 3 gives 3 to 5.
			if (_isCreating || _isCleaningOos) {
				Grid.GridCursor = Cursors.Hand;
				_isMultibooking = true;
				int oldMin = _creatingLastMinCol;
				int oldMax = _creatingLastMaxCol;
				int min = Math.Min(_initialBlobStart, newPos.Column);
				int max = Math.Max(_initialBlobEnd, newPos.Column);
				if (oldMin != min || oldMax != max) {
					// Reaching a neighbouring run merges it, and the press extent widens so the
					// merged days stay selected.
					BlobSilhouette c = TryJoin(newPos.Column, newPos.Row);
					if (c != null) {
						min = Math.Min(min, c.X);
						max = Math.Max(max, c.X + c.Length - 1);
						_initialBlobStart = min;
						_initialBlobEnd = max;
					}
					_creatingLastMinCol = min;
					_creatingLastMaxCol = max;
					int length = max - min + 1;
					// An invalid range leaves the last valid one on screen while LastMin and
					// LastMax record the attempt.
					if (CheckSpan(_creatingPosition.Row, min, max)) {
						_creatingMinCol = min;
						_creatingMaxCol = max;
						DateTime startDate = StartDate.AddDays(_creatingMinCol - HeaderColumns);
						DateTime endDate = StartDate.AddDays(_creatingMaxCol - HeaderColumns);
						_creatingBlob.Start = startDate;
						_creatingBlob.End = endDate;
						_creatingBlob.Length = length;
						Refresh();
						return;
					}
				}
			} else if (_erasingSilhouette) {
				Grid.GridCursor = Cursors.Hand;
				// Erasing continues only along the row where it began, cutting each new column
				// once. Running out of runs ends multibooking.
				if (newPos.Row == LastErasedRow && LastErasedColumn != newPos.Column) {
					_multibookManager.SplitSilhouette(newPos.Column, newPos.Row);
					if (_multibookManager.Children.Count == 0) {
						_isMultibooking = false;
						Desktop.Instance.UnregisterKeyHandler(this);
					}
					LastErasedColumn = newPos.Column;
					Refresh();
					return;
				}
			} else if (_isDragging) {
				// The column is taken at the pointer minus the grab offset. Day index 2 at width
				// 40 gives an 80-pixel offset, so the blob's first day lands two columns left of
				// the pointer.
				Position np2 = e.Grid.PositionAtPoint(new Point(e.MouseEventArgs.X - _dragOffset, e.MouseEventArgs.Y));
				int newCol = PositionCellToLogical(np2).Column;
				// Off the room rows the preview is hidden once and the No cursor is shown.
				if (row < 0 || row >= _roomArray.Length) {
					if (_dragBlobSilhouette.IsActive) {
						Grid.GridCursor = Cursors.No;
						_dragBlobSilhouette.IsActive = false;
						Refresh();
					}
					return;
				}
				_dragBlobSilhouette.IsActive = true;
				_dragBlobSilhouette.X = newCol;
				_dragBlobSilhouette.Y = row;
				// The cursor shows whether the drop would be accepted. Only a change of cell
				// repaints.
				bool spanIsFree = CheckSpan(row + HeaderRows, _dragBlobSilhouette.X + HeaderColumns, _dragBlobSilhouette.X + HeaderColumns + _dragBlob.Length - 1);
				Grid.GridCursor = spanIsFree ? Cursors.SizeAll : Cursors.No;
				if (np2 != _dragLastPos) Refresh();
				_dragLastPos = newLog;
				return;
			} else if (_isResizing) {
				// A header column preview follows only on the header row. The width is the old
				// width plus the horizontal travel, no less than MinColWidth.
				if (_resizeInfo.Type == ResizeInfo.ResizeType.Column) {
					if (_resizingRow != row) {
						Grid.GridCursor = Cursors.No;
					} else {
						Grid.GridCursor = Cursors.SizeWE;
						//Grid resize column
						int newWidth = ColumnWidth + e.MouseEventArgs.X - _dragPoint.X;
						newWidth = newWidth < MinColWidth ? MinColWidth : newWidth;
						SizeColumnGrid(newWidth, _resizingColumn);
					}
				} else if (_resizeInfo.Type == ResizeInfo.ResizeType.Row) {
					// A row preview grows or shrinks with the vertical travel, no less than
					// MinRowHeigt.
					Grid.GridCursor = Cursors.SizeNS;
					//Grid resize row
					int newHeight = RowHeight + e.MouseEventArgs.Y - _dragPoint.Y;
					newHeight = newHeight < MinRowHeigt ? MinRowHeigt : newHeight;
					SizeRowGrid(newHeight, _resizingRow);
				} else {
					//Continue resizing operation
					_silhouetteManager.Clear();
					// An edge drag rebuilds its preview on each move and shows it only when the
					// length would change. A length of 0 or less shows the No cursor.
					ContinueResizeInfo rci = AnalyzeContinueResize(e.MouseEventArgs.Location);
					if (rci.TotalLength > 0) {
						Grid.GridCursor = Cursors.SizeWE;
						if (rci.TotalLength != _resizeInfo.ResizeBlob.Length) {
							BlobSilhouette c = _silhouetteManager.Register(new BlobSilhouette());
							c.IsActive = true;
							c.X = rci.Start;
							c.Y = _resizingRow;
							c.Length = rci.Length;
						}
					} else {
						Grid.GridCursor = Cursors.No;
					}
				}
				if (newLog != _dragLastPos) {
					_dragLastPos = newLog;
					Refresh();
				}
				return;
			} else if(!_isTryingResize) {
				Grid.Cursor = Cursors.Default;
				if (!_isMultibooking) {
					ResizeInfo i = AnalyzeResize(e.MouseEventArgs.Location);
					if (i.Type != ResizeInfo.ResizeType.None) {
						Grid.GridCursor = i.Type == ResizeInfo.ResizeType.Row ? Cursors.SizeNS : Cursors.SizeWE;
					}
				}
			}
		}

		private ResizeInfo AnalyzeResize(Point mousePoint) {
			ResizeInfo resizeInfo = new ResizeInfo();

			Position pos = Grid.PositionAtPoint(mousePoint);
			// A point outside any cell gives None.
			if (pos.IsEmpty()) return resizeInfo;

			Position logicalPos = PositionCellToLogical(pos);

			if (logicalPos.Row < 0 || logicalPos.Column < 0) {

				// A column divider is the last 3 pixels of a date header column, except the last
				// column. A row divider is the last 3 pixels of a row header cell, except the last
				// row.
				if (logicalPos.Row == -1 && logicalPos.Column >= 0) {
					//Resizing column
					Point mouseP = Grid.PointRelativeToAbsolute(mousePoint);
					int relativePoint = (mouseP.X - Grid.Columns[pos.Column].Left);
					if (relativePoint > ColumnWidth - 3 && logicalPos.Column < Grid.Columns.Count - 1) {
						resizeInfo.Type = ResizeInfo.ResizeType.Column;
					}
				} else if (logicalPos.Row >= 0 && logicalPos.Column == -1) {
					//Resizing row
					Point mouseP = Grid.PointRelativeToAbsolute(mousePoint);
					int relativePoint = mouseP.Y - Grid.Rows[pos.Row].Top;
					if (relativePoint > RowHeight - 3 && logicalPos.Row < Grid.Rows.Count - 1) {
						resizeInfo.Type = ResizeInfo.ResizeType.Row;
					}
				}
				return resizeInfo;
			}

			DataForCell dataForCell = GetDataForCell(pos);

			// Reservation edges are the first 8 pixels of the first day or the last 8 of the last
			// day. At width 40, an offset of 35 into the last day means Right. A one-day stay
			// checks Left first.
			if (dataForCell.DayInfo.IsBooked) {
				OccupancyMapInfo.BlobDay bd = dataForCell.DayInfo.BlobDay;
				bool leftChanged = (bd.Index == 0);
				bool rightChanged = (bd.Index == bd.Blob.Length - 1);
				if (leftChanged || rightChanged) {
					Point mouseP = Grid.PointRelativeToAbsolute(mousePoint);
					int relativePoint = (mouseP.X - Grid.Columns[pos.Column].Left);
					if (relativePoint < 8 && leftChanged != false) {
						resizeInfo.Type = ResizeInfo.ResizeType.Left;
					} else if (relativePoint > ColumnWidth - 8) {
						if (rightChanged) {
							resizeInfo.Type = ResizeInfo.ResizeType.Right;
						}
					}
					if (resizeInfo.Type != ResizeInfo.ResizeType.None)
						resizeInfo.ResizeBlob = bd.Blob;
				}
			}
			return resizeInfo;
		}

		private ContinueResizeInfo AnalyzeContinueResize(Point mousePoint) {
			ContinueResizeInfo result = new ContinueResizeInfo();
			// A Length of -1 is the invalid result returned when the swept range is blocked.
			result.Length = -1;

			Position pos = Grid.PositionAtPoint(mousePoint);

			if (pos.IsEmpty()) return result;

			Position lastPos = Grid.PositionAtPoint(_dragPoint);
			int firstCol, lastCol;
			if (lastPos.Column < pos.Column) {
				firstCol = lastPos.Column;
				lastCol = pos.Column;
			} else {
				lastCol = lastPos.Column;
				firstCol = pos.Column;
			}

			// Every cell from the pressed column to the pointer column must be free of
			// out-of-service days and of other blobs.
			for (int i = firstCol; i <= lastCol; i++) {
				DataForCell dataForCell = GetDataForCell(pos.Row, i);
				if (dataForCell.OutOfService)
					return result;
				if (dataForCell.DayInfo.BlobDay != null && dataForCell.DayInfo.BlobDay.Blob != _creatingBlob && dataForCell.DayInfo.BlobDay.Blob != _resizeInfo.ResizeBlob) return result;
			}

			Position logicalPos = PositionCellToLogical(pos);
			int col = logicalPos.Column;
			int start = GetStartColumnForBlob(_resizeInfo.ResizeBlob);
			// For a left edge, a blob at 10 to 12 with the pointer at 8 adds 8 to 9, giving a
			// total of 8 to 12 (Length 5). Pointer at 11 leaves 11 to 12. Pointer at 13 gives
			// TotalLength 0, and at 14 gives -1, and both are rejected.
			if (_resizeInfo.Type == ResizeInfo.ResizeType.Left) {
				result.Start = col;
				result.Length = start - col;
				if (result.Length < 0) {
					result.Start = start - result.Length;
					result.Length = _resizeInfo.ResizeBlob.Length + result.Length;
					result.TotalStart = result.Start;
					result.TotalLength = result.Length;
				} else if (result.Length == 0) {
					result.Start = start;
					result.Length = _resizeInfo.ResizeBlob.Length;
					result.TotalStart = result.Start;
					result.TotalLength = result.Length;
				} else {
					result.TotalStart = result.Start;
					result.TotalLength = _resizeInfo.ResizeBlob.Length + result.Length;
				}
			} else if (_resizeInfo.Type == ResizeInfo.ResizeType.Right) {
				// For a right edge, Start is the first column after the blob. Blob 10 to 12 with
				// the pointer at 15 adds 13 to 15, giving 10 to 15 (Length 6). Pointer at 11
				// leaves 10 to 11. Pointer at 12 means no change.
				result.Start = start + _resizeInfo.ResizeBlob.Length;
				result.Length = col - result.Start + 1;
				if (result.Length < 0) {
					result.Start = start;
					result.Length = _resizeInfo.ResizeBlob.Length + result.Length;
					result.TotalStart = result.Start;
					result.TotalLength = result.Length;
				} else if (result.Length == 0) {
					result.Start = start;
					result.Length = _resizeInfo.ResizeBlob.Length;
					result.TotalStart = result.Start;
					result.TotalLength = result.Length;
				} else {
					result.TotalStart = start;
					result.TotalLength = _resizeInfo.ResizeBlob.Length + result.Length;
				}
			}

			return result;
		}

		#endregion

		#region OccupancyMapView_MouseDown

		private void RsvMouseDown(PositionMouseEventArgs e) {
			if (Log.IsDebugEnabled) {
				using(Log.PushContext(LogContext)) {
					Log.DebugFormat("[{0}] Down: {1} {2} {3}", Capture, e.MouseEventArgs.X, e.MouseEventArgs.Y, e.MouseEventArgs.Button);
				}
         }

			Position pos = e.Grid.PositionAtPoint(e.MouseEventArgs.Location);
			Position logicalPos = PositionCellToLogical(pos);

			// Header presses only arm a header resize. A column resize stores row -1 and the grid
			// column; a row resize stores column -1 and the grid row.
			if (logicalPos.Row < 0 || logicalPos.Column < 0) {
				ResizeInfo r = AnalyzeResize(e.MouseEventArgs.Location);

				if (logicalPos.Row == -1 && r.Type == ResizeInfo.ResizeType.Column) {
					//Resize column
					_isTryingResize = true;
					_resizeInfo = r;
					_resizingRow = logicalPos.Row;
					_dragPoint = e.MouseEventArgs.Location;
					_resizingColumn = pos.Column;
				}
				if (logicalPos.Column == -1 && r.Type == ResizeInfo.ResizeType.Row) {
					//Resize row
					_isTryingResize = true;
					_resizeInfo = r;
					_resizingColumn = logicalPos.Column;
					_dragPoint = e.MouseEventArgs.Location;
					_resizingRow = pos.Row;
				}
				return;
			}

			// The old selection is kept so FinishMouseDown repaints only when the selection
			// changed.
			double oldSelectedInvoiceId = _selectedInvoiceId;

			DataForCell dfc = GetDataForCell(e.Position.Row, e.Position.Column);
			// Selected cells are selection runs or the current drag. Other free or out-of-service
			// cells start a new selection; a right click there only clears the selected invoice.
			if (!dfc.Selected) {
				if (dfc.DayInfo.IsEmpty || dfc.OutOfService) {
					// start new selection
					// OR
					// work OOS field
					_selectedInvoiceId = 0;

               // Only the left button starts a selection.
               if (e.MouseEventArgs.Button != MouseButtons.Left) {
						FinishMouseDown(e, oldSelectedInvoiceId);
						return;
					}
					_dragPoint = e.MouseEventArgs.Location;
					_creatingPosition = e.Position;
					// The sentinel makes the first move recompute the range.
					_creatingLastMinCol = _creatingLastMaxCol = -99;
					_isMultibooking = true;
					// so long as we execute one selection strategy at a time everything adds up nice
					if (dfc.OutOfService) {
						// Runs of the other kind are discarded, so booking and cleaning selections
						// never mix. Runs of the same kind are kept, so each press adds another
						// run.
						_isCleaningOos = true;
						if (_wasCreating) {
							_multibookManager.Clear();
							_isCreating = false;
						}
					} else {
						_isCreating = true;
						if (!_wasCreating) {
							_isCleaningOos = false;
							_multibookManager.Clear();
						}
					}
					// Registers for Enter and Escape while the selection exists.
					Desktop.Instance.RegisterKeyHandler(this);

					// check for silhouettes
					BlobSilhouette c = TryJoin(e.Position.Column, e.Position.Row);
					// A press beside an existing run extends that run instead of starting a
					// separate one.
					_creatingBlob = new EmptyBlob();
					if (c != null) {
						_creatingMinCol = c.X;
						_creatingMaxCol = c.X + c.Length - 1;
						DateTime startDate = StartDate.AddDays(_creatingMinCol - HeaderColumns);
						DateTime endDate = StartDate.AddDays(_creatingMaxCol - HeaderColumns);
						_creatingBlob.Start = startDate;
						_creatingBlob.End = endDate;
						_creatingBlob.Length = _creatingMaxCol - _creatingMinCol + 1;
					} else {
						_creatingMinCol = Math.Min(_creatingPosition.Column, pos.Column);
						_creatingMaxCol = Math.Max(_creatingPosition.Column, pos.Column);
						DateTime startDate = StartDate.AddDays(_creatingMinCol - HeaderColumns);
						DateTime endDate = StartDate.AddDays(_creatingMaxCol - HeaderColumns);
						_creatingBlob.Start = startDate;
						_creatingBlob.End = endDate;
						_creatingBlob.Length = _creatingMaxCol - _creatingMinCol + 1;
					}
					_initialBlobStart = _creatingMinCol;
					_initialBlobEnd = _creatingMaxCol;
					Refresh();
					FinishMouseDown(e, oldSelectedInvoiceId);
					return;
				}
			}

			// Click on silhouette removes it
			if (_isMultibooking) {
				// A left press on a run cuts that cell and starts an erase drag. A right press
				// falls through with the runs kept, so its menu can act on them.
				if (_multibookManager.IsSilhouetted(e.Position.Column, e.Position.Row) && e.MouseEventArgs.Button == MouseButtons.Left) {
					_erasingSilhouette = true;
					_isCreating = false;
					_multibookManager.SplitSilhouette(e.Position.Column, e.Position.Row);
					if (_multibookManager.Children.Count == 0) {
						_isMultibooking = false;
						Desktop.Instance.UnregisterKeyHandler(this);
					}

					LastErasedRow = e.Position.Row;
					LastErasedColumn = e.Position.Column;

					Refresh();

					FinishMouseDown(e, oldSelectedInvoiceId);
					return;
				}
			}

			// Pressing outside the runs abandons the selection.
			if (_isMultibooking) {
				if (!_multibookManager.IsSilhouetted(e.Position.Column, e.Position.Row)) {
					_isMultibooking = false;
					_multibookManager.Clear();
					Desktop.Instance.UnregisterKeyHandler(this);
					Refresh();
				}
			}

			_selectedInvoiceId = dfc.DayInfo.BlobDay.Blob.InvoiceID;
			// Only a press on a reservation registers for Enter.
			if (_selectedInvoiceId != 0) Desktop.Instance.RegisterKeyHandler(this);
			if (e.MouseEventArgs.Button == MouseButtons.Left) {
				// A left press near a reservation edge arms a resize. Elsewhere it arms a drag,
				// with the offset set to the day index times the column width.
				ResizeInfo resizeInfo = AnalyzeResize(e.MouseEventArgs.Location);
				Position moved = PositionCellToLogical(e.Position);
				if (resizeInfo.Type == ResizeInfo.ResizeType.None) {
					_dragLastPos = moved;
					_dragPoint = e.MouseEventArgs.Location;
					_dragBlob = dfc.DayInfo.BlobDay.Blob;
					_dragRow = moved.Row;
					_isTryingDrag = true;
					_dragOffset = dfc.DayInfo.BlobDay.Index * ColumnWidth;
				} else {
					_isTryingResize = true;
					_resizeInfo = resizeInfo;
               var logicalMoved = PositionCellToLogical(e.Position);
					_resizingRow = logicalMoved.Row;
					_dragPoint = e.MouseEventArgs.Location;
				}
			}

			FinishMouseDown(e, oldSelectedInvoiceId);
		}

		private void FinishMouseDown(PositionMouseEventArgs e, double oldSelectedInvoiceId) {
			// Repaints so the focus colour moves to the newly selected reservation.
			if (oldSelectedInvoiceId != _selectedInvoiceId) {
				Refresh();
			}

			// A left double-click on a reservation opens it and then reloads.
			if (_selectedInvoiceId != 0 && e.MouseEventArgs.Clicks == 2 && e.MouseEventArgs.Button == MouseButtons.Left) {
				_isTryingDrag = false;
				Desktop.Instance.UnregisterKeyHandler(this);
				Invoice inv = Invoice.Get(_selectedInvoiceId);
            ReservationEdit.ShowReservationEdit(inv, false, this);
				RefreshInvoices();
				Refresh();
			}
		}
		#endregion

		#region OccupancyMapView_PaintCell
		public void PaintReservationBorder(ICellVirtual pCell, Position pCellPosition, PaintEventArgs e, Rectangle pClientRectangle) {

			DataForCell datacell = GetDataForCell(pCellPosition.Row, pCellPosition.Column);
			// The day separator is drawn only on free cells and last days, so a stay reads as one
			// bar. Today's column uses its own border colour.
			bool isBooked = datacell.DayInfo.BlobDay != null;
			bool isLastDay = isBooked && datacell.DayInfo.BlobDay.Index == datacell.DayInfo.BlobDay.Blob.Length - 1;
			bool isFirstDay = isBooked && datacell.DayInfo.BlobDay.Index == 0;
			bool isToday = IsColumnToday(pCellPosition.Column + 1);

			// The rectangle shrinks by one so lines fall inside the cell.
			pClientRectangle.Width -= 1;
			pClientRectangle.Height -= 1;

			Color color = isToday ? Colors.CurrentDayBorder : Colors.DayBorder;
			Pen pen = _penCache[new PenCacheInfo(color)];
			if (isLastDay || !isBooked) {
				e.Graphics.DrawLine(pen, pClientRectangle.Right, pClientRectangle.Y, pClientRectangle.Right, pClientRectangle.Bottom);
			}
			pen = _penCache[new PenCacheInfo(Colors.RoomBorder)];
			e.Graphics.DrawLine(pen, pClientRectangle.Left, pClientRectangle.Bottom, pClientRectangle.Right, pClientRectangle.Bottom);
			// Reservations get an edge outline; do-not-move ones get a dashed black two-pixel
			// line. The top and bottom lines run one pixel further on days that are not last, to
			// meet the next cell.
			if (isBooked) {
				pen = _penCache[new PenCacheInfo(Colors.ReservationEdge)];
				if (datacell.CantBeMoved) {
					pen = _penCache[new PenCacheInfo()];
					pen.Brush = Brushes.Black;
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
					pen.Width = 2.0F;
				}
				if (isLastDay) {
					e.Graphics.DrawLine(pen, pClientRectangle.Right - 1, pClientRectangle.Top, pClientRectangle.Right - 1, pClientRectangle.Bottom - 1);
				}
				if (isFirstDay) {
					e.Graphics.DrawLine(pen, pClientRectangle.Left, pClientRectangle.Top, pClientRectangle.Left, pClientRectangle.Bottom - 1);
				}
				int counter = isLastDay ? 0 : 1;
				e.Graphics.DrawLine(pen, pClientRectangle.Left, pClientRectangle.Top, pClientRectangle.Right - 1 + counter, pClientRectangle.Top);
				e.Graphics.DrawLine(pen, pClientRectangle.Left, pClientRectangle.Bottom - 1, pClientRectangle.Right - 1 + counter, pClientRectangle.Bottom - 1);
			}
		}

		public void PaintReservationBackground(ICellVirtual pCell, Position pCellPosition, PaintEventArgs e, Rectangle pClientRectangle) {
			DataForCell datacell = GetDataForCell(pCellPosition.Row, pCellPosition.Column);

			// Out-of-service cells draw nothing here; the content painter overlays them.
			if (datacell.OutOfService) {
				return;
			}

			// The rectangle grows by one to cover the border seams.
			pClientRectangle.Width += 1;
			pClientRectangle.Height += 1;
			// A free day uses the weekend colour outside WeekDays when that is on, or white. A
			// special event replaces it, and its Gradient flag chooses whether the second colour
			// is white or the event colour. A 5-pixel strip marks days over the minimum stay.
			if (datacell.DayInfo.IsEmpty) {
				Color backColor = !EnumHelper.IsDayOfWeekInDaysInWeek(datacell.Date.DayOfWeek, WeekDays) && Session.State.Server.OccMapWeekendColorActive ? Session.State.Server.OccMapWeekendColor : Color.White;
				Color foreColor = Color.White;
				SpecialEvent specialEvent = Session.State.Server.AnalizeEvents.EventOnDay(datacell.Date);
				if (specialEvent != null) {
					if (specialEvent.Gradient) {
						backColor = Color.FromArgb(specialEvent.SelectedColor);
					} else {
						foreColor = backColor = Color.FromArgb(specialEvent.SelectedColor);
					}
				}
				PaintEmptyBackground(pCell, pCellPosition, e, pClientRectangle, backColor, foreColor);

				if (datacell.DayInfo.IsOverMinStay && Session.State.Server.OccMapMinStayActive) {
					PaintEmptyBackground(pCell, pCellPosition, e, new Rectangle(pClientRectangle.X + 1, pClientRectangle.Y + pClientRectangle.Height - 5, pClientRectangle.Width - 2, 5), Session.State.Server.OccMapMinStayColor, Session.State.Server.OccMapMinStayColor);
				}
			} else {
				Color? gradient = null;
				// Focus colouring applies to the selected invoice and to double bookings.
				bool selected = datacell.DayInfo.BlobDay.Blob.InvoiceID == _selectedInvoiceId;
				bool doubleBooked = datacell.DayInfo.BlobDay.Blob.IsDoubleBooked;
				Color normalColor = Color.FromArgb(Session.State.Server.OccMapDefaultColor);
				Color focusColor = Color.FromArgb(Session.State.Server.OccMapDefaultFocusColor);

            if (datacell.DayInfo.BlobDay.Blob != null) {
				if (datacell.DayInfo.BlobDay.Blob.InvoiceInfo != null) {
					// Booking-source colours and the package colour fill a 5-pixel strip at the
					// bottom. The package colour wins when both apply.
					switch (datacell.DayInfo.BlobDay.Blob.InvoiceInfo.BookedOn) {
						case ReservationBookedOn.EvdaRiaNetRate:
							if (Session.State.Server.OccMapSourceEVDARIAActive) {
							gradient = Session.State.Server.OccMapSourceEVDARIAColor;
							}
							break;
						case ReservationBookedOn.BookingEngine:
						case ReservationBookedOn.Webervations:
							if (Session.State.Server.OccMapSourceBEWActive) {
							gradient = Session.State.Server.OccMapSourceBEWColor;
							}
							break;
					}
					if (Session.State.Server.OccMapPackageActive && datacell.DayInfo.BlobDay.Blob.ContainerType == Norvedex.Pms.Business.Container.ContainerType.Package) {
						gradient = Session.State.Server.OccMapPackageColor;
					}
					// A colour flag sets the main colours: a configured key uses its stored
					// colours, otherwise the custom hex pair is parsed, and a parse failure keeps
					// the defaults.
					if (datacell.DayInfo.BlobDay.Blob.InvoiceInfo.ColorFlag != "") {
						if (Session.State.Server.OccMapFlags.ContainsKey(datacell.DayInfo.BlobDay.Blob.InvoiceInfo.ColorFlag)) {
						normalColor = Color.FromArgb(Session.State.Server.OccMapFlags[datacell.DayInfo.BlobDay.Blob.InvoiceInfo.ColorFlag].ArgbColor);
						focusColor = Color.FromArgb(Session.State.Server.OccMapFlags[datacell.DayInfo.BlobDay.Blob.InvoiceInfo.ColorFlag].ArgbColorFocused);
						} else {
						try {
							normalColor = Color.FromArgb(Convert.ToInt32(datacell.DayInfo.BlobDay.Blob.InvoiceInfo.ColorFlag.Substring(0, 8), 16));
							focusColor = Color.FromArgb(Convert.ToInt32(datacell.DayInfo.BlobDay.Blob.InvoiceInfo.ColorFlag.Substring(9, 8), 16));
						} catch {}
                  }
               } else {
						// With no flag and the colour band on, payment status picks the colours.
						// An authorization overrides them unless the stay is fully or partly paid.
						if (!datacell.DayInfo.BlobDay.Blob.IsOutOfService && _occMapShowColorBand) {
							OccupancyMapInfo.PaymentStatus paymentStatus = datacell.DayInfo.BlobDay.Blob.InvoiceInfo.PaymentStatus;
							switch (paymentStatus) {
								case OccupancyMapInfo.PaymentStatus.PaymentFull:
									normalColor = Color.FromArgb(Session.State.Server.OccMapPaidColor);
									focusColor = Color.FromArgb(Session.State.Server.OccMapPaidFocusColor);
									break;
								case OccupancyMapInfo.PaymentStatus.PaymentPartial:
									normalColor = Color.FromArgb(Session.State.Server.OccMapPartiallyPaidColor);
									focusColor = Color.FromArgb(Session.State.Server.OccMapPartiallyPaidFocusColor);
									break;
								case OccupancyMapInfo.PaymentStatus.CreditCardHold:
									normalColor = Color.FromArgb(Session.State.Server.OccMapCreditCardHoldColor);
									focusColor = Color.FromArgb(Session.State.Server.OccMapCreditCardHoldFocusColor);
									break;
								case OccupancyMapInfo.PaymentStatus.PaymentNone:
									normalColor = Color.FromArgb(Session.State.Server.OccMapUnpaidColor);
									focusColor = Color.FromArgb(Session.State.Server.OccMapUnpaidFocusColor);
									break;
							}
							if (paymentStatus != OccupancyMapInfo.PaymentStatus.PaymentFull &&
								 paymentStatus != OccupancyMapInfo.PaymentStatus.PaymentPartial &&
								 datacell.DayInfo.BlobDay.Blob.InvoiceInfo.HasAuthorization) {
								normalColor = Color.FromArgb(Session.State.Server.OccMapAuthColor);
								focusColor = Color.FromArgb(Session.State.Server.OccMapAuthFocusColor);
							}
						}
					}
				}
					// Without the colour band, double bookings are told apart by a pink focus
					// colour.
					if (!_occMapShowColorBand && doubleBooked) {
						focusColor = Color.Pink;
					}
				}
				// The gradient runs from the focus colour when selected or double booked, or from
				// the normal colour, down to the normal colour. The strip is painted over it.
				PaintVGradient(e.Graphics, pClientRectangle, selected || doubleBooked ? focusColor : normalColor, normalColor);
				if (gradient.HasValue) {
					PaintEmptyBackground(pCell, pCellPosition, e, new Rectangle(pClientRectangle.X, pClientRectangle.Y + pClientRectangle.Height - 5, pClientRectangle.Width, 5), gradient.Value, gradient.Value);
				}
			}
		}

		private void PaintOutOfServiceOverlay(ICellVirtual pCell, Position pCellPosition, PaintEventArgs e, Rectangle pClientRectangle) {
			PaintGradient(e.Graphics, pClientRectangle, Color.Transparent, Color.Transparent, System.Drawing.Drawing2D.LinearGradientMode.Vertical, true);
		}

		public void PaintReservationContent(ICellVirtual pCell, Position pCellPosition, PaintEventArgs e, Rectangle pClientRectangle) {
			Rectangle textRect = pClientRectangle;
			textRect.Inflate(-1, -1);
			int cw = ColumnWidth;
			int rh = RowHeight;
			// grab information
			DataForCell datacell = GetDataForCell(pCellPosition.Row, pCellPosition.Column);
			// On free days the nightly rate is centred in currency format with no decimals. It is
			// skipped when there is no brush or when the text plus 4 pixels is wider than the
			// column.
			if (datacell.DayInfo.IsEmpty) {
				if (datacell.OutOfService) {
					PaintOutOfServiceOverlay(pCell, pCellPosition, e, pClientRectangle);
				} else if (datacell.DayInfo.Rate.HasValue) {
					if (CurrentRatesBrush != null) {
						string rateString = datacell.DayInfo.Rate.Value.ToString("C0");
						SizeF rateSize = e.Graphics.MeasureString(rateString, Font);
						float rateX = pClientRectangle.X + (pClientRectangle.Width - rateSize.Width) * 0.5F;
						float rateY = pClientRectangle.Y + (pClientRectangle.Height - rateSize.Height) * 0.5F;
						if (ColumnWidth >= rateSize.Width + 4) {
							e.Graphics.DrawString(rateString, Font, CurrentRatesBrush, new PointF(rateX, rateY));
						}
					}
				}
			} else {
			if (datacell.OutOfService && !(datacell.DayInfo.BlobDay.Blob is EmptyBlob)) {
				PaintOutOfServiceOverlay(pCell, pCellPosition, e, pClientRectangle);
			}
			OccupancyMapInfo.BlobDay bd = datacell.DayInfo.BlobDay;
			OccupancyMapInfo.Blob blob = bd.Blob;

			// The text is laid out once across the whole stay, cw times Length wide. Each day cell
			// paints it shifted left by its day offset and clipped to itself. On the third day,
			// offset 2 at width 40, the cell shows pixels 80 to 120.
			Rectangle boundary = new Rectangle(pClientRectangle.X, pClientRectangle.Y, cw * blob.Length, rh);
			Rectangle rectText = boundary;
			rectText.Inflate(-1, -1);

			int offset = (datacell.Date - blob.Start).Days;

			System.Drawing.Drawing2D.Matrix m = e.Graphics.Transform.Clone();
			Region clip = e.Graphics.Clip;
			Rectangle fulrect = pClientRectangle;
			fulrect.Width += 1;
			fulrect.Height += 1;
			using(Region rg = new Region(fulrect)) {
			e.Graphics.Clip = rg;
			// The transform and clip are restored after drawing, before the silhouette wash.
			e.Graphics.TranslateTransform(-cw * offset, 0);

			// Space reserved for each icon; a double-booked stay reserves twice as much.
			int dx = 16;
			if (datacell.OutOfService || (datacell.DayInfo.BlobDay.Blob is EmptyBlob)) {
				Font f = Font;
				Brush fb = Brushes.Black;
				int fh = FontHeight;
				// Out-of-service blobs show their name and selections show the booking prompt, on
				// one trimmed line. Out-of-service text gets a white backing.
				string ts = datacell.OutOfService ? blob.Name : Messages.OccBookingMessage;
				if(!Str.IsEmpty(ts)) {
					Rectangle tsr = rectText;
					tsr.Y += (28 - fh) / 2;
					tsr.Height = fh;
					tsr.Width -= 8;
					tsr.X += 4;
					SizeF tssz = e.Graphics.MeasureString(ts, f, tsr.Size, _sfOneLineWithElipses);
					tsr.Width = Math.Max((int)tssz.Width, tsr.Width);
					if(datacell.OutOfService) e.Graphics.FillRectangle(Brushes.White, tsr);
					e.Graphics.DrawString(ts, f, fb, tsr, _sfOneLineWithElipses);
				}
			} else {
			if (datacell.DayInfo.BlobDay.Blob.InvoiceInfo.IsDoubleBooked) {
				dx *= 2;
			}

			Rectangle tmpRect = rectText;
			// Lines available for the name. A height of 38 with a font height of 13 gives 2.
			int max = (textRect.Height - 10) / FontHeight;
			SizeF sizeWCH = e.Graphics.MeasureString("n", Font, tmpRect.Size, _sfOneLineWithElipses);
			string[] invoiceTextContent = GetInvoiceTextContent(bd.Blob, bd.Blob.RoomID);
			IList<string> items = SplitString(invoiceTextContent[0]);
			int i = 0;
			// With no room for a full line, the name and payment text share one line, moved right
			// past each icon shown.
			if (max < 1) {
				invoiceTextContent[0] += ". " + invoiceTextContent[1];
			   if (_occMapShowCheckedInStatus) {
				   tmpRect.Width -= dx;
				   tmpRect.X += dx;
				}
				if (_occMapShowPaymentStatus) {
					tmpRect.Width -= dx;
					tmpRect.X += dx;
				}
				e.Graphics.DrawString(invoiceTextContent[0], Font, Brushes.Black, tmpRect, _sfOneLineWithElipses);
			} else {
				// Name pieces are packed greedily, estimating width as the count of characters
				// times the width of "n". The piece that overflows stays on its line and the next
				// line starts after it. The last allowed line takes everything left, trimmed with
				// an ellipsis.
				int h = 0;
				for (; i < max; ++i) {
					// Only the first line moves right past the status icon.
					if (i == 0 && _occMapShowCheckedInStatus) {
						tmpRect.Width -= dx;
						tmpRect.X += dx;
					}
					StringBuilder sb = new StringBuilder();
					for (; h < items.Count; ++h) {
						sb.Append(items[h]);
						if (sb.Length * sizeWCH.Width > tmpRect.Width && i != max - 1) {
							++h;
							break;
						}
					}
					e.Graphics.DrawString(sb.ToString(), Font, Brushes.Black, tmpRect, _sfOneLineWithElipses);
					tmpRect.Offset(0, Font.Height - 2);
					if (i == 0 && _occMapShowCheckedInStatus) {
						tmpRect.Width += dx;
						tmpRect.X -= dx;
					}
					if (h == items.Count) break;
				}
				if (_occMapShowPaymentStatus) {
					tmpRect.Width -= dx;
					tmpRect.X += dx;
				}
				e.Graphics.DrawString(invoiceTextContent[1], Font, Brushes.Black, tmpRect, _sfOneLineWithElipses);
			 }
			// The double-booking icon replaces both the status icon and the payment icon.
			if(datacell.DayInfo.BlobDay.Blob.InvoiceInfo.IsDoubleBooked) {
				Bitmap b = Images.om_doubleBook24;
				Rectangle r2 = new Rectangle(textRect.Left + 2, textRect.Top + 1, b.Width, b.Height);
				e.Graphics.DrawImage(Images.om_doubleBook24, r2);
			} else {
				// The no-show icon takes precedence over the status icon.
				Bitmap b = blob.InvoiceInfo.IsNoShow ? Images.om_noShow : _reservationBitmaps[blob.InvoiceInfo.Status];
				Rectangle r2 = new Rectangle(textRect.Left + 2, textRect.Top + 1, b.Width, b.Height);
				if (_occMapShowCheckedInStatus) {
					e.Graphics.DrawImage(b, r2);
				}

				b = _paymentStatusBitmaps[blob.InvoiceInfo.PaymentStatus];
				// The payment icon sits beside the status icon in the one-line layout, or below
				// the name lines otherwise.
				r2 = max < 1 ? new Rectangle(textRect.Left + 2 + b.Width + 1, textRect.Top + 1, b.Width, b.Height) : new Rectangle(textRect.Left + 2, textRect.Top + 1 + b.Height + i * (FontHeight - 2) + 1, b.Width, b.Height);
				if (_occMapShowPaymentStatus) {
					e.Graphics.DrawImage(b, r2);
				}
			}
			}
			}
			e.Graphics.Transform = m;
			e.Graphics.Clip = clip;
			}
			// Cells covered by a drag or resize preview get a half-transparent black wash.
			if (datacell.IsSilhouette) {
				pClientRectangle.Inflate(1, 1);
				Color co = Color.FromArgb(128, Color.Black);
				PaintVGradient(e.Graphics, pClientRectangle, co, co);
			}
		}

		/// <summary>
		/// Splits after each ";" or "," and keeps the delimiter with its piece. "Smith, Ann;
		/// Company: X" gives "Smith,", " Ann;" and " Company: X".
		/// </summary>
		private static List<string> SplitString(string content) {
			List<string> items = new List<string>();
			int j = 0;
			for (int i = 0; i < content.Length; ++i) {
				if (content[i] == ';' || content[i] == ',') {
					items.Add(content.Substring(j, i + 1 - j));
					j = i + 1;
				}
			}
			// The remainder is always added, so a string ending in a delimiter ends with an empty
			// piece.
			items.Add(content.Substring(j, content.Length-j));
			return items;
		}
		#endregion
	}
}
