/*
 * Stores one attribute of an HTML element as a name and a value and renders it three ways.
 * ToString writes the value raw, HTML passes it through HtmlEncoder.EncodeValue, and XHTML also
 * lowercases the name. A null value renders the bare name, as for a boolean attribute such as
 * checked.
 */
using System;

namespace Norvedex.Common.HtmlParser
{
	/// <summary>
	/// Summary description for HTMLAttribute
	/// </summary>
	public class HtmlAttribute
	{
		protected String mName;
		protected String mValue;


		//Default constructor
		public HtmlAttribute()
		{
			// A new attribute is named "Unnamed" with an empty value, so it renders as Unnamed=""
			// rather than as a bare name.
			mName = "Unnamed";
			mValue = "";
		}
		//Constructor with name and value
		public HtmlAttribute( String name, String value)
		{
			mName = name;
			mValue = value;
		}

		[
			System.ComponentModel.Category("General"),
			System.ComponentModel.Description("The name of the attribute")
		]
		public string Name
		{
			get{return mName;}
			set{mName = value;}
		}
		[
			System.ComponentModel.Category("General"),
			System.ComponentModel.Description("The value of the attribute")
		]
		public string Value
		{
			get{return mValue;}
			set{mValue = value;}
		}

		/// <summary>
		/// The value goes between the quotes without encoding; the HTML and XHTML properties are
		/// the encoded forms.
		/// </summary>
		public override string ToString()
		{
			if(mValue != null)
				return mName + "=\"" + mValue + "\"";
			else 
				return mName;
		}
		
		[ 
			System.ComponentModel.Description("The HTML to represent this attribute"),
			System.ComponentModel.Category("Output")
		]
		public string HTML
		{
			get
			{
				if(mValue != null)
					return mName + "=\"" + HtmlEncoder.EncodeValue( mValue ) + "\"";
				else
					return mName;
			}
		}

		[ System.ComponentModel.Category("Output"),
		  System.ComponentModel.Description("The XHTML to represent this attribute")
		]
		public string XHTML
		{
			get
			{
				// Only the name is lowercased, so onClick becomes onclick while the value keeps
				// its case.
				if(mValue != null)
					return mName.ToLower() + "=\"" + HtmlEncoder.EncodeValue( mValue ) + "\"";
				else
					return mName.ToLower();
			}
		}
	}
}
