/*
 * Two boolean search filters that compare a field with a fixed target string, passed as a query
 * parameter rather than inlined. Both emit equality for IsTrue. For IsFalse,
 * StringMatchFilterTemplate emits a plain inequality, which in SQL leaves out rows whose field is
 * null, while StringExistFilterTemplate adds an is-null test so those rows are included. Any other
 * conditional throws UnexpectedConditionalException.
 */
using System;

using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class StringMatchFilterTemplate : BoolFilterTemplate
    {
        private string _target;

        public StringMatchFilterTemplate(string fieldText, string fieldName, string target)
            : base(fieldText, fieldName)
        {
            _target = target;
        }

        public override string GetQueryCondition(DbParamCollection dbparams, Filter arguments)
        {
            // The parameter is added to dbparams before the conditional is checked, so it is
            // already in the collection when an unexpected conditional throws.
            DbParam param = dbparams.CreateStringParameter(_target);

            if (arguments.Conditional == Conditional.IsTrue)
                return string.Format("{0} = {1}", FieldName, param.Name);
            if (arguments.Conditional == Conditional.IsFalse)
                return string.Format("{0} != {1}", FieldName, param.Name);
            throw new UnexpectedConditionalException(arguments.Conditional);
        }
    }

    /// <summary>
	/// Provides an AdvancedSearch filter that matches a target string, treating null values as not matching.
	/// </summary>
	[Serializable]
    public class StringExistFilterTemplate : BoolFilterTemplate
    {
        private string _target;

        public StringExistFilterTemplate(string fieldText, string fieldName, string target)
            : base(fieldText, fieldName)
        {
            _target = target;
        }

        public override string GetQueryCondition(DbParamCollection dbparams, Filter arguments)
        {
            DbParam param = dbparams.CreateStringParameter(_target);

            if (arguments.Conditional == Conditional.IsTrue)
                return string.Format("{0} = {1}", FieldName, param.Name);
            // With target X this yields "field != X or field is null", so a null field counts as
            // not matching X.
            if (arguments.Conditional == Conditional.IsFalse)
                return string.Format("{0} != {1} or {0} is null", FieldName, param.Name);
            throw new UnexpectedConditionalException(arguments.Conditional);
        }
    }
}
