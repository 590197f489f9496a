/*
 * Fills a combo box with a country's states and binds its selection to a data source, or turns it
 * into a free-text field when the country has no states. Both overloads look the country up by
 * name. When it has states, they build a sorted list with a blank entry and bind SelectedValue to
 * each state's Name. Otherwise they clear the list and make the box editable.
 */
namespace Norvedex.Common.UI.Win
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class StateComboBox : XComboBox
    {
        private IContainer components;

        /// <summary>
        /// stateName is the value currently held in the data member; it is used only to make sure
        /// that value has an item in the list.
        /// </summary>
        public void BindStatesForCountry(string countryName, string stateName, object dataSource, string dataMember)
        {
            Geopoli.Country country = Geopoli.FindCountryByName(countryName);
            if (((country != null) && (country.States != null)) && (country.States.Count > 0))
            {
                this.DropDownStyle = ComboBoxStyle.DropDownList;
                // The sorted copy leaves country.States untouched while the blank and custom
                // entries are added, and orders items by key, so the blank "" entry sorts ahead of
                // every named state.
                SortedDictionary<string, Geopoli.State> dictionary = new SortedDictionary<string, Geopoli.State>(country.States);
                if (!country.States.ContainsKey(""))
                {
                    Geopoli.State.SetCustomName("");
                    dictionary.Add("", Geopoli.State.Custom);
                }
                // A stored name that is not a known state gets its own entry, because a
                // DropDownList box can only select items that are in its list.
                if (!(string.IsNullOrEmpty(stateName) || country.States.ContainsKey(stateName)))
                {
                    Geopoli.State.SetCustomName(stateName);
                    dictionary.Add(stateName, Geopoli.State.Custom);
                }
                // DataSource here is XComboBox's property, so the list is wrapped in a
                // BindingSource.
                this.DataSource = new List<Geopoli.State>(dictionary.Values);
                this.DisplayMember = "Name";
                this.ValueMember = "Name";
                base.DataBindings.Clear();
                // With ValueMember set to "Name", the data member receives the chosen state's
                // Name, and formatting is enabled on the binding.
                base.DataBindings.Add("SelectedValue", dataSource, dataMember, true);
            }
            else
            {
                this.DataSource = null;
                this.DisplayMember = "";
                this.ValueMember = "";
                // With no states to offer, the user types freely and the data member is bound to
                // Text instead of SelectedValue.
                this.DropDownStyle = ComboBoxStyle.DropDown;
                base.DataBindings.Clear();
                base.DataBindings.Add("Text", dataSource, dataMember);
            }
        }

        public void BindStatesForCountry(string countryName, object dataSource, string dataMember)
        {
            Geopoli.Country country = Geopoli.FindCountryByName(countryName);
            if (((country != null) && (country.States != null)) && (country.States.Count > 0))
            {
                this.DropDownStyle = ComboBoxStyle.DropDownList;
                SortedDictionary<string, Geopoli.State> dictionary = new SortedDictionary<string, Geopoli.State>(country.States);
                if (!country.States.ContainsKey(""))
                {
                    Geopoli.State.SetCustomName("");
                    dictionary.Add("", Geopoli.State.Custom);
                }
                this.DataSource = new List<Geopoli.State>(dictionary.Values);
                this.DisplayMember = "Name";
                this.ValueMember = "Name";
                base.DataBindings.Clear();
                base.DataBindings.Add("SelectedValue", dataSource, dataMember, true);
            }
            else
            {
                this.DataSource = null;
                this.DisplayMember = "";
                this.ValueMember = "";
                this.DropDownStyle = ComboBoxStyle.DropDown;
                // Here the bindings are only cleared, so the box stays unbound until the caller
                // binds it.
                base.DataBindings.Clear();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
