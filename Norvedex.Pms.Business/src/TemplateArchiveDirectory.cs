/*
 * A Bag keyed by TemplateType holding TemplateArchiveDirectoryEntry records, each giving a
 * template's type, code, revision, name, hash and integer doc, html and rtf fields.
 */
using System;

using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class TemplateArchiveDirectory : Bag<TemplateType, TemplateArchiveDirectoryEntry>
	{
		#region Constructors
		public TemplateArchiveDirectory()
		{}
		#endregion
	}

	[Serializable]
	public class TemplateArchiveDirectoryEntry
	{
		public TemplateType type;
		public int code;
		public int revision;
		public string name;
		public string hash;
		public int doc;
		public int html;
		public int rtf;
	}
}
