/*
 * Describes one tax rate: an amount, how the amount is read (AmountType), how the tax is
 * calculated, and optional start and end dates. It can be built from an XML element or from
 * values, and written back out with ToXmlElement using the same attribute names. The Readable
 * properties give display text for the enum values and the amount.
 */
using System;
using System.Xml;
using Norvedex.Common;

namespace Norvedex.Pms.Business.Entities
{
    [Serializable]
    public class TaxRateInformation
    {
        public  DateTime? StartDate { get; set; }
        public  DateTime? EndDate { get; set; }
        public  decimal Amount { get; set; }
        public  AmountType AmountType { get; set; }
        public  TaxCalculation Calculation { get; set; }

        #region Readable and Display Properties
        public string CalculationReadable
        {
            get { return NameAttribute.GetValue(Calculation); }
        }

        public string AmountTypeReadable
        {
            get { return NameAttribute.GetValue(AmountType); }
        }

        public string AmountReadable
        {
            // A percentage is stored as a fraction: 0.0725 shows as "7.2500%". Any other amount
            // type shows two decimals, so 12.5 shows as "12.50".
            get
            {
                return AmountType == AmountType.PercentageAdjust ?
                        (Amount * 100).ToString("F4") + "%" :
                         Amount.ToString("F2");
            }
        }
        #endregion

        /// <summary>
        /// Every attribute is optional. A missing one leaves the default: Amount 0, the default
        /// enum values and null dates. Enum.Parse throws on a name that matches no member.
        /// </summary>
        public TaxRateInformation(XmlElement element)
        {
            XmlAttribute attr;
            if ((attr = element.Attributes["amount"]) != null)
                Amount = Convert.ToDecimal(attr.Value);
            if ((attr = element.Attributes["amountType"]) != null)
                AmountType = (AmountType)Enum.Parse(typeof(AmountType), attr.Value);
            if ((attr = element.Attributes["calculation"]) != null)
                Calculation = (TaxCalculation)Enum.Parse(typeof(TaxCalculation), attr.Value);
            if ((attr = element.Attributes["startDate"]) != null)
                StartDate = Convert.ToDateTime(attr.Value);
            if ((attr = element.Attributes["endDate"]) != null)
                EndDate = Convert.ToDateTime(attr.Value);
        }

        public TaxRateInformation(decimal amount, AmountType type, TaxCalculation calc, DateTime? startDate, DateTime? endDate)
        {
            SetValues(amount, type, calc, startDate, endDate);
        }

        public void SetValues(decimal amount, AmountType type, TaxCalculation calc, DateTime? startDate, DateTime? endDate)
        {
            Amount = amount;
            AmountType = type;
            Calculation = calc;
            StartDate = startDate;
            EndDate = endDate;
        }

        public XmlElement ToXmlElement(XmlDocument document)
        {
            XmlElement element = document.CreateElement("taxRate");

            XmlAttribute attr = document.CreateAttribute("amount");
            attr.AppendChild(document.CreateTextNode(Amount.ToString()));
            element.Attributes.Append(attr);

            attr = document.CreateAttribute("amountType");
            attr.AppendChild(document.CreateTextNode(AmountType.ToString()));
            element.Attributes.Append(attr);

            attr = document.CreateAttribute("calculation");
            attr.AppendChild(document.CreateTextNode(Calculation.ToString()));
            element.Attributes.Append(attr);

            // The dates are written only when set, and only their date part is kept, so a time of
            // day is lost on reading them back.
            if (StartDate != null)
            {
                attr = document.CreateAttribute("startDate");
                attr.AppendChild(document.CreateTextNode(StartDate.Value.Date.ToShortDateString()));
                element.Attributes.Append(attr);
            }
            if (EndDate != null)
            {
                attr = document.CreateAttribute("endDate");
                attr.AppendChild(document.CreateTextNode(EndDate.Value.Date.ToShortDateString()));
                element.Attributes.Append(attr);
            }

            return element;
        }
    }
}
