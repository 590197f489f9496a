/*
 * Builds a printable gift certificate by filling report fields from one account, with date ranges
 * set to the moment of construction; printing it writes no activity log.
 */
using System;

using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
	public class GiftCertificateDocument:PmsReportBase
	{
		public GiftCertificateDocument(State state, GiftCertificateAccount giftCert)
    :base(state, DateTime.Now)
		{
			DefineReportField(Field.GiftCertNumber, giftCert.DisplayAccountNumber);
			DefineReportField(Field.GiftCertTo, giftCert.To);
			DefineReportField(Field.GiftCertFrom, giftCert.From);
			DefineReportField(Field.GiftCertMessage, giftCert.Message);
			
			// When ValueMessage has text, it is printed in place of the amount; otherwise the face
			// value is shown as currency with two decimals.
			string faceValue = (String.IsNullOrEmpty(giftCert.ValueMessage)) ? giftCert.FaceValue.ToString("C2") : giftCert.ValueMessage;
			DefineReportField(Field.GiftCertFaceValue, faceValue);
			
			DateTime? dateExpired = giftCert.ExpirationDate;
			// A certificate with no expiration date prints the word "None".
			string expiration = (dateExpired != null) ? giftCert.ExpirationDate.Value.ToShortDateString() : "None";
			
			DefineReportField(Field.GiftCertExpirationDate, expiration);
			DefineReportField(Field.GiftCertDateSold, giftCert.GetCreationDate().ToShortDateString());
		}

    public override void SetReportLoggingInformation()
    {
      // RetrieveData calls this before fetching data, so clearing the flag here stops any activity
      // record for this document.
      this.CreateActivityLog = false;
    }
	}
}
