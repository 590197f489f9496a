/*
 * Loads every non-deleted group invoice with its primary contact's names, its dates, the number of
 * linked reservation sub-invoices, and the adult and child totals of the active lodging containers
 * on linked invoices. DataPortal_Fetch runs the query from GetReader, and for each row SetFields
 * packs the nine columns into a byte blob in a fixed order. GroupInvoiceROInfo keeps only that
 * blob, and its Deserialize reads the values back in the same order on first property access.
 * QuickSearchFilter builds a second collection from prefix matches on names, holding decoded
 * clones rather than blobs.
 */
using System;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;
using System.Data;
using System.IO;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
  /// <summary>A read-only list of Invoices.</summary>
  [Serializable]
  public class GroupInvoiceCollectionROLite : PmsReadOnlyCollectionBase<GroupInvoiceCollectionROLite.GroupInvoiceROInfo>
  {
    #region Business Methods

    /// <summary>Create a new collection.</summary>
    private GroupInvoiceCollectionROLite()
    {
      AllowFind = true;
    }

    #endregion

    #region Factory Methods

    /// <summary>Get a new collection of group invoices.</summary>
    /// <returns>List of invoices.</returns>
    public static GroupInvoiceCollectionROLite Get()
    {
      // The Criteria carries this collection's type, and the portal's result is cast back to it.
      // The rows themselves are loaded in DataPortal_Fetch.
      return (GroupInvoiceCollectionROLite)ClientDataPortal.Fetch(new Criteria());
    }

    #endregion

    #region Data Access

    /// <summary>Read the collection data.</summary>
    protected override void DataPortal_Fetch(object criteria)
    {
      // Items can only be appended while the list is unlocked. It is locked again once every row
      // has been read.
      locked = false; //Do not incur cost of rebuilding this list...
      Log.Debug("GroupList: Beginning query");
      using (IDataReader reader = GetReader())
      {
        while (reader.Read())
        {
          // A fresh stream per row makes each blob hold exactly one record.
          using (MemoryStream m = new MemoryStream())
          {
            using (BinaryWriter w = new BinaryWriter(m))
            {
              SetFields(w, reader);
              GroupInvoiceROInfo item = new GroupInvoiceROInfo(m.ToArray());
              InnerList.Add(item);
            }
          }
        }
      }

      Log.Debug("GroupList: Query done");

      locked = true;
    }

    /// <summary>Fetch a list of group invoice records.</summary>
    private static IDataReader GetReader()
    {
      //Status Types are distracting, but still needed to normalize the queries...
      DbParamCollection dbParams = new DbParamCollection();
      // The status and type values go in as parameters, so the SQL compares against the same
      // constants the business classes use.
      dbParams.CreateStringParameter("@GROUPINVOICE", LinkerType.GroupInvoice);
      dbParams.CreateStringParameter("@DELETED", Status.Deleted);
      dbParams.CreateStringParameter("@RESERVATION", Invoice.InvoiceType.Reservation);
      dbParams.CreateStringParameter("@ACTIVE", Status.Active);
      dbParams.CreateStringParameter("@LODGING", Container.ContainerType.Lodging);
      dbParams.CreateStringParameter("@GROUP", Invoice.InvoiceType.Group);

      // The outer select fixes the column order that SetFields reads by ordinal. Linker rows of
      // the group-invoice type tie a group (Table1ID) to its sub-invoices (Table2ID). The first
      // subquery counts linked reservation invoices, and the second sums adults and children over
      // active lodging containers of linked invoices. ISNULL turns missing names into empty
      // strings, missing counts into 0 and missing dates into the date value of 0, so no column
      // reaches the reader as DBNull.
      String sql =
        @"SELECT [ID], [FirstName], [LastName], [GroupName], [FirstArrival], [LastDeparture],[Reservations], [Adults], [Childs]
FROM ( " +
          @"
            SELECT 
              Invoices.ID AS [ID], 
              ISNULL(Users0.FirstName, '') AS [FirstName], 
              ISNULL(Users0.LastName, '') AS [LastName], 
              ISNULL(Invoices.GroupName, '') AS [GroupName], 
          ISNULL(Invoices.CheckInDate,0) AS [FirstArrival],
          ISNULL(Invoices.CheckOutDate, 0) AS [LastDeparture],  
          ISNULL(SubInvoiceLodgingLineItems.Reservations, 0) AS [Reservations],  
          ISNULL(SubInvoiceLodgingContainers.AdultCount, 0) AS [Adults], 
          ISNULL(SubInvoiceLodgingContainers.ChildCount, 0) AS [Childs]  
        FROM Invoices 
                  Left JOIN Users Users0 ON Invoices.PrimaryContactID = Users0.ID  
            
            LEFT OUTER JOIN -- Count rooms and room-nights for all sub-invoice line items
                (
                  SELECT LJ.Table1ID as InvoiceID,COUNT(*) as Reservations  
                    FROM Invoices LI 
                      JOIN Linker LJ ON LJ.Type = @GROUPINVOICE and LJ.Table2ID = LI.ID and LJ.Status <> @DELETED 
                        WHERE LI.Status<>'Deleted' and LI.Type = @RESERVATION
                          GROUP BY LJ.Table1ID
                 ) SubInvoiceLodgingLineItems
                   ON SubInvoiceLodgingLineItems.InvoiceID = Invoices.ID
                   
            LEFT OUTER JOIN -- Count Adults and Children on all sub-invoices 
                (
                  SELECT LJ.Table1ID as InvoiceID, SUM(C.AdultCount) as AdultCount, SUM(C.ChildCount) as ChildCount
                    FROM Containers C
                      JOIN Linker LJ ON LJ.Type = @GROUPINVOICE and LJ.Table2ID = C.InvoiceID and LJ.Status <> @DELETED  
                        WHERE C.Status = @ACTIVE and C.Type = @LODGING
                          GROUP BY LJ.Table1ID
                 ) SubInvoiceLodgingContainers
                   ON SubInvoiceLodgingContainers.InvoiceID = Invoices.ID

        WHERE Invoices.Status <> @DELETED AND Invoices.Type = @GROUP
     ) QUERY ";


      // The reader is returned open; DataPortal_Fetch disposes it through its using block.
      IDataReader reader = Db.ExecuteReader(sql, dbParams.ToArray());
      return reader;
    }
    #endregion

    /// <summary>
    /// An item matches when its trimmed last name, first name or group name starts with the trimmed
    /// text, ignoring case: 'smi' matches LastName 'Smith'. An empty or all-blank text matches
    /// every item, and a null text throws at Trim.
    /// </summary>
    public GroupInvoiceCollectionROLite QuickSearchFilter(string lookFor)
    {
      string query = lookFor.Trim();
      GroupInvoiceCollectionROLite result = new GroupInvoiceCollectionROLite();

      foreach (GroupInvoiceROInfo info in base.InnerList)
      {
        if (!(info.LastName??"").Trim().StartsWith(query, StringComparison.InvariantCultureIgnoreCase) &&
            !(info.FirstName??"").Trim().StartsWith(query, StringComparison.InvariantCultureIgnoreCase) &&
            !(info.GroupName??"").Trim().StartsWith(query, StringComparison.InvariantCultureIgnoreCase))
          continue;

        // Clone decodes the item, so the new collection holds already-decoded values with no blob.
        result.InnerList.Add(info.Clone());

      }

      return result;

    }


    /// <summary>
    /// Writes in the exact order Deserialize reads: ID as a double, three length-prefixed strings,
    /// the two dates as strings from Lib.EncodeDate, then three Int32 counts. Changing one side
    /// without the other misreads every later field.
    /// </summary>
    private void SetFields(BinaryWriter writer, IDataReader reader)
    {
      writer.Write(reader.GetDouble(0));
      writer.Write(reader.GetString(1));
      writer.Write(reader.GetString(2));
      writer.Write(reader.GetString(3));
      writer.Write(Lib.EncodeDate(reader.GetDateTime(4)));
      writer.Write(Lib.EncodeDate(reader.GetDateTime(5)));
      writer.Write(reader.GetInt32(6));
      writer.Write(reader.GetInt32(7));
      writer.Write(reader.GetInt32(8));
    }

    /// <summary>Class describing invoice information.</summary>
    [Serializable]
    public struct GroupInvoiceROInfo
    {
      #region Internal Methods

      /// <summary>
      /// Decode the stored data into the fields on first access.
      /// </summary> 
      private void Deserialize()
      {
        // A null blob means the values are already decoded, or the item was made by Clone, so the
        // fields are used as they are.
        if (_blob == null) return;

        using (MemoryStream m = new MemoryStream(_blob))
        {
          using (BinaryReader reader = new BinaryReader(m))
          {
            _id = reader.ReadDouble();
            _firstName = reader.ReadString();
            _lastName = reader.ReadString();
            _groupName = reader.ReadString();
            _checkInDate = Lib.DecodeDate(reader.ReadString());
            _checkOutDate = Lib.DecodeDate(reader.ReadString());
            _numberInvoices = reader.ReadInt32();
            _adultCount = reader.ReadInt32();
            _childCount = reader.ReadInt32();
          }
        }

        // Clearing the blob stops later accesses from decoding again. Because this is a struct,
        // both the decode and the clearing apply only to the copy the property was called on.
        _blob = null;
      }

      #endregion


      #region Internal Data

      /// <summary>
      /// Only the blob is serialized; the decoded fields below are marked NonSerialized.
      /// </summary>
      private byte[] _blob;

      [NonSerialized]
      private double _id;
      [NonSerialized]
      private string _firstName;
      [NonSerialized]
      private string _lastName;
      [NonSerialized]
      private DateTime? _checkInDate;
      [NonSerialized]
      private DateTime? _checkOutDate;
      [NonSerialized]
      private string _groupName;
      [NonSerialized]
      private int _numberInvoices;
      [NonSerialized]
      private int _adultCount;
      [NonSerialized]
      private int _childCount;
      #endregion


      #region Properties

      public double ID
      {
        get
        {
          this.Deserialize();
          return _id;
        }
      }

      public DateTime? CheckInDate
      {
        get
        {
          this.Deserialize();
          return _checkInDate;
        }
      }

      public DateTime? CheckOutDate
      {
        get
        {
          this.Deserialize();
          return _checkOutDate;
        }
      }

      public string GroupName
      {
        get
        {
          this.Deserialize();
          return _groupName;
        }
      }

      public string FirstName
      {
        get
        {
          this.Deserialize();
          return _firstName;
        }
      }

      public string LastName
      {
        get
        {
          this.Deserialize();
          return _lastName;
        }
      }


      /// <summary>
      /// Built from the decoded first and last names on each call; it is not one of the stored
      /// fields.
      /// </summary>
      public string ContactName
      {
        get
        {
          this.Deserialize();
          return Str.SmartConcatenate(" ", _firstName, _lastName);
        }
      }

      public int NumberInvoices
      {
        get
        {
          this.Deserialize();
          return _numberInvoices;
        }
      }

      public int AdultCount
      {
        get
        {
          this.Deserialize();
          // Counts are reported only when at least one linked reservation invoice was counted. A
          // group whose linked containers total 3 adults but whose Reservations value is 0 reports
          // 0 adults.
          if (_numberInvoices <= 0) return 0;
          return _adultCount;
        }
      }

      public int ChildCount
      {
        get
        {
          this.Deserialize();
          if (_numberInvoices <= 0) return 0;
          return _childCount;
        }
      }

      public int GuestCount
      {
        get
        {
          this.Deserialize();
          if (_numberInvoices <= 0) return 0;
          // The stored totals are summed, so 2 adults and 1 child give 3.
          return _adultCount + _childCount;
        }
      }

      #endregion

      #region Constructor
      /// <summary>
      /// A struct constructor must assign every field. The decoded fields start at defaults and are
      /// filled by Deserialize on first access.
      /// </summary>
      public GroupInvoiceROInfo(byte[] blob)
      {
        _blob = blob;
        _id = 0;
        _firstName = null;
        _lastName = null;
        _checkInDate = null;
        _checkOutDate = null;
        _groupName = null;
        _numberInvoices = 0;
        _adultCount = 0;
        _childCount = 0;
      }
      #endregion

      /// <summary>
      /// Returns an item whose fields hold the decoded values directly. Its null _blob makes its
      /// own Deserialize calls return at once.
      /// </summary>
      public GroupInvoiceROInfo Clone()
      {
        GroupInvoiceROInfo result;
        result._blob = null;

        this.Deserialize();
        result._id = _id;
        result._firstName = _firstName;
        result._lastName = _lastName;
        result._checkInDate = _checkInDate;
        result._checkOutDate = _checkOutDate;
        result._groupName = _groupName;
        result._numberInvoices = _numberInvoices;
        result._adultCount = _adultCount;
        result._childCount = _childCount;

        return result;
      }

    }

    [Serializable]
    public class Criteria : CriteriaBase
    {
      public Criteria()
        : base(typeof(GroupInvoiceCollectionROLite))
      {
      }
    }
  }
}
