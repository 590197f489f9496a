/*
 * Defines XML-serializable hints that describe elements and attributes by name, namespace URI and
 * prefix. PathHint holds the namespace data and returns empty strings for unset values.
 * AttributeHint stores its value entity-escaped via XmlHelper and unescapes it on read.
 * ElementHint owns a keyed collection of attribute hints. Both collection types key items by Name,
 * and the FromXml methods rebuild hints through XmlHelper.Deserialize.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Norvedex.Common.Xml
{
    [Serializable,
    XmlRoot("Hint"),
    ]
    public abstract class PathHint
    {
        private string _namespaceUri;
        private string _prefix;

        protected PathHint()
        {
        }

        [XmlAttribute]
            public string NamespaceUri
        {
            get { return _namespaceUri ?? String.Empty; }
            set { _namespaceUri = value; }
        }

        [XmlAttribute]
            public string Prefix
        {
            get { return _prefix ?? String.Empty; }
            set { _prefix = value; }
        }

        [XmlIgnore]
            public abstract XmlNodeType NodeType { get; }
    }

    [Serializable]
    public class AttributeHint : PathHint
    {
        private string _name = String.Empty;
        private string _value = String.Empty;

        public AttributeHint()
        {
        }

        /// <summary>
        /// Writes the fields directly, so neither the non-empty name check nor the escaping done by
        /// the property setters applies here.
        /// </summary>
        public AttributeHint(string name, string value) : this()
        {
            _name = name;
            _value = value;
        }

        [XmlAttribute]
            public string Name
        {
            get { return _name; }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new ArgumentNullException("Name");

                _name = value;
            }
        }

        [XmlAttribute]
            public string Value
        {
            // The stored form is escaped, so reading returns what the setter was given. A null
            // assignment reads back as an empty string.
            get { return XmlHelper.UnescapeEntities(_value); }
            set
            {
                if (value == null)
                    value = String.Empty;

                _value = XmlHelper.EscapeEntities(value);
            }
        }

        public static AttributeHint FromXml(string source)
        {
            return XmlHelper.Deserialize<AttributeHint>(source);
        }

        public override XmlNodeType NodeType
        {
            get { return XmlNodeType.Attribute; }
        }
    }

    [Serializable]
    public class AttributeHintCollection : System.Collections.ObjectModel.KeyedCollection<string, AttributeHint>
    {
        /// <summary>
        /// The key is taken when an item is inserted, so renaming an AttributeHint afterwards does
        /// not re-key it. Adding a second hint with the same name throws ArgumentException.
        /// </summary>
        protected override string GetKeyForItem(AttributeHint item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (String.IsNullOrEmpty(item.Name))
                throw new InvalidOperationException("AttributeHint must have a name before it can be included in a collection.");

            return item.Name;
        }
    }

    public class ElementHint : PathHint
    {
        private string _name;
        private AttributeHintCollection _attributeHints;

        public ElementHint()
        {
        }

        /// <summary>
        /// Accepts an empty name. The Name setter would reject it, and GetKeyForItem refuses it
        /// when the hint is added to a collection.
        /// </summary>
        public ElementHint(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            _name = name;
        }

        [XmlAttribute]
            public string Name
        {
            get { return _name; }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new ArgumentNullException("value");

                _name = value;
            }
        }

        /// <summary>
        /// The property is getter-only, so XmlSerializer fills the lazily created collection by
        /// adding each Attribute child to it during deserialization.
        /// </summary>
        [XmlElement("Attribute", typeof (AttributeHint))]
            public AttributeHintCollection AttributeHints
        {
            get
            {
                if (_attributeHints == null)
                    _attributeHints = new AttributeHintCollection();

                return _attributeHints;
            }
        }

        public static ElementHint FromXml(string source)
        {
            return XmlHelper.Deserialize<ElementHint>(source);
        }

        [XmlIgnore]
            public override XmlNodeType NodeType
        {
            get { return XmlNodeType.Element; }
        }
    }

    public class ElementHintCollection : System.Collections.ObjectModel.KeyedCollection<string, ElementHint>
    {
        /// <summary>
        /// Same keying rules as AttributeHintCollection: null items and unnamed hints throw, and
        /// names must be unique.
        /// </summary>
        protected override string GetKeyForItem(ElementHint item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (String.IsNullOrEmpty(item.Name))
                throw new InvalidOperationException("AttributeHint must have a name before it can be included in a collection.");

            return item.Name;
        }
    }
}
