/*
 * Lists every scanned room in a grid with a combo column offering the scan's room types plus an
 * unassigned entry keyed -1. Rows are added in the order of a snapshot list of the rooms. On OK,
 * the same index pairs each row back with its room, and the row's chosen key is written to that
 * room.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Assigns each room of a database being imported (the scan's rooms) to one of the scan's room
    /// types; the import goes on only when every room has one. The scan is changed only on OK.
    /// </summary>
    public class InitRooms : PmsForm
    {
        /// <summary>
        /// Shown as the -1 entry, the key InitRoomTypes writes for rooms that have no type.
        /// </summary>
        private const string Unassigned = "(unassigned)";
        private readonly DataGridView gridRooms;
        private readonly DataGridViewComboBoxColumn colType;

        public InitRooms()
        {
            Text = "Assign Rooms to Room Types";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = ShowInTaskbar = false;
            Size = new Size(560, 400);
            // EditOnEnter opens a cell's editor as soon as the cell is entered, so a type can be
            // picked without an extra click.
            gridRooms = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, EditMode = DataGridViewEditMode.EditOnEnter };
            gridRooms.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Room", ReadOnly = true });
            gridRooms.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Description", ReadOnly = true });
            // The combo items are KeyValuePairs: the name in Value is displayed, and the int ID in
            // Key is stored as the cell value.
            colType = new DataGridViewComboBoxColumn { HeaderText = "Room type", DisplayMember = "Value", ValueMember = "Key" };
            gridRooms.Columns.Add(colType);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(4) };
            XButton btnCancel = new XButton { Text = "&Cancel", DialogResult = DialogResult.Cancel }, btnOK = new XButton { Text = "&OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            Controls.Add(gridRooms);
            Controls.Add(buttons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>Shows the scan's rooms; on OK their room types are written back to the scan.</summary>
        public void Run(InitProcess.ScanInfo scanInfo)
        {
            // The -1 entry is added first, so it heads the drop-down.
            List<KeyValuePair<int, string>> types = new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(-1, Unassigned) };
            foreach (InitProcess.ScannedRoomType type in scanInfo.RoomTypes.Values)
                types.Add(new KeyValuePair<int, string>(type.ID, type.Name));
            colType.DataSource = types;
            // The snapshot fixes the order that rooms are added in, so row i stays paired with
            // rooms[i] when the values are read back.
            List<InitProcess.ScannedRoom> rooms = new List<InitProcess.ScannedRoom>(scanInfo.Rooms.Values);
            foreach (InitProcess.ScannedRoom room in rooms)
                gridRooms.Rows.Add(room.Name, room.Description, scanInfo.RoomTypes.ContainsKey(room.AssignedToRoomType) ? room.AssignedToRoomType : -1);
            using (this)
            {
                if (ShowDialog() != DialogResult.OK)
                    return;
                // Commits a combo cell that is still being edited when OK is pressed, so its
                // choice is the one read below.
                gridRooms.EndEdit();
                for (int i = 0; i < rooms.Count; i++)
                    rooms[i].AssignedToRoomType = (int)gridRooms.Rows[i].Cells[colType.Index].Value;
            }
        }
    }
}
