/*
 * Stores allow or deny decisions for pairs of a thing and an action in one XML document, shaped as
 * a Permissions root holding Thing elements keyed by a Name attribute, and Permission elements
 * keyed by an Action attribute that carry a Granted attribute. Enum overloads turn each value into
 * a type-qualified name with GetFullValue and then call the string overloads. The string overloads
 * build XPath queries and pass them to XmlHelper to read, write or delete nodes. All access goes
 * through the Permissions property, which creates the root on demand. The whole document travels
 * as one XML string, both through Serialize and Deserialize and through ISerializable.
 */
using System;
using System.Data;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Xml;

namespace Norvedex.Pms.Business.Entities
{
	[Serializable]
	public class PermissionMatrix : ISerializable
	{

        /// <summary>
        /// Kept out of field serialization; GetObjectData and the protected constructor carry it as
        /// an XML string under the key "permissions" instead. It stays null until Permissions is
        /// first read or a Deserialize method assigns it.
        /// </summary>
        [NonSerialized]
        private XmlDocument _permissions;

        /// <summary>
        /// Runtime deserialization constructor paired with GetObjectData. If the stored string
        /// cannot be read or parsed, _permissions stays null, so the next read of Permissions
        /// starts an empty matrix in which every pair is Undefined.
        /// </summary>
        protected PermissionMatrix( SerializationInfo information, StreamingContext context )
        {
            try
            {
                string permissionsStr = information.GetString( "permissions" );
                XmlDocument doc = new XmlDocument();
                doc.LoadXml( permissionsStr );
                _permissions = doc;
            }
            catch ( Exception )
            {
                // don't worry about it, just leave the object in some sort of undefined state, most likely the worst that 
                // happens is the user doesn't get to see sensitive stuff
            }
        }

		public PermissionMatrix()
		{
		}

        /// <summary>
        /// The getter creates a document with an empty Permissions root when none is held, so a
        /// fresh matrix has a root for queries and writes. The setter stores whatever document it
        /// is given, without checking for a root.
        /// </summary>
        private XmlDocument Permissions
        {
            get
            {
                if ( _permissions == null )
                {
                    _permissions = new XmlDocument();
                    XmlHelper.CreateNode( _permissions, "/Permissions" );
                }
                return _permissions;
            }
            
            set
            {
                _permissions = value;
            }
        }

        /// <summary>
        /// Both enums go through GetFullValue, so this only matches pairs written with the same
        /// enum type and member name.
        /// </summary>
        public PmsPermissionState GetPermissionState( Enum thing, Enum action )
        {
            return GetPermissionState( GetFullValue( thing ), GetFullValue( action ) );
        }

        public PmsPermissionState GetPermissionState( string thing, string action )
        {
            using ( Log.PushContext( MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name ) )
            {
                PmsPermissionState state = PmsPermissionState.Undefined;
                if ( !String.IsNullOrEmpty( thing ) && !String.IsNullOrEmpty( action ) )
                {
                    string permStr = XmlHelper.GetValue<string>( Permissions, MakePermissionValueSelectQuery( thing, action ) );
                    if ( !String.IsNullOrEmpty( permStr ) )
                    {
                        bool boolVal = Lib.CastTo<bool>( permStr );
                        if ( boolVal )
                        {
                            state = PmsPermissionState.Granted;
                        }
                        else
                        {
                            state = PmsPermissionState.Denied;
                        }
                    }
                }

                Log.DebugFormat( "Permission state for thing:'{0}', action:'{1}' = '{2}'", ( thing ?? "" ), ( action ?? "" ), state );

                return state;
            }
        }

        /// <summary>
        /// The two-argument overloads pass false, so a pair that was never set counts as not
        /// permitted.
        /// </summary>
        public bool HasPermission( Enum thing, Enum action )
        {
            return HasPermission( thing, action, false );
        }

        /// <summary>
        /// GetFullValue runs before the try in the string overload, so a null enum argument throws
        /// NullReferenceException here instead of returning the default.
        /// </summary>
        public bool HasPermission( Enum thing, Enum action, bool defaultIfUndefined )
        {
            return HasPermission( GetFullValue( thing ), GetFullValue( action ), defaultIfUndefined );
        }

        public bool HasPermission( string thing, string action )
        {
            return HasPermission( thing, action, false );
        }

        /// <summary>
        /// An explicit Granted or Denied state wins, and Undefined yields defaultIfUndefined. An
        /// exception from the lookup also leaves defaultIfUndefined as the result. Example: a
        /// Denied pair returns false even when defaultIfUndefined is true.
        /// </summary>
        public bool HasPermission( string thing, string action, bool defaultIfUndefined )
        {
            bool hasPerm = defaultIfUndefined;
            try
            {
                PmsPermissionState state = GetPermissionState( thing, action );

                switch ( state )
                {
                    case PmsPermissionState.Undefined:
                        hasPerm = defaultIfUndefined;
                        break;
                    case PmsPermissionState.Granted:
                        hasPerm = true;
                        break;
                    case PmsPermissionState.Denied:
                        hasPerm = false;
                        break;
                }
            }
            catch ( Exception )
            {
                // catch an overlooked case
            }
            return hasPerm;
        }

