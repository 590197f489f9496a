/*
 * Loads a read-only list of active companies from the Companies table, with an optional extra
 * filter. The static Get overloads send either an empty Criteria or a FilterCriteria through the
 * client data portal, which ends in DataPortal_Fetch. That method builds the SQL, reads each row
 * into a CompanyCollectionROInfo struct through SetFields, and appends it to the inner list.
 * Adding is only possible while the collection is unlocked, so the fetch unlocks first and locks
 * again after the last row.
 */
using System;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Data;
using System.Data;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class CompanyCollectionRO : PmsReadOnlyCollectionBase<CompanyCollectionRO.CompanyCollectionROInfo>
	{
		#region Constructors

		private CompanyCollectionRO()
		{}

		#endregion

		#region Criteria

		/// <summary>
		/// Empty marker type: passing it to the fetch means "no extra filter", so only the Status =
		/// Active condition applies.
		/// </summary>
		[Serializable]
		public class Criteria
		{
		}

		#endregion

		#region DataPortal Hooks

		public static CompanyCollectionRO Get()
		{
			return (CompanyCollectionRO)ClientDataPortal.Fetch(new Criteria());
		}

		public static CompanyCollectionRO Get(FilterCriteria fc)
		{
			return (CompanyCollectionRO)ClientDataPortal.Fetch(fc);
		}

		/// <summary>
		/// Any criteria object that is not a FilterCriteria, including Criteria, gets the
		/// unfiltered active-only query.
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
			// The list must be unlocked before InnerList.Add is called and is locked again once
			// reading ends, so callers get a collection they cannot change.
			locked = false;
			DbParamCollection parameters = new DbParamCollection();
			// The status is compared as the enum's name text, the same form SetFields parses back
			// with Enum.Parse.
			parameters.CreateStringParameter("@Active", Status.Active.ToString());
			string sql = @"SELECT ID, Status, Type, ParentCompanyID, Name, AddrStreet1, 
					AddrStreet2, AddrCity, AddrState, AddrZip, AddrCountry, Phone1, Phone2, 
					Fax, Url, Email, Notes, MetaXml FROM Companies WHERE Status = @Active";

			if (criteria is FilterCriteria)
			{
				FilterCriteria fc = criteria as FilterCriteria;
				// The filter adds its own parameters to the same collection that already holds
				// @Active, so one parameter array serves the whole statement.
				string conditionsPart = fc.GenerateConditionsAndParameters(parameters);
				// The filter text is wrapped in parentheses so an OR inside it cannot escape the
				// Status = @Active restriction, e.g. "A or B" becomes "... WHERE Status = @Active
				// and (A or B)".
				sql = string.Format("{0} and ({1})", sql, conditionsPart);
			}

			using (IDataReader reader = Db.ExecuteReader(sql, parameters.ToArray()))
			{
				while (reader.Read())
				{
					CompanyCollectionROInfo company = new CompanyCollectionROInfo();
					// The struct is passed by ref so the field assignments land on this local
					// variable; without ref they would change a copy and an empty record would be
					// added.
					SetFields(ref company, reader);

					InnerList.Add(company);
				}
			}
			locked = true;
		}

		/// <summary>
		/// Column ordinals 0 to 17 follow the order of the SELECT list in DataPortal_Fetch; a
		/// change to that list needs the same change here.
		/// </summary>
		private static void SetFields(ref CompanyCollectionROInfo company, IDataReader reader)
		{
			company.ID = reader.GetDouble(0);
			// Status and Type are stored as enum names and parsed back; text that matches no enum
			// member makes Enum.Parse throw, which ends the whole fetch.
			company.Status = (Status)Enum.Parse(typeof(Status), reader.GetString(1));
			company.Type = (Company.CompanyType)Enum.Parse(typeof(Company.CompanyType), reader.GetString(2));

			// A missing parent company is kept as a null double? rather than a default of zero.
			if (reader.IsDBNull(3))
				company.ParentCompanyID = null;
			else
			company.ParentCompanyID = reader.GetDouble(3);

			company.Name = reader.GetString(4);
			// Optional text columns become null rather than empty strings when the database value
			// is NULL.
			company.AddressStreet1 = reader.IsDBNull(5) ? null : reader.GetString(5);
			company.AddressStreet2 = reader.IsDBNull(6) ? null : reader.GetString(6);
			company.AddressCity = reader.IsDBNull(7) ? null : reader.GetString(7);
			company.AddressState = reader.IsDBNull(8) ? null : reader.GetString(8);
			company.AddressZip = reader.IsDBNull(9) ? null : reader.GetString(9);
			company.AddressCountry = reader.IsDBNull(10) ? null : reader.GetString(10);
			company.Phone1 = reader.IsDBNull(11) ? null : reader.GetString(11);
			company.Phone2 = reader.IsDBNull(12) ? null : reader.GetString(12);
			company.Fax = reader.IsDBNull(13) ? null : reader.GetString(13);
			company.Url = reader.IsDBNull(14) ? null : reader.GetString(14);
			company.Email = reader.IsDBNull(15) ? null : reader.GetString(15);
			company.Notes = reader.IsDBNull(16) ? null : reader.GetString(16);
			company.MetaXml = reader.IsDBNull(17) ? null : reader.GetString(17);
		}

		#endregion

		#region Inner Class

		/// <summary>
		/// Value type holding one company row; because it is a struct, reading an item out of the
		/// collection yields a copy, so setting its properties does not change the stored entry.
		/// </summary>
		[Serializable]
		public struct CompanyCollectionROInfo
		{
			private double _id;
			private Status _status;
			private Company.CompanyType _type;
			private double? _parentCompanyID;
			private string _name;
			private string _addrStreet1;
			private string _addrStreet2;
			private string _addrCity;
			private string _addrState;
			private string _addrZip;
			private string _addrCountry;
			private string _phone1;
			private string _phone2;
			private string _fax;
			private string _url;
			private string _email;
			private string _notes;
			private string _metaXml;

			public double ID
			{
				get { return _id; }
				set { _id = value;}
			}

			public Status Status
			{
				get { return _status; }
				set { _status = value;}
			}

			public Company.CompanyType Type
			{
				get { return _type; }
				set {_type = value;}
			}

			public double? ParentCompanyID
			{
				get { return _parentCompanyID; }
				set { _parentCompanyID = value;}
			}

			public string Name
			{
				get { return _name; }
				set { _name = value;}
			}

			public string AddressStreet1
			{
				get { return _addrStreet1; }
				set { _addrStreet1 = value;}
			}

			public string AddressStreet2
			{
				get { return _addrStreet2; }
				set { _addrStreet2 = value;}
			}

			public string AddressCity
			{
				get { return _addrCity; }
				set { _addrCity = value;}
			}

			public string AddressState
			{
				get { return _addrState; }
				set { _addrState = value;}
			}

			public string AddressZip
			{
				get { return _addrZip; }
				set { _addrZip = value;}
			}

			public string AddressCountry
			{
				get { return _addrCountry; }
				set { _addrCountry = value;}
			}

			public string Phone1
			{
				get { return _phone1; }
				set { _phone1 = value;}
			}

			public string Phone2
			{
				get { return _phone2; }
				set { _phone2 = value;}
			}

			public string Fax
			{
				get { return _fax; }
				set { _fax = value;}
			}

			public string Url
			{
				get { return _url; }
				set { _url = value;}
			}

			public string Email
			{
				get { return _email; }
				set { _email = value;}
			}

			public string Notes
			{
				get { return _notes; }
				set { _notes = value;}
			}

			public string MetaXml
			{
				get { return _metaXml; }
				set { _metaXml = value;}
			}
		}

		#endregion
	}
}
