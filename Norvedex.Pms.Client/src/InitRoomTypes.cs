/*
 * Edits a working copy of a scan's room types through a name box and Add, Rename and Remove
 * buttons, each of which rebuilds the list box. Run copies the types and the next free ID from the
 * scan, shows the dialog and disposes it. On OK, Run replaces the scan's type dictionary with the
 * copy and resets rooms whose type no longer exists to -1. On Cancel the scan is untouched,
 * because only copies were edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Sets up the room types of a database being imported (the scan's room types): add, rename
    /// and remove them; rooms of a removed type become unassigned again. The scan is changed only
    /// on OK.
    /// </summary>
    public class InitRoomTypes : PmsForm
    {
        /// <summary>
        /// Detached copies of the scan's types. _nextId hands out IDs to added types: Run seeds it
        /// from the scan, and each Add increments it, so two added types never share an ID.
        /// </summary>
        private readonly List<InitProcess.ScannedRoomType> _types = new List<InitProcess.ScannedRoomType>();
        private readonly ListBox listTypes;
        private readonly XTextBox txtName;
        private int _nextId;

        public InitRoomTypes()
        {
            DialogLayout layout = new DialogLayout(this, "Set Up Room Types", delegate { });
            listTypes = layout.Add("Room types:", new ListBox { Width = 260, Height = 160, DisplayMember = "Name" });
            txtName = layout.AddText("Name:", "");
            FlowLayoutPanel buttons = layout.Add(null, new FlowLayoutPanel { AutoSize = true, Margin = new Padding(0) });
            XButton btnAdd = new XButton { Text = "Add", AutoSize = true }, btnRename = new XButton { Text = "Rename", AutoSize = true }, btnRemove = new XButton { Text = "Remove", AutoSize = true };
            buttons.Controls.AddRange(new Control[] { btnAdd, btnRename, btnRemove });
            // Selecting a type copies its name into the box, so Rename starts from the current
            // name.
            listTypes.SelectedIndexChanged += delegate { if (listTypes.SelectedItem != null) txtName.Text = ((InitProcess.ScannedRoomType)listTypes.SelectedItem).Name; };
            btnAdd.Click += delegate
            {
                // Passing null makes every existing type count in the duplicate check. With
                // "Suite" present, adding " suite " is refused because the check trims and ignores
                // case.
                if (CheckName(null)) return;
                _types.Add(new InitProcess.ScannedRoomType { ID = _nextId++, Name = txtName.Text.Trim() });
                RefreshList();
            };
            btnRename.Click += delegate
            {
                InitProcess.ScannedRoomType type = listTypes.SelectedItem as InitProcess.ScannedRoomType;
                // For a rename the selected type is left out of the duplicate check, so renaming
                // "Suite" to "SUITE" is allowed.
                if (type == null || CheckName(type)) return;
                type.Name = txtName.Text.Trim();
                RefreshList();
            };
            btnRemove.Click += delegate
            {
                InitProcess.ScannedRoomType type = listTypes.SelectedItem as InitProcess.ScannedRoomType;
                if (type == null) return;
                // Only the copy is dropped here. Rooms that still use its ID are reset after OK in
                // Run.
                _types.Remove(type);
                RefreshList();
            };
        }

        /// <summary>True (and a message) when the name box is empty or names another type.</summary>
        private bool CheckName(InitProcess.ScannedRoomType selected)
        {
            string name = txtName.Text.Trim();
            if (name.Length == 0)
            {
                ShowFormValidationError(Messages.NameRequired);
                return true;
            }
            if (_types.Any(t => t != selected && String.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                ShowFormValidationError(Messages.DuplicateNameFound);
                return true;
            }
            return false;
        }

        private void RefreshList()
        {
            // The list is rebuilt from _types so renamed names are redrawn. Clearing also drops
            // the current selection.
            listTypes.Items.Clear();
            foreach (InitProcess.ScannedRoomType type in _types)
                listTypes.Items.Add(type);
        }

        /// <summary>Edits the scan's room types; on OK they replace the scan's.</summary>
        public void Run(InitProcess.ScanInfo scanInfo)
        {
            // New objects are created so that edits made before OK never reach the scan's own
            // instances.
            foreach (InitProcess.ScannedRoomType type in scanInfo.RoomTypes.Values)
                _types.Add(new InitProcess.ScannedRoomType { ID = type.ID, Name = type.Name });
            _nextId = scanInfo.RoomTypes.GetAvailableId();
            RefreshList();
            // The form is disposed once the dialog closes. The update below reads only _types and
            // scanInfo, not the disposed controls.
            using (this)
            {
                if (ShowDialog() != DialogResult.OK)
                    return;
            }
            // The dictionary is refilled keyed by each copy's ID, so surviving types keep their
            // IDs and added types use the ones from _nextId.
            scanInfo.RoomTypes.Clear();
            foreach (InitProcess.ScannedRoomType type in _types)
                scanInfo.RoomTypes[type.ID] = type;
            // Example: if type 3 was removed, every room assigned to 3 now gets -1, the unassigned
            // key that InitRooms also uses.
            foreach (InitProcess.ScannedRoom room in scanInfo.Rooms.Values)
                if (!scanInfo.RoomTypes.ContainsKey(room.AssignedToRoomType))
                    room.AssignedToRoomType = -1;
        }
    }
}