        public bool HasPermissionInList( Enum thing, params Enum[] actionList )
        {
            return HasPermissionInList( thing, false, actionList );
        }

        /// <summary>
        /// With a null or empty action list the thing is never looked up, and defaultIfNoneFound is
        /// returned.
        /// </summary>
        public bool HasPermissionInList( Enum thing, bool defaultIfNoneFound, params Enum[] actionList )
        {
            bool hasPerm = defaultIfNoneFound;
            if ( actionList != null && actionList.Length > 0 )
            {
                string[] strs = new string[actionList.Length];
                for ( int i = 0; i < actionList.Length; i++ )
                {
                    strs[i] = GetFullValue( actionList[i] );
                }
                hasPerm = HasPermissionInList( GetFullValue( thing ), defaultIfNoneFound, strs );
            }
            return hasPerm;
        }

        public bool HasPermissionInList( string thing, params string[] actionList )
        {
            return HasPermissionInList( thing, false, actionList );
        }

        /// <summary>
        /// A single Granted action makes the result true. The result is false only when every
        /// listed action is Denied. Any other mix, such as all Undefined or Denied plus Undefined,
        /// returns defaultIfNoneFound. Example: Edit Denied and Delete Undefined with a default of
        /// true give true, while both Denied give false. Unlike HasPermission, exceptions from
        /// GetPermissionState are not caught here.
        /// </summary>
        public bool HasPermissionInList( string thing, bool defaultIfNoneFound, params string[] actionList )
        {
            bool hasPerm = defaultIfNoneFound;

            if ( !String.IsNullOrEmpty( thing ) && actionList != null && actionList.Length > 0 )
            {
                short grants = 0;
                short denies = 0;
                short undef = 0;

                foreach ( string action in actionList )
                {
                    switch ( GetPermissionState(thing, action) )
                    {
                        case PmsPermissionState.Undefined:
                            undef++;
                            break;
                        case PmsPermissionState.Granted:
                            grants++;
                            break;
                        case PmsPermissionState.Denied:
                            denies++;
                            break;
                    }
                }

                if ( grants > 0 )
                {
                    hasPerm = true;
                }
                else if ( denies == actionList.Length )
                {
                    hasPerm = false;
                }
            }
            return hasPerm;
        }

        /// <summary>
        /// The Grant and Deny overloads differ only in the granted flag they pass to SetPermission.
        /// </summary>
        public void GrantPermission( Enum thing, Enum action )
        {
            SetPermission( thing, action, true );
        }

        public void GrantPermission( string thing, string action )
        {
            SetPermission( thing, action, true );
        }

        public void DenyPermission( Enum thing, Enum action )
        {
            SetPermission( thing, action, false );
        }

        public void DenyPermission( string thing, string action )
        {
            SetPermission( thing, action, false );
        }

        /// <summary>
        /// No empty-name checks are needed here, because GetFullValue always returns text
        /// containing a dot.
        /// </summary>
        public void ClearPermission( Enum thing, Enum action )
        {
            XmlHelper.DeleteNode( Permissions, MakePermissionSelectQuery( thing, action ) );
        }

        /// <summary>
        /// An empty string is rejected with ArgumentNullException just as null is.
        /// </summary>
        public void ClearPermission( string thing, string action )
        {
            if ( String.IsNullOrEmpty( thing ) )
                throw new ArgumentNullException( "thing" );

            if ( String.IsNullOrEmpty( action ) )
                throw new ArgumentNullException( "action" );

            XmlHelper.DeleteNode( Permissions, MakePermissionSelectQuery( thing, action ) );
        }

        /// <summary>
        /// A null or empty action list targets the whole Thing element instead of single Permission
        /// elements, so it clears every action under that thing at once.
        /// </summary>
        public void ClearPermissionList( Enum thing, params Enum[] actionList )
        {
            if ( actionList != null && actionList.Length > 0 )
            {
                foreach ( Enum action in actionList )
                {
                    ClearPermission( thing, action );
                }
            }
            else
            {
                XmlHelper.DeleteNode( Permissions, MakeThingSelectQuery( thing ) );
            }
        }

        /// <summary>
        /// Listed actions go through ClearPermission, so an empty thing only throws when at least
        /// one action is given.
        /// </summary>
        public void ClearPermissionList( string thing, params string[] actionList )
        {
            if ( actionList != null && actionList.Length > 0 )
            {
                foreach ( string action in actionList )
                {
                    ClearPermission( thing, action );
                }
            }
            else
            {
                XmlHelper.DeleteNode( Permissions, MakeThingSelectQuery( thing ) );
            }
        }

