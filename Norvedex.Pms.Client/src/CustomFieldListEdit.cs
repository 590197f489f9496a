/*
 * Shows the custom fields of one enumerator type in a list, lets the user edit or reorder them,
 * and on Save carries the new order over to stored per-record values. Initialize must run first:
 * it loads the fields into _fields and snapshots them into _originalFields. AdjustOrder swaps
 * neighbours in _fields, and the edit handlers change single entries. Save compares the two
 * collections by ID and, if the order changed, rebuilds every user's or invoice's custom value
 * list to match before saving the fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
    public partial class CustomFieldListEdit : UserControl
    {
        #region Data Elements
        /// <summary>
        /// Live collection bound to the list box; reordering and edits change it.
        /// </summary>
        private MetaAttributeCollection _fields = null;
		/// <summary>
		/// Snapshot of the order at load time, compared with _fields by GetAdjustment.
		/// </summary>
		private MetaAttributeCollection _originalFields = null;
		/// <summary>
		/// Compared with "Customer" or "Reservation" to choose whose stored values Save rewrites.
		/// </summary>
		private string _fieldOwner = null;
		/// <summary>
		/// Compared with "Field" or "Checkbox" to choose which custom list is rewritten.
		/// </summary>
		private string _fieldType = null;
		#endregion

        #region Constructors
		public CustomFieldListEdit(): base() 
		{
			InitializeComponent();
		}
        #endregion

        #region Public Methods
		public void Save()
		{
			int numberOfFields = _fields.Count;
			int[] fieldUpdateArray = this.GetAdjustment(numberOfFields);

			// Null means no field moved, so stored values keep their positions and only the fields
			// are saved; an unsupported owner throws only on this path.
			if (fieldUpdateArray != null)
			{
				if (_fieldOwner == "Customer")
				{
					UserCollection users = UserCollection.Get();

					foreach (User user in users)
					{
						if (_fieldType == "Field")
						{
							user.CustomFields = this.GetNewCustomStringList(numberOfFields, fieldUpdateArray, user.CustomFields);
						} 
						else if (_fieldType == "Checkbox")
						{
							user.CustomBooleans = this.GetNewCustomBooleanList(numberOfFields, fieldUpdateArray, user.CustomBooleans);
						}

						// With a field type other than "Field" or "Checkbox", each user is still
						// saved with unchanged lists.
						user.SuppressMarkAsChild();
						user.Save();
					}
				}
				else if (_fieldOwner == "Reservation") 
				{
					StateToken token = Session.State.Token;
					InvoiceCollection invs = InvoiceCollection.Get(new InvoiceCollection.Criteria(token));

					foreach (Invoice invoice in invs)
					{
						if (_fieldType == "Field")
						{
							invoice.CustomFields = this.GetNewCustomStringList(numberOfFields, fieldUpdateArray, invoice.CustomFields);
						} 
						else if (_fieldType == "Checkbox")
						{
							invoice.CustomBooleans = this.GetNewCustomBooleanList(numberOfFields, fieldUpdateArray, invoice.CustomBooleans);
						}
						invoice.SuppressMarkAsChild();
						invoice.Save();
					}

				}
                else
                {
                    throw new ApplicationException(string.Format("Type of '{0}' not supported by CustomFieldListEdit control", _fieldOwner));
                }
			}

			// don't need to update the customers lists since we updated them when saving the the fields themselves
			_fields.Save();
		}
        #endregion

        #region Private Methods
		/// <summary>
		/// Moves each value from its old slot i to slot adjustment[i]. Example: adjustment [0,2,1]
		/// turns ["x","y","z"] into ["x","z","y"]. A list shorter than numberOfFields leaves the
		/// missing slots null, and a null or empty list is returned as is.
		/// </summary>
		private IList<string> GetNewCustomStringList(int numberOfFields, int[] adjustment, IList<string> originalCustomList)
		{
			if (originalCustomList == null || originalCustomList.Count == 0)
			{
				return originalCustomList;
			}

			string[] tempStringArray = new string[numberOfFields];

			for (int i = 0; i < numberOfFields; i++)
			{
				if (i < originalCustomList.Count)
				{
					tempStringArray[adjustment[i]] = originalCustomList[i];
				}
			}

			IList<string> updatesCustomList = new List<string>();
			for (int i = 0; i < numberOfFields; i++)
			{
				updatesCustomList.Add(tempStringArray[i]);
			}
			return updatesCustomList;
		}

		/// <summary>
		/// Same mapping as GetNewCustomStringList; slots with no old value stay false.
		/// </summary>
		private IList<bool> GetNewCustomBooleanList(int numberOfFields, int[] adjustment, IList<bool> originalCustomList)
		{
			if (originalCustomList == null || originalCustomList.Count == 0)
			{
				return originalCustomList;
			}

			bool[] tempBoolArray = new bool[numberOfFields];

			for (int i = 0; i < numberOfFields; i++)
			{
				if (i < originalCustomList.Count)
				{
					tempBoolArray[adjustment[i]] = originalCustomList[i];
				}
			}

			IList<bool> updatesCustomList = new List<bool>();
			for (int i = 0; i < numberOfFields; i++)
			{
				updatesCustomList.Add(tempBoolArray[i]);
			}

			return updatesCustomList;

		}

		/// <summary>
		/// Entry i holds the current position of the field that was at original position i.
		/// Example: original A,B,C and current A,C,B give [0,2,1]. Returns null when every field is
		/// still in its place.
		/// </summary>
		public int[] GetAdjustment(int numberOfFields)
		{
			int[] upDateFieldsArray = new int[numberOfFields];
			bool hasChanged = false;
			for (int i = 0; i < numberOfFields; i++)
			{
				for (int j = 0; j < numberOfFields; j++)
				{
					if (_fields[j].ID == this._originalFields[i].ID)
					{
						upDateFieldsArray[i] = j;
						if (i != j) hasChanged = true;
					}
				}
			}

			if (!hasChanged)
			{
				return null;
			}

			return upDateFieldsArray;
		}
		#endregion

        #region Public Methods
		public void Initialize(EnumeratorType fieldType, string label, string fieldTypeName, string fieldOwner)
		{
			_fieldType = fieldTypeName;
			_fieldOwner = fieldOwner;

			this.lblTitle.Text = label;
			
			// IncludeInactive brings inactive fields in too, so positions cover every field of the
			// type.
			MetaAttributeCollection.Criteria crit = new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, fieldType.ToString());
			crit.IncludeInactive = true;
			_fields = MetaAttributeCollection.Get(crit);
			// The clone is the baseline that GetAdjustment compares against when Save runs.
			_originalFields = (MetaAttributeCollection)_fields.Clone();

			listFields.DisplayMember = "StringValue";
			listFields.ValueMember = "ID";
			listFields.DataSource = _fields;
			this.listFields.ContextMenuStrip = this.toolbarAddEdDel.DerivedContextMenuStrip;
		}
        #endregion

        #region Control Events

        private void toolbarAddEdDel_EditClick(object sender, EventArgs e)
		{
			// The popup edits the selected MetaAttribute in place, between the list's BeginEdit
			// and ApplyEdit.
			listFields.BeginEdit();
			CustomFieldEdit.ShowPopup(this, this.listFields.SelectedItem as MetaAttribute, _fieldType, _fieldOwner);
			listFields.ApplyEdit();
		}

		private void btnUp_Click(object sender, EventArgs e)
		{
			this.AdjustOrder(Direction.Up);
		}

		private void btnDown_Click(object sender, EventArgs e)
		{
			this.AdjustOrder(Direction.Down);
		}

		/// <summary>
		/// Swaps the selected field with its neighbour and sets Ordinal and NumberValue to the new
		/// indexes. Example: index 2 moving Up swaps items 1 and 2; the moved item gets 1 and the
		/// other gets 2. Does nothing at the top or bottom edge.
		/// </summary>
		protected void AdjustOrder(Direction direction)
		{
			int index = listFields.SelectedIndex;

			// bound check on the index
			if (direction == Direction.Down && index >= this.listFields.Items.Count - 1) return;
			if (direction == Direction.Up && index <= 0) return;

			_fields.BeginEdit();

			int incr = direction == Direction.Up ? -1 : 1;
			MetaAttribute temp = _fields[index + incr];
			_fields[index + incr] = _fields[index];
			_fields[index] = temp;
			_fields[index + incr].Ordinal = index + incr;
			_fields[index + incr].NumberValue = index + incr;
			_fields[index].Ordinal = index;
			_fields[index].NumberValue = index;
			_fields.ApplyEdit();

			listFields.ClearSelected();
			// Setting DataSource again refreshes the list, and the selection then follows the
			// moved item.
			listFields.DataSource = _fields;
			this.listFields.SelectedIndex = index + incr;
			listFields.Invalidate();
		}

		private void listFields_DoubleClick(object sender, EventArgs e)
		{
			// A double-click runs the same edit path as the toolbar button.
			this.toolbarAddEdDel_EditClick(null, null);
		}
		#endregion
    }
}
