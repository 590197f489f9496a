/*
 * Holds one user's occasions, which are stored as MetaAttributes rows in the Occasion category and
 * keyed by RecordID. Get sends a Criteria carrying the user id through the client data portal,
 * which ends in DataPortal_Fetch loading the active rows. AddNew creates an Occasion through the
 * same portal, tags it with the category and user, and appends it as a child. BuildOccasionsString
 * and ToString render the list as comma-separated "Name: MM/dd" text, and HasOccasion matches
 * entries by value.
 */
using System;
using System.Data;
using System.Text;

using Norvedex.Common;
using Norvedex.Common.Data;
using static Norvedex.Pms.Business.Model;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class OccasionCollection : MetaAttributeCollection
    {
        private OccasionCollection()
        {
        }

        public Occasion AddNew(StateToken state, double userId)
        {
            Occasion occ = (Occasion)ClientDataPortal.Create(new Occasion.CreateCriteriaBase(state, typeof(Occasion)));
            occ.Category = MetaCategory.Occasion.ToString();
            // RecordID ties the occasion to the user, and DataPortal_Fetch filters on this same
            // value.
            occ.RecordID = userId;
            occ.ForceMarkAsChild();
            this.List.Add(occ);
            return occ;
        }

        public Occasion GetByID(double ID)
        {
            // The as cast yields null when the item found is not an Occasion.
            return base.GetByID(ID) as Occasion;
        }

        public static OccasionCollection New()
        {
            return new OccasionCollection();
        }

        public static OccasionCollection Get(double userId)
        {
            return (OccasionCollection)ClientDataPortal.Fetch(new Criteria(userId));
        }

        [Serializable]
        public class Criteria
        {
            public double UserId;

            public Criteria(double userId)
            {
                this.UserId = userId;
            }
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria c = (Criteria)criteria;

            MetaAttributesDataTable dt = new MetaAttributesDataTable();
            // Only rows with Status Active, this user's RecordID and the Occasion category are
            // loaded.
            Db.Select(dt,
                @"SELECT ID, RecordID, Category, Status, Name, Ordinal, NumberValue, 
                StringValue, BlobValue, DateValue, XmlValue FROM MetaAttributes WHERE Status = @Active 
                AND RecordID = @RecordID AND Category = @Category",
                DbParam.DoubleIn("@RecordID", c.UserId), DbParam.StringIn("@Active", Status.Active.ToString()),
                DbParam.StringIn("@Category", MetaCategory.Occasion.ToString()));

            foreach (MetaAttributesRow row in dt)
            {
                List.Add(Occasion.Get(row));
            }
        }

        public static string BuildOccasionsString(OccasionCollection occasions)
        {
            StringBuilder result = new StringBuilder();

            if (occasions != null)
            {
                for (int i = 0; i < occasions.Count; i++)
                {
                    Occasion o = (Occasion)occasions[i];

                    // A missing date is formatted from default(DateTime), so it prints as 01/01.
                    // For example, Birthday on the 3rd of May gives "Birthday: 05/03". The "/" is
                    // replaced by the current culture's date separator.
                    result.Append(o.Name).Append(": ").Append(o.DateTimeValue.GetValueOrDefault().ToString("MM/dd"));
                    // No separator follows the last entry, and a null or empty collection yields
                    // an empty string.
                    if (i != occasions.Count - 1)
                        result.Append(", ");
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// This uses new rather than override, so a call made through a base-typed reference does
        /// not reach this method.
        /// </summary>
        public new string ToString()
        {
            return BuildOccasionsString(this);
        }

        public bool HasOccasion(Occasion occasion)
        {
            foreach (Occasion c in List)
            {
                // Matching is by name, string value and date, not by ID, so an unsaved copy of a
                // loaded occasion is found.
                if (occasion.Name == c.Name && occasion.StringValue == c.StringValue && 
                    occasion.DateTimeValue == c.DateTimeValue)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
