/*
 * Lets the user add or edit a package by copying its fields into controls built by DialogLayout
 * and writing them back only when OK passes validation. Room and extra links are changed directly
 * in the package's link collections. Each room link edit is wrapped in BeginEdit, then ApplyEdit
 * or CancelEdit. ShowLinks rebuilds both lists after every change. The public entry points wrap
 * the whole dialog in an edit level of the owning collection, so OK applies the changes and any
 * other result cancels them. The selected kind decides whether rooms and rate type restrictions
 * can be used.
 */
using System;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Adds or edits a package: name, code, description, kind (lodging or add-on), status, online
    /// sale, stay limits, the rate types it is restricted to, and the rooms and extras it links
    /// (each link edited in PackageRoomLinkEdit / PackageExtraLinkEdit). The changes stay in the
    /// package and its collection; the caller saves them on OK.
    /// </summary>
    public class PackageEdit : PmsForm
    {
        private readonly Package _package;
        /// <summary>
        /// Rate types are listed in this collection's enumeration order, and btnOK_Click maps
        /// checked item i back to _rateTypes[i], so the list order and the indexer order must
        /// agree.
        /// </summary>
        private readonly RateTypeCollection _rateTypes;
        /// <summary>
        /// Used only to look up the names of linked rooms by product ID for display and to pass to
        /// the room link dialog.
        /// </summary>
        private readonly RoomCollection _rooms;
        private readonly ExtraCollection _extras;
        private readonly XTextBox txtName, txtCode, txtDescription, txtMinLength, txtMaxLength;
        private readonly XComboBox ddlType;
        private readonly XCheckBox chkActive, chkOnline;
        private readonly CheckedListBox listRateTypes;
        private readonly ListBox listRooms, listExtras;

        /// <summary>
        /// When isNew is true, the title shows an add title and Active starts checked whatever the
        /// package's Status is.
        /// </summary>
        private PackageEdit(Package package, RateTypeCollection rateTypes, RoomCollection rooms, ExtraCollection extras, bool isNew)
        {
            _package = package;
            _rateTypes = rateTypes;
            _rooms = rooms;
            _extras = extras;
            // btnOK_Click is the OK handler, so the package is written only after its checks pass.
            DialogLayout layout = new DialogLayout(this, GenerateFormTitle(isNew, Messages.Package, package.Name), btnOK_Click);
            txtName = layout.AddText("Name:", package.Name);
            txtCode = layout.AddText("Code:", package.Code);
            txtDescription = layout.Add("Description:", new XTextBox { Multiline = true, Height = 48, Text = package.Description ?? "" });
            ddlType = layout.AddList("Kind:", new object[] { Package.PackageTypes.Lodging, Package.PackageTypes.AddOn }, package.PackageType);
            chkActive = layout.Add(null, new XCheckBox { Text = "Active", AutoSize = true, Checked = isNew || package.Status == Status.Active });
            chkOnline = layout.Add(null, new XCheckBox { Text = "Available online", AutoSize = true, Checked = package.AvailableOnline });
            // A null length becomes an empty box, and ParseLength reads an empty box back as null,
            // so "no limit" round-trips unchanged.
            txtMinLength = layout.AddText("Minimum nights:", Convert.ToString(package.MinimumReservationLength));
            txtMaxLength = layout.AddText("Maximum nights:", Convert.ToString(package.MaximumReservationLength));

            listRateTypes = layout.Add("Only for rate types:", new CheckedListBox { Width = 260, Height = 64, CheckOnClick = true });
            // A rate type starts checked when its ID is already in the package's
            // RestrictToRateTypeIds.
            foreach (RateType rateType in rateTypes)
                listRateTypes.Items.Add(rateType.Name, package.RestrictToRateTypeIds.Contains(rateType.ID));

            listRooms = layout.Add("Rooms:", new ListBox { Width = 260, Height = 64 });
            // The Remove delegate passes both the link collection and its list box, so one
            // RemoveLink serves rooms and extras.
            layout.Add(null, LinkButtons(AddRoom, EditRoom, delegate { RemoveLink(_package.LinkedRooms, listRooms); }));
            listExtras = layout.Add("Extras:", new ListBox { Width = 260, Height = 64 });
            layout.Add(null, LinkButtons(AddExtra, EditExtra, delegate { RemoveLink(_package.LinkedExtras, listExtras); }));
            // Changing the kind re-runs ShowLinks, which enables or disables the room list and
            // rate types to match.
            ddlType.SelectedIndexChanged += delegate { ShowLinks(); };
            ShowLinks();
        }

        /// <summary>
        /// Builds the Add, Edit and Remove buttons in that order, each wired to the given handler.
        /// </summary>
        private static FlowLayoutPanel LinkButtons(EventHandler add, EventHandler edit, EventHandler remove)
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { AutoSize = true, Margin = new Padding(0) };
            foreach (var pair in new[] { Tuple.Create("Add...", add), Tuple.Create("Edit...", edit), Tuple.Create("Remove", remove) })
            {
                XButton button = new XButton { Text = pair.Item1, AutoSize = true };
                button.Click += pair.Item2;
                panel.Controls.Add(button);
            }
            return panel;
        }

        private bool IsLodging
        {
            // Equals also covers a null selection, which counts as not lodging.
            get { return Equals(ddlType.SelectedItem, Package.PackageTypes.Lodging); }
        }

        /// <summary>Lists the linked rooms (lodging packages only) and extras.</summary>
        private void ShowLinks()
        {
            // Both lists are rebuilt from scratch each time. A link whose product ID is not found
            // in the collection is shown as "?".
            listRooms.Items.Clear();
            // Room links of an add-on package stay listed but the list is disabled, and so are the
            // rate type restrictions.
            listRooms.Enabled = listRateTypes.Enabled = IsLodging;
            foreach (PackageRoomLink link in _package.LinkedRooms)
            {
                Room room = _rooms.GetByID(link.ProductId);
                listRooms.Items.Add(new LinkItem(link, room == null ? "?" : room.Name));
            }
            listExtras.Items.Clear();
            foreach (PackageExtraLink link in _package.LinkedExtras)
            {
                Extra extra = _extras.GetByID(link.ProductId);
                listExtras.Items.Add(new LinkItem(link, extra == null ? "?" : extra.Name));
            }
        }

        private void AddRoom(object sender, EventArgs e)
        {
            // BeginEdit is called before AddNew so that CancelEdit in ShowRoomLink drops the new
            // link if the dialog is cancelled.
            if (!IsLodging) return;
            _package.LinkedRooms.BeginEdit();
            ShowRoomLink(_package.LinkedRooms.AddNew(Session.State.Token, _package.ID));
        }

        private void EditRoom(object sender, EventArgs e)
        {
            LinkItem item = listRooms.SelectedItem as LinkItem;
            if (item == null) return;
            // The edit level lets a cancelled dialog restore the link's previous values.
            _package.LinkedRooms.BeginEdit();
            ShowRoomLink((PackageRoomLink)item.Link);
        }

        /// <summary>
        /// The link dialog edits the link in place. OK applies the edit level opened by the caller
        /// and any other result cancels it. The lists are refreshed either way.
        /// </summary>
        private void ShowRoomLink(PackageRoomLink link)
        {
            using (PackageRoomLinkEdit edit = new PackageRoomLinkEdit())
            {
                edit.Rooms = _rooms;
                edit.SelectedLink = link;
                if (edit.ShowDialog(this) == DialogResult.OK)
                    _package.LinkedRooms.ApplyEdit();
                else
                    _package.LinkedRooms.CancelEdit();
            }
            ShowLinks();
        }

        private void AddExtra(object sender, EventArgs e)
        {
            // Passes the kind currently selected, not the package's saved PackageType, so the
            // extra dialog sees an unsaved change of kind.
            PackageExtraLinkEdit.ShowPackageExtraLinkAdd(_package.LinkedExtras, _package.ID, _extras, (Package.PackageTypes)ddlType.SelectedItem, this);
            ShowLinks();
        }

        private void EditExtra(object sender, EventArgs e)
        {
            LinkItem item = listExtras.SelectedItem as LinkItem;
            if (item == null) return;
            PackageExtraLinkEdit.ShowPackageExtraLinkEdit((PackageExtraLink)item.Link, _extras, (Package.PackageTypes)ddlType.SelectedItem, this);
            ShowLinks();
        }

        private void RemoveLink(PackageProductLinkCollectionBase links, ListBox list)
        {
            LinkItem item = list.SelectedItem as LinkItem;
            if (item == null) return;
            // The link is removed at once, with no edit level of its own and no confirmation.
            links.Remove(item.Link);
            ShowLinks();
        }

        /// <summary>
        /// Returns true with null for an empty box, and true with the number for a non-negative
        /// whole number. Anything else returns false. For example, " 5 " gives 5, "" gives null,
        /// and "-1" or "2.5" give false.
        /// </summary>
        private static bool ParseLength(XTextBox box, out int? value)
        {
            int number;
            value = null;
            if (box.Text.Trim().Length == 0) return true;
            if (!int.TryParse(box.Text.Trim(), out number) || number < 0) return false;
            value = number;
            return true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int? minLength, maxLength;
            // The non-short-circuit & makes both parses run, so both out values are assigned
            // before they are read below.
            bool lengthsValid = ParseLength(txtMinLength, out minLength) & ParseLength(txtMaxLength, out maxLength);
            // The checks run in order through ||. Once one reports an error, the rest are skipped
            // and nothing is saved. For example, a minimum of 5 and a maximum of 3 pass the first
            // two checks and stop at the third.
            if (CheckForError(txtName.Text.Trim().Length == 0, Messages.NameRequired)
                || CheckForError(!lengthsValid, "Please enter the number of nights as a whole number, or leave it empty.")
                || CheckForError(minLength != null && maxLength != null && maxLength < minLength, "The maximum number of nights cannot be less than the minimum."))
                return;
            _package.Name = txtName.Text.Trim();
            _package.Code = txtCode.Text.Trim();
            _package.Description = txtDescription.Text;
            _package.PackageType = (Package.PackageTypes)ddlType.SelectedItem;
            _package.Status = chkActive.Checked ? Status.Active : Status.Inactive;
            _package.AvailableOnline = chkOnline.Checked;
            _package.MinimumReservationLength = minLength;
            _package.MaximumReservationLength = maxLength;
            // Restrictions are always cleared and refilled only for lodging, so an add-on package
            // is saved with none.
            _package.RestrictToRateTypeIds.Clear();
            if (IsLodging)
            {
                // Item i of the checked list corresponds to _rateTypes[i], as filled in the
                // constructor.
                for (int i = 0; i < listRateTypes.Items.Count; i++)
                    if (listRateTypes.GetItemChecked(i))
                        _package.RestrictToRateTypeIds.Add(_rateTypes[i].ID);
            }
            Save(_package);
        }

        private static DialogResult Show(Package package, RateTypeCollection rateTypes, RoomCollection rooms, ExtraCollection extras, bool isNew, Control owner)
        {
            // The form is disposed once the dialog returns its result.
            using (PackageEdit form = new PackageEdit(package, rateTypes, rooms, extras, isNew))
            {
                return form.ShowDialog(owner);
            }
        }

        /// <summary>Edits the package; its collection keeps the changes only on OK.</summary>
        public static DialogResult ShowPackageEdit(Package package, RateTypeCollection rateTypes, RoomCollection rooms, ExtraCollection extras, Control owner)
        {
            // If the package has no parent of this type, no edit level is opened. Link changes
            // made in the dialog are then not undone here on Cancel.
            BusinessCollectionBase parent = package.Parent as BusinessCollectionBase;
            if (parent != null) parent.BeginEdit();
            DialogResult result = Show(package, rateTypes, rooms, extras, false, owner);
            if (parent != null)
            {
                if (result == DialogResult.OK) parent.ApplyEdit();
                else parent.CancelEdit();
            }
            return result;
        }

        /// <summary>Adds a new package to the collection; it is dropped again unless the user confirms.</summary>
        public static DialogResult ShowPackageAdd(PackageCollection packages, RateTypeCollection rateTypes, RoomCollection rooms, ExtraCollection extras, Control owner)
        {
            // BeginEdit is called before AddNew so that CancelEdit drops the new package again
            // when the dialog is not confirmed.
            packages.BeginEdit();
            Package package = packages.AddNew(Session.State.Token);
            DialogResult result = Show(package, rateTypes, rooms, extras, true, owner);
            if (result == DialogResult.OK) packages.ApplyEdit();
            else packages.CancelEdit();
            return result;
        }

        /// <summary>A link as a list entry: the product's name and the link's price adjustment.</summary>
        private class LinkItem
        {
            /// <summary>
            /// Edit and Remove use the stored link. The text is fixed at construction, so it only
            /// changes when ShowLinks rebuilds the items.
            /// </summary>
            public readonly PackageProductLinkBase Link;
            private readonly string _text;

            public LinkItem(PackageProductLinkBase link, string name)
            {
                Link = link;
                // A zero adjustment shows the name alone. Otherwise the type and the amount are
                // appended, with "0.##" dropping trailing zeros, so an adjustment of 12.50 on
                // "Suite" shows "Suite (<type> 12.5)".
                _text = name + (link.Adjustment == 0 ? "" : " (" + link.AdjustmentType + " " + link.Adjustment.ToString("0.##") + ")");
            }

            public override string ToString()
            {
                return _text;
            }
        }
    }
}
