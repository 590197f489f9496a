/*
 * Describes one stored card record as a <pan> XML element with no namespace. It carries an id
 * attribute, masked and digest values, name, creation date, card type and a nested reveals
 * element.
 */
using System;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
	[XmlRoot(IsNullable = false, ElementName = "pan", Namespace = "")]
	[Serializable()]
	public class HapiPan : HapiBaseObject<HapiPan>
	{
		public HapiPan()
		{
			// Starting with a non-null Reveals keeps the property usable when the XML being read
			// has no reveals element.
			Reveals = new Reveals();
		}

		[XmlAttribute("id")] public string ID { get; set; }

		[XmlElement("maskedValue")] public string MaskedValue { get; set; }

		[XmlElement("digestValue")] public string DigestValue { get; set; }

		[XmlElement("name")] public string Name { get; set; }

		[XmlElement("createDate")] public DateTime CreateDate { get; set; }

		[XmlElement("cardType")] public string CardType { get; set; }

		[XmlElement("reveals")] public Reveals Reveals { get; set; }
	}
}
