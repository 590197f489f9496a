/*
 * Wraps Conditional values so they can be shown by name, converting a list one item per element
 * while keeping the original value reachable through Value.
 */
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Pms.Business.Resources;

namespace Norvedex.Pms.Business
{
    public class BindableConditional
    {
        private Conditional _value;

        public BindableConditional(Conditional value)
        {
            _value = value;
        }

        public Conditional Value
        {
            get { return _value; }
        }

        public string Name
        {
            // The display text is read from the NameAttribute on the wrapped value on every call,
            // not cached.
            get { return NameAttribute.GetValue(_value); }
        }

        public static IList<BindableConditional> GetListFromConditionalList(IList<Conditional> conditionals)
        {
            List<BindableConditional> list = new List<BindableConditional>();
            // A null input yields an empty list rather than null.
            if (conditionals == null)
                return list;
            foreach (Conditional c in conditionals)
            {
                list.Add(new BindableConditional(c));
            }
            return list;
        }
    }
}
