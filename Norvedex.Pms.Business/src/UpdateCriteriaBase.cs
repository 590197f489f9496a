/*
 * Serializable update criteria flags for saving entity history and skipping cascade operations;
 * the constructor leaves EntityHistoryDate null.
 */
using System;

namespace Norvedex.Pms.Business
{
    [Serializable()]
    class UpdateCriteriaBase
    {
        public bool SaveEntityHistory;
        public bool IgnoreCascadeOperations;
        public DateTime? EntityHistoryDate;

        public UpdateCriteriaBase(bool saveEntityHistory, bool ignoreCascade)
        {
            SaveEntityHistory = saveEntityHistory;
            IgnoreCascadeOperations = ignoreCascade;
        }
    }
}
