/*
 * Loads active rows of the MetaAttributes table into a read-only list of value structs. Criteria
 * carries the category, optional name, record IDs, ordinal filter and sort order; Get sends it
 * through ClientDataPortal, and DataPortal_Fetch builds the SQL, fills one struct per row with
 * SetFields and appends it while the list is unlocked. ToRecordIDBasedDictionary then indexes the
 * loaded rows by record ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;

namespace Norvedex.Pms.Business
{
	[Serializable] 
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1903:UseOnlyApiFromTargetedFramework")]
	public struct MetaAttributeCollectionROInfo
	{
		private double _id;
		public double ID { get { return _id; } set { _id = value; } }
		public Status Status;
		public string Category;
		public string Name;
		public double? RecordID;
		public decimal? NumberValue;
		private string _stringValue;
		public string StringValue { get { return _stringValue; } set { _stringValue = value; } }
		/// <summary>
		/// Only the exact string "Y" is true; null, "y" and "N" all give false.
		/// </summary>
		public bool BoolValue { get { return StringValue == "Y"; } }
		public DateTime? DateTimeValue;
		public int? Ordinal;

		private byte[] _blobValue;
		public byte[] BlobValue { get { return _blobValue; } set { _blobValue = value; } }
	  private Image _blobImage;
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1903:UseOnlyApiFromTargetedFramework")]
	  public Image BlobAsImage
	  {
			get
			{
				if (_blobValue == null)
					return null;
				
				if (_blobImage == null)
				{
					// The stream is left open for the image's lifetime, as Image.FromStream requires.
					MemoryStream ms = new MemoryStream(_blobValue);
					_blobImage = Image.FromStream(ms);
				}

				return _blobImage;
      }
    }
	}

	[Serializable]
	public class MetaAttributeCollectionRO : PmsReadOnlyCollectionBase<MetaAttributeCollectionROInfo>
	{
		[Serializable]
		public class Criteria : Norvedex.Common.CriteriaBase
		{
			private List<double> _recordIDs;
			private MetaCategory _category;
			private string _name;
			/// <summary>
			/// When false, the query selects NULL AS BlobValue, so BlobValue stays null.
			/// </summary>
			public bool GetBlobs = false;
			public MetaCategory Category { get { return _category;} } 
			public string Name { get { return _name; } } 
			/// <summary>
			/// Used in the SQL only if it passes IsSafeOrderBy; otherwise the default order
			/// applies.
			/// </summary>
			public string OrderBy = "Ordinal, StringValue";
		
			public int? ReturnOnlyOrdinalEqualTo = null;

			/// <summary>
			/// Each entity in the list is cast to IPmsBusinessBase for its ID; a null list starts
			/// with no record IDs.
			/// </summary>
			public Criteria(CollectionBase entityList, MetaCategory category, string name)
				: base(typeof(MetaAttributeCollectionRO))
			{
				_recordIDs = new List<double>();

				if (entityList != null)
				{
					foreach (IPmsBusinessBase entity in entityList)
					{
						_recordIDs.Add(entity.ID);
					}
				}
				_category = category;
				_name = name;
			}

			public void AddRecordID(double recordID)
			{
				_recordIDs.Add(recordID);
			}
			
			public string GetCommaSeparatedListOfRecordIDs()
			{
				// Empty when no record IDs were added, which removes the RecordID filter from the
				// query.
				return Norvedex.Common.Str.CommaSeparatedList(_recordIDs);
			}
		}

		private MetaAttributeCollectionRO()
		{
		}

		public static MetaAttributeCollectionRO Get(Criteria criteria)
		{
			return (MetaAttributeCollectionRO)Norvedex.Common.ClientDataPortal.Fetch(criteria);
		}

		private static bool IsSafeOrderBy(string orderBy)
		{
			// Allows only letters, digits, underscores, whitespace, commas, dots and square
			// brackets; "Ordinal DESC, Name" passes, while null, empty text or text with a quote
			// or semicolon fails.
			return !String.IsNullOrEmpty(orderBy) && Regex.IsMatch(orderBy, @"^[A-Za-z0-9_\s,\.\[\]]+$");
		}

		protected override void DataPortal_Fetch(object c)
		{
			Criteria criteria = (Criteria)c;
			
			// Unlocked so rows can be added; relocked once reading ends.
			locked = false;

			// Do custom SQL generation here.
			string sqlName = "";
			// The name clause is added only for a non-empty name, though the @Name parameter is
			// always passed.
			if (Norvedex.Common.Str.IsEmpty(criteria.Name) == false)
			{
				sqlName += " AND Name = @Name ";
			}

			if (criteria.ReturnOnlyOrdinalEqualTo.HasValue)
			{
				// The ordinal is an int, so its text is placed directly into the SQL.
				sqlName += " AND Ordinal = " + criteria.ReturnOnlyOrdinalEqualTo.Value + " ";
			}

			string orderBy = IsSafeOrderBy(criteria.OrderBy) ? criteria.OrderBy : "Ordinal, StringValue";

			// Without record IDs, every active attribute of the category matches; the RecordID
			// list is placed into the SQL as text.
			string commandText = @"
                SELECT ID, Status, Category, Name, RecordID, NumberValue, StringValue, DateValue, Ordinal, " + (criteria.GetBlobs ? "BlobValue" : "NULL AS BlobValue") + @"
                FROM MetaAttributes 
                WHERE Status = @Active " +
								(
								(!String.IsNullOrEmpty(criteria.GetCommaSeparatedListOfRecordIDs())) ?
									"AND RecordID in( " + criteria.GetCommaSeparatedListOfRecordIDs() + " )"
									 : ""
								)+
								"AND Category = @Category" + sqlName + " ORDER BY " + orderBy;
			
			using (IDataReader reader = Norvedex.Common.Data.Db.ExecuteReader(
				commandText,
				Norvedex.Common.Data.DbParam.StringIn("@Active", Status.Active.ToString()),
				Norvedex.Common.Data.DbParam.StringIn("@Category", criteria.Category.ToString()),
				Norvedex.Common.Data.DbParam.StringIn("@Name", criteria.Name)
				))
			{
				while (reader.Read())
				{
					MetaAttributeCollectionROInfo meta = new MetaAttributeCollectionROInfo();
					SetFields(ref meta, reader);
					InnerList.Add(meta);
				}
			}
			locked = true;
		}

		private static void SetFields(ref MetaAttributeCollectionROInfo meta, IDataReader reader)
		{
			Norvedex.Common.Data.NullableDataReader nReader = new Norvedex.Common.Data.NullableDataReader(reader);
			// The getters take no column argument, so these calls follow the SELECT list order;
			// changing one means changing the other.
			meta.ID = (double)nReader.GetDouble();
			// Parsed case-sensitively; status text that matches no Status member throws.
			meta.Status = (Status)Enum.Parse(typeof(Status), nReader.GetString(), false);
			meta.Category = nReader.GetString();
			meta.Name = nReader.GetString();
			meta.RecordID = nReader.GetDouble();
			meta.NumberValue = nReader.GetDecimal();
			meta.StringValue = nReader.GetString();
			meta.DateTimeValue = nReader.GetDateTime();
			meta.Ordinal = nReader.GetInt32();
			meta.BlobValue = nReader.GetBlob();
		}


		public Dictionary<double, MetaAttributeCollectionROInfo> ToRecordIDBasedDictionary()
		{
			Dictionary<double, MetaAttributeCollectionROInfo> dict = new Dictionary<double, MetaAttributeCollectionROInfo>(InnerList.Count);
			foreach(MetaAttributeCollectionROInfo info in InnerList)
			{
				// Handle duplicates gracefully
				if(info.RecordID == null)
				{
					Norvedex.Common.Log.Warn("MetaAttributeCollectionRO.ToRecordIDBasedDictionary: " +
						"Trying to add metaattribute " + info.ID + "to list - but it has no record ID");
					continue;
				}
				// For a duplicate record ID the first row read is kept, so the ORDER BY decides
				// which one wins.
				if(dict.ContainsKey((double) info.RecordID))
				{
					Norvedex.Common.Log.Warn(
						"MetaAttributeCollectionRO.ToRecordIDBasedDictionary: " +
						"Trying to add metaattribute " + info.ID + "to list - but its record ID " + (double) info.RecordID + " already exists in list");
					continue;
				}

				dict.Add((double) info.RecordID, info);
			}
			return dict;
		}
	}
}
