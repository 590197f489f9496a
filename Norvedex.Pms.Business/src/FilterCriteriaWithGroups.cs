/*
 * Extends FilterCriteria with a flag marking criteria that select only group invoices. The
 * one-argument constructor builds such a criteria from a single "Invoices.Type equals Group"
 * filter and sets OnlyGroups; the other constructors leave it false. GenerateNewFilters returns a
 * flagged criteria unchanged. Otherwise it copies the filter list, replacing any Invoices.Type or
 * Invoices.Status filter with one that tests for the Group value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class FilterCriteriaWithGroups : FilterCriteria
    {
        /// <summary>
        /// Readonly, so only the constructors decide it.
        /// </summary>
        public readonly bool OnlyGroups = false;

        /// <summary>
        /// FilterCriteria max work for FiltersDataSource this give the ability to know if the FilterCriteria have been create for group page to apply only Invoice.type = group 
        /// </summary>
        /// <param name="BusinessObjectType"></param>
        public FilterCriteriaWithGroups(Type BusinessObjectType) :
            base(BusinessObjectType, CombinationType.And, new List<Filter>{
            new Filter(new DropDownFilterTemplate("Invoices.Type"), Conditional.IsEnumEqual, Invoice.InvoiceType.Group)}
                )
            {
                this.OnlyGroups = true;
            }

        public FilterCriteriaWithGroups(Type BusinessObjectType, CombinationType combination, IList<Filter> filters):
            base(BusinessObjectType, combination, filters)
        {
            this.OnlyGroups = false;
        }

        public FilterCriteriaWithGroups(Type BusinessObjectType, CombinationType combination, params Filter[] filters)
            : this(BusinessObjectType, combination, (IList<Filter>)filters) { }

        public FilterCriteriaWithGroups GenerateNewFilters()
        {
             // A group-only criteria already consists of just the group filter, so the same
             // instance is returned.
             if(OnlyGroups)
                return this;

            List<Filter> newFilters = new List<Filter>();

            foreach (Filter filter in this.Filters)
            {
                // Matching uses the template's field names. The original filter's condition and
                // value are discarded. The Type check runs first, so a template naming both fields
                // gets the Type filter.
                if (filter.Template.FieldNames.Contains("Invoices.Type"))
                {
                        newFilters.Add(new Filter(new DropDownFilterTemplate("Invoices.Type"), Conditional.IsEnumEqual, Invoice.InvoiceType.Group));
                }
                else if (filter.Template.FieldNames.Contains("Invoices.Status"))
                    newFilters.Add(new Filter(new DropDownFilterTemplate("Invoices.Status"), Conditional.IsEnumEqual, Invoice.InvoiceStatus.Group));
                else
                newFilters.Add(filter);
            }
            // Built with the three-argument constructor, so the result has OnlyGroups false. Only
            // Filters are carried over; FilterCriterias are not.
            FilterCriteriaWithGroups criteria = new FilterCriteriaWithGroups(this.ObjectType, this.Combination, newFilters);

            return criteria;
        }
    }
}
