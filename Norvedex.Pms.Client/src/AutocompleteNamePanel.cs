/*
 * Lets the user find an existing contact by typing a last and a first name, with matches shown in
 * a dropdown list, or ask to create a new one. Each text change in either textbox calls Filter,
 * which asks the IAutocompleteSource for an IAutocompleteSearch and hands it to the owner-drawn
 * virtual ListViewEx. A non-empty result summons the dropdown onto the top-level control, and an
 * empty one dismisses it. While the dropdown is open, the textboxes route navigation, Escape and
 * Return keys to it; Return or a click on a row fills both names, switches to Waiting mode and
 * raises ItemActivated. The isForcingText flag keeps filtering from running while the code itself
 * writes the textboxes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
	public class AutocompleteNamePanel : Panel
	{
		/// <summary>
		/// Used both to send fixed messages to the list view's native window and to query its
		/// selected index.
		/// </summary>
		[DllImport("user32")]
		static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, int lParam);

		/// <summary>
		/// Handlers get the whole search result plus the row index, so they can read any column of
		/// the chosen row.
		/// </summary>
		public delegate void ItemActivatedHandler(IAutocompleteSearch search, int index);
		public event ItemActivatedHandler ItemActivated;

		public event EventHandler SearchClicked;
		public event EventHandler CreateClicked;
		public event EventHandler EditClicked;
		/// <summary>
		/// This is a plain delegate field, not an event, and LayoutDropdown calls it every time the
		/// dropdown is summoned, so it must be assigned before the list can open.
		/// </summary>
		public delegate int QueryDropdownVerticalExtentDelegate(AutocompleteNamePanel sender);
		public QueryDropdownVerticalExtentDelegate QueryDropdownVerticalExtent;

		/// <summary>
		/// _currentMode starts at its default, Searching, which matches the constructor leaving
		/// _table shown and _buttonPanel hidden.
		/// </summary>
		public enum Mode { Searching, Waiting }

		public AutocompleteNamePanel()
		{
			_buttonSearch = new Button();
			// Top and bottom margins are zeroed so the buttons fit the single-row height that
			// MyPreferredHeight pins.
			_buttonSearch.Margin = new Padding(_buttonSearch.Margin.Left, 0, _buttonSearch.Margin.Right, 0);
			_buttonSearch.Click += new EventHandler(_buttonSearch_Click);
			_buttonSearch.Text = "Search";
			_buttonEdit = new Button();
			_buttonEdit.Margin = new Padding(_buttonSearch.Margin.Left, 0, _buttonSearch.Margin.Right, 0);
			_buttonEdit.Click += new EventHandler(_buttonEdit_Click);
			_buttonEdit.Text = "Edit";
			_lblWaitText = new XLabel();
			_lblWaitText.Text = "";
			_lblWaitText.Dock = DockStyle.Fill;
			_lblWaitText.AutoSize = true;
			_lblWaitText.TextAlign = ContentAlignment.MiddleLeft;

			// Column 0 takes all spare width for the wait label, and the two auto-size columns
			// hold Search and Edit.
			_buttonPanel = new TableLayoutPanel();
			_buttonPanel.Dock = DockStyle.Fill;
			_buttonPanel.Padding = new Padding(0,0,0,0);
			_buttonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			_buttonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			_buttonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			_buttonPanel.Controls.Add(_lblWaitText,0,0);
			_buttonPanel.Controls.Add(_buttonSearch, 1, 0);
			_buttonPanel.Controls.Add(_buttonEdit, 2, 0);
			_buttonPanel.Visible = false;

			_textboxFirst = new TextBoxEx(this);
			_textboxLast = new TextBoxEx(this);
			_textboxFirst.Dock = DockStyle.Fill;
			_textboxLast.Dock = DockStyle.Fill;
			_textboxFirst.Margin = new Padding(_textboxFirst.Margin.Left, 0, _textboxFirst.Margin.Right, 0);
			_textboxLast.Margin = new Padding(_textboxLast.Margin.Left, 0, _textboxLast.Margin.Right, 0);
			_textboxFirst.TextChanged += new EventHandler(_textbox_TextChanged);
			_textboxLast.TextChanged += new EventHandler(_textbox_TextChanged);
			_textboxFirst.TabIndex = 0;
			_textboxLast.TabIndex = 0;


			// The columns are: an unused auto column, "Last:", the last-name box at 50%, a
			// 10-pixel gap, "First:", the first-name box at 50%, "or", and Create New. Rows 0 and
			// 2 share the extra height, so the labels in row 1 stay vertically centred while the
			// textboxes and button span all three rows.
			_table = new TableLayoutPanel();
			_table.Dock = DockStyle.Fill;
			_table.Padding = new Padding(0,0,0,0);
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10));
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			_table.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
			_table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			_table.RowStyles.Add(new RowStyle(SizeType.Percent, 50));

			// This label is docked to the left of the whole panel rather than placed in the table,
			// and IsRadioButton may later replace it while keeping its text.
			Label label = new Label();
			_radioButtonOrLabel = label;
			label.Text = "Find existing contact:";
			label.AutoSize = true;
			label.TextAlign = ContentAlignment.MiddleLeft;
			label.Dock = DockStyle.Left;

			label = new Label();
			label.Text = "Last:";
			label.AutoSize = true;
			label.TextAlign = ContentAlignment.MiddleLeft;

			label.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left);
			_table.Controls.Add(label, 1, 1);
			_table.Controls.Add(_textboxLast, 2, 0);

			label = new Label();
			label.Text = "First:";
			label.AutoSize = true;
			label.TextAlign = ContentAlignment.MiddleLeft;
			label.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left);
			_table.Controls.Add(label, 4, 1);
			_table.Controls.Add(_textboxFirst, 5, 0);

			label = new Label();
			label.Text = "or";
			label.AutoSize = true;
			label.TextAlign = ContentAlignment.MiddleLeft;
			label.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left);
			_table.Controls.Add(label, 6, 1);

			_buttonCreateNew = new Button();
			_buttonCreateNew.Margin = new Padding(_buttonCreateNew.Margin.Left, 0, 0, 0);
			_buttonCreateNew.Click += new EventHandler(_buttonCreateNew_Click);
			_buttonCreateNew.Text = "Create New";
			_table.Controls.Add(_buttonCreateNew, 7, 0);
			_table.SetRowSpan(_textboxFirst, 3);
			_table.SetRowSpan(_textboxLast, 3);
			_table.SetRowSpan(_buttonCreateNew, 3);

			// _table and _buttonPanel both fill the space left beside the left-docked label;
			// CurrentMode keeps only one of them visible.
			Controls.Add(_table);
			Controls.Add(_buttonPanel);
			Controls.Add(_radioButtonOrLabel);

			// The list is never added to this panel; it lives inside _panel, which Summon attaches
			// to the top-level control so the dropdown can extend past this panel's bounds.
			_listView = new ListViewEx(this);
			_listView.Visible = true;
			_listView.FullRowSelect = true;
			_listView.Location = new Point(0, 0);
			_listView.MultiSelect = false;
			_listView.Name = "_listView";
			_listView.View = View.Details;
			_listView.HideSelection = false;
			_listView.OwnerDraw = true;
			_listView.BorderStyle = BorderStyle.None;
			_listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			_listView.MouseClick += new MouseEventHandler(_listView_MouseClick);

			// Reading _listView.Handle here creates the native list window before any later
			// message is sent to it.
			PopupPageUp();

			// The ResizeablePanel constructor turns resizing on, which adds a status bar under the
			// list; the panel stays hidden at zero size until Summon.
			_panel = new ResizeablePanel(_listView);
			_panel.Margin = new Padding(0);
			_panel.BorderStyle = BorderStyle.FixedSingle;
			_panel.Visible = false;
			_panel.Size = new Size(0,0);

			_listView.Dock = DockStyle.Fill;
		}
		bool disableuserchanges;
		/// <summary>
		/// Only Search and Edit are disabled; the textboxes and Create New stay usable.
		/// </summary>
		public bool DisableUserChanges
		{
			set
			{
				disableuserchanges = value;
				_buttonEdit.Enabled = !value;
				_buttonSearch.Enabled = !value;
			}
			get { return disableuserchanges; }
		}
		bool _isRadioButton;
		/// <summary>
		/// Switching rebuilds the left control and copies its text. A radio button forwards
		/// CheckedChanged through CheckChanged, while a label has no checked state.
		/// </summary>
		public bool IsRadioButton
		{
			get { return _isRadioButton; }
			set
			{
				if (_isRadioButton == value) {
					return;
				}

				_isRadioButton = value;
				Controls.Remove(_radioButtonOrLabel);

				Control control;
				if (_isRadioButton) {
					XRadioButton radioButton = new XRadioButton();
					radioButton.TextAlign = ContentAlignment.MiddleLeft;
					radioButton.CheckedChanged += new EventHandler(_radioButtonOrLabel_CheckedChanged);
					control = radioButton;
				}
				else {
					XLabel label = new XLabel();
					label.TextAlign = ContentAlignment.MiddleLeft;
					control = label;
				}
				control.Dock = DockStyle.Left;
				control.Text = _radioButtonOrLabel.Text;
				control.AutoSize = true;
				Controls.Add(control);
				_radioButtonOrLabel = control;
			}
		}
		/// <summary>
		/// Reads false and ignores writes whenever the left control is a label.
		/// </summary>
		public bool Checked
		{
			get
			{
				return _radioButtonOrLabel as XRadioButton != null && ((XRadioButton)_radioButtonOrLabel).Checked;
			}
			set
			{
				if (_radioButtonOrLabel as XRadioButton != null)
					((XRadioButton)_radioButtonOrLabel).Checked = value;
			}
		}
		string _waitText;
		/// <summary>
		/// The value must not be null, since its Length is read. A 50-character value is displayed
		/// as its first 39 characters plus "...", 42 in all, while the getter still returns the
		/// full string.
		/// </summary>
		public string WaitText
		{
			get { return _waitText; }
			set 
			{ 
				if (value.Length > 42)
					_lblWaitText.Text = value.Substring(0, 39)+"...";
				else
					_lblWaitText.Text = value;
				_waitText = value;
			}
		}
		public event System.EventHandler CheckChanged;

		/// <summary>
		/// The sender passed on is the radio button, not this panel.
		/// </summary>
		void _radioButtonOrLabel_CheckedChanged(object sender, EventArgs e)
		{
			if (this.CheckChanged != null)
				this.CheckChanged(sender, e);
		}

		public string Label
		{
			get {return _radioButtonOrLabel.Text;}
			set {_radioButtonOrLabel.Text = value;}
		}

		/// <summary>
		/// These writes are not wrapped in isForcingText, so each one runs filtering and may open
		/// the dropdown; Dismiss then closes it.
		/// </summary>
		public User ForceUser
		{
			set
			{
				_textboxFirst.Text = value.FirstName;				
				_textboxLast.Text = value.LastName;
				Dismiss();
			}
		}

		public bool ShowLocationColumns
		{
			get {return _listView.ShowLocationColumns;}
			set {_listView.ShowLocationColumns = value;}
		}

		public bool IsDropdownResizeable
		{
			get {return _panel.IsResizeable;}
			set {_panel.IsResizeable = value;}
		}

		public void FocusSearch()
		{
			_buttonSearch.Focus();
		}

		public IAutocompleteSource AutocompleteSource
		{
			set {_autocompleteSource = value;}
			get {return _autocompleteSource;}
		}

		/// <summary>
		/// The Misc category only groups the three caption properties in a designer property grid.
		/// </summary>
		[System.ComponentModel.Category("Misc")]
		public string CreateLabel
		{
			get
			{
				return _buttonCreateNew.Text;
			}
			set
			{
				_buttonCreateNew.Text = value;
			}
		}

		[System.ComponentModel.Category("Misc")]
		public string SearchLabel
		{
			get 
			{
				return _buttonSearch.Text;
			}
			set
			{
				 _buttonSearch.Text = value;
			}
		}

		[System.ComponentModel.Category("Misc")]
		public string EditLabel
		{
			get
			{
				return _buttonEdit.Text;
			}
			set
			{
				_buttonEdit.Text= value;
			}
		}

		/// <summary>
		/// The minimum and maximum heights are both forced to MyPreferredHeight, so the panel is
		/// always exactly one row tall while callers control only its width.
		/// </summary>
		public override Size MinimumSize
		{
			get 
			{ 
				return new Size(base.MinimumSize.Width, MyPreferredHeight);
			}
			set
			{
				base.MinimumSize = new Size(value.Width, MyPreferredHeight);
			}
		}

		public override Size MaximumSize
		{
			get 
			{ 
				return new Size(base.MaximumSize.Width, MyPreferredHeight);
			}
			set
			{
				base.MaximumSize = new Size(value.Width, MyPreferredHeight);
			}
		}

		/// <summary>
		/// ListViewEx calls this when it gains focus, so typing continues in whichever textbox was
		/// used last.
		/// </summary>
		protected void SendFocusBackToTextbox()
		{
			if (_lastFocusedTextbox != null)
				_lastFocusedTextbox.Focus();
		}

		protected void TextboxWasFocused(TextBox textbox)
		{
			_lastFocusedTextbox = textbox;
		}

		/// <summary>
		/// This does nothing while the dropdown is closed. Keys it does not map return unhandled,
		/// so the textbox processes them normally; mapped keys are marked handled, and TextBoxEx
		/// then skips the base handler.
		/// </summary>
		protected void HandleTextboxKeyDown(object sender, KeyEventArgs e)
		{
			Keys key = e.KeyCode;
			if (!isDropdownShown)
				return;
			if (key == Keys.Down)
			{
				PopupDown();
			}
			else if (key == Keys.Up)
			{
				PopupUp();
			}
			else if (key == Keys.Escape)
			{
				Dismiss();
			}
			else if (key == Keys.Return)
			{
				ActivateItem();
			}
			else if (key == Keys.Prior)
			{
				PopupPageUp();
			}
			else if (key == Keys.Next)
			{
				PopupPageDown();
			}
			else
				return;
			e.Handled = true;
		}

		/// <summary>
		/// The panel's row height is the larger of the textbox height and the Search button height.
		/// </summary>
		int MyPreferredHeight
		{
			get {return Math.Max(_textboxFirst.PreferredHeight, _buttonSearch.PreferredSize.Height);}
		}

		private void _buttonEdit_Click(object sender, EventArgs e)
		{
			if (EditClicked != null)
				EditClicked(this, e);
		}

		private void _buttonCreateNew_Click(object sender, EventArgs e)
		{
			if (CreateClicked != null)
				CreateClicked(this, e);
		}

		/// <summary>
		/// The textboxes are cleared under isForcingText so the empty text does not trigger a
		/// search. The radio text that SelectItem replaced is also restored.
		/// </summary>
		private void _buttonSearch_Click(object sender, EventArgs e)
		{
			if (IsRadioButton)
				_radioButtonOrLabel.Text = "Find existing contact:";
			isForcingText = true;
			_textboxLast.Text = "";
			_textboxFirst.Text = "";
			isForcingText = false;
			CurrentMode = Mode.Searching;
			_textboxLast.Focus();
			if (SearchClicked != null)
				SearchClicked(this, e);
		}

		/// <summary>
		/// Filtering happens between BeginUpdate and EndUpdate. A count of zero closes an open
		/// dropdown, and any matches open it; an already open dropdown stays open and is refilled
		/// in place.
		/// </summary>
		void _textbox_TextChanged(object sender, EventArgs e)
		{
			if (!isForcingText && !DesignMode)
			{
				_listView.BeginUpdate();
				Filter();
				if (_search.Count == 0)
				{
					if (isDropdownShown)
						Dismiss();
				}
				else
				{
					if (!isDropdownShown)
						Summon();
				}
				_listView.EndUpdate();
			}
		}
		/// <summary>
		/// The left radio button or label stays enabled, so the user can still choose this option
		/// while the rest is grayed.
		/// </summary>
		public bool Grayed
		{
			set
			{
				foreach(Control control in Controls)
				{
					if (control != _radioButtonOrLabel)
						control.Enabled = !value;
				}
			}
		}

		public string FirstName
		{
			get { return _textboxFirst.Text;}
		}

		public string LastName
		{
			get {return _textboxLast.Text;}
		}
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Shift+Tab is caught as well. While the dropdown is open, both keys cycle Last,
			// then First, then the list, then back to Last, instead of leaving the control.
			if (keyData == Keys.Tab || keyData == (Keys.Tab | Keys.Shift))
			{
				// move to first name if dropped down
				if (isDropdownShown)
				{
					if (_textboxLast.Focused)
					{
						_textboxFirst.Focus();
						return true;
					}
					if (_textboxFirst.Focused)
					{
						_listView.Focus();
						return true;
					}
					_textboxLast.Focus();
					return true;
				}
			}
			return base.ProcessDialogKey(keyData);
		}
		private TableLayoutPanel _table;
		private TextBoxEx _textboxFirst;
		private TextBoxEx _textboxLast;
		private Control _radioButtonOrLabel;
		private XLabel _lblWaitText;
		private Button _buttonSearch, _buttonCreateNew, _buttonEdit;
		private TableLayoutPanel _buttonPanel;


		private ResizeablePanel _panel;
		private ListViewEx _listView;
		private IAutocompleteSearch _search;
		private IAutocompleteSource _autocompleteSource;
		private TextBox _lastFocusedTextbox;
		private bool isDropdownShown;
		private bool isForcingText;
		/// <summary>
		/// Gives the panel first look at key presses and records which name box had focus last.
		/// </summary>
		private class TextBoxEx : TextBox
		{
			private AutocompleteNamePanel _autocompleteNamePanel;
			public TextBoxEx(AutocompleteNamePanel autocompleteNamePanel)
			{
				_autocompleteNamePanel = autocompleteNamePanel;
			}
			/// <summary>
			/// Escape and Return are claimed as input keys only while the list is open, so they
			/// reach OnKeyDown instead of being taken by dialog key handling.
			/// </summary>
			protected override bool IsInputKey(Keys keyData)
			{
				if (_autocompleteNamePanel.isDropdownShown)
				{
					if (keyData == Keys.Escape)
						return true;
					if (keyData == Keys.Return)
						return true;
				}
				return base.IsInputKey(keyData);
			}
			protected override void OnKeyDown(KeyEventArgs e)
			{
				_autocompleteNamePanel.HandleTextboxKeyDown(this, e);
				if (!e.Handled)
					base.OnKeyDown(e);
			}
			/// <summary>
			/// Recorded so that SendFocusBackToTextbox knows where to return focus.
			/// </summary>
			protected override void OnGotFocus(EventArgs e)
			{
				_autocompleteNamePanel.TextboxWasFocused(this);
				base.OnGotFocus (e);
			}
		}

		/// <summary>
		/// Needs a TopLevelControl, since the dropdown panel lives in that control's collection and
		/// not in this one.
		/// </summary>
		public void Dismiss()
		{
			Control top = TopLevelControl;
			isDropdownShown = false;
			top.Controls.Remove(_panel);
			_panel.Hide();
		}

		/// <summary>
		/// Setting child index 0 brings the dropdown to the front of the top-level control's
		/// z-order, so it draws over sibling controls. Columns must be sized by LayoutDropdown
		/// before the panel is shown.
		/// </summary>
		public void Summon()
		{
			Control top = TopLevelControl;
			isDropdownShown = true;
			top.Controls.Add(_panel);
			top.Controls.SetChildIndex(_panel, 0);
			Rectangle rect = LayoutDropdown();
			_panel.Size = new Size(rect.Width, rect.Height);
			_panel.Location = new Point(rect.X, rect.Y);
			_panel.Show();
		}

		/// <summary>
		/// The bottom-left corners of both textboxes and the bottom-right corner of Create New are
		/// converted from their parents' coordinates to screen coordinates and then to top-level
		/// client coordinates. The dropdown's top-left corner sits just under the last-name box.
		/// </summary>
		private Rectangle LayoutDropdown()
		{
			Rectangle rect = new Rectangle();
			Control top = TopLevelControl;
			Point lastPoint = _textboxLast.Parent.PointToScreen(new Point(_textboxLast.Left, _textboxLast.Bottom));
			rect.Location = lastPoint = top.PointToClient(lastPoint);
			Point firstPoint = _textboxFirst.Parent.PointToScreen(new Point(_textboxFirst.Left, _textboxFirst.Bottom));
			firstPoint = top.PointToClient(firstPoint);
			Point rightPoint = _buttonCreateNew.Parent.PointToScreen(new Point(_buttonCreateNew.Right, _buttonCreateNew.Bottom));
			rightPoint = top.PointToClient(rightPoint);

			int width = rightPoint.X - lastPoint.X - 4;

			rect.Width = _listView.Scrollable ? SystemInformation.VerticalScrollBarWidth : 0;
			if (ShowLocationColumns)
			{
				// For example, with width 600 and a 17-pixel scrollbar: (600 - 180 - 8) / 2 = 206
				// per name column, plus 120 and 60, which with the scrollbar gives 609.
				_listView.Columns[0].Width = (width - 180 - rect.Width/2)/2;
				_listView.Columns[1].Width = (width - 180 - rect.Width/2)/2;
				_listView.Columns[2].Width = 120;
				_listView.Columns[3].Width = 60;
			}
			else
			{
				// Without location columns, the name columns line up under their textboxes: the
				// first spans from the last-name box to the first-name box, and the second runs on
				// to the right edge of Create New.
				_listView.Columns[0].Width = firstPoint.X-lastPoint.X+1;
				_listView.Columns[1].Width = rightPoint.X-firstPoint.X;
			}

			rect.Width = _listView.Scrollable ? SystemInformation.VerticalScrollBarWidth : 0;
			for (int i = 0; i < _listView.Columns.Count; ++i)
				rect.Width += _listView.Columns[i].Width; 

			Point leftScreenPoint = this.PointToScreen(new Point(0, 0));


			// The height is the extent the delegate reports minus the screen distance from this
			// panel's top to the dropdown's top. For example, an extent of 300 with the dropdown
			// starting 25 pixels lower gives 275.
			rect.Height = QueryDropdownVerticalExtent(this) - (top.PointToScreen(new Point(0, rect.Y)).Y - leftScreenPoint.Y);


			// When the top-level control's height minus the parent's height is smaller than that
			// height, the dropdown is clamped to the parent's height.
			if ((TopLevelControl.Height - Parent.Height) < rect.Height)
				rect.Height = Parent.Height;

			return rect;
		}

		/// <summary>
		/// Each of the four Popup methods sends one fixed message to the list's native window.
		/// HandleTextboxKeyDown maps PageUp, PageDown, Down and Up to them, so the list selection
		/// moves while focus stays in the textbox.
		/// </summary>
		void PopupPageUp()
		{
			SendMessage(new HandleRef(_listView, _listView.Handle), 0x100, 0x21, 0);
		}
		void PopupPageDown()
		{
			SendMessage(new HandleRef(_listView, _listView.Handle), 0x100, 0x22, 0);
		}
		void PopupDown()
		{
			SendMessage(new HandleRef(_listView, _listView.Handle), 0x100, 0x28, 0);
		}
		void PopupUp()
		{
			SendMessage(new HandleRef(_listView, _listView.Handle), 0x100, 0x26, 0);
		}
		/// <summary>
		/// Return with no row selected does nothing.
		/// </summary>
		void ActivateItem()
		{
			if (_listView.SelectedIndex != -1)
				SelectItem(_listView.SelectedIndex);
		}

		Mode _currentMode;
		public AutocompleteNamePanel.Mode CurrentMode
		{
			// Setting the current mode again is a no-op. Otherwise exactly one of the two layouts
			// is shown.
			set
			{
				if (value == _currentMode)
					return;
				_currentMode = value;
				
				switch (_currentMode)
				{
					case Mode.Searching:
						_buttonPanel.Hide();
						_table.Show();
						break;
					case Mode.Waiting:
						_table.Hide();
						_buttonPanel.Show();
						break;
				}
			}
			get {return _currentMode;}
		}

		/// <summary>
		/// Column 1 holds the first name and column 0 the last name, matching the list's column
		/// order. The caret is moved to the end of each name. Column 4 is read as a double and
		/// passed to User.Get to label the radio button, which relies on the search exposing more
		/// columns than are displayed.
		/// </summary>
		private void SelectItem(int index)
		{
			isForcingText = true;
			_textboxFirst.Text = _search.GetText(index, 1);
			_textboxLast.Text = _search.GetText(index, 0);
			_textboxFirst.SelectionStart = _textboxFirst.Text.Length;
			_textboxLast.SelectionStart = _textboxLast.Text.Length;
			isForcingText = false;
			Dismiss();
			CurrentMode = Mode.Waiting;
			if (_isRadioButton)
				_radioButtonOrLabel.Text = "Select this person: "+User.Get((double)_search.GetObject(index, 4)).FullName;
			if (ItemActivated != null)
				ItemActivated(_search, index);
		}

		/// <summary>
		/// The list is detached first so it never draws from the old search while the new query
		/// runs. Both names are lowercased before being passed to the source.
		/// </summary>
		private void Filter()
		{
			_listView.setSearch(null);
			string first = _textboxFirst.Text.ToLower();
			string last = _textboxLast.Text.ToLower();
			if (_autocompleteSource == null)
				return;
			_search = _autocompleteSource.Search(first, last);
			_listView.setSearch(_search);
		}

		/// <summary>
		/// A virtual list whose rows are built on demand from the current search. It selects the
		/// row under the mouse as it moves and shows that row's tooltip after a short hover.
		/// </summary>
		private class ListViewEx : ListView
		{
			AutocompleteNamePanel _autocomplete;
			private const int LVM_FIRST	= 0x1000;
			private const int LVM_GETNEXTITEM	= (LVM_FIRST + 12);
			private const int LVNI_ALL			= 0x0000;
			private const int LVNI_FOCUSED		= 0x0001;
			private const int LVNI_SELECTED		= 0x0002;
			private const int LVNI_CUT			= 0x0004;
			private const int LVNI_DROPHILITED	= 0x0008;

			public ListViewEx(AutocompleteNamePanel autocomplete)
			{
				_autocomplete = autocomplete;
				_hoverTimer.Tick += new EventHandler(_hoverTimer_Tick);
				_hoverTimer.Interval = 500;
				RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(ListViewEx_RetrieveVirtualItem);
				VirtualMode = true;
				VirtualListSize = 0;
				Columns.Add("Last Name");
				Columns.Add("First Name");
			}
			
			public bool ShowLocationColumns
			{
				get {return _showLocationColumns;}
				set
				{
					if (_showLocationColumns == value)
						return;
					_showLocationColumns = value;
					if (!value)
					{
						Columns.RemoveAt(2);
						Columns.RemoveAt(2);
					}
					else
					{
						Columns.Add("City");
						Columns.Add("State");
					}
				}
			}

			bool resetMouseEnter;
			/// <summary>
			/// The first row is selected and focused so that Return picks the top match.
			/// ForceMouseMove then re-checks hovering, because the rows under the cursor have
			/// changed.
			/// </summary>
			public void setSearch(IAutocompleteSearch search)
			{
				HideTooltip();
				_search = search;
				if (search == null)
				{
					SetVirtualListSize(0);
					return;
				}
				if (_showLocationColumns)
					_columnCount = 4;
				else
					_columnCount = 2;
				SetVirtualListSize(_search.Count);
				if (_search.Count > 0)
					Items[0].Focused = Items[0].Selected = true;
				ForceMouseMove();
			}
			/// <summary>
			/// Asks the native control for the first selected item, searching from the start; the
			/// answer is -1 when nothing is selected. The setter clears the old selection before
			/// marking the new row.
			/// </summary>
			public int SelectedIndex
			{
				get {return (int)SendMessage(new HandleRef(this, Handle), LVM_GETNEXTITEM, -1, LVNI_SELECTED);}
				set
				{
					if (SelectedIndex != -1)
						Items[SelectedIndex].Selected = Items[SelectedIndex].Focused = false;
					if (value != -1)
						Items[value].Selected = Items[value].Focused = true;
				}
			}

			/// <summary>
			/// Failures of these two exception types while resizing are swallowed, so callers never
			/// see them.
			/// </summary>
			void SetVirtualListSize(int value)
			{
				try
				{
					VirtualListSize = value;
				}
				catch (ArgumentOutOfRangeException)
				{
				}
				catch (NullReferenceException)
				{
				}
			}

			IAutocompleteSearch _search;
			int _columnCount;
			bool _showLocationColumns;

			/// <summary>
			/// _columnCount, fixed in setSearch, limits subitems to the displayed columns. A search
			/// with zero columns yields blank rows.
			/// </summary>
			void ListViewEx_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
			{
				e.Item = new ListViewItem();
				if (_search.ColumnCount == 0)
					return;
				e.Item.Text = _search.GetText(e.ItemIndex, 0);
				for (int i = 1; i < _columnCount; ++i)
					e.Item.SubItems.Add(_search.GetText(e.ItemIndex, i));
			}



			protected override void WndProc(ref Message m)
			{
				if (m.Msg == 0x7)
				{
					// this focus event means we are being "focused" externally by the mouse.  Give it back to the textbox.
					_autocomplete.SendFocusBackToTextbox();
					return;
				}
				else
					base.WndProc (ref m);
			}

			protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
			{
				e.DrawDefault = true;
				base.OnDrawColumnHeader(e);
			}

			/// <summary>
			/// Selected rows are painted with a MenuHighlight background and white text, other rows
			/// with black text on the default background. Only the text is drawn, with no icons or
			/// checkboxes.
			/// </summary>
			protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
			{
				if (e.Item.Selected)
				{
					e.Graphics.FillRectangle(SystemBrushes.MenuHighlight, e.Bounds);
					using (Brush brush = new SolidBrush(Color.White))
						e.Graphics.DrawString(e.SubItem.Text, this.Font, brush, new RectangleF(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height));
				}
				else
				{
					Brush b = new SolidBrush(Color.Black);
					try
					{
						e.Graphics.DrawString(e.SubItem.Text, this.Font, b, new RectangleF(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height));
					}
					finally
					{
						if (b != null)
							b.Dispose();
					}
				}
				base.OnDrawSubItem(e);
			}

			/// <summary>
			/// Clearing _lastMouseLocation makes sure the synthetic move is not taken for a repeat
			/// and skipped.
			/// </summary>
			private void ForceMouseMove()
			{
				_lastMouseLocation = Point.Empty;
				Point point = PointToClient(Cursor.Position);
				OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0));
			}

			private Point _lastMouseLocation;

			/// <summary>
			/// Hovering over a row label selects and focuses that row like a menu item, and
			/// restarts the 500 ms hover timer. resetMouseEnter forces the restart even for a row
			/// that is already selected, as after the mouse re-enters.
			/// </summary>
			protected override void OnMouseMove(MouseEventArgs e)
			{
				if (e.Location == _lastMouseLocation)
				{
					base.OnMouseMove (e);
					return;
				}
				_lastMouseLocation = e.Location;
				ListViewHitTestInfo info = ClientRectangle.Contains(e.Location) ? HitTest(new Point(e.X, e.Y)) : new ListViewHitTestInfo(null, null, ListViewHitTestLocations.None); // Mono throws outside the list
				if ((info.Location & ListViewHitTestLocations.Label) != 0)
				{
					if (resetMouseEnter || !info.Item.Selected)
					{
						resetMouseEnter = false;
						_hoverTimer.Stop();
						_hoverTimer.Start();
						_toolTip.Hide(this);
					}
					if (!info.Item.Selected)
					{
						info.Item.Selected = true;
						info.Item.Focused = true;
					}
				}
				else
				{
					// With no search, or off every row, the next label hover counts as a fresh
					// entry.
					if (_search == null || info.Location == ListViewHitTestLocations.None)
						resetMouseEnter = true;
					_toolTip.Hide(this);
					_hoverTimer.Stop();
				}
				base.OnMouseMove(e);
			}

			void HideTooltip()
			{
				_toolTip.Hide(this);
				_hoverTimer.Stop();
			}

			protected override void OnKeyDown(KeyEventArgs e)
			{
				HideTooltip();
				base.OnKeyDown(e);
			}

			protected override void OnMouseEnter(EventArgs e)
			{
				resetMouseEnter = true;
				base.OnMouseEnter (e);
			}

			protected override void OnVisibleChanged(EventArgs e)
			{
				HideTooltip();
				base.OnVisibleChanged(e);
			}

			protected override void OnMouseLeave(EventArgs e)
			{
				HideTooltip();
				base.OnMouseLeave(e);
			}

			/// <summary>
			/// The tooltip comes from the search for the row under the cursor, placed one cursor
			/// height below it and shown for 100000 ms. It appears only if the cursor is still over
			/// a label when the timer fires.
			/// </summary>
			private void _hoverTimer_Tick(object sender, EventArgs e)
			{
				_hoverTimer.Stop();
				Point point = PointToClient(Cursor.Position);
				ListViewHitTestInfo info = ClientRectangle.Contains(point) ? HitTest(new Point(point.X, point.Y)) : new ListViewHitTestInfo(null, null, ListViewHitTestLocations.None);
				if ((info.Location & ListViewHitTestLocations.Label) != 0)
				{
					point.Y += SystemInformation.CursorSize.Height;
					_toolTip.Show(_search.GetTooltip(info.Item.Index), this, point, 100000);
					Console.WriteLine("TT");
				}
			}

			private Timer _hoverTimer = new Timer();
			private ToolTip _toolTip = new ToolTip();
		}

		/// <summary>
		/// Only clicks on a row's label activate it; clicks on empty space are ignored.
		/// </summary>
		private void _listView_MouseClick(object sender, MouseEventArgs e)
		{
			ListViewHitTestInfo hit = this._listView.HitTest(new Point(e.X, e.Y));
			if ((hit.Location & ListViewHitTestLocations.Label) != 0)
				SelectItem(hit.Item.Index);
		}

		/// <summary>
		/// The list is added first, at index 0, so the status bar added when resizing is turned on
		/// is always at index 1, which the setter removes when resizing is turned off.
		/// </summary>
		private class ResizeablePanel : Panel
		{
			const int HTBOTTOMRIGHT = 17;
			const int WM_SIZE = 0x0005;
			const int WM_NCHITTEST = 0x84;

			public bool IsResizeable
			{
				get{return _isResizeable;}
				set
				{
					if (_isResizeable == value)
						return;
					_isResizeable = value;
					if (!_isResizeable)
						Controls.RemoveAt(1);
					else
					{
						StatusBarEx status = new StatusBarEx();
						status.Dock = DockStyle.Bottom;
						Controls.Add(status);
					}
				}
			}
			private bool _isResizeable;

			public ResizeablePanel(Control control)
			{
				_control = control;
				Controls.Add(control);
				IsResizeable = true;
			}

			class StatusBarEx : StatusBar
			{
				/// <summary>
				/// Hit-test messages never reach the base status bar; their result is forced to -1.
				/// </summary>
				protected override void WndProc(ref Message m)
				{
					if (m.Msg == WM_NCHITTEST)
					{
						m.Result = (IntPtr)(-1);
						return;
					}
					base.WndProc (ref m);
				}
			}


			/// <summary>
			/// The cursor position in LParam is converted to form client coordinates and compared
			/// with Bounds, which are in the parent's coordinates. Answering HTBOTTOMRIGHT for a
			/// 12x12 corner makes that corner a resize grip; for example, with Bounds (10, 50, 400,
			/// 300) the grip covers x 398 to 410 and y 338 to 350.
			/// </summary>
			protected override void WndProc(ref Message m)
			{
				if (_isResizeable)
				{
					switch (m.Msg)
					{
						case WM_NCHITTEST:
							{
								Point point = FindForm().PointToClient(new Point((int)m.LParam));
								int x = point.X, y = point.Y;
								Rectangle bounds = Bounds;
								if (x >= bounds.X + bounds.Width - 12 && x <= bounds.X + bounds.Width && y >= bounds.Y + bounds.Height - 12 && y <= bounds.Y + bounds.Height)
								{
									m.Result = new IntPtr(HTBOTTOMRIGHT);
									return;
								}
							}
							break;
					}
				}
				base.WndProc (ref m);
			}
			private Control _control;


		}
	}
}
