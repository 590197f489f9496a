/*
 * Reads a bzip2-compressed, tab-separated text stream fully in the constructor into a map from zip
 * code to city, state and the fixed country "USA"; Lookup returns null for a null or unknown zip.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Norvedex.Common;
using ICSharpCode.SharpZipLib.BZip2;

namespace Norvedex.Pms.Business
{
  public class ZipLookupRecord
  {
    public string City;
    public string State;
    public string Country;

    public ZipLookupRecord ( string city, string state, string country )
    {
      City = city;
      State = state;
      Country = country;
    }
  }

  public class ZipUS : IZipLookup
  {
    private Dictionary<string, ZipLookupRecord> _lookups = new ();

    public ZipUS ( Stream bz2stream )
    {
      BZip2InputStream bzis = new ( bz2stream );
      StreamReader str = new ( bzis );
      string line;
      while ( ( line = str.ReadLine ( ) ) != null )
      {
        var split = line.Split ( '\t' );
        // The third column is the key, so a zip repeated on a later line replaces the earlier
        // record.
        _lookups [ split [ 2 ] ] = new ZipLookupRecord ( split [ 0 ], split [ 1 ], "USA" );
      }
    }

    public ZipLookupRecord Lookup ( string zip )
    {
      if ( zip == null )
        return null;

      if ( _lookups.TryGetValue ( zip, out ZipLookupRecord r ) )
        return r;

      return null;
    }
  }
}
