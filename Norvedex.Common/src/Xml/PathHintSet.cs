/*
 * Root of a serialized hint tree: a PathHint that holds a keyed collection of ElementHint items,
 * with GetHintForElement looking one up by name.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Norvedex.Common.Xml
{
    [Serializable]
    [XmlRoot("PathHintSet")]
    public class PathHintSet : PathHint
    {
        ElementHintCollection _elementHints;

        public PathHintSet()
        {
        }

        [XmlElement("Element", typeof (ElementHint))]
            public ElementHintCollection ElementHints
        {
            get
            {
                if (_elementHints == null)
                    _elementHints = new ElementHintCollection();

                return _elementHints;
            }
        }

        /// <summary>
        /// The keyed indexer throws for an unknown or null name. That exception is swallowed and
        /// null is returned, unless Lib.IsSystemCriticalException reports it as critical, in which
        /// case it is rethrown.
        /// </summary>
        public ElementHint GetHintForElement(string elementName)
        {
            ElementHint hint = null;
            try
            {
                ElementHint foundHint = ElementHints[elementName];

                if (foundHint != null)
                    hint = foundHint;
            }
            catch (Exception ex)
            {
                if (Lib.IsSystemCriticalException(ex))
                    throw;
            }

            return hint;
        }

        public static PathHintSet FromXml(string source)
        {
            return XmlHelper.Deserialize<PathHintSet>(source);
        }

        /// <summary>
        /// Returns None, since the set itself stands for no single element or attribute.
        /// </summary>
        public override XmlNodeType NodeType
        {
            get { return XmlNodeType.None; }
        }
    }
}
