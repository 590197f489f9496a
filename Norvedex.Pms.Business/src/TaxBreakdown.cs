/*
 * Holds a tax plan's breakdown for one date: plan ID and name, an exemption flag, and a list of
 * TaxSummary entries with each tax's amount, amount type, calculation and charged amount. The New
 * overloads build a breakdown from a date alone, from a plan ID and name, or from a TaxPlan by
 * reading that day's effective taxes from TaxMatrix. The copy constructor duplicates the breakdown
 * together with its entries. ToXml and FromXml convert it to and from a compact XML form with
 * short element names, and Total adds up the charged amounts.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Norvedex.Common;
using Norvedex.Common.Xml;


namespace Norvedex.Pms.Business
{
	[Serializable]
	public class TaxBreakdown
	{
		private List<TaxSummary> _taxes = new List<TaxSummary>();
		public List<TaxSummary> Taxes
		{
			get
			{
				return _taxes;
			}
		}

		private double _id;
		public double ID
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		private string _name;
		public string TaxPlanName
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		private DateTime _appliesToDate;
		public DateTime AppliesToDate
		{
			get
			{
				return _appliesToDate;
			}
		}

		private bool _exempt;
		public bool IsExempt
		{
			get
			{
				return _exempt;
			}
			set
			{
				_exempt = value;
			}
		}

		/// <summary>
		/// Used by New and FromXml; any field they don't set keeps its default.
		/// </summary>
		private TaxBreakdown()	// new taxbreakdown is made from a taxplan
		{
		}

		public static TaxBreakdown New(DateTime appliesToDate)
		{
			TaxBreakdown tb = new TaxBreakdown();
			tb._appliesToDate = appliesToDate;
			return tb;
		}


		/// <summary>
		/// Copies every field and builds new TaxSummary objects, so changes to the copy leave the
		/// source untouched. A null source yields an empty breakdown.
		/// </summary>
		public TaxBreakdown(TaxBreakdown tb)
		{
			if (tb == null) return;
			_id = tb._id;
			_name = tb._name;
			_appliesToDate = tb._appliesToDate;
			_exempt = tb._exempt;
			foreach (var t in tb.Taxes)
			{
				Taxes.Add(new TaxSummary(t));
			}
		}
		

		public static TaxBreakdown New(TaxPlan taxPlan, DateTime effectiveDay, bool isExempt)
		{
			// Each of the plan's tax IDs is queried for the single effective day, and every entry
			// returned is added with AmountCharged at zero.
			var tb = New(taxPlan.ID, taxPlan.Name, effectiveDay, isExempt);
			foreach (var ii in taxPlan.TaxIds)
			{
				double taxId = (double)ii;
				foreach (EffectiveTaxSubsetInfo e in TaxMatrix.Get(effectiveDay, effectiveDay, taxId))
				{
					tb.Taxes.Add(new TaxSummary(e.TaxId, e.Amount, e.AmountType, e.Calculation));
				}
			}
			return tb;
		}


		public static TaxBreakdown New(double taxPlanId, string taxPlanName, DateTime effectiveDay, bool isExempt)
		{
			return new TaxBreakdown
			{
				_id = taxPlanId,
				_name = taxPlanName,
				_appliesToDate = effectiveDay,
				_exempt = isExempt
			};
		}

		/// <summary>
		/// Changes and returns the same instance rather than a copy.
		/// </summary>
		public static TaxBreakdown New(TaxBreakdown taxBreakdown, bool isExempt)
		{
			taxBreakdown._exempt = isExempt;
			return taxBreakdown;
		}

		public string ToXml()
		{
			XmlDocument doc = XmlHelper.New("tb");
			XmlHelper.AppendNode(doc, doc.DocumentElement, "id", _id.ToString());
			XmlHelper.AppendNode(doc, doc.DocumentElement, "n", _name);
			// Stores only the date, in the invariant form that FromXml reads back with
			// ParseDateTimeInvariant.
			XmlHelper.AppendNode(doc, doc.DocumentElement, "d", _appliesToDate.Date.ToStringInvariant());
			XmlHelper.AppendNode(doc, doc.DocumentElement, "ex", _exempt.ToString());

			foreach (TaxSummary ts in _taxes)
			{
				XmlElement node = doc.CreateElement("ts");
				doc.DocumentElement.AppendChild(node);
				XmlHelper.AppendNode(doc, node, "id", ts.TaxID.ToString());
				XmlHelper.AppendNode(doc, node, "amt", ts.Amount.ToString());
				XmlHelper.AppendNode(doc, node, "typ", ts.AmountType.ToString());
				XmlHelper.AppendNode(doc, node, "calc", ts.TaxCalculation.ToString());
				XmlHelper.AppendNode(doc, node, "charge", ts.AmountCharged.ToString());
			}

			return doc.OuterXml;
		}
		
		/// <summary>
		/// Adds AmountCharged, not Amount, so the total stays zero until charges are set. Charges
		/// of 1.50 and 0.75 give 2.25.
		/// </summary>
		public decimal Total
		{
			get
			{
				decimal total = new decimal(0);
				foreach (TaxSummary ts in _taxes)
				{
					total += ts.AmountCharged; 
				}
				return total;
			}
		}

		public static TaxBreakdown FromXml(XmlDocument doc)
		{
			TaxBreakdown info = new TaxBreakdown();

			// A root element with no children gives an empty breakdown with default values.
			if (doc.SelectNodes("/tb/*").Count == 0)
			{
				return info;
			}

			XmlNode node = doc.SelectSingleNode("/tb/id");
			// The id and d nodes must have text, while n may be empty and leaves the name null.
			info._id = Str.ToDouble(node.ChildNodes[0].Value);
			node = doc.SelectSingleNode("/tb/n");
			if (node.ChildNodes.Count > 0)
			{
				info._name = node.ChildNodes[0].Value;
			}
			node = doc.SelectSingleNode("/tb/d");
			info._appliesToDate = Str.ParseDateTimeInvariant(node.ChildNodes[0].Value);
			node = doc.SelectSingleNode("/tb/ex");
			// ex may be absent, in which case the breakdown is not exempt.
			info._exempt = node != null ? bool.Parse(node.InnerText) : false;

			XmlNodeList tsNodes = doc.SelectNodes("/tb/ts");
			foreach (XmlNode tsRoot in tsNodes)
			{
				// Empty ts elements are skipped.
				if (!string.IsNullOrEmpty(tsRoot.InnerXml))
				{
					node = tsRoot.SelectSingleNode("id");
					double id = Str.ToDouble(node.ChildNodes[0].Value);
					node = tsRoot.SelectSingleNode("amt");
					decimal amt = Str.ToDecimal(node.ChildNodes[0].Value);
					node = tsRoot.SelectSingleNode("typ");
					AmountType typ = (AmountType)Enum.Parse(typeof(AmountType), node.ChildNodes[0].Value);
					node = tsRoot.SelectSingleNode("calc");
					TaxCalculation calc = (TaxCalculation)Enum.Parse(typeof(TaxCalculation), node.ChildNodes[0].Value);
					node = tsRoot.SelectSingleNode("charge");
					decimal charge = Str.ToDecimal(node.ChildNodes[0].Value);
					TaxSummary ts = new TaxSummary(id, amt, typ, calc);
					// The charged amount isn't a constructor argument, so it is set after
					// construction.
					ts.AmountCharged = charge;
					info.Taxes.Add(ts);
				}
			}

			return info;
		}
	}


	[Serializable]
	public class TaxSummary
	{
		public double TaxID;
		public decimal Amount;
		public AmountType AmountType;
		public decimal AmountCharged;
		public TaxCalculation TaxCalculation;

		public TaxSummary(TaxSummary ts)
		{
			TaxID = ts.TaxID;
			Amount = ts.Amount;
			AmountType = ts.AmountType;
			AmountCharged = ts.AmountCharged;
			TaxCalculation = ts.TaxCalculation;
		}

		public TaxSummary(double taxId, decimal amount, AmountType type, TaxCalculation taxCalc)
		{
			TaxID = taxId;
			Amount = amount;
			AmountType = type;
			TaxCalculation = taxCalc;
			// The charged amount starts at zero and is filled in later.
			AmountCharged = new decimal(0);
		}
	}
}