		/// <summary>
		/// Returns the current document as XML text formatted by XmlHelper.FormatXml. Reading
		/// Permissions here first adds an empty root to a matrix that was never used.
		/// Deserialize(string) reads this text back.
		/// </summary>
		public string Serialize()
		{
            return XmlHelper.FormatXml( Permissions.OuterXml );
		}

        /// <summary>
        /// Parse errors from LoadXml are swallowed, and the document is stored through the setter
        /// either way. The on-demand root creation in Permissions does not apply to a document that
        /// is not null.
        /// </summary>
        public static PermissionMatrix Deserialize( string source ) 
        {
            PermissionMatrix matrix = new PermissionMatrix();

            // init an xml document so that permissions never end up null (need to do this to init a root 
            // node if one is not already present for this process to work
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml( source );
            }
            catch ( Exception )
            {
                //nada, we'll let the next little bit of code catch it
            }
            matrix.Permissions = doc;

            return matrix;
        }

        /// <summary>
        /// Keeps the caller's document by reference, so later grants and clears change that same
        /// document. A null argument leaves the matrix to create a new root on first use.
        /// </summary>
        public static PermissionMatrix Deserialize( XmlDocument doc )
        {
            PermissionMatrix matrix = new PermissionMatrix();
            matrix._permissions = doc;
            return matrix;
        }

        public void SetPermission( Enum thing, Enum action, bool granted )
        {
            SetPermission( GetFullValue( thing ), GetFullValue( action ), granted );
        }

        /// <summary>
        /// Empty names are rejected before anything is written, so this path never creates a Thing
        /// or Permission element with an empty Name or Action.
        /// </summary>
        public void SetPermission( string thing, string action, bool granted )
        {
            if ( String.IsNullOrEmpty( thing ) )
                throw new ArgumentNullException( "thing" );

            if ( String.IsNullOrEmpty( action ) )
                throw new ArgumentNullException( "action" );

            // The hints name the Permission element with its Action value and the Thing element
            // with its Name value. These are the same attribute values the set query filters on.
            XmlHelper.SetValue<bool>( Permissions, MakeSetPermissionQuery( thing, action ), granted, GetPermissionHints( thing, action ) );

        }

        #region Make methods
        private static string MakeThingSelectQuery( Enum thing )
        {
            return MakeThingSelectQuery( GetFullValue( thing ) );
        }

        /// <summary>
        /// The name goes into the XPath predicate as given, inside single quotes.
        /// </summary>
        private static string MakeThingSelectQuery( string thing )
        {
            return String.Format( "/Permissions/Thing[@Name='{0}']", thing );
        }

        private static string MakePermissionSelectQuery( Enum thing, Enum action )
        {
            return MakePermissionSelectQuery( GetFullValue( thing ), GetFullValue( action ) );
        }

        private static string MakePermissionSelectQuery( string thing, string action )
        {
            return String.Format( "/Permissions/Thing[@Name='{0}']/Permission[@Action='{1}']", thing, action );
        }
        
        private static string MakePermissionValueSelectQuery( string thing, string action )
        {
            return String.Format( "{0}/@Granted", MakePermissionSelectQuery( thing, action ) );
        }

        /// <summary>
        /// Builds the same path as MakePermissionValueSelectQuery, written out in full.
        /// </summary>
        private static string MakeSetPermissionQuery( string thing, string action )
        {
            return String.Format( "/Permissions/Thing[@Name='{0}']/Permission[@Action='{1}']/@Granted", thing, action );
        }
        #endregion

        private static PathHintSet GetPermissionHints( string thing, string action )
        {
            PathHintSet hints = new PathHintSet();
            
            ElementHint permissionHint = new ElementHint( "Permission" );
            permissionHint.AttributeHints.Add( new AttributeHint( "Action", action ) );
            hints.ElementHints.Add(permissionHint);
            
            ElementHint thingHint = new ElementHint( "Thing" );
            thingHint.AttributeHints.Add( new AttributeHint( "Name", thing ) );
            hints.ElementHints.Add(thingHint);
            
            return hints;
        }

        /// <summary>
        /// Example: member Edit of an enum whose FullName is App.Security.Actions gives
        /// "App.Security.Actions.Edit". A nested enum's FullName joins the outer and inner type
        /// names with '+'. Renaming or moving the enum changes these names, so existing stored
        /// permissions no longer match.
        /// </summary>
        private static string GetFullValue( Enum item )
        {
            return String.Format( "{0}.{1}", item.GetType().FullName, item.ToString() );
        }

        /// <summary>
        /// Returns the live document, not a copy, so any edits to it change this matrix.
        /// </summary>
        public XmlDocument ToXmlDoc()
        {
            return this.Permissions;
        }

        #region ISerializable Members

        /// <summary>
        /// Writes the key that the protected constructor reads. Reading Permissions here adds a
        /// root first if the matrix was never used.
        /// </summary>
        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            info.AddValue( "permissions", Permissions.OuterXml );
        }

        #endregion
	}
}
