/*
 * Describes a WHERE condition as a tree. Each node holds either a list of Filter objects or a list
 * of child FilterCriteria, plus the CombinationType that joins its parts.
 * GenerateConditionsAndParameters walks the tree depth-first. Each filter's template emits a
 * condition text and adds its parameters to the shared DbParamCollection. Every non-empty piece is
 * then wrapped in parentheses and joined with and/or. Because all nodes write into one collection,
 * the returned text and those parameters must be used together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class FilterCriteria : CriteriaBase
    {
        /// <summary>
        /// Each constructor sets only one of Filters and FilterCriterias; the other stays null.
        /// </summary>
        public IList<Filter> Filters;
        public IList<FilterCriteria> FilterCriterias;
        public CombinationType Combination;

        /// <summary>
        /// Filters for the specified criteria. The filters are ANDed together
        /// if this contructor is used.
        /// </summary>
        /// <param name="filters">List of filters.</param>
        public FilterCriteria(Type BusinessObjectType, CombinationType combination, IList<Filter> filters) : base(BusinessObjectType)
        {
            this.Combination = combination;
            this.Filters = filters;
        }

        /// <summary>
        /// The params array is used directly as the filter list, not copied.
        /// </summary>
        public FilterCriteria(Type BusinessObjectType, CombinationType combination, params Filter[] filters)
            : this(BusinessObjectType, combination, (IList<Filter>)filters) { }

        /// <summary>
        /// Constructors without a business object type call the base class's parameterless
        /// constructor.
        /// </summary>
        public FilterCriteria(CombinationType combination, IList<Filter> filters)
        {
            this.Combination = combination;
            this.Filters = filters;
        }

        /// <summary>
        /// FilterCriteria for the specified criteria. The filter criterias are grouped with brackets
        /// and the combination is specified for the whole filter criteria.
        /// </summary>
        /// <param name="FilterCriterias">List of filter criterias.</param>
        public FilterCriteria(Type BusinessObjectType, CombinationType combination, IList<FilterCriteria> filterCriterias) : base(BusinessObjectType)
        {
            this.Combination = combination;
            this.FilterCriterias = filterCriterias;
        }

        public FilterCriteria(CombinationType combination, IList<FilterCriteria> filterCriterias)
        {
            this.Combination = combination;
            this.FilterCriterias = filterCriterias;
        }

        public FilterCriteria Clone()
        {
            // Copies the list but not the filters or child criteria inside it, so a change to a
            // shared Filter shows in both criteria. Filters is preferred when it is set. The clone
            // is built with the constructors that take no business object type.
            if (this.Filters != null)
            {
                return new FilterCriteria(this.Combination, new List<Filter>(this.Filters));
            }
            else
            {
                return new FilterCriteria(this.Combination, new List<FilterCriteria>(this.FilterCriterias));
            }
        }

        /// <summary>
        /// And and Or choose the text written between parenthesised conditions; None writes nothing
        /// there.
        /// </summary>
        public enum CombinationType
        {
            None,
            And,
            Or,
        }

        public string GenerateConditionsAndParameters(DbParamCollection dbparams)
        {
            // None with two or more filters is rejected before any parameter is added. A single
            // filter with None is accepted.
            if (this.Combination == FilterCriteria.CombinationType.None && Filters != null && Filters.Count > 1)
                throw new InvalidOperationException(string.Format(
                    "Invalid CombinationType and filter count ({0} and {1})",
                    this.Combination, Filters.Count));

            List<string> conditions = new List<string>();

            if (this.Filters != null)
            {
                foreach (Filter filter in Filters)
                {
                    // The template both returns the condition text and appends its parameters to
                    // dbparams. A null or empty result adds no condition.
                    string fc = filter.Template.GetQueryCondition(dbparams, filter);
                    if (!string.IsNullOrEmpty(fc))
                        conditions.Add(fc);
                }
            }           

            if (this.FilterCriterias != null)
            {
                foreach (FilterCriteria tmp in FilterCriterias)
                {
                    // A child node writes into the same parameter collection and returns its
                    // already joined text, which is parenthesised again below.
                    string fc = tmp.GenerateConditionsAndParameters(dbparams);
                    if (!string.IsNullOrEmpty(fc))
                        conditions.Add(fc);
                }
            }

            StringBuilder sb = new StringBuilder();
            // Example: conditions "A = @a" and "B = @b" with Or give "(A = @a) or (B = @b)". A
            // single condition gives "(A = @a)", and no conditions give an empty string.
            for (int i = 0; i < conditions.Count; ++i )
            {
                sb.AppendFormat("({0})", conditions[i]);

                if (i != conditions.Count - 1)
                {
                    if (Combination == CombinationType.And)
                        sb.Append(" and ");
                    else if (Combination == CombinationType.Or)
                        sb.Append(" or ");
                }
            }

            return sb.ToString();
        }
    }
}
