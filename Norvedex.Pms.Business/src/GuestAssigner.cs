using System.Collections.Generic;
using System.Reflection;
using Norvedex.Common;

namespace Norvedex.Pms.Business {
    /// <summary>
    /// Configures room + guest distribution when an user performs manual assignment of rooms
    /// </summary>
    public class GuestAssigner {
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Attempt to select the specified room selection while assigning guests to rooms in a way that fits their assignment
        /// </summary>
        /// <param name="availableRooms">List of available rooms with all rates and fees</param>
        /// <param name="oldSelection">The list of selected rooms, as the model exists before performing the update</param>
        /// <param name="roomIndex">The index of the room to replace.</param>
        /// <param name="newRoomChoice">The new room descriptor that the user would like to have in place of the specified selection item</param>
        /// <param name="totalAdults">The number of adults to distribute in the selected rooms</param>
        public static List<AvailableRoomType> ConfigureRoomSelection(List<AvailableRoomType> availableRooms, List<AvailableRoomType> oldSelection, int roomIndex, AvailableRoomType newRoomChoice, int totalAdults) {
            Log.Debug("ConfigureRoomSelection invoked to set room #" + roomIndex + " to " + newRoomChoice.Name + ".");
            Log.Debug("Available rooms:" + System.Environment.NewLine + AvailableRoomType.AvailableRoomTypeListToString(availableRooms));
            Log.Debug("Old selection:" + System.Environment.NewLine + AvailableRoomType.AvailableRoomTypeListToString(oldSelection));

            //Creating clones for the available rooms, we won't modify the original instances.
            Log.Debug("Creating clones of available room descriptors to represent the updated room selection...");
            // The clones are what get adjusted below, so the extra-guest counts and rate
            // surcharges never touch the shared descriptors in availableRooms.
            List<AvailableRoomType> selection = InitializeRoomSelection(availableRooms, oldSelection, roomIndex, newRoomChoice);

            // Extra guests must be placed before charges are added, because
            // AddExtraGuestChargesToRoomRates reads NumberOfExtraGuests. The result of
            // AccomodateExtraGuests is ignored here, so an over-capacity selection is still
            // returned.
            // Empty slots are skipped when placing guests; the rooms are the same instances as in selection.
            List<AvailableRoomType> filledRooms = selection.FindAll(rt => rt != null);
            AccomodateExtraGuests(filledRooms, totalAdults);
            Log.Debug("Status before calling AddExtraGuestChargesToRoomRates: Available rooms:" + System.Environment.NewLine + AvailableRoomType.AvailableRoomTypeListToString(availableRooms) + "Selected rooms:" + System.Environment.NewLine + AvailableRoomType.AvailableRoomTypeListToString(selection));
            AddExtraGuestChargesToRoomRates(filledRooms);
            Log.Debug("Status after calling AddExtraGuestChargesToRoomRates: Available rooms:" + System.Environment.NewLine + AvailableRoomType.AvailableRoomTypeListToString(availableRooms) + "Selected rooms:" + System.Environment.NewLine + AvailableRoomType.AvailableRoomTypeListToString(selection));
            return selection;
        }

        /// <summary>
        /// Initializes the room selection from the old values in the model, replacing the specified index with the new value
        /// </summary>
        /// <param name="availableRooms">List of available rooms</param>
        /// <param name="oldSelection">The list of selected rooms before performing any updates</param>
        /// <param name="roomIndex">The index to replace</param>
        /// <param name="newRoomChoice">The new selected room type at that index</param>
        /// <returns>The new selection list</returns>
        private static List<AvailableRoomType> InitializeRoomSelection(List<AvailableRoomType> availableRooms, List<AvailableRoomType> oldSelection, int roomIndex, AvailableRoomType newRoomChoice) {
            List<AvailableRoomType> selection = new List<AvailableRoomType>();

            for (int i = 0; i < oldSelection.Count; i++) {
                if (i == roomIndex) {
                    // The replaced slot is always a fresh clone of the new choice, even if the old
                    // entry at that index was null.
                    selection.Add(newRoomChoice.Clone());
                } else {
                    // Empty slots stay null so positions keep matching the caller's indexes.
                    if (oldSelection[i] == null) {
                        selection.Add(null);
                    } else {
                        Log.Debug("InitializeRoomSelection is cloning room " + oldSelection[i].Name);
                        // Rooms are cloned from availableRooms by ID, not from oldSelection, so
                        // any previous extra-guest charges on the old entries are not carried
                        // over.
                        selection.Add(AvailableRoomType.FindRoomInListByID(availableRooms, oldSelection[i].ID).Clone());
                        Log.Debug("Cloning result:" + selection[selection.Count - 1].ToString());
                    }
                }
            }

            // Extends the selection when the replaced index lies beyond the old selection.
            for (int i = oldSelection.Count; i <= roomIndex; i++) {
                if (i == roomIndex) {
                    selection.Add(newRoomChoice.Clone());
                } else {
                    selection.Add(null);
                }
            }
            return selection;
        }

        /// <summary>
        /// Adds the necessary extra guest charges to rooms that need extra accomodation for the number of guests
        /// </summary>
        /// <param name="selectedRooms">List of selected room types for this reservation</param>
        public static void AddExtraGuestChargesToRoomRates(List<AvailableRoomType> selectedRooms) {
            // Every entry is dereferenced, so this expects a selection with no null slots.
            foreach (AvailableRoomType selectedRoom in selectedRooms) {
                if (selectedRoom.NumberOfExtraGuests > 0) {
                    Log.Debug("Adjusting the room rate for " + selectedRoom.Name + " (adding " + selectedRoom.NumberOfExtraGuests + " extra guest fees)");
                    foreach (DailyRate rate in selectedRoom.Rates.Values) {
                        // Each daily rate gets the same extra-guest count, so a stay of three
                        // nights is charged on all three rates.
                        rate.AddExtraAdultCharges(selectedRoom.NumberOfExtraGuests);
                    }
                }
            }
        }

