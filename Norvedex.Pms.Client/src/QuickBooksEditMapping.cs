using System;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
   /// <summary>
   /// Summary description for QuickBooksEditMapping.
   /// </summary>
   public partial class QuickBooksEditMapping : PmsForm
   {
      public string QuickBooksAccount
      {
         get
         {
            // Blank input yields an empty string, and the returned name never carries surrounding
            // spaces.
            return (txtAccountName.Text.Trim());
         }
      }

      public QuickBooksAccountType PaymentAccountType
      {
         get
         {
            // Any state but the bank option checked reports AssetAccount, so a type that matched
            // neither option in AddBindings comes back as AssetAccount.
            if (rbBankAccount.Checked)
               return QuickBooksAccountType.Bank;
            else
               return QuickBooksAccountType.Asset;
         }
      }

      #region Constructors
      public QuickBooksEditMapping()
      {
         InitializeComponent();

         LoadFormPositions("QuickBooksEditMapPositions", Session.UserSettings);
      }
      #endregion

      #region Private Methods
      /// <summary>
      /// Refresh the form items to display the selected PMS and Quickbooks accounts.
      /// </summary>
      /// <param name="showAccountTypeUI">Determines if the Payment Account type radio group should be shown.</param>
      /// <param name="windowTitle">Title to be set for the window</param>
      /// <param name="pmsAccount">Name of PMS account</param>
      /// <param name="qbAccount">Name of Quickbooks account mapped to the PMS account</param>
      /// <param name="paymentAccountType">Account type of the Quickbooks account</param>
      private void AddBindings(bool showAccountTypeUI, string windowTitle, string pmsAccount, string qbAccount, QuickBooksAccountType paymentAccountType)
      {
         this.Text = windowTitle;
         lblAccountName.Text = String.Format("Map PMS account \"{0}\" to this QuickBooks account:", pmsAccount);

         grpAccountType.Visible = showAccountTypeUI;
         rbBankAccount.Checked = paymentAccountType == QuickBooksAccountType.Bank;
         rbAssetAccount.Checked = paymentAccountType == QuickBooksAccountType.Asset;

         txtAccountName.Text = qbAccount;
      }
      #endregion

      #region Event Handlers
      private void btnOK_Click(object sender, EventArgs e)
      {
         // Setting DialogResult on a modal form closes it; the entered values are read afterwards
         // through the properties.
         DialogResult = DialogResult.OK;
      }
      #endregion

      /// <summary>Opens the QuickBooksEditMapping pop-up window.</summary>
      public static DialogResult ShowPopup(string windowTitle, string pmsAccount, string qbAccount, bool showAccountTypeUI, Norvedex.Pms.Business.QuickBooksAccountType paymentAccountType, Control owner, out QuickBooksEditMapping editForm)
      {
         DialogResult res = DialogResult.Abort;
         // owner must not be null. The default cursor is restored only if ShowDialog returns
         // normally.
         owner.Cursor = Cursors.WaitCursor;

         // The caller gets the form back to read the entered values after it closes, and must
         // dispose it, since ShowDialog does not.
         editForm = new QuickBooksEditMapping();
         editForm.AddBindings(showAccountTypeUI, windowTitle, pmsAccount, qbAccount, paymentAccountType);
         res = editForm.ShowDialog(owner);

         owner.Cursor = Cursors.Default;
         return (res);
      }
   }
}
