/*
 * Holds billing contact, street address, network and browser details as XML elements, and flattens
 * them into one string and back. DataString feeds all 27 fields in a fixed order through the
 * inherited ToStringCreator. The string constructor splits text with FromString and reads
 * positions 1 to 27 into the same fields in the same order. Because fields are matched only by
 * position, adding or moving a field means changing both methods at the same place.
 */
using System;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI {
    [Serializable]
    public class HapiBillToAddress : HapiBaseObject<HapiBillToAddress> {
        [XmlElement( "title" )]
        public string Title { get; set; }

        [XmlElement( "firstName" )]
        public string FirstName { get; set; }

        [XmlElement( "middleName" )]
        public string MiddleName { get; set; }

        [XmlElement( "lastName" )]
        public string LastName { get; set; }

        [XmlElement( "suffix" )]
        public string Suffix { get; set; }

        [XmlElement( "street1" )]
        public string Street1 { get; set; }

        [XmlElement( "street2" )]
        public string Street2 { get; set; }

        [XmlElement( "street3" )]
        public string Street3 { get; set; }

        [XmlElement( "street4" )]
        public string Street4 { get; set; }

        [XmlElement( "city" )]
        public string City { get; set; }

        [XmlElement( "county" )]
        public string County { get; set; }

        [XmlElement( "state" )]
        public string State { get; set; }

        [XmlElement( "postalCode" )]
        public string PostalCode { get; set; }

        [XmlElement( "country" )]
        public string Country { get; set; }

        [XmlElement( "company" )]
        public string Company { get; set; }

        [XmlElement( "phoneNumber" )]
        public string PhoneNumber { get; set; }

        [XmlElement( "email" )]
        public string Email { get; set; }

        [XmlElement( "ipAddress" )]
        public string IpAddress { get; set; }

        [XmlElement( "ipNetworkAddress" )]
        public string IpNetworkAddress { get; set; }

        [XmlElement( "hostname" )]
        public string Hostname { get; set; }

        [XmlElement( "domainName" )]
        public string DomainName { get; set; }

        [XmlElement( "dateOfBirth" )]
        public string DateOfBirth { get; set; }

        [XmlElement( "driversLicenseState" )]
        public string DriversLicenseState { get; set; }

        [XmlElement( "customerId" )]
        public string CustomerId { get; set; }

        [XmlElement( "httpBrowserType" )]
        public string HttpBrowserType { get; set; }

        [XmlElement( "httpBrowserEmail" )]
        public string HttpBrowserEmail { get; set; }

        /// <summary>
        /// This is the only non-string field, and it falls back to false when not set.
        /// </summary>
        [XmlElement( "httpBrowserCookiesAccepted" )]
        public bool HttpBrowserCookiesAccepted { get; set; }

        /// <summary>
        /// Leaves every field null and the flag false; XmlSerializer needs this constructor.
        /// </summary>
        public HapiBillToAddress() {
        }

        /// <summary>
        /// The zipcode argument goes into PostalCode, and every other field stays null.
        /// </summary>
        public HapiBillToAddress( String city, String state, String zipcode ) {
            City = city;
            State = state;
            PostalCode = zipcode;
        }

        /// <summary>
        /// Reads positions 1 through 27 of the FromString result, so that result must reach index
        /// 27; position 0 is never assigned to a property here.
        /// </summary>
        public HapiBillToAddress( String data ) {
            var components = FromString( data );
            // Position 1 maps to Title, matching the first value DataString writes after the null
            // seed.
            Title = components[1];
            FirstName = components[2];
            MiddleName = components[3];
            LastName = components[4];
            Suffix = components[5];
            Street1 = components[6];
            Street2 = components[7];
            Street3 = components[8];
            Street4 = components[9];
            City = components[10];
            County = components[11];
            State = components[12];
            PostalCode = components[13];
            Country = components[14];
            Company = components[15];
            PhoneNumber = components[16];
            Email = components[17];
            IpAddress = components[18];
            IpNetworkAddress = components[19];
            Hostname = components[20];
            DomainName = components[21];
            DateOfBirth = components[22];
            DriversLicenseState = components[23];
            CustomerId = components[24];
            HttpBrowserType = components[25];
            HttpBrowserEmail = components[26];
            // The value must be exactly "true"; any other text, such as "True", "1" or an empty
            // string, sets false.
            HttpBrowserCookiesAccepted = ( components[27] == "true" );
        }

        public String DataString() {
            // Casting the null seed to string fixes its type for overload resolution, since
            // ToStringCreator is also called with a bool value further down.
            String output = ToStringCreator( (string)null, Title );
            output = ToStringCreator( output, FirstName );
            output = ToStringCreator( output, MiddleName );
            output = ToStringCreator( output, LastName );
            output = ToStringCreator( output, Suffix );
            output = ToStringCreator( output, Street1 );
            output = ToStringCreator( output, Street2 );
            output = ToStringCreator( output, Street3 );
            output = ToStringCreator( output, Street4 );
            output = ToStringCreator( output, City );
            output = ToStringCreator( output, County );
            output = ToStringCreator( output, State );
            output = ToStringCreator( output, PostalCode );
            output = ToStringCreator( output, Country );
            output = ToStringCreator( output, Company );
            output = ToStringCreator( output, PhoneNumber );
            output = ToStringCreator( output, Email );
            output = ToStringCreator( output, IpAddress );
            output = ToStringCreator( output, IpNetworkAddress );
            output = ToStringCreator( output, Hostname );
            output = ToStringCreator( output, DomainName );
            output = ToStringCreator( output, DateOfBirth );
            output = ToStringCreator( output, DriversLicenseState );
            output = ToStringCreator( output, CustomerId );
            output = ToStringCreator( output, HttpBrowserType );
            output = ToStringCreator( output, HttpBrowserEmail );
            // The flag is appended last, so it lands at position 27, which the string constructor
            // compares with "true".
            output = ToStringCreator( output, HttpBrowserCookiesAccepted );
            return output;
        }
    }
}