        /// <summary>
        /// Given the rooms selected for a reservation, determine
        /// which extra adult goes in which room. This will cover cases where the user chooses to model a reservation
        /// with a number of guests that can't actually fit in the selected rooms because we can't turn away anybody.
        /// </summary>
        /// <param name="selectedRooms">List of selected rooms for the reservation</param>
        /// <param name="totalAdults">Number of adults specified in the booking journal</param>
        /// <returns>Whether the selection is valid (the assignment stays within the bounds of selected rooms)</returns>
        public static bool AccomodateExtraGuests(List<AvailableRoomType> selectedRooms, int totalAdults) {
            // Extra guests are whatever the base capacity cannot hold. Example: 7 adults in rooms
            // with base 2 and 3 gives 2 extra.
            int totalSelectedRoomsBaseCapacity = AvailableRoomType.CalculateTotalBaseCapacity(selectedRooms);
            int extraGuests = (totalAdults - totalSelectedRoomsBaseCapacity);

            if (extraGuests <= 0) {
                Log.Debug("AccomodateExtraGuests found no need to assign extra guests. Distributing free space.");
                
                // Integer division; an empty selection throws DivideByZeroException here. Example:
                // 5 adults in 2 rooms gives 2.
                int averageSharedSpace = totalAdults / selectedRooms.Count;
                foreach (AvailableRoomType rt in selectedRooms) {
                    rt.UnusedCapacity = 0;
                }
                {
                    // Sorting selected rooms by capacity ascending
                    var orderedSelection = new List<AvailableRoomType>(selectedRooms);
                    // Smaller rooms come first so that leftover adults are given back to the
                    // largest rooms in the loop below.
                    orderedSelection.Sort((left, right) => {
                        if (left.BaseCapacity < right.BaseCapacity) return -1;
                        if (left.BaseCapacity > right.BaseCapacity) return 1;
                        return 0;
                    });

                    int remainingAdults = totalAdults;
                    foreach (var rt in orderedSelection) {
                        // Example: 5 adults, rooms of base 2 and 4, average 2. The 4-bed room is
                        // marked with 2 unused, and 1 adult remains, which the reverse loop takes
                        // from that room's unused space.
                        if (rt.BaseCapacity > averageSharedSpace) {
                            rt.UnusedCapacity = rt.BaseCapacity - averageSharedSpace;
                        }
                        remainingAdults -= rt.BaseCapacity - rt.UnusedCapacity;
                    }
                    if (remainingAdults > 0) {
                        for (int i = orderedSelection.Count - 1; i >= 0; i--) {
                            AvailableRoomType rt = orderedSelection[i];
                            int unusedCapacityOfThis = System.Math.Min(rt.UnusedCapacity, remainingAdults);
                            rt.UnusedCapacity -= unusedCapacityOfThis;
                            remainingAdults -= unusedCapacityOfThis;
                            if (remainingAdults == 0) break;
                        }
                    }
                }
                return true;
            }

            // Counts are reset before they are placed again, so calling this twice on the same
            // selection does not double them.
            foreach (AvailableRoomType rt in selectedRooms) {
                rt.NumberOfExtraGuests = 0;
            }

            // Each extra guest goes, one at a time, to the open room with the lowest
            // ExtraAdultFee. On equal fees the earlier room in the list wins, because only a
            // strictly lower fee replaces it.
            for (int extraGuest = 0; extraGuest < extraGuests; extraGuest++) {
                Log.Debug("Accomodating extra guest #" + (extraGuest + 1) + "... Current state is:" + System.Environment.NewLine + AvailableRoomType.AvailableRoomTypeListToString(selectedRooms));
                AvailableRoomType lowestFeeRoom = null;
                foreach (AvailableRoomType rt in selectedRooms) {
                    if (lowestFeeRoom == null) {
                        // Space left is maximum minus base minus the extras already placed.
                        if (rt.MaximumCapacity - rt.BaseCapacity - rt.NumberOfExtraGuests > 0) {
                            lowestFeeRoom = rt;
                        }
                    } else {
                        if (rt.ExtraAdultFee < lowestFeeRoom.ExtraAdultFee) {
                            if (rt.MaximumCapacity - rt.BaseCapacity - rt.NumberOfExtraGuests > 0) {
                                lowestFeeRoom = rt;
                            }
                        }
                    }
                }
                if (lowestFeeRoom == null) {
                    Log.Warn("Selected room combination is invalid (exceeding total max capacity). Yet, we have to allow invalid selections until the form gets submitted");
                    // Returns with the guests placed so far still set, so the charges that follow
                    // cover only those guests.
                    return false;
                } else {
                    Log.Debug("Accomodated this guest to: " + lowestFeeRoom.Name);
                    lowestFeeRoom.NumberOfExtraGuests = lowestFeeRoom.NumberOfExtraGuests + 1;
                }
            }
            Log.Debug("At this point we have decided which extra guest goes to which room:" + System.Environment.NewLine + AvailableRoomType.AvailableRoomTypeListToString(selectedRooms));

            return true;
        }
    }
}
