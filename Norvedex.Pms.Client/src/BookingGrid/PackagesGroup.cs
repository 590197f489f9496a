/*
 * Holds the package choices for one room row together with the current selection. The list always
 * starts with a placeholder entry whose Package is null, and that entry is selected at
 * construction. Setting SelectedItem raises SelectedPackageChanged only when the value differs.
 * The indexer looks a package up by ID and returns the first entry when the lookup fails.
 */
using System.Collections.Generic;

using Norvedex.Pms.Business;


namespace Norvedex.Pms.Client.BookingGrid
{
    public class PackagesGroup
    {

        #region fields
        private SummaryItem _selectedItem;
        private List<SummaryItem> _summaryItems = new List<SummaryItem>(){ new SummaryItem(){Name = "No Package Selected", Package = null} };
        #endregion

        #region constructor
        public PackagesGroup()
        {
            _selectedItem = _summaryItems[0];
        }

        #endregion

        #region properties

        /// <summary>
        /// Returns the live list, so callers that change it change this group.
        /// </summary>
        public List<SummaryItem> AvailablePackages
        {
            get { return _summaryItems; }
        }

        public void AddPackage(SummaryItem item)
        {
            _summaryItems.Add(item);
        }



        #endregion

        #region event and handling
        public delegate void PackageChange(SummaryItem id);
        public event PackageChange SelectedPackageChanged;

        public SummaryItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    if (SelectedPackageChanged != null)
                        SelectedPackageChanged(_selectedItem);
                }
            }
        }

        /// <summary>
        /// Finds the entry whose Package.ID equals the index. An index of 0, or an ID with no
        /// match, returns the first entry, which is the placeholder unless the list was changed.
        /// </summary>
        public SummaryItem this[double index]
        {
            get
            {
                foreach (SummaryItem item in AvailablePackages)
                {
                    if (index != 0 && item.Package != null && item.Package.ID == index)
                        return item;
                }
                return AvailablePackages[0];
            }
        }
        #endregion
    }
}
