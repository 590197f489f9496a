using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// The property's amenities (the Amenity enumerator values) as check boxes; the checked names
    /// are SelectedAmenities, which the room and room-type forms bind to the product's Amenities.
    /// </summary>
    public class AmenitiesList : PmsUserControl
    {
        private readonly CheckedListBox listAmenities;
        private MetaAttributeCollection _amenities;
        private List<string> _selected = new List<string>();
        private bool _filling;

        /// <summary>Raised when the user checks or unchecks an amenity (for data binding).</summary>
        public event EventHandler SelectedAmenitiesChanged;

        public AmenitiesList()
        {
            listAmenities = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false, MultiColumn = true, ColumnWidth = 150 };
            listAmenities.ItemCheck += listAmenities_ItemCheck;
            Controls.Add(listAmenities);
        }

        /// <summary>The amenities offered (meta attributes whose StringValue is the name).</summary>
        public MetaAttributeCollection Amenities
        {
            get { return _amenities; }
            set
            {
                _amenities = value;
                RefreshAmenities();
            }
        }

        public IList<string> SelectedAmenities
        {
            get { return _selected; }
            set
            {
                _selected = value == null ? new List<string>() : new List<string>(value);
                RefreshAmenities();
            }
        }

        /// <summary>Lists the active amenities again, checking the selected ones.</summary>
        public void RefreshAmenities()
        {
            _filling = true;
            listAmenities.BeginUpdate();
            listAmenities.Items.Clear();
            if (_amenities != null)
            {
                foreach (MetaAttribute amenity in _amenities)
                {
                    if (amenity.Status == Status.Active || _selected.Contains(amenity.StringValue))
                        listAmenities.Items.Add(amenity.StringValue, _selected.Contains(amenity.StringValue));
                }
            }
            listAmenities.EndUpdate();
            _filling = false;
        }

        private void listAmenities_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_filling)
                return;
            string name = (string)listAmenities.Items[e.Index];
            List<string> selected = new List<string>(_selected);
            selected.Remove(name);
            if (e.NewValue == CheckState.Checked)
                selected.Add(name);
            _selected = selected;
            if (SelectedAmenitiesChanged != null)
                SelectedAmenitiesChanged(this, EventArgs.Empty);
        }
    }
}
