/*
 * Sets up the reservation custom-field panel from the designer layout and passes its text-box and
 * check-box tables to the base class fields. It wires the six text boxes and six check boxes to
 * two shared handlers. Outside design mode, it loads two enumerator metadata collections and then
 * calls RemoveUnusedFields.
 */
using System;
using System.Windows.Forms;

namespace Norvedex.Pms.Client
{
    public partial class ReservationCustomFields : CustomFieldsBase
    {
        public ReservationCustomFields()
        {
            InitializeComponent();
            // InitializeComponent must run first, because these base fields are set to the table
            // instances it creates.
            _txtTable = this.tblTextboxes;
            _chkTable = this.tblCheckboxes;

            // All six text boxes share one handler, and the check boxes below share another.
            this.txt1.TextChanged += new System.EventHandler(this.CustomText_TextChanged);
            this.txt2.TextChanged += new System.EventHandler(this.CustomText_TextChanged);
            this.txt3.TextChanged += new System.EventHandler(this.CustomText_TextChanged);
            this.txt4.TextChanged += new System.EventHandler(this.CustomText_TextChanged);
            this.txt5.TextChanged += new System.EventHandler(this.CustomText_TextChanged);
            this.txt6.TextChanged += new System.EventHandler(this.CustomText_TextChanged);

            this.cb1.CheckedChanged += new System.EventHandler(this.CustomCheck_CheckedChanged);
            this.cb2.CheckedChanged += new System.EventHandler(this.CustomCheck_CheckedChanged);
            this.cb3.CheckedChanged += new System.EventHandler(this.CustomCheck_CheckedChanged);
            this.cb4.CheckedChanged += new System.EventHandler(this.CustomCheck_CheckedChanged);
            this.cb5.CheckedChanged += new System.EventHandler(this.CustomCheck_CheckedChanged);
            this.cb6.CheckedChanged += new System.EventHandler(this.CustomCheck_CheckedChanged);

            // The designer skips this block, so no metadata query runs there.
            if (!IsReallyDesignMode)
            {
                // Both queries use the Enumerators category and a null first criterion, and differ
                // only in the enumerator type name.
                this._customText = Business.MetaAttributeCollection.Get(new Business.MetaAttributeCollection.Criteria(null, Business.MetaCategory.Enumerators.ToString(), Business.EnumeratorType.CustomInvoiceFieldType.ToString()));
                this._customChecks = Business.MetaAttributeCollection.Get(new Business.MetaAttributeCollection.Criteria(null, Business.MetaCategory.Enumerators.ToString(), Business.EnumeratorType.CustomInvoiceBooleanType.ToString()));
                // Runs only after both collections are assigned.
                this.RemoveUnusedFields();
            }
        }
    }
}
