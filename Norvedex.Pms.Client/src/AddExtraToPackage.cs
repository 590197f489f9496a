/*
 * Modal dialog that asks whether an extra goes on the reservation itself or on one of the
 * reservation's packages. ShowAddExtraToPackage sets the invoice, calls AddBindings, shows the
 * form, then reads SelectedContainer before the form is disposed. The invoice must be set before
 * AddBindings runs, because AddBindings reads its containers.
 */
using System;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public partial class AddExtraToPackage : PmsForm
    {
        private static readonly String LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

        private Invoice _invoice;

        /// <summary>
        /// The container that has been chosen by the user (or the reservation
        /// if the reservation has been chosen).
        /// </summary>
        public Container SelectedContainer
        {
            get
            {
                // Falls back to the invoice's ExtrasContainer when the reservation option is
                // checked or no package is selected. Otherwise it looks up the package by the
                // list's selected value, which is the container ID because ValueMember is "ID".
                return this.rbReservation.Checked || this.listPackages.SelectedValue == null ?
                    this._invoice.ExtrasContainer
                    : this._invoice.Containers.GetByID((double)this.listPackages.SelectedValue);
            }
        }

        public void AddBindings()
        {
            // Binds the list's Enabled property to rbPackage.Checked, so the list can only be used
            // while the package option is chosen.
            this.listPackages.DataBindings.Add("Enabled", this.rbPackage, "Checked");

            this.listPackages.DisplayMember = "Name";
            this.listPackages.ValueMember = "ID";

            //put only packages in the datasource
            ContainerCollection packages = ContainerCollection.New();
            // Only Package-type containers are copied into the list's data source.
            foreach (Container c in this._invoice.Containers)
            {
                if (c.Type == Norvedex.Pms.Business.Container.ContainerType.Package)
                {
                    packages.Add(c);
                }
            }
            this.listPackages.DataSource = packages;
        }

        public AddExtraToPackage()
        {
            InitializeComponent();
        }

        public static DialogResult ShowAddExtraToPackage(Invoice invoice, Control owner, out Container chosenContainer)
        {
            DialogResult dr = DialogResult.None;
            using (AddExtraToPackage aatp = new AddExtraToPackage())
            {
                aatp._invoice = invoice;
                aatp.AddBindings();
                dr = aatp.ShowDialog(owner);
                // Read before the using block disposes the form, and assigned whatever the dialog
                // result is.
                chosenContainer = aatp.SelectedContainer;
            }
            return dr;
        }
    }
}
