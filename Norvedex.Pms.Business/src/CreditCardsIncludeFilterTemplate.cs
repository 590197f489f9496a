/*
 * Defines a filter that matches users who have a credit card payment account whose displayed
 * number ends with a typed value. It offers only the CardEndsWith conditional, no operand before
 * the conditional, and a text operand. GetQueryCondition turns the chosen value into an SQL
 * condition with its own parameters.
 */
using System;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class CreditCardsIncludeFilterTemplate : IFilterTemplate
    {
        public string FieldText
        {
            get { return _fieldText; }
        }

        public IList<string> FieldNames
        {
            get { return new List<string>(new string[] { _fieldText }); }
        }
        private string _fieldText;

        public IList<Conditional> Conditionals
        {
            get { return _conditionals; }
        }

        /// <summary>
        /// Static, so every instance shares this single-entry list.
        /// </summary>
        private static List<Conditional> _conditionals = new List<Conditional>(new Conditional[] { Conditional.CardEndsWith });

        public CreditCardsIncludeFilterTemplate(string fieldText)
        {
            _fieldText = fieldText;
        }

        public IFilterOperandInfo GetPreConditionalOperand()
        {
            return new NullOperandInfo();
        }

        public IFilterOperandInfo GetOperand(Conditional conditional)
        {
            return new TextFilterOperandInfo(4);
        }

        /// <summary>
        /// The returned condition refers to users.id, so the enclosing query must expose the users
        /// table under that name.
        /// </summary>
        public string GetQueryCondition(DbParamCollection dbparams, Filter arguments)
        {
            if (arguments.Conditional != Conditional.CardEndsWith)
                throw new UnexpectedConditionalException(arguments.Conditional);

            string value = (string)arguments.OperandValues[0];

            // An empty value yields a condition that is never true, so no user matches.
            if (String.IsNullOrEmpty(value))
                return "1=0";

            // The leading wildcard makes LIKE match account numbers that end with the value:
            // "1234" becomes "%1234".
            DbParam param = dbparams.CreateStringParameter("%" + value);
            DbParam tparam = dbparams.CreateStringParameter(PaymentAccountBase.PaymentAccountType.CreditCard);

            return String.Format("exists (select * from paymentaccounts where type = {1} and referenceid = users.id and displayaccountnumber like {0})",
                              param.Name, tparam.Name);
        }
    }
}
