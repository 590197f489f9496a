using System;
using Norvedex.Common;
using MetaAttributesRow = Norvedex.Pms.Business.Model.MetaAttributesRow;

// Generated with GenerateCode.aspx.  
// Modify only code between "// Lines below this MUST NOT be removed or changed."

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// An occasion type, for meta-data tracking, price tagging, contract definitions, etc.
    /// </summary>
    [Serializable()]
    public class Occasion : MetaAttribute
    {
        /// <summary>
        /// Name of the occasion.
        /// </summary>
        [RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "OccasionTypeRequired")]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        public new string StringValue
        {
            // Hides the base member with new, so it only applies when the object is typed as
            // Occasion.
            get { return base.StringValue; }
            set { base.StringValue = value; }
        }

        #region Lines below this MUST NOT be removed or changed.

        /// <summary>
        /// Constructor to create the Occasion class. 
        /// 
        /// </summary>
        private Occasion()
        {
            // Stamps the creation time; rows loaded through Get have this overwritten by SetFields
            // only if the row carries a date.
            DateTimeValue = DateTime.Now;
        }

        public static Occasion New(StateToken state, double userId)

        {
            // Creation goes through the data portal; category and owner are then set on the
            // returned object.
            var result = (Occasion) ClientDataPortal.Create(new CreateCriteriaBase(state, typeof (Occasion)));
            result.Category = MetaCategory.Occasion.ToString();
            result.RecordID = userId;
            return result;
        }

        internal static new Occasion Get(MetaAttributesRow row)
        {
            var result = new Occasion();
            SetFields(result, row);
            // Marked old and as a child so a save updates the existing row through its parent
            // instead of inserting it.
            result.MarkOld();
            result.MarkAsChild();
            return result;
        }

        #endregion
    }
}
