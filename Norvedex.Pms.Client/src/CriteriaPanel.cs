/*
 * Lets the user build a list of filter rows, choose whether they combine with AND or OR, and
 * report the result to listeners. The Apply button and the row collection's own FilterApply event
 * both go through OnApplyCriteria, which validates the rows, builds a FilterCriteria and raises
 * ApplyCriteria. Reset restores the OR choice, clears the rows and raises ResetCriteria.
 * getFormDefaults and setFormDefaults turn the combination choice and each row's state into a
 * string and back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Norvedex.Pms.UI.Win;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
    public partial class CriteriaPanel : PmsUserControl
    {
        public CriteriaPanel()
        {
            
            InitializeComponent();

            // The handlers are attached after InitializeComponent because filterRowCollection1 is
            // created there.
            this.filterRowCollection1.FilterCountChanged += new EventHandler<FilterRowCollection.FilterCountChangedEventArgs>(filterRowCollection1_FilterCountChanged);
            this.filterRowCollection1.FilterApply += new EventHandler<FilterRowCollection.FilterApplyEventArgs>(filterOperandPanel_FilterApply);
        }

        void filterRowCollection1_FilterCountChanged(object sender, FilterRowCollection.FilterCountChangedEventArgs e)
        {
            // The AND/OR choice only matters with two or more rows, so the radios are hidden for
            // zero or one row, though their checked state still decides the combination.
            if (e.NewCount > 1)
            {
                radioShowAll.Visible = radioShowAny.Visible = true;
            }
            else
            {
                radioShowAll.Visible = radioShowAny.Visible = false;
            }

            ResumeLayout();
        }

        /// <summary>
        /// Sets the filters to use and resets.
        /// </summary>
        public void SetFilters(IList<Norvedex.Pms.Business.IFilterTemplate> filters)
        {
            // Calls the collection's Reset, not this.Reset, so the AND/OR choice is kept and
            // ResetCriteria is not raised.
            this.filterRowCollection1.SetFilters(filters);
            this.filterRowCollection1.Reset();
        }

        private void buttonAddCriteria_Click(object sender, EventArgs e)
        {
            this.FreezePainting = true;
            this.filterRowCollection1.AddFilterRow();
            this.FreezePainting = false;
        }

        public void Reset()
        {
            this.radioShowAny.Checked = true;
            this.filterRowCollection1.Reset();

            // The event is raised with a null sender, unlike ApplyCriteria, which passes this.
            if (this.ResetCriteria != null)
            {
                this.ResetCriteria(null, new EventArgs());
            }
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            this.FreezePainting = true;
            this.Reset();
            this.FreezePainting = false;
        }

        /// <summary>
        /// Holds the noun shown in the radio labels; the default matches the placeholder left in
        /// the designer text.
        /// </summary>
        string _things = "$things$";
        [Category("Appearance")]
        public string Things
        {
            get { return _things; }
            set
            {
                _things = value;

                // Replaces the placeholder in the fixed template rather than in the current Text,
                // so the setter can run any number of times; for example "tasks" gives "OR (Show
                // tasks that match any of the above criteria)".
                radioShowAny.Text = "OR (Show $things$ that match any of the above criteria)".Replace("$things$", value);
                radioShowAll.Text = "AND (Show $things$ that match all of the above criteria)".Replace("$things$", value);
            }
        }

        /// <summary>
        /// Fired when the reset button is pressed
        /// </summary>
        [Category("Behavior")]
        public event EventHandler ResetCriteria;

        /// <summary>
        /// Fired when the apply criteria button is presssed.
        /// </summary>
        [Category("Behavior")]
        public event EventHandler<ApplyCriteriaEventArgs> ApplyCriteria;

        public class ApplyCriteriaEventArgs : EventArgs
        {
            public FilterCriteria FilterCriteria;

            /// <summary>
            /// Wraps the chosen combination and the row filters in a new FilterCriteria for
            /// handlers.
            /// </summary>
            public ApplyCriteriaEventArgs(FilterCriteria.CombinationType combination, IList<Filter> filters)
            {
                this.FilterCriteria = new FilterCriteria(combination, filters);
            }
        }

        void filterOperandPanel_FilterApply(object sender, FilterRowCollection.FilterApplyEventArgs e)
        {
            OnApplyCriteria();
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            OnApplyCriteria();
        }

        public void OnApplyCriteria()
        {
            // If any operand is invalid, an error is shown and no event is raised.
            if (!this.filterRowCollection1.ValidateOperands())
            {
                PmsForm.ShowError(this, "Custom Filter Error", "One of the values you entered is invalid");
                return;
            }

            IList<Filter> filters = this.filterRowCollection1.GetFilters();
            // None is kept only if neither radio is checked; with one row and the radios hidden,
            // the default OR choice still yields Or.
            FilterCriteria.CombinationType combination = FilterCriteria.CombinationType.None;
            if (this.radioShowAny.Checked)
            {
                combination = FilterCriteria.CombinationType.Or;
            }

            if (this.radioShowAll.Checked)
            {
                combination = FilterCriteria.CombinationType.And;
            }

            if (this.ApplyCriteria != null)
            {
                this.ApplyCriteria(this, new ApplyCriteriaEventArgs(combination, filters));
            }
        }

        public string getFormDefaults()
        {
            // Only AND is stored as "and"; every other state, including neither checked, is stored
            // as "or".
            string combinationRadio = radioShowAll.Checked ? "and" : "or";
            SerializableList listFilters = new SerializableList();
            foreach (FilterRow filterRow in this.filterRowCollection1.Filters)
            {
                listFilters.Add(filterRow.GetFormDefault());
            }

            SerializableDictionary dict = new SerializableDictionary();
            dict["combination"] = combinationRadio;
            // The filter list is written as its own string inside the dictionary, so
            // setFormDefaults must parse it a second time.
            dict["filters"] = listFilters.ToString();

            return dict.ToString();
        }

        public void setFormDefaults(string stringValue)
        {
            SerializableDictionary dict = new SerializableDictionary(stringValue);

            // Keys other than "combination" and "filters" are ignored, and a missing key leaves
            // that part of the panel as it is.
            foreach(var item in dict.Data)
            {
                string key = item.Key;
                object value = item.Value;

                switch (key)
                {
                    case "combination":
                        // Any value other than "and" selects OR, matching how getFormDefaults
                        // writes it.
                        if ((string)value == "and")
                        {
                            radioShowAll.Checked = true;
                        }
                        else
                        {
                            radioShowAny.Checked = true;
                        }
                        break;
                    case "filters":
                        SerializableList listFilters = new SerializableList((string)value);
                        this.FreezePainting = true;
                        // The existing rows are cleared first, so the panel ends up with exactly
                        // one row per stored entry, each restored from its own string.
                        this.filterRowCollection1.Clear();
                        foreach (string filterDefaults in listFilters.Data)
                        {
                            FilterRow filterRow = this.filterRowCollection1.AddFilterRow();
                            filterRow.SetFormDefault(filterDefaults);
                        }
                        this.FreezePainting = false;
                        break;
                }
            }
        }

        private void radioShowAll_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
