/*
 * Builds the XML text of a web connector configuration file for one account. It reads the
 * account's stored file GUID from the AccountingSettings metadata category. It then places that
 * GUID, and the account id as the user name, into a fixed single-line template that sets a
 * two-minute run schedule.
 */
namespace Norvedex.Pms.Business.QuickbooksWc
{
    /// <summary>
    /// This class generates the content of a .qwc file.
    /// </summary>
    public class QuickbooksWcQwcFileGenerator
    {
        public string GenerateConfig(int paid)
        {
            //We need the FileGuid for this account. It's stored in the AccountingSettings metadata category.
            StateToken token = new StateToken(paid, true);
            MetaAttributeCollection attributes = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(token,MetaCategory.AccountingSettings));

            // The stored value is inserted without braces, because the template adds the
            // surrounding braces itself.
            string FileGuid = attributes.ByCategoryByName[MetaCategory.AccountingSettings]["QuickbooksWcFileGuid"].StringValue;

            //Generate the .qwc file.
            string qwcFileContents =
                "<?xml version=\"1.0\"?>"
                +"<QBWCXML>"
                +"<AppName>MelleRix Quickbooks WebConnector Service</AppName>"
                +"<AppID></AppID>"

                +"<AppURL>" +"https://secure.booking-host.example/QuickbooksAPI/QBWebConnectorSvc.asmx"+ "</AppURL>"
                +"<AppDescription></AppDescription>"
                +"<AppSupport>" +"http://www.booking-host.example"+ "</AppSupport>"
                +"<UserName>" +paid+ "</UserName>"
                +"<OwnerID>{" +"00000000-0000-0000-0000-000000000000"+ "}</OwnerID>"
                +"<FileID>{" +FileGuid+ "}</FileID>"

                +"<QBType>QBFS</QBType>"
                +"<Scheduler>"
                +"<RunEveryNMinutes>2</RunEveryNMinutes>"
                +"</Scheduler>"
                +"</QBWCXML>";

            return qwcFileContents;
        }
    }
}
