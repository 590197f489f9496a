/*
 * Stores named mass-email templates as meta attributes under category PortalTemplateBlob and name
 * "MassEmailTemplate", with the name in StringValue and the zip-serialized content in BlobValue.
 * New builds a fresh attribute, Get and SpecialEventCollection load one or all templates with
 * their content, and SpecialEventCollectionLite loads only names and IDs. Save and Delete write
 * through the attribute, fetching it by ID first when the instance holds only the ID.
 * EditedContent fills bracketed placeholders in the content with a company's details.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class MassEmailTemplate
    {
        /// <summary>
        /// Backing meta attribute. It is null for instances built by SpecialEventCollectionLite, in
        /// which case Save and Delete load it from _id.
        /// </summary>
        private MetaAttribute _ma;
        private double _id;

        /// <summary>
        /// Placeholder values keyed by the name written in brackets, so "[CompanyName]" in the
        /// content is replaced by the CompanyName value. The entries shown are defaults;
        /// EditedContent overwrites them on this instance, so later calls start from the last
        /// values set.
        /// </summary>
        public Dictionary<string, string> Replaces = new Dictionary<string, string>()
                                                         {
                                                              {"CompanyPAID", "*PortalAccountID*"},
                                                              {"CompanyName", "*Company Name*"},
                                                              {"CompanyEmail2", "*Company Email"},
                                                              {"CompanyInnkeeper", "Innkeeper(s)"},
                                                              {"CompanyEmail", "*Notification Email*"}
                                                         };
        protected MassEmailTemplate()
        {

        }
        
        public string TemplateName { get; set; }
        public string Content { get; set; }
       
        /// <summary>
        /// Zip-serializes Content on every read. A null or empty Content throws here, so Save fails
        /// for a template without content.
        /// </summary>
        public byte[] BlobContent
        {
            get
            {
                if(string.IsNullOrEmpty(Content))
                {
                    throw new Exception("Content value can't be empty");
                }

                return (byte[])Lib.ZipSerialize(Content); 
                
            }
        }

        public double ID
        {
            get { return _id; }
        }

        public static MassEmailTemplate New()
        {
            // This method does not call Save; the template is stored only when Save runs.
            MetaAttribute ma = MetaAttribute.New(new StateToken()); 
            ma.Category = MetaCategory.PortalTemplateBlob.ToString();
            ma.Name = "MassEmailTemplate";
             return new MassEmailTemplate
            {
                _ma = ma,
                _id = ma.ID
            };
             
        }

        public void Save()
        {
            if(_ma == null)
            {
                // Instances built by the lite loader hold only the ID, so the attribute is fetched
                // before it is updated.
                _ma = MetaAttribute.Get(_id); 
            }
            _ma.StringValue = TemplateName;
            _ma.BlobValue = BlobContent; 
            _ma.Save();
        }

        public static MassEmailTemplate Get(double id)
        {
            MetaAttribute ma = MetaAttribute.Get(id); 
            return new MassEmailTemplate
                       {
                           TemplateName = ma.StringValue,
                           Content = (string)Lib.ZipDeserialize(ma.BlobValue),
                           _ma = ma,
                           _id = ma.ID
                       };
        }

        public void Delete() 
        {
            if(_ma == null)
            {
                _ma = MetaAttribute.Get(_id);
            }
            // Deletion is a status change followed by a save of the same attribute.
            _ma.Status = Status.Deleted;
            _ma.Save(); 

        }

        /// <summary>
        /// Loads every template in the category and decompresses each one's content.
        /// </summary>
        public static List<MassEmailTemplate> SpecialEventCollection()
        {
            MetaAttributeCollection attrs =
                MetaAttributeCollection.Get(
                    new MetaAttributeCollection.Criteria(new StateToken(), MetaCategory.PortalTemplateBlob, "MassEmailTemplate"));

            List<MassEmailTemplate> list = new List<MassEmailTemplate>();
            foreach(MetaAttribute attr in attrs)
            {
                MassEmailTemplate template = new MassEmailTemplate();

                template.TemplateName = attr.StringValue;
                template.Content = (string)Lib.ZipDeserialize(attr.BlobValue); 
                template._ma = attr;
                template._id = attr.ID;

                list.Add(template); 
            }
            return list;
        }
        //no compressed content
        public static List<MassEmailTemplate> SpecialEventCollectionLite()
        {
            MetaAttributeCollection attrs =
                MetaAttributeCollection.Get(
                    new MetaAttributeCollection.Criteria(new StateToken(), MetaCategory.PortalTemplateBlob, "MassEmailTemplate"));

            List<MassEmailTemplate> list = new List<MassEmailTemplate>();
            foreach(MetaAttribute attr in attrs)
            {
                // Only the name and ID are set, so Content stays null, and EditedContent or Save
                // on these instances fails until Content is assigned.
                MassEmailTemplate template = new MassEmailTemplate();

                template.TemplateName = attr.StringValue;
                template._id = attr.ID;

                list.Add(template); 
            }
            return list;
        }

        /// <summary>
        /// With a PAID, the company row and two settings lookups supply the values. ISNULL turns
        /// missing values into an empty email text or "Innkeeper". If the reader returns no row,
        /// the current values in Replaces stay.
        /// </summary>
        public string EditedContent(int? PAID)
        {
            if(PAID != null)
            {
                using (System.Data.IDataReader reader = Db.ExecuteReader( "select PAID,Name,ISNULL(Email,''),ISNULL((select StringValue from MetaAttributes where Category='PropertySettings' and Name='InnkeeperNames' and PAID = @PAID and Status='Active'),'Innkeeper'),\r\nISNULL((select StringValue from MetaAttributes where Category='DistributionSettings' and Name='NotificationEmails' and PAID = @PAID and Status='Active'),'')   from Companies where PAID=@PAID and Status='Active'", DbParam.IntegerIn("@PAID", PAID)))
                {
                    while (reader.Read())
                    {
                        Replaces["CompanyPAID"] = reader.GetInt32(0).ToString();
                        Replaces["CompanyName"] = reader.GetString(1);
                        Replaces["CompanyEmail2"] = reader.GetString(2);
                        Replaces["CompanyInnkeeper"] = reader.GetString(3);
                        Replaces["CompanyEmail"] = reader.GetString(4);
                    }
                }
                // An empty notification email falls back to the company email, and an empty
                // innkeeper name falls back to "Innkeeper(s)".
                if (string.IsNullOrEmpty(Replaces["CompanyEmail"]))
                    Replaces["CompanyEmail"] = Replaces["CompanyEmail2"];
                if (string.IsNullOrEmpty(Replaces["CompanyInnkeeper"]))
                    Replaces["CompanyInnkeeper"] = "Innkeeper(s)";
            }
            else
                Replaces["CompanyEmail"] = "support@vendor.example"; 
            


            string content = Content;
            // Each "[Key]" is replaced in turn by its value. A placeholder with no entry stays as
            // written, and a null Content makes Replace throw.
            foreach (KeyValuePair<string, string> pair in Replaces)
            {
                content = content.Replace("[" + pair.Key + "]", pair.Value);
            }
            return content; 
        }
    }
}
