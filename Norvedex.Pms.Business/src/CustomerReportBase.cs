/*
 * Builds the customer fields a report can fill in from one User: contact data, key dates,
 * occasions, interests, phones, and six custom text and six yes/no slots. The two-argument
 * constructor does the work. It loads the custom text and boolean definitions, defines each field
 * as "" when there is no customer, picks masked or raw phones from a server setting, then calls
 * DefineCustomFields. Labels come from the definitions alone, so they show even without a
 * customer. Values pass through DefineCustomField, which writes one only when a definition's
 * NumberValue matches the slot.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
    public class CustomerReportBase : PmsReportBase
    {
        /// <summary>
        /// The customer whose data fills the fields; it may be null, and then every value field is
        /// defined as "".
        /// </summary>
        readonly User _customer;
        /// <summary>
        /// Definitions for the custom text fields: their position in the collection picks the label
        /// slot, and their NumberValue picks the value slot.
        /// </summary>
        readonly MetaAttributeCollection _customFields;
        readonly MetaAttributeCollection _customBools;

        /// <summary>
        /// Chains to the two-argument constructor, so all customer fields exist before the three
        /// occasion fields are added.
        /// </summary>
        public CustomerReportBase( State state, User customer, string occasion, string occasionDescription, string occasionDate ) : this( state, customer )
        {
            DefineReportField( Field.Customer.Occasion, occasion );
            DefineReportField( Field.Customer.OccasionDate, occasionDate );
            DefineReportField( Field.Customer.OccasionDescription, occasionDescription );
        }

        /// <summary>
        /// Reports of this type never create an activity log entry.
        /// </summary>
        public override void SetReportLoggingInformation()
        {
            CreateActivityLog = false;
        }

        /// <summary>
        /// Defines no fields and leaves the customer and both definition collections null.
        /// </summary>
        public CustomerReportBase()
        {
        }

        /// <summary>
        /// The base report gets a single date range whose start and end are both the current time.
        /// </summary>
        public CustomerReportBase( State state, User customer )
            : base( state, new[] { new DatePair { StartDate = DateTime.Now, EndDate = DateTime.Now } } )
        {
            _customer = customer;
            // Both definition sets are loaded once per report object, before any field is defined.
            _customFields = MetaAttributeCollection.Get( new MetaAttributeCollection.Criteria( null, MetaCategory.Enumerators.ToString(), EnumeratorType.CustomUserFieldType.ToString() ) );
            _customBools = MetaAttributeCollection.Get( new MetaAttributeCollection.Criteria( null, MetaCategory.Enumerators.ToString(), EnumeratorType.CustomUserBooleanType.ToString() ) );

            // define the basic contact fields
            DefineReportField( Field.Customer.Prefix, _customer == null ? "" : _customer.Prefix );
            DefineReportField( Field.Customer.FirstName, _customer == null ? "" : _customer.FirstName );
            DefineReportField( Field.Customer.Company, _customer == null ? "" : _customer.CompanyName );
            DefineReportField( Field.Customer.LastName, _customer == null ? "" : _customer.LastName );
            DefineReportField( Field.Customer.FullName, _customer == null ? "" : _customer.FullNameFirstFirst );
            DefineReportField( Field.Customer.Address1, _customer == null ? "" : _customer.Address1Line1 );
            DefineReportField( Field.Customer.Address2, _customer == null ? "" : _customer.Address1Line2 );
            DefineReportField( Field.Customer.City, _customer == null ? "" : _customer.AddressCity );
            DefineReportField( Field.Customer.StateCode, _customer == null ? "" : _customer.AddressStateCode );
            DefineReportField( Field.Customer.StateName, _customer == null ? "" : _customer.AddressStateLong );
            DefineReportField( Field.Customer.Zip, _customer == null ? "" : _customer.AddressZip );
            DefineReportField( Field.Customer.Country, _customer == null ? "" : _customer.AddressCountry );
            DefineReportField( Field.Customer.Email1, _customer == null ? "" : _customer.Email1 );
            DefineReportField( Field.Customer.Email2, _customer == null ? "" : _customer.Email2 );
            DefineReportField( Field.Customer.AllEmails, _customer == null ? "" : _customer.EmailList );
            DefineReportField( Field.Customer.OtherNames, _customer == null ? "" : _customer.OtherNames );
            // Each date becomes a short date string, or "" when the customer has no such date.
            DefineNullableDateField( Field.Customer.LastContact, _customer == null ? null : _customer.GetLastContactDate() );
            DefineNullableDateField( Field.Customer.CallBack, _customer == null ? null : _customer.GetCallbackDate() );
            DefineNullableDateField( Field.Customer.LastStay, _customer == null ? null : _customer.GetLastStayDate() );
            DefineNullableDateField( Field.Customer.NextStay, _customer == null ? null : _customer.GetNextStayDate() );
            DefineReportField( Field.Customer.Source, _customer == null ? "" : _customer.Source );
            DefineReportField( Field.Customer.Notes, _customer == null ? "" : _customer.Notes );
            // A customer with two occasions gives a value such as "Birthday: 03/14, Anniversary:
            // 06/01".
            DefineReportField( Field.Customer.AllOccasions, _customer == null ? "" : BuildOccasionsString(_customer.Occasions) );
            DefineReportField( Field.Customer.AllInterests, _customer == null ? "" : Str.CommaSeparatedList(_customer.Interests, "", true) );
            // The setting is read for the portal account of the state's company, so state and its
            // Company must not be null; a missing setting counts as false.
            var maskPhoneNumbers = MetaAttribute.Get( new StateToken(state.Company.PortalAccountID, false), MetaCategory.ServerSettings, "MaskPhoneNumbers" );
            if ( maskPhoneNumbers != null && maskPhoneNumbers.BoolValue )
            {
                // All three phone fields and the combined field use the masked numbers, so no raw
                // number reaches the report in this branch.
                var workPhone = _customer == null ? "" : Lib.MaskPhoneNumber(_customer.Phone1);
                var homePhone = _customer == null ? "" : Lib.MaskPhoneNumber( _customer.Phone2 );
                var mobilePhone = _customer == null ? "" : Lib.MaskPhoneNumber( _customer.Phone3 );
                DefineReportField( Field.Customer.WorkPhone, workPhone );
                DefineReportField( Field.Customer.HomePhone, homePhone );
                DefineReportField( Field.Customer.MobilePhone, mobilePhone );
                // Each label is passed as "" when its number is empty.
                DefineReportField( Field.Customer.AllPhones, 
                        Str.SmartConcatenate(" " , 
                        string.IsNullOrEmpty(workPhone) ? "": "Work", workPhone,
                        string.IsNullOrEmpty(homePhone) ? "": "Home", homePhone,
                        string.IsNullOrEmpty(mobilePhone) ? "": "Mobile", mobilePhone) );
            }
            else
            {
                // Without masking, the customer's own PhoneList is used as is for the combined
                // field.
                DefineReportField( Field.Customer.AllPhones, _customer == null ? "" : _customer.PhoneList );
                DefineReportField( Field.Customer.WorkPhone, _customer == null ? "" : _customer.Phone1 );
                DefineReportField( Field.Customer.HomePhone, _customer == null ? "" : _customer.Phone2 );
                DefineReportField( Field.Customer.MobilePhone, _customer == null ? "" : _customer.Phone3 );    
            }

            DefineCustomFields();
        }

        void DefineCustomFields()
        {
            // defining labels here, in case there is not
            // (yet) a customer
            DefineReportField( Field.Customer.CustomField1Label, _customFields.Count > 0 ? _customFields[0].StringValue + ":" : "" );
            DefineReportField( Field.Customer.CustomField2Label, _customFields.Count > 1 ? _customFields[1].StringValue + ":" : "" );
            DefineReportField( Field.Customer.CustomField3Label, _customFields.Count > 2 ? _customFields[2].StringValue + ":" : "" );
            DefineReportField( Field.Customer.CustomField4Label, _customFields.Count > 3 ? _customFields[3].StringValue + ":" : "" );
            DefineReportField( Field.Customer.CustomField5Label, _customFields.Count > 4 ? _customFields[4].StringValue + ":" : "" );
            DefineReportField( Field.Customer.CustomField6Label, _customFields.Count > 5 ? _customFields[5].StringValue + ":" : "" );

            // Null when there is no customer, which makes every custom value "".
            IList<string> customFieldss = _customer == null ? null : _customer.CustomFields;
            
            DefineCustomField(_customFields, customFieldss, Field.Customer.CustomField1, 0);
            DefineCustomField(_customFields, customFieldss, Field.Customer.CustomField2, 1);
            DefineCustomField(_customFields, customFieldss, Field.Customer.CustomField3, 2);
            DefineCustomField(_customFields, customFieldss, Field.Customer.CustomField4, 3);
            DefineCustomField(_customFields, customFieldss, Field.Customer.CustomField5, 4);
            DefineCustomField(_customFields, customFieldss, Field.Customer.CustomField6, 5);

            DefineReportField( Field.Customer.CustomCheck1Label, _customBools.Count > 0 ? _customBools[0].StringValue + ":" : "" );
            DefineReportField( Field.Customer.CustomCheck2Label, _customBools.Count > 1 ? _customBools[1].StringValue + ":" : "" );
            DefineReportField( Field.Customer.CustomCheck3Label, _customBools.Count > 2 ? _customBools[2].StringValue + ":" : "" );
            DefineReportField( Field.Customer.CustomCheck4Label, _customBools.Count > 3 ? _customBools[3].StringValue + ":" : "" );
            DefineReportField( Field.Customer.CustomCheck5Label, _customBools.Count > 4 ? _customBools[4].StringValue + ":" : "" );
            DefineReportField( Field.Customer.CustomCheck6Label, _customBools.Count > 5 ? _customBools[5].StringValue + ":" : "" );

            // do the same for the bools, which are done separately because they are stored separately
            customFieldss = null;
            if ( _customer != null )
            {
                // Always six entries, however many booleans the customer has; missing and false
                // entries become "No". For example, CustomBooleans [true] gives Yes, No, No, No,
                // No, No.
                customFieldss = new string[6];
                // make it a list of 6 strings (yes or no)
                for ( int ix = 0; ix < customFieldss.Count; ix++ )
                {
                    if ( ix < _customer.CustomBooleans.Count && _customer.CustomBooleans[ix] )
                        customFieldss[ix] = "Yes";
                    else
                        customFieldss[ix] = "No";
                }
            }

            DefineCustomField( _customBools, customFieldss, Field.Customer.CustomCheck1, 0 );
            DefineCustomField( _customBools, customFieldss, Field.Customer.CustomCheck2, 1 );
            DefineCustomField( _customBools, customFieldss, Field.Customer.CustomCheck3, 2 );
            DefineCustomField( _customBools, customFieldss, Field.Customer.CustomCheck4, 3 );
            DefineCustomField( _customBools, customFieldss, Field.Customer.CustomCheck5, 4 );
            DefineCustomField( _customBools, customFieldss, Field.Customer.CustomCheck6, 5 );
        }
        /// <summary>
        /// Writes values[fieldIndex] only when that index exists and some definition has
        /// NumberValue equal to fieldIndex; otherwise writes "". With definitions numbered 0 and 2
        /// and values a, b, c, slot 0 gets a, slot 1 gets "" and slot 2 gets c.
        /// </summary>
        protected void DefineCustomField( MetaAttributeCollection fields, IList<string> values, ReportFieldDescriptor field, int fieldIndex )
        {
            var toSet = "";
            if ( values != null && values.Count > fieldIndex )
            {
                // The loop does not stop at a match, but every match sets the same value, so
                // duplicates change nothing.
                foreach ( MetaAttribute ma in fields )
                {
                    if ( ma.NumberValue == fieldIndex )
                    {
                        // we have a value (the 'values' list) and a type (the 'fields' list), which we use
                        // in tandem to figure out which type the custom fields come from
                        toSet = values[fieldIndex];
                    }
                }
            }
            DefineReportField(field, toSet);
        }
        // define and set the field, given the parameters (will take a 'no date' and translate to ""
        private void DefineNullableDateField(ReportFieldDescriptor field, DateTime? date)
        {
            // Also "" when there is no customer, even if a date is passed.
            string toSet = _customer != null && date != null ? date.Value.ToShortDateString() : "";
            DefineReportField(field, toSet);
        }
        /// <summary>
        /// Returns "" for a null or empty collection.
        /// </summary>
        private static string BuildOccasionsString(OccasionCollection occasions)
        {
            var occasionBuild = new StringBuilder();
            if (occasions != null)
            {
                for (int ix = 0; ix < occasions.Count; ix++)
                {
                    // Each element is cast to Occasion, so an element of another type throws
                    // InvalidCastException.
                    var occasion = (Occasion)occasions[ix];
                    // Only month and day are printed; an occasion without a date prints the
                    // default DateTime, which gives 01/01.
                    occasionBuild.Append(occasion.Name).Append( ": " ).Append( occasion.DateTimeValue.GetValueOrDefault().ToString( "MM/dd" ) );
                    // The separator goes only between entries, so there is no trailing comma.
                    if (ix != occasions.Count - 1)
                    {
                        occasionBuild.Append(", ");
                    }
                }
            }
            return occasionBuild.ToString();
        }
    }
}
