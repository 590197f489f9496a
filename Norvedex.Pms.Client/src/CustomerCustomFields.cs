/*
 * Builds the customer custom-field panel. The designer places six labelled text boxes and six
 * check boxes in two tables. The constructor hands those tables to base-class fields and wires the
 * change handlers. Outside design mode it then loads the metadata for text and boolean field types
 * and calls RemoveUnusedFields.
 */
using System;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
	public partial class CustomerCustomFields : CustomFieldsBase
	{
		#region Constructors

		public CustomerCustomFields()
			: base()
		{
			InitializeComponent();

			// These base-class fields are set before the metadata load and RemoveUnusedFields
			// below.
			_txtTable = tblTextboxes;
			_chkTable = tblCheckboxes;

			txt1.TextChanged += new EventHandler(CustomText_TextChanged);
			txt2.TextChanged += new EventHandler(CustomText_TextChanged);
			txt3.TextChanged += new EventHandler(CustomText_TextChanged);
			txt4.TextChanged += new EventHandler(CustomText_TextChanged);
			txt6.TextChanged += new EventHandler(CustomText_TextChanged);
			txt5.TextChanged += new EventHandler(CustomText_TextChanged);
			cb1.CheckedChanged += new EventHandler(CustomCheck_CheckedChanged);
			cb2.CheckedChanged += new EventHandler(CustomCheck_CheckedChanged);
			cb3.CheckedChanged += new EventHandler(CustomCheck_CheckedChanged);
			cb4.CheckedChanged += new EventHandler(CustomCheck_CheckedChanged);
			cb5.CheckedChanged += new EventHandler(CustomCheck_CheckedChanged);
			cb6.CheckedChanged += new EventHandler(CustomCheck_CheckedChanged);

			// When IsReallyDesignMode is true, this block is skipped and all twelve fields stay in
			// place.
			if (!IsReallyDesignMode)
			{
				// Both collections are loaded before RemoveUnusedFields runs: text field types
				// here, boolean types on the next line.
				_customText = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(null, MetaCategory.Enumerators.ToString(), EnumeratorType.CustomUserFieldType.ToString()));
				_customChecks = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(null, MetaCategory.Enumerators.ToString(), EnumeratorType.CustomUserBooleanType.ToString()));
				RemoveUnusedFields();
			}
		}
		#endregion
	}
}
