using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Norvedex.Common.HAPI;

namespace Norvedex.Common.HAPI
{
	/// <summary>
	/// Serialized as a root &lt;sensitiveForm&gt; element. Fields may arrive either wrapped in
	/// &lt;fields&gt; or bare, and both forms land in Field.
	/// </summary>
	[XmlRoot(IsNullable = false, ElementName = "sensitiveForm", Namespace = "")]
	[Serializable()]
	public class HapiSensitiveForm : HapiBaseObject<HapiSensitiveForm>
	{
		[Serializable()]
		public class FormFields
		{
			public FormFields()
			{
				PublicUrl = new PublicURL();
			}

			[XmlElement("formFieldStatus")] 
			public string Status { get; set; }

			[XmlElement("name")] 
			public string Name { get; set; }

			[XmlElement("publicUrl")] 
			public PublicURL PublicUrl { get; set; }

			[XmlElement("lastEditVersion")]
			public string LastEditVersion { get; set; }

			[XmlElement("cardType")] 
			public string CardType { get; set; }

			[XmlElement("optional")] 
			public bool Optional { get; set; }

			[XmlElement("empty")] 
			public bool Empty { get; set; }
		}

		[Serializable()]
		public class PublicURL
		{
			[XmlAttribute("id")] 
			public string ID { get; set; }

			[XmlAttribute("href")] 
			public string Href { get; set; }
		}

		public enum Type
		{
			[HapiName("pan")]
			Pan,

			[HapiName("pancvn")]
			Pancvn,

			[HapiName("cvn")]
			Cvn,

			[HapiName("trackdata")]
			TrackData,
		}

		[XmlAttribute("id")] 
		public string Id { get; set; }

		[XmlArray("fields")]
		[XmlArrayItem("field")]
		public List<FormFields> Field { get; set; }

		// defect. HAPI REST API does not exactly conform and returns <field>s,
		//  even when <fields><field>s. So we have to check both.
		// << HAPI BUG >>
		[XmlElement("field")]
		public List<FormFields> Field2
		{
			get { return Field; }
			set { Field = value; }
		}
		// ^^ HAPI BUG ^^
		// Comment above sets List<FormFields> Field, thus this must
		//   be kept in sync with Field.

		public HapiSensitiveForm()
		{
			// Field starts empty, so GetField can loop over it without a null check.
			Field = new List<FormFields>();
		}

		/// <summary>
		/// Get the form field based on its type
		/// </summary>
		public FormFields GetField(Type type)
		{
			// HAPI uses "cvn"
			string name = type == Type.Pan ? "pan" : "cvn";

			if (type == Type.TrackData)
			{
				name = "trackdata";
			}

			// Returns the first field whose name matches exactly and case-sensitively, or null
			// when none does.
			foreach (FormFields field in Field)
			{
				if (field.Name == name)
				{
					return field;
				}
			}
			
			return null;
		}

		/// <summary>
		/// For convenience
		/// </summary>
		public string GetUrl(Type type)
		{
			FormFields field = GetField(type);
			if (field != null)
			{
				return field.PublicUrl.Href;
			}

			// A missing field yields an empty string, never null.
			return "";
		}
	}
}
