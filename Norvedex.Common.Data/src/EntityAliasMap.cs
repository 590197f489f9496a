/*
 * Maps entities such as regions, properties, listings, maps, photos and images to text aliases
 * stored in the ENTITY_ALIAS_MAP table, and keeps those mappings in static in-memory hashtables.
 * Lookups by entity go through per-type ID and code indexes, and lookups by alias go through an
 * image table and a page table. Aliases that are no longer the latest sit in separate legacy
 * tables, so old aliases still resolve but report isLatest false. The tables fill on first use
 * through EnsureCacheIsLoaded, and any miss falls back to a database query whose result is then
 * cached. AddAlias demotes the previous latest row, inserts the new one in a transaction and
 * refreshes loaded caches, while the Generate functions build candidate aliases from names and
 * places and choose one that no other entity holds.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;

namespace Norvedex.Common.Data
{
	/// <summary>Produces and caches qualified standardized aliases for the entities like properties, images, regions, etc.</summary>
	public class EntityAliasMap
	{
		// Thread safety lock:
		static object _cacheLock = new object();

		/// <summary>
		/// One cached mapping row. Being a struct, every read from a Hashtable unboxes a copy, so
		/// changing a returned value never alters what is cached.
		/// </summary>
		public struct AliasMap 
		{
			public EntityType EntityType;

			/// <summary>For the region, property, image, or other entities that have numeric IDs.</summary>
			public int EntityID;
			/// <summary>For the entities like photos that have unique primary codes instead of numeric IDs.</summary>
			public string EntityCode;
			
			/// <summary>
			/// Alias text as stored in the database, already lowercased and dash-joined when it
			/// came through AddAlias.
			/// </summary>
			public string Alias;
		}

		/// <summary>
		/// Member names are written to and read from the ENTITY_ALIAS_MAP.ENTITY_TYPE column as
		/// text, through ToString when querying and inserting and through Enum.Parse in
		/// CreateAliasMap. Renaming a member therefore stops existing rows of that type from
		/// parsing.
		/// </summary>
		public enum EntityType : byte
		{
			Region,
			Property,
			Map,
			Photo,
			Image,
			IFSListing
		}

		#region Alias map index
		// Doubly-nested hashtable organized by entity type, entity ID/Code (pick one)
		static Hashtable ImageCacheByAlias
		{
			// Touching this property triggers the full image load on first use, so callers never
			// see the table before it is filled or marked loaded.
			get
			{
				EnsureCacheIsLoaded( CacheType.Image );
				return _imageCacheByAlias;
			}
		}
		static Hashtable PageCacheByAlias
		{
			// Same first-use load as ImageCacheByAlias, but for the page table.
			get
			{
				EnsureCacheIsLoaded( CacheType.Page );
				return _pageCacheByAlias;
			}
		}

		/// <summary>
		/// Image covers the Map, Photo and Image entity types and Page covers Region, Property and
		/// IFSListing, matching the switch groups in LoadAliasIntoCache and
		/// LoadAliasIntoLegacyCache.
		/// </summary>
		private enum CacheType : int { Image, Page }

		/// <summary>
		/// Checked outside the lock for speed and again inside it. Once set they stay true for the
		/// life of the process, so no further bulk load happens.
		/// </summary>
		static bool _pageCacheLoaded = false;
		static bool _imageCacheLoaded = false;
		/// <summary>
		/// Keyed by latest alias text, with an AliasMap as the value. The initial capacity only
		/// sizes the table and is not a limit.
		/// </summary>
		static Hashtable _imageCacheByAlias = new Hashtable( 100000 );
		/// <summary>
		/// Keyed by alias text of rows whose IS_LATEST is 'N', so an outdated alias still finds its
		/// entity.
		/// </summary>
		static Hashtable _legacyImageCacheByAlias = new Hashtable();
		static Hashtable _pageCacheByAlias = new Hashtable( 110000 );
		static Hashtable _legacyPageCacheByAlias = new Hashtable();

		/// <summary>
		/// Maps each EntityType to its own Hashtable from entity ID to AliasMap. The inner tables
		/// are created inside EnsureCacheIsLoaded, so IdIndex and CodeIndex return null until that
		/// has run once.
		/// </summary>
		static Hashtable _idIndexes = new Hashtable( 5 );
		static Hashtable _codeIndexes = new Hashtable( 5 );
		/// <summary>
		/// A Hashtable indexer gives null for a missing key, so this returns null for a type whose
		/// index was never created rather than throwing.
		/// </summary>
		static Hashtable IdIndex( EntityType entityType )
		{
			return (Hashtable)_idIndexes[ entityType ];
		}
		static Hashtable CodeIndex( EntityType entityType )
		{
			return (Hashtable)_codeIndexes[ entityType ];
		}
		#endregion

		// Maximum number of notification emails to the developer (assuming the error will perpetuate!):
		const int MAX_NOTIFICATION_EMAILS = 1;
		/// <summary>
		/// Counts notification emails sent by LogError. EnsureCacheIsLoaded and
		/// LoadAliasIntoLegacyCache reset it to zero, which lets a later load send a fresh email.
		/// </summary>
		static int _numberOfEmailsSent = 0;
		

		#region Public functions: GetAlias, ResolveImageAlias, etc.

		/// <summary>Returns the alias for the given entity like property (including all region info), image, etc.</summary>
		public static string GetAlias( EntityType entityType, int entityID )
		{
			// An ID of zero or less is never used to look up an ID index, because
			// LoadAliasIntoCache only indexes non-zero IDs.
			return GetAlias( entityType, entityID, null );
		}

		/// <summary>Returns the alias for the given entity by a unique text code (like photo code)</summary>
		public static string GetAlias( EntityType entityType, string entityCode )
		{
			// Passing ID 0 together with a code makes the shared overload search the code index
			// instead of the ID index.
			return GetAlias( entityType, 0, entityCode );
		}

		static string GetAlias( EntityType entityType, int entityID, string entityCode )
		{
			// Region and Property entries are loaded with the page set, and every other type,
			// IFSListing included, with the image set. Both calls also create the per-type indexes
			// needed just below.
			if( entityType.In( EntityType.Region, EntityType.Property ) )
				EnsureCacheIsLoaded( CacheType.Page );
			else
				EnsureCacheIsLoaded( CacheType.Image );

			// An empty code selects the ID index, otherwise the code index. A caller that has both
			// should pass only the one under which the entity was stored.
			if( Str.IsEmpty( entityCode ) )
			{
				if( IdIndex( entityType ).ContainsKey( entityID ) )
					return ( (AliasMap)IdIndex( entityType )[ entityID ] ).Alias;
			}
			else
			{
				if( CodeIndex( entityType ).ContainsKey( entityCode ) )
					return ( (AliasMap)CodeIndex( entityType )[ entityCode ] ).Alias;
			}

			// If the cache is preloaded, but we can't find the alias, then we better try to resolve it
			// again one-by-one individually (as a last resort):
			return TryLazyLoadAliasMapByID( entityType, entityID, entityCode ).Alias;
		}

		/// <summary>
		/// Resolves a page URL alias back to its entity. isLatest is true for a hit in the main
		/// table. Otherwise the legacy table or a database query decides it, and an alias unknown
		/// everywhere raises UnknownAliasException.
		/// </summary>
		public static AliasMap ResolvePageAlias( string alias, out bool isLatest )
		{
			if( PageCacheByAlias.ContainsKey( alias ) )
			{
				isLatest = true;
				return (AliasMap)PageCacheByAlias[ alias ];
			}
			else
				return TryLazyLoadAliasMapByAlias( alias, CacheType.Page, out isLatest );
		}

		/// <summary>
		/// Same as ResolvePageAlias, but searches aliases of the Map, Photo and Image types.
		/// </summary>
		public static AliasMap ResolveImageAlias( string alias, out bool isLatest )
		{
			if( ImageCacheByAlias.ContainsKey( alias ) )
			{
				isLatest = true;
				return (AliasMap)ImageCacheByAlias[ alias ];
			}
			else
				return TryLazyLoadAliasMapByAlias( alias, CacheType.Image, out isLatest );
		}

		/// <summary>
		/// This is not a cache lookup, but an immediate table lookup.
		/// 
		/// This feature is added in support for deprecated aliases of properties and images.
		/// It's important to verify the format of the result because it would return .Photo=>.Image or .Property=>.Rev alias as well.
		/// </summary>
		static AliasMap TryLazyLoadAliasMapByAlias( string alias, CacheType cacheType, out bool isLatest )
		{
			// The legacy table is checked before taking the lock, so an outdated alias that is
			// already cached needs no database round trip.
			Hashtable legacyCache = cacheType == CacheType.Image ? _legacyImageCacheByAlias : _legacyPageCacheByAlias;
			if( legacyCache.ContainsKey( alias ) )
			{
				isLatest = false;
				return (AliasMap)legacyCache[ alias ];
			}

			lock( _cacheLock )
			{
				Lib.Trace( "TryLazyLoadAliasMapByAlias: lock acquired for alias '" + alias + "'" );

				DataTable resultSet = new DataTable();
				// These literal type lists go straight into the SQL text. Only the alias value is
				// passed as a bind parameter.
				string types = cacheType == CacheType.Image ? "'Map', 'Photo', 'Image'" : "'Property','Region','IFSListing'";

				// Retrieve only the current alias:
				Db.Select(
					resultSet,
					@"
				select ENTITY_TYPE, ENTITY_ID, ENTITY_CODE, ALIAS, IS_LATEST 
				from ENTITY_ALIAS_MAP 
				where ENTITY_TYPE in( " + types + @" ) and ALIAS = :ALIAS
				order by IS_LATEST desc",
					DbParam.StringIn( ":ALIAS", alias )
					);

				// An alias found in neither cache nor database is treated as an error for the
				// caller, rather than as an empty result.
				if( resultSet.Rows.Count == 0 )
					throw new UnknownAliasException( "Unable to resolve " + ( cacheType == CacheType.Image ? "image" : "page" ) + " alias '" + alias + "'" );

				AliasMap map = new AliasMap();
				isLatest = false;

				// Rows come with IS_LATEST 'Y' first. Every row is cached, and the map and
				// isLatest returned are those of the first row. When an alias exists only in older
				// rows, this gives isLatest = false.
				foreach( DataRow mapping in resultSet.Rows )
				{
					// Latest rows go into the main indexes and alias table, and older rows into
					// the legacy table. Both calls pass overrideExisting true, so a repeated alias
					// replaces its cached entry instead of logging a conflict.
					map = CreateAliasMap( mapping );

					if( mapping[ "IS_LATEST" ].ToString().Equals( "Y" ) )
					{
						isLatest = true;
						LoadAliasIntoCache( map, true );
					}
					else
					{
						isLatest = false;
						LoadAliasIntoLegacyCache( map, true );
					}
				}

				// The loop leaves map and isLatest holding the last row's values, so both are
				// taken again from row 0, which the order-by puts as the latest row when one
				// exists.
				map = CreateAliasMap( resultSet.Rows[ 0 ] );
				isLatest = resultSet.Rows[ 0 ][ "IS_LATEST" ].ToString().Equals( "Y" );

				Lib.Trace( "TryLazyLoadAliasMapByAlias: leaving the synchronized block." );

				return map;
			}
		}
		
		/// <summary>
		/// Fetches the latest alias of one entity from the database, creating one on demand for a
		/// property that has none, and caches it. Throws UnknownAliasException when nothing can be
		/// found or made.
		/// </summary>
		static AliasMap TryLazyLoadAliasMapByID( EntityType entityType, int entityID, string entityCode )
		{
			DataTable resultSet = LoadAliasFromDb( entityType, entityID, entityCode );

			if( resultSet.Rows.Count == 0 )
			{
				// A property with no alias row gets one generated from its name and mailing
				// address. Generation checks uniqueness, and the database lookup is then repeated
				// to pick up the new row.
				if( entityType == EntityType.Property )
				{
					DataTable data = new DataTable();
					Db.Select( data, "select PROP_NAME, MAIL_CITY, MAIL_STATE, MAIL_COUNTRY from properties where property_id = :PID", DbParam.IntegerIn( ":PID", entityID ) );

					if( data.Rows.Count == 1 )
					{
						DataRow prop = data.Rows[ 0 ];
						// AddAlias may already cache this alias when the page cache is loaded. The
						// later LoadAliasIntoCache call uses override, so placing it again only
						// replaces the same entry.
						AddAlias( EntityType.Property, entityID, "", GenerateAliasForProperty( entityID, prop[ "PROP_NAME" ].ToString(), prop[ "MAIL_COUNTRY" ].ToString(), prop[ "MAIL_STATE" ].ToString(), prop[ "MAIL_CITY" ].ToString(), true ) );
						resultSet = LoadAliasFromDb( entityType, entityID, entityCode );
					}
				}

				// Support legacy photo aliases:
				if( entityType.In( EntityType.Photo ) )
				{
					// Get the PropertyID from PhotoCode:
					int propID = Str.ToInt( entityCode.Substring( 0, entityCode.IndexOf( "-" ) ) );

					// Get the currently assigned main photo name for this property:
					string mainPhoto = Db.SelectString( @"select PHOTO_NAME from property_search where property_id = :PID", DbParam.IntegerIn( ":PID", propID ) );

					// Find alias for the main photo of this property:
					resultSet = LoadAliasFromDb( entityType, entityID, mainPhoto );

					if( resultSet.Rows.Count > 0 )
						Lib.Trace( "TryLazyLoadAliasMapByID had to return the main property photo '" + mainPhoto + "' instead of the requested '" + entityCode + "'." );
				}

				// Reached after both fallbacks, so it also covers a property whose generation
				// found no properties row and a photo whose main photo has no alias.
				if( resultSet.Rows.Count == 0 )
					throw new UnknownAliasException( "Unable to find the latest alias for " + entityType.ToString() + "#" + entityID + " '" + entityCode + "'" );
			}

			AliasMap map = CreateAliasMap( resultSet.Rows[ 0 ] );

			// The database work above runs outside the lock. Only the cache write is serialized.
			lock( _cacheLock )
			{
				Lib.Trace( "TryLazyLoadAliasMapByID: lock acquired for " + entityType.ToString() + "#" + entityID + " '" + entityCode + "'" );

				LoadAliasIntoCache( map, true );

				Lib.Trace( "TryLazyLoadAliasMapByID: leaving the synchronized block." );
			}

			return map;
		}

		/// <summary>Returns rows: ENTITY_TYPE, ENTITY_ID, ENTITY_CODE, ALIAS.</summary>
		static DataTable LoadAliasFromDb( EntityType entityType, int entityID, string entityCode )
		{
			DataTable resultSet = new DataTable();
			// The ID filter is used only when the code is empty, mirroring how GetAlias chooses
			// between the ID and code indexes.
			string where = Str.IsEmpty( entityCode ) ? " and ENTITY_ID = :ENTITY_ID " : " and ENTITY_CODE = :ENTITY_CODE ";

			// Retrieve only the current alias:
			Db.Select( resultSet,
				@"
				select ENTITY_TYPE, ENTITY_ID, ENTITY_CODE, ALIAS 
				from ENTITY_ALIAS_MAP 
				where IS_LATEST = 'Y' and ENTITY_TYPE = :ENTITY_TYPE " + where,
				DbParam.StringIn( ":ENTITY_TYPE", entityType.ToString() ),
				Str.IsEmpty( entityCode ) ?
					DbParam.IntegerIn( ":ENTITY_ID", entityID ) :
					DbParam.StringIn( ":ENTITY_CODE", entityCode )
				);

			return resultSet;
		}

		/// <summary>
		/// Loads every latest alias of one cache group, and then the legacy aliases, the first time
		/// that group is needed. The per-type indexes are created on the first call no matter which
		/// group is asked for.
		/// </summary>
		private static void EnsureCacheIsLoaded( CacheType cacheType )
		{
			#region Check if the cache is loaded outside of the lock (for performance)
			if( cacheType == CacheType.Image && _imageCacheLoaded )
				return;
			if( cacheType == CacheType.Page && _pageCacheLoaded )
				return;
			#endregion

			// Resetting before the load lets conflicts found during this load send one
			// notification email again.
			_numberOfEmailsSent = 0;

			lock( _cacheLock )
			{
				Lib.Trace( "EnsureCacheIsLoaded acquired the lock" );

				#region Check if already cached inside the lock
				// A second check inside the lock: another thread may have finished the same load
				// while this one waited.
				if( cacheType == CacheType.Image && _imageCacheLoaded )
					return;
				if( cacheType == CacheType.Page && _pageCacheLoaded )
					return;
				#endregion

				#region Index initialization
				// The enum has six members. The indexes are created only while fewer than six
				// entries exist, so they are built once, and every call after that skips the Add
				// calls, which would otherwise throw on duplicate keys.
				if( _idIndexes.Count < Enum.GetValues( typeof( EntityType ) ).Length )
				{
					foreach( EntityType entityType in Enum.GetValues( typeof( EntityType ) ) )
					{
						_idIndexes.Add( entityType, new Hashtable( 10000 ) );
						_codeIndexes.Add( entityType, new Hashtable( 10000 ) );
					}
				}
				#endregion

				#region Check config if preloading is disabled
				// With preloading off, both groups are marked loaded without reading anything. The
				// tables then start empty and fill one entry at a time through the lazy lookups.
				if( !BaseSettings.PRELOAD_ALIAS_MAP_CACHE )
				{
					_imageCacheLoaded = true;
					_pageCacheLoaded = true;
					return;
				}
				#endregion

				#region Current alias loading from caches
				Lib.Trace( "EntityAliasMap is going to load all the latest aliases from the database. Be patient..." );

				DataTable resultSet = new DataTable();
				// The page list here names Property and Region only. IFSListing aliases therefore
				// enter the page table only through the lazy lookups.
				string types = cacheType == CacheType.Image ? "'Map', 'Photo', 'Image'" : "'Property','Region'";

				// Load latest aliases into the main cache, and all other aliases into the legacy cache:
				Db.Select( resultSet, "select ENTITY_TYPE, ENTITY_ID, ENTITY_CODE, ALIAS from ENTITY_ALIAS_MAP where IS_LATEST = 'Y' and ENTITY_TYPE in( " + types + " )" );

				foreach( DataRow mapping in resultSet.Rows )
				{
					AliasMap map = CreateAliasMap( mapping );

					// overrideExisting false means a second latest row for the same ID, code or
					// alias is reported through LogError, and the first one loaded stays cached.
					LoadAliasIntoCache( map, false );
				}

				// The flag is set before the legacy aliases load. Because this thread still holds
				// the lock, other threads only see it once the legacy load has finished too.
				if( cacheType == CacheType.Image )
					_imageCacheLoaded = true;
				if( cacheType == CacheType.Page )
					_pageCacheLoaded = true;
				#endregion

				#region Legacy aliases loading from caches
				// The same DataTable is reused, and Db.Select's handling of existing rows decides
				// what is iterated here. distinct collapses identical outdated rows.
				Db.Select( resultSet, "select distinct ENTITY_TYPE, ENTITY_ID, ENTITY_CODE, ALIAS from ENTITY_ALIAS_MAP where IS_LATEST = 'N' and ENTITY_TYPE in( " + types + " )" );

				foreach( DataRow mapping in resultSet.Rows )
				{
					AliasMap map = CreateAliasMap( mapping );

					// Legacy entries are written with override, so among several old rows sharing
					// one alias, the last one read wins.
					LoadAliasIntoLegacyCache( map, true );
				}
				#endregion

				Lib.Trace( "EnsureCacheIsLoaded is leaving the lock . " +
					"Successfully loaded the " + cacheType.ToString() + " cache. " +
					_imageCacheByAlias.Count + " images and " + _pageCacheByAlias.Count + " page aliases in cache." );
			}
		}

		/// <summary>
		/// ENTITY_TYPE must match an enum member name exactly, or Enum.Parse throws
		/// ArgumentException. A null ENTITY_CODE becomes an empty string, which the index logic
		/// treats as having no code.
		/// </summary>
		static AliasMap CreateAliasMap( DataRow mapping )
		{
			return new AliasMap {
				EntityType = (EntityType)Enum.Parse( typeof( EntityType ), mapping[ "ENTITY_TYPE" ].ToString() ),

				EntityID = Str.ToInt( mapping[ "ENTITY_ID" ].ToString() ),
				EntityCode = mapping.IsNull( "ENTITY_CODE" ) ? "" : mapping[ "ENTITY_CODE" ].ToString(),

				Alias = mapping[ "ALIAS" ].ToString()
			};
		}

		/// <summary>
		/// Legacy entries are keyed only by alias, with no ID or code index. With overrideExisting
		/// false, a duplicate alias is logged and the entry already there is kept.
		/// </summary>
		static void LoadAliasIntoLegacyCache( AliasMap map, bool overrideExisting )
		{
			_numberOfEmailsSent = 0;

			switch( map.EntityType )
			{
				case EntityType.Map:
				case EntityType.Photo:
				case EntityType.Image:
					// Map, Photo and Image share one legacy table, so the same alias text on two
					// of these types keeps a single entry.
					if( _legacyImageCacheByAlias.ContainsKey( map.Alias ) )
					{
						if( overrideExisting )
							_legacyImageCacheByAlias[ map.Alias ] = map;
						else
						{
							string message = string.Format(
								"AliasMap \"{0}\" failed to load into the legacy image cache because it conflicts with \"{1}\".",
								TraceAliasMap( map ),
								TraceAliasMap( (AliasMap)_imageCacheByAlias[ map.Alias ] ) );

							LogError( message );
						}
					}
					else
						_legacyImageCacheByAlias.Add( map.Alias, map );
					break;

				case EntityType.Region:
				case EntityType.Property:
				case EntityType.IFSListing:
					if( _legacyPageCacheByAlias.ContainsKey( map.Alias ) )
					{
						if( overrideExisting )
							_legacyPageCacheByAlias[ map.Alias ] = map;
						else
						{
							string message = string.Format(
								"AliasMap \"{0}\" failed to load into the legacy page cache because it conflicts with \"{1}\".",
								TraceAliasMap( map ),
								TraceAliasMap( (AliasMap)_pageCacheByAlias[ map.Alias ] ) );

							LogError( message );
						}
					}
					else
						_legacyPageCacheByAlias.Add( map.Alias, map );
					break;

				default:
					// Reached only for a value outside the six enum members, for example one made
					// by casting a byte.
					throw new SwitchCaseNotFoundException( map.EntityType );
			}
		}

		/// <summary>
		/// Adds a latest mapping to the ID index when EntityID is non-zero, to the code index when
		/// EntityCode is non-empty, and then to the alias table of its group. An entry with ID 0
		/// and no code reaches only the alias table.
		/// </summary>
		static void LoadAliasIntoCache( AliasMap map, bool overrideExisting )
		{
			#region Hashtable index
			// Zero marks code-based entities such as photos, which are created with ID 0, so they
			// are kept out of the ID index.
			if( map.EntityID != 0 )
			{
				if( IdIndex( map.EntityType ).ContainsKey( map.EntityID ) )
				{
					if( overrideExisting )
						IdIndex( map.EntityType )[ map.EntityID ] = map;
					else
					{
						string message = string.Format(
							"AliasMap \"{0}\" failed to load in the EntityID cache because it conflicts with \"{1}\".",
							TraceAliasMap( map ),
							TraceAliasMap( (AliasMap)IdIndex( map.EntityType )[ map.EntityID ] ) );

						// Returning here leaves the code index and alias table untouched, so a
						// rejected map is not half cached under its alias.
						LogError( message );

						// IMPORTANT: If you remove the return, check the comment below for exception reasons!
						return;
					}
				}
				else
					IdIndex( map.EntityType ).Add( map.EntityID, map );
			}

			if( !Str.IsEmpty( map.EntityCode ) )
			{
				if( CodeIndex( map.EntityType ).ContainsKey( map.EntityCode ) )
				{
					if( overrideExisting )
						CodeIndex( map.EntityType )[ map.EntityCode ] = map;
					else
					{
						string message = string.Format(
							"AliasMap \"{0}\" failed to load in the EntityCode cache because it conflicts with \"{1}\".",
							TraceAliasMap( map ),
							TraceAliasMap( (AliasMap)CodeIndex( map.EntityType )[ map.EntityCode ] ) );

						LogError( message );

						// IMPORTANT: If you remove the return, you will get an exception in TryLazyLoadAliasMapByAlias()!
						// (When two entities have the same alias.)
						return;
					}
				}
				else
					CodeIndex( map.EntityType ).Add( map.EntityCode, map );
			}
			#endregion

			#region Alias Map cache
			// The alias table is chosen by type group, so Region, Property and IFSListing aliases
			// must be unique among themselves, and so must Map, Photo and Image aliases.
			switch( map.EntityType )
			{
				case EntityType.Map:
				case EntityType.Photo:
				case EntityType.Image:
					if( _imageCacheByAlias.ContainsKey( map.Alias ) )
					{
						if( overrideExisting )
							_imageCacheByAlias[ map.Alias ] = map;
						else
						{
							string message = string.Format(
								"AliasMap \"{0}\" failed to load in the image cache because it conflicts with \"{1}\".",
								TraceAliasMap( map ),
								TraceAliasMap( (AliasMap)_imageCacheByAlias[ map.Alias ] ) );

							LogError( message );
						}
					}
					else
						_imageCacheByAlias.Add( map.Alias, map );
					break;

				case EntityType.Region:
				case EntityType.Property:
				case EntityType.IFSListing:
					if( _pageCacheByAlias.ContainsKey( map.Alias ) )
					{
						if( overrideExisting )
							_pageCacheByAlias[ map.Alias ] = map;
						else
						{
							string message = string.Format(
								"AliasMap \"{0}\" failed to load in the page cache because it conflicts with \"{1}\".",
								TraceAliasMap( map ),
								TraceAliasMap( (AliasMap)_pageCacheByAlias[ map.Alias ] ) );

							LogError( message );
						}
					}
					else
						_pageCacheByAlias.Add( map.Alias, map );
					break;

				default:
					throw new SwitchCaseNotFoundException( map.EntityType );
			}
			#endregion
		}
	
		/// <summary>
		/// Moves the cached latest alias of one entity into the legacy table, so its old alias
		/// keeps resolving with isLatest false. Does nothing if the entity is not in the chosen
		/// index.
		/// </summary>
		static void TryMoveAliasFromLatestToLegacyCache( EntityType entityType, int entityID, string entityCode )
		{
			lock( _cacheLock )
			{
				Lib.Trace( "TryMoveAliasFromLatestToLegacyCache acquired the lock" );

				AliasMap map;

				// Only the index matching the lookup is cleaned. An entity cached under both an ID
				// and a code keeps its entry in the other index.
				if( Str.IsEmpty( entityCode ) )
				{
					if( IdIndex( entityType ).ContainsKey( entityID ) )
					{
						map = (AliasMap)IdIndex( entityType )[ entityID ];

						IdIndex( entityType ).Remove( entityID );
					}
					else
						return;
				}
				else
				{
					if( CodeIndex( entityType ).ContainsKey( entityCode ) )
					{
						map = (AliasMap)CodeIndex( entityType )[ entityCode ];

						CodeIndex( entityType ).Remove( entityCode );
					}
					else
						return;
				}

				// The alias is removed from both alias tables because only the alias text is known
				// here and not which group holds it.
				if( _imageCacheByAlias.ContainsKey( map.Alias ) )
					_imageCacheByAlias.Remove( map.Alias );

				if( _pageCacheByAlias.ContainsKey( map.Alias ) )
					_pageCacheByAlias.Remove( map.Alias );

				LoadAliasIntoLegacyCache( map, true );
			}
		}
		#endregion

		#region AddAlias
		/// <summary>
		/// Stores a new latest alias for an entity and demotes any previous one. The alias is
		/// cleaned first, so callers may pass raw text. Codes and aliases over 1000 characters are
		/// rejected before any database work.
		/// </summary>
		public static void AddAlias( EntityType entityType, int entityID, string entityCode, string alias )
		{
			alias = CleanAliasFormat( alias );

			// We have to be careful with the data size restrictions:
			if( !Str.IsEmpty( entityCode ) && entityCode.Length > 1000 )
				throw new ApplicationException( "EntityCode must be under 1000 characters. Failed code: " + entityCode );

			if( !Str.IsEmpty( alias ) && alias.Length > 1000 )
				throw new ApplicationException( "Alias must be under 1000 characters. Failed alias: " + alias );

			using( IDbTransaction tran = Db.BeginTransaction() )
			{
				try
				{
					// Mark the old is_latest alias as the outdated alias:
					int rows = 0;

					// The ID filter is used only for a positive ID with no code. Any other call
					// demotes by code, so a call with an empty code and ID 0 matches rows by an
					// empty ENTITY_CODE.
					if( Str.IsEmpty( entityCode ) && entityID > 0 )
						rows = Db.Run( tran, "update ENTITY_ALIAS_MAP set IS_LATEST = 'N' where IS_LATEST = 'Y' and ENTITY_TYPE = :Type and ENTITY_ID = :EntityID",
							DbParam.StringIn( ":Type", entityType ),
							DbParam.IntegerIn( ":EntityID", entityID ) );
					else
						rows = Db.Run( tran, "update ENTITY_ALIAS_MAP set IS_LATEST = 'N' where IS_LATEST = 'Y' and ENTITY_TYPE = :Type and ENTITY_CODE = :Code",
							DbParam.StringIn( ":Type", entityType ),
							DbParam.StringIn( ":Code", entityCode ) );

					// More than one demoted row means several rows were marked latest for one
					// entity. The insert still goes ahead, and developers are only notified.
					if( rows > 1 )
					{
						string message = "EntityAliasMap.AddAlias was called with entityType=" + entityType.ToString() +
							", entityID=" + entityID + ", entityCode=" + entityCode +
							", and switched " + rows + " existing aliases to is_latest = 'N'.";
						Lib.Trace( message );
						Lib.NotifyDevelopers( message );
					}

					// Insert the new is_latest alias:
					Db.Run( tran,
						@"
						insert into ENTITY_ALIAS_MAP( ID, ENTITY_TYPE, ENTITY_ID, ENTITY_CODE, ALIAS, INSERT_DATE, IS_LATEST ) 
						values( ENTITY_ALIAS_MAP_SEQ.nextval, :EntityType, :EntityID, :EntityCode, :EntityAlias, :InsertDate, 'Y' )",
						DbParam.StringIn( ":EntityType", entityType ),
						DbParam.IntegerIn( ":EntityID", entityID ),
						DbParam.StringIn( ":EntityCode", entityCode ),
						DbParam.StringIn( ":EntityAlias", alias ),
						DbParam.DateTimeIn( ":InsertDate", DateTime.Now )
						);

					Db.CommitTransaction( tran );
				}
				catch( Exception x )
				{
					// Any failure, including in Db.CommitTransaction, is rolled back and rethrown
					// wrapped, so callers see an ApplicationException with the cause inside.
					Db.RollbackTransaction( tran );
					throw new ApplicationException( "Alias map creation failed", x );
				}

				// Caches not yet loaded are left alone, since their later full load reads the new
				// row anyway. IFSListing is not in either list, so its cached entries are not
				// refreshed here.
				if(
					( entityType.In( EntityType.Property, EntityType.Region ) && _pageCacheLoaded ) ||
					( entityType.In( EntityType.Map, EntityType.Photo, EntityType.Image ) && _imageCacheLoaded )
				)
				{
					// Move the existing cached latest alias to the legacy cache:
					TryMoveAliasFromLatestToLegacyCache( entityType, entityID, entityCode );

					// Reloading the cache for the alias just added:
					TryLazyLoadAliasMapByID( entityType, entityID, entityCode );
				}
			}
		}
		#endregion

		#region Generation Functions

		/// <summary>
		/// Builds a region alias from its display name, optionally prefixed by the state or, with
		/// no state, by the country. For example, Portland in Maine becomes Maine-Portland before
		/// cleaning. When checkForUniqueness is set, category words such as inns or lodging may be
		/// appended to avoid a clash.
		/// </summary>
		public static string GenerateAliasForRegion( int regionID, string displayName, string stateName, string countryName, bool canAddCountryAndState, bool checkForUniqueness )
		{
			string alias = displayName;
			
			if( canAddCountryAndState )
				alias = ( Str.IsEmpty( stateName ) ? countryName : stateName ) + "-" + alias;

			alias = CleanAliasFormat( alias );

			if( checkForUniqueness )
				alias = PickTheBestAvailableAlias( EntityType.Region, regionID, "", alias, "inns", "bb", "lodging", "bnbs", "accomodations", "bedandbreakfasts", "listings", "properties", "bb-map" );

			return alias;
		}


		/// <summary>
		/// Regenerates aliases for every active property that has a name and a country, ordered by
		/// name, country, state and ID. It skips the uniqueness check, so identical aliases reach
		/// AddAlias unchanged.
		/// </summary>
		private static void GeneratePropertyAliases()
		{
			DataTable list = new DataTable();

			Db.Select( list, @"
				select P.PROPERTY_ID, P.PROPNAME, G.COUNTRY_NAME, G.STATE_NAME, G.DISPLAYNAME 
				from PROPERTY_SEARCH P 
				join GEOPOLI G on G.ID = P.GEOPOLI_ID 
				join PROPERTIES PR on PR.PROPERTY_ID = P.PROPERTY_ID and PR.INACTIVE_DATE IS NULL
				where G.COUNTRY_NAME is not null 
				and P.PROPNAME is not null 
				order by 2,3,4,1"
				);

			foreach( DataRow p in list.Rows )
			{
				string alias = GenerateAliasForProperty(
					Str.ToInt( p[ "PROPERTY_ID" ].ToString() ),
					p[ "PROPNAME" ].ToString(),
					p[ "COUNTRY_NAME" ].ToString(),
					p[ "STATE_NAME" ].ToString(),
					p[ "DISPLAYNAME" ].ToString(),
					false
				);

				AddAlias( EntityType.Property, Str.ToInt( p[ "PROPERTY_ID" ].ToString() ), "", alias );
			}
		}

		/// <summary>
		/// Builds state-or-country, then city, then the property name, for example Maine Portland
		/// [PropName]. The placeholder is then filled by InsertPropertyNameWithConditionalDashes,
		/// which may join the name's words together when the alias would run past five words.
		/// </summary>
		public static string GenerateAliasForProperty( int propertyID, string propertyName, string country, string state, string city, bool checkForUniqueness )
		{
			string alias = city;

			if( Str.IsEmpty( state ) )
				alias = country + " " + alias;
			else
				alias = state + " " + alias;

			alias = InsertPropertyNameWithConditionalDashes( alias + " [PropName]", propertyName.Trim() );

			if( checkForUniqueness )
				alias = PickTheBestAvailableAlias( EntityType.Property, propertyID, "", alias, "page", "details", "info", "data", "listing", "description", "information", "home", "view", "show", "display", "new", "random" );

			return alias;
		}

		/// <summary>
		/// Builds state-or-country, city and an underscore with the listing ID, such as Maine
		/// Portland_42. The text is not cleaned here, but AddAlias cleans any alias it stores.
		/// </summary>
		public static string GenerateAliasForIFSListing( int ListingID, string ListingName, string country, string state, string city, bool checkForUniqueness )
		{
			string alias = city;

			if( Str.IsEmpty( state ) )
				alias = country + " " + alias;
			else
				alias = state + " " + alias;

			// Add the listingID:
			alias = alias + "_" + ListingID.ToString();

			if( checkForUniqueness )
				alias = PickTheBestAvailableAlias( EntityType.IFSListing, ListingID, "", alias, "page", "details", "info", "data", "listing", "description", "information", "home", "view", "show", "display", "new", "random" );

			return alias;
		}

		/// <summary>
		/// Tries the base alias first, then the base with each given suffix, then with two numbers
		/// from Lib.RandomNumber(11, 99), and returns the first one no other page entity holds as a
		/// latest alias. Preference is the candidate's list position, so the bare base alias wins
		/// whenever it is free.
		/// </summary>
		static string PickTheBestAvailableAlias( EntityType entityType, int entityID, string entityCode, string baseAlias, params string[] suffixesForUniqueness )
		{
			ArrayList suffixes = new ArrayList( suffixesForUniqueness );
			suffixes.Insert( 0, "" );
			suffixes.Add( Lib.RandomNumber( 11, 99 ).ToString() );
			suffixes.Add( Lib.RandomNumber( 11, 99 ).ToString() );

			string alias = baseAlias;

			// Construct a selection statement <select 'a' as alias, 0 as preference union select 'b', 1 union .. >
			// Include all good alias candidates in this select:
			StringBuilder cases = new StringBuilder();
			for( int i = 0; i < suffixes.Count; i++ )
			{
				string newAlias = alias;
				string suffix = (string)suffixes[ i ];

				if( suffix.Length > 0 )
					newAlias = newAlias + "-" + suffix;

				// Each candidate becomes a row of an inline union over dual, with its single
				// quotes doubled so it stays a valid SQL literal. For example, base
				// maine-portland-inn with suffix page yields 'maine-portland-inn-page' with
				// preference 1.
				cases.AppendFormat( "  {0} select '{1}' as Alias, {2} as Preference from dual{3}", i == 0 ? "" : " union all ", newAlias.Replace( "'", "''" ), i, Environment.NewLine );
			}

			DataTable result = new DataTable();



			string where;
			DbParam param;
			if( Str.IsEmpty( entityCode ) )
			{
				where = " and M.ENTITY_ID <> :ENTITY_ID ";
				param = DbParam.IntegerIn( ":ENTITY_ID", entityID );
			}
			else
			{
				where = " and M.ENTITY_CODE <> :ENTITY_CODE ";
				param = DbParam.StringIn( ":ENTITY_CODE", entityCode );
			}

			// The left join keeps a candidate only when no latest row of a page type uses it. A
			// row of the same type and same entity does not count, so re-generating an entity's
			// current alias returns it unchanged.
			Db.Select( result,
				@"
					select O.Alias, O.Preference
					from
					(
					" + cases.ToString() + @"
					) O
					left outer join ENTITY_ALIAS_MAP M
					on M.ENTITY_TYPE in( 'Property', 'Region', 'IFSListing' ) and ( M.ENTITY_TYPE <> :ENTITY_TYPE or ( 1 = 1 " + where + @" ) ) and M.IS_LATEST = 'Y' and M.Alias = O.Alias
					where M.ID is null
					order by 2",
				param, DbParam.StringIn( ":ENTITY_TYPE", entityType.ToString() ) );

			// Only happens when every candidate, including both numeric ones, is taken.
			if( result.Rows.Count == 0 )
				throw new Exception( "Failed to find a unique alias. Considered the following options: " + cases.ToString() );

			alias = result.Rows[ 0 ][ 0 ].ToString();

			return alias;
		}

		/// <summary>
		/// For every active property, generates aliases for its active album photos in placement
		/// order and stores each under the photo name as code with ID 0.
		/// </summary>
		private static void GeneratePhotoAliases()
		{
			DataTable properties = new DataTable();

			Db.Select( properties, @"
				select P.PROPERTY_ID, P.PROPNAME as PROPERTY_NAME, G.DISPLAYNAME as CITY_NAME, G.STATE_NAME, NVL( S.ABBREVIATION, '' ) as STATE_ABBREVIATION, G.COUNTRY_NAME
				from PROPERTY_SEARCH P join PROPERTIES PR on P.PROPERTY_ID = PR.PROPERTY_ID and PR.INACTIVE_DATE IS NULL
				join GEOPOLI G on G.ID = P.GEOPOLI_ID
				left outer join GEOPOLI S on S.ID = G.STATE_ID
				order by 1" );

			foreach( DataRow p in properties.Rows )
			{
				int propID = Str.ToInt( p[ "PROPERTY_ID" ].ToString() );

				DataTable photos = new DataTable();
				
				Db.Select( photos, @"select PHOTO_NAME from photo_album where property_id = :ID and photo_active = 'Y' order by PLACEMENT", DbParam.IntegerIn( ":ID", propID ) );

				foreach( DataRow photo in photos.Rows )
				{
					string alias = GenerateAliasForPhoto(
						photo[ "PHOTO_NAME" ].ToString(),
						p[ "PROPERTY_NAME" ].ToString(),
						p[ "CITY_NAME" ].ToString(),
						p[ "STATE_NAME" ].ToString(),
						p[ "STATE_ABBREVIATION" ].ToString(),
						p[ "COUNTRY_NAME" ].ToString() );

					AddAlias( EntityType.Photo, 0, photo[ "PHOTO_NAME" ].ToString(), alias );
				}
			}
		}

		/// <summary>
		/// Covers only properties whose main photo, the PHOTO_NAME in PROPERTY_SEARCH, has no
		/// latest alias yet and whose name is longer than three characters.
		/// </summary>
		public static void GenerateMissingMainPhotoAliases()
		{
			DataTable properties = new DataTable();

			Db.Select( properties, @"
select P.PROPERTY_ID, P.PROPNAME as PROPERTY_NAME, G.DISPLAYNAME as CITY_NAME, G.STATE_NAME, NVL( S.ABBREVIATION, '' ) as STATE_ABBREVIATION, G.COUNTRY_NAME, P.PHOTO_NAME
from PROPERTY_SEARCH P
join PROPERTIES PR on P.PROPERTY_ID = PR.PROPERTY_ID and PR.INACTIVE_DATE IS NULL
join GEOPOLI G on G.ID = P.GEOPOLI_ID
left outer join GEOPOLI S on S.ID = G.STATE_ID
left outer join ENTITY_ALIAS_MAP M on M.Entity_Type = 'Photo' and M.IS_LATEST = 'Y' and M.Entity_Code = P.PHOTO_NAME
where PR.INACTIVE_DATE is null and M.ID is null and length( P.PHOTO_NAME ) > 3
order by 1" );

			foreach( DataRow p in properties.Rows )
			{
				string alias = GenerateAliasForPhoto(
					p[ "PHOTO_NAME" ].ToString(),
					p[ "PROPERTY_NAME" ].ToString(),
					p[ "CITY_NAME" ].ToString(),
					p[ "STATE_NAME" ].ToString(),
					p[ "STATE_ABBREVIATION" ].ToString(),
					p[ "COUNTRY_NAME" ].ToString() );

				AddAlias( EntityType.Photo, 0, p[ "PHOTO_NAME" ].ToString(), alias );
			}
		}

		/// <summary>
		/// Generates aliases for the main photo and the active album photos of one property that
		/// still lack a latest alias. The query must return exactly one property row, otherwise it
		/// throws before any alias is added.
		/// </summary>
		public static void GenerateMissingPhotoAliasesForProperty( int propertyID )
		{
			Lib.Trace( "GenerateMissingPhotoAliasesForProperty is called with PropertyID = " + propertyID );

			DataTable properties = new DataTable();
			Db.Select( properties, @"
				select P.PROPNAME as PROPERTY_NAME, G.DISPLAYNAME as CITY_NAME, G.STATE_NAME, NVL( S.ABBREVIATION, '' ) as STATE_ABBREVIATION, G.COUNTRY_NAME, P.PHOTO_NAME
				from PROPERTY_SEARCH P
				join PROPERTIES PR on P.PROPERTY_ID = PR.PROPERTY_ID 
				join GEOPOLI G on G.ID = P.GEOPOLI_ID
				left outer join GEOPOLI S on S.ID = G.STATE_ID
				where P.PROPERTY_ID = :PID", DbParam.IntegerIn( ":PID", propertyID ) );

			if( properties.Rows.Count != 1 )
				throw new ApplicationException( "Property " + propertyID + " does not have GeopoliiID assigned or some other mess." );

			DataRow p = properties.Rows[ 0 ];

			DataTable photos = new DataTable();
			// union removes duplicates, so a main photo that is also in the album is processed
			// once.
			Db.Select( photos,
				@"
				select PHOTO_NAME from property_search P where property_id = :PID and not exists( select * from entity_alias_map where entity_type = 'Photo' and Is_Latest = 'Y' and entity_code = P.photo_name )
				union
				select PHOTO_NAME from photo_album A where property_id = :PID and photo_active = 'Y'  and not exists( select * from entity_alias_map where entity_type = 'Photo' and Is_Latest = 'Y' and entity_code = A.photo_name )
				order by 1", DbParam.IntegerIn( ":PID", propertyID ) );

			foreach( DataRow photo in photos.Rows )
			{
				string alias = GenerateAliasForPhoto(
					photo[ "PHOTO_NAME" ].ToString(),
					p[ "PROPERTY_NAME" ].ToString(),
					p[ "CITY_NAME" ].ToString(),
					p[ "STATE_NAME" ].ToString(),
					p[ "STATE_ABBREVIATION" ].ToString(),
					p[ "COUNTRY_NAME" ].ToString() );

				Lib.Trace( "GenerateMissingPhotoAliasesForProperty is adding alias '" + alias + "' for PropertyID = " + propertyID );
				AddAlias( EntityType.Photo, 0, photo[ "PHOTO_NAME" ].ToString(), alias );
			}

			Lib.Trace( "GenerateMissingPhotoAliasesForProperty successfully finished processing PropertyID = " + propertyID );
		}

		/// <param name="photoCode">For example: 1234567-1</param>
		public static string GenerateAliasForPhoto( string photoCode, string propertyName, string cityName, string stateName, string stateAbbreviation, string countryName )
		{
			// The number after the first dash chooses the alias pattern. For code 1234567-23,
			// imageIndex is 23, which gives suffixIndex 2 (-photo) and pattern 3 (-inns).
			int imageIndex = Str.ToInt( photoCode.Substring( photoCode.IndexOf( "-" ) + 1 ) );

			// Figuring out all possible suffixes (every block of 10 photos gets the next suffix):
			int suffixIndex = imageIndex / 10;

			// Populated from 0 to 9:
			imageIndex = imageIndex % 10;

			// Fourteen entries, so indexes from 140 upward push suffixIndex past the array and
			// throw IndexOutOfRangeException. Entries already begin with a dash and get another
			// one when appended.
			string[] suffixes = new string[]
			{
				"",
				"-lodging",
				"-photo",
				"-nice",
				"-great",
				"-shot",
				"-highres",
				"-charming",
				"-cute",
				"-pic",
				"-cool",
				"-bnb",
				"-bandb",
				"-inn"
			};

			// {0} receives the pattern text chosen below and [PropName] the property name, so the
			// braces must remain the only format placeholder in this string.
			string aliasFormat = cityName + "{0}-[PropName]"; // This is important to use the notation with placeholder in curly brackets

			if( !Str.IsEmpty( suffixes[ suffixIndex ] ) )
				aliasFormat = aliasFormat + "-" + suffixes[ suffixIndex ];

			// With no state, the state forms fall back to the country, with -bb appended for the
			// full-name form.
			string shortState = Str.IsEmpty( stateName ) ? ( countryName + "-bb" ) : stateName;
			string shortStateAbbreviation = Str.IsEmpty( stateAbbreviation ) ? countryName : stateAbbreviation;

			switch( imageIndex )
			{
				case 0: aliasFormat = string.Format( aliasFormat, "" ); break;
				case 1: aliasFormat = string.Format( aliasFormat, "-" + shortStateAbbreviation ); break;
				case 2: aliasFormat = string.Format( aliasFormat, "-" + shortState ); break;
				case 3: aliasFormat = string.Format( aliasFormat, "-inns" ); break;
				case 4: aliasFormat = string.Format( aliasFormat, "-" + shortStateAbbreviation + "-inns" ); break;
				case 5: aliasFormat = string.Format( aliasFormat, "-" + shortState + "-inns" ); break;
				case 6: aliasFormat = string.Format( aliasFormat, "-lodging" ); break;
				case 7: aliasFormat = string.Format( aliasFormat, "-" + shortStateAbbreviation + "-lodging" ); break;
				case 8: aliasFormat = string.Format( aliasFormat, "-" + shortState + "-lodging" ); break;
				case 9: aliasFormat = string.Format( aliasFormat, "-" + shortStateAbbreviation + "-inn" ); break;
				default: throw new ApplicationException( "Index " + imageIndex + " is not supported!");
			}

			// imageIndex is always 0 to 9 after the modulo, so the default case is reached only
			// for a negative index.
			return InsertPropertyNameWithConditionalDashes( aliasFormat, propertyName );
		}

		#region Cleaning functions
		/// <summary>Checks if inserting propertyName with dashes between words results in an alias with too many spaces.
		/// If yes, then the dashes are not inserted between words and just inserted as a blob.
		/// Property alias should have propName inserted WITH the dashes.
		/// </summary>
		private static string InsertPropertyNameWithConditionalDashes( string alias, string propertyName )
		{
			int maxNumberOfWords = 5;

			// Normal name just gets the poperty name with dashes between every word in the name:
			propertyName = CleanAliasFormat( propertyName );

			// Counts words as the finished alias would have them, with dashes read as spaces. For
			// example, maine portland plus sea-breeze-inn gives five words and keeps its dashes,
			// while a six-word result gets the name joined as seabreezeinn.
			string checkForSpaces = CleanAliasFormat( alias.Replace( "[PropName]", propertyName ) ).Replace( "-", " " );

			if( NumberOfWords( checkForSpaces ) > maxNumberOfWords )
				alias = alias.Replace( "[PropName]", propertyName.Replace( " ", "" ).Replace( "-", "" ) );
			else
				alias = alias.Replace( "[PropName]", propertyName );

			return CleanAliasFormat( alias );
		}

		private static int NumberOfWords( string alias )
		{
			// Two passes collapse runs of up to four spaces into one. Any longer run leaves empty
			// entries, which Split still counts as words.
			string singleSpaced = alias.Replace( "  ", " " ).Replace( "  ", " " );
			return singleSpaced.Split( ' ' ).Length;
		}

		/// <summary>Custom formatting for the alias space/punctuation clean up. Cannot be changed at any time!</summary>
		private static string CleanAliasFormat( string alias )
		{
			// Removes punctuation through Str, collapses double spaces twice, trims, turns each
			// remaining space into a dash and lowercases. Stored aliases depend on this exact
			// output, so changing it changes what newly generated text looks like next to existing
			// rows.
			return
				Str.RemovePunctuationAndNonLetters( alias )
				.Replace( "  ", " " )
				.Replace( "  ", " " )
				.Trim().Replace( " ", "-" ).ToLower();
		}
		#endregion

		/// <summary>
		/// Gives text such as Photo #0 (code='1234567-1'): 'alias' for conflict messages.
		/// </summary>
		private static string TraceAliasMap( AliasMap map )
		{
			return string.Format(
				"{0} #{1} (code='{2}'): '{3}'",
				map.EntityType.ToString(),
				map.EntityID,
				map.EntityCode,
				map.Alias
			);
		}

		/// <summary>
		/// Always traces the message. An email goes out only while the counter is below
		/// MAX_NOTIFICATION_EMAILS, and once the counter has reached it, each later error traces
		/// the suppression notice instead.
		/// </summary>
		private static void LogError( string message )
		{
			Lib.Trace( message );

			// This is a common problem that has to be logged in the error module. We need to fix it right away!
			if( _numberOfEmailsSent < MAX_NOTIFICATION_EMAILS )
			{
				Lib.SendEmail(
					"developer@company.example",
					"system@company.example",
					"Problem in ENTITY_ALIAS_MAP",
					message );

				_numberOfEmailsSent++;
			}
			else if( _numberOfEmailsSent == MAX_NOTIFICATION_EMAILS )
				Lib.Trace( "Notification emails are suppressed because we already sent too many (" + MAX_NOTIFICATION_EMAILS + ")" );
		}
		#endregion
	}
}
