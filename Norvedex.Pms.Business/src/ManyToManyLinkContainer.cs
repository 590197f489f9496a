/*
 * Tracks the set of foreign ids linked to one primary record and writes only the differences.
 * Loading takes a snapshot of the ids, callers then edit the live ChildIds list, and Update
 * compares the live ids with the snapshot. It deletes links for removed ids, creates links for
 * added ids, then re-snapshots. The base class works with ManyToManyLink, while
 * TaxPlanTaxLinkContainer saves tax plan to tax links through the same diff by passing its own
 * factory and getter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;


namespace Norvedex.Pms.Business
{
    [Serializable]
    public class ManyToManyLinkContainer
    {
        protected StateToken _token;
        private List<double> _childIds;
        private List<double> _originalChildIds;
        // Containers are created from linktables
        // primary table should be the one that links and foreign table should be the one actually being linked.
        protected string _primaryTable;
        protected double _primaryId;
        protected string _foreignTable;
        protected LinkerType _type;

        /// <summary>
        /// The comparison is position by position, so the same ids in a different order also count
        /// as dirty; for example a snapshot of [1,2] against a live list of [2,1] returns true.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                if (_childIds.Count != OriginalChildIds.Count)
                    return true;
                for (int i = 0; i < _childIds.Count; i++)
                {
                    if (OriginalChildIds[i] != _childIds[i])
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The live list itself is returned, so callers add or remove ids on it directly.
        /// </summary>
        public List<double> ChildIds
        {
            get { return _childIds; }
        }

        protected List<double> OriginalChildIds
        {
            get { return _originalChildIds; }
        }

        /// <summary>
        /// The snapshot is a separate copy, so later edits to the live list do not change it.
        /// </summary>
        protected void SetChildIds(List<double> childIds)
        {
            _childIds = childIds;
            _originalChildIds = new List<double>(_childIds);
        }

        protected ManyToManyLinkContainer() { }

        internal virtual void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
        {
            Update<ManyToManyLink>(saveEntityHistory, ignoreCascade, trans, "Table1ID", ManyToManyLink.New, ManyToManyLink.Get);
        }

        protected delegate T NewManyToManyLinkCallback<T>(StateToken token, double primaryId, double foreignId);

        protected delegate T GetManyToManyLinkCallback<T>(double primaryId, double foreignId, IDbTransaction trans); 

        protected virtual void Update<T>(bool saveEntityHistory, 
            bool ignoreCascade, 
            IDbTransaction trans,
            string primaryColumnId, 
            NewManyToManyLinkCallback<T> factory, 
            GetManyToManyLinkCallback<T> getter) where T : ManyToManyLink
        {
            // Example: snapshot [1,2,3] and live [2,4] delete the links for 1 and 3 and insert one
            // for 4; 2 is left untouched.
            foreach (double id in OriginalChildIds)
            {
                double foreignId = (double)id;
                if (!ChildIds.Contains(foreignId))
                {
                    // Delete
                    T link = getter(_primaryId, foreignId, trans);
                    // A removed id for which the getter finds no link is skipped.
                    if (link == null)
                        continue;
                    link.Status = Status.Deleted;
                    link.Update(saveEntityHistory, ignoreCascade, trans);
                }
            }

            foreach (double id in ChildIds)
            {
                double foreignId = (double)id;
                if (!OriginalChildIds.Contains(foreignId))
                {
                    // Insert
                    T link = factory(_token, _primaryId, foreignId);
                    // New links take the container's link type before being saved.
                    link.Type = _type;
                    link.Update(saveEntityHistory, ignoreCascade, trans);
                }
            }

            // Re-snapshotting after the writes makes IsDirty false and keeps a second Update from
            // repeating the inserts and deletes.
            SetChildIds(ChildIds);
        }

        /// <summary>
        /// Builds a container for the parent id, loading its current child ids for the given child
        /// table as both the live list and the snapshot.
        /// </summary>
        public static ManyToManyLinkContainer Get(StateToken token, double parentId, string childTableName, LinkerType type)
        {
            ManyToManyLinkContainer container = new ManyToManyLinkContainer();
            container._token = token;
            container._primaryId = parentId;
            container._foreignTable = childTableName;
            container.SetChildIds(ManyToManyLink.GetIds(parentId, childTableName));
            container._type = type;

            return container;
        }

    }

    [Serializable]
    public class TaxPlanTaxLinkContainer : ManyToManyLinkContainer
    {
        public static TaxPlanTaxLinkContainer Get(StateToken token, double taxPlanId)
        {
            TaxPlanTaxLinkContainer container = new TaxPlanTaxLinkContainer();
            container._token = token;
            container._primaryId = taxPlanId;
            container._primaryTable = EntityTypeMap.GetTableNameByEntityType(typeof(TaxPlan));
            container._foreignTable = EntityTypeMap.GetTableNameByEntityType(typeof(Tax));
            container.SetChildIds(TaxPlanTaxLink.GetIds(taxPlanId));
            return container;
        }

        internal override void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
        {
            Update<TaxPlanTaxLink>(saveEntityHistory, ignoreCascade, trans, "TaxPlanID", TaxPlanTaxLink.New, TaxPlanTaxLink.Get);
        }
    }
}
