/*
 * Computes deposits, tax totals and adjusted prices, and passes each public result through
 * Lib.Round. CalculateDepositAmount reads the deposit settings on state.Property. For percentage
 * deposits it hands CalculatePercentBasedDeposit either the before-tax or the after-tax set of
 * cost figures. Package pricing walks each linked extra, applies the link's adjustment and then an
 * optional discount through ApplyAdjustment, and adds tax from CalculateTotalTax. ApplyAdjustment
 * and DeriveFixedPrice share one convention: percentage amounts are fractions, so 0.1 means ten
 * percent.
 */
using System;
using System.Collections.Generic;

using Norvedex.Common;

namespace Norvedex.Pms.Business
{
  public static class PriceCalculator
  {
    /// <summary>
    /// Callers pass both tax bases of every cost so that the property's deposit type can choose
    /// which set applies; numberOfNights matters only for the single-night rule.
    /// </summary>
    public static decimal CalculateDepositAmount(
      State state,
      decimal totalRoomCostAfterTax,
      decimal totalRoomCostBeforeTax,
      decimal firstNightCostAfterTax,
      decimal firstNightCostBeforeTax,
      decimal averageNightCostAfterTax,
      decimal averageNightCostBeforeTax,
      decimal expensiveNightCostAfterTax,
      decimal expensiveNightCostBeforeTax,
      int numberOfNights)
    {
      if (state == null)
        throw new ArgumentNullException("state");

      // Every branch below either assigns this or throws. A Fixed deposit is the lesser of
      // DepositFixed and the after-tax total, so a fixed 100 on an 80 stay gives 80.
      decimal depositAmount;
      if (state.Property != null)
      {
        // The one-night full-payment rule is checked first, so it overrides whatever DepositType
        // says.
        if (numberOfNights == 1 && state.Property.DepositFullSingleNight)
          depositAmount = totalRoomCostAfterTax;
        else if (state.Property.DepositType == DepositTypeOption.None)
          depositAmount = 0;
        else if (state.Property.DepositType == DepositTypeOption.Fixed)
          depositAmount = (totalRoomCostAfterTax > state.Property.DepositFixed) ? state.Property.DepositFixed : totalRoomCostAfterTax;
        else if (state.Property.DepositType == DepositTypeOption.PercentBeforeTax)
          depositAmount = CalculatePercentBasedDeposit(state, true, numberOfNights, totalRoomCostBeforeTax, firstNightCostBeforeTax, averageNightCostBeforeTax, expensiveNightCostBeforeTax);
        else if (state.Property.DepositType == DepositTypeOption.PercentAfterTax)
          depositAmount = CalculatePercentBasedDeposit(state, false, numberOfNights, totalRoomCostAfterTax, firstNightCostAfterTax, averageNightCostAfterTax, expensiveNightCostAfterTax);
        else
          throw new InvalidDepositTypeException(state.Property.DepositType);
      }
      else
        throw new InvalidSessionStateException("State.Property is null");

      // Percentage results arrive already rounded by the helper and are rounded again here.
      return Lib.Round(depositAmount);
    }

    private static decimal CalculatePercentBasedDeposit(
      State state,
      bool isBeforeTax,
      int numberOfNights,
      decimal totalRoomCost,
      decimal firstNightCost,
      decimal averageNightCost,
      decimal expensiveNightCost
    )
    {
      if (state == null)
        throw new ArgumentNullException("state");
      if (state.Property != null)
      {
        decimal baseAmount;
        // DepositBaseOn picks which of the four cost figures the percentage applies to; all four
        // share the tax basis the caller chose.
        if (state.Property.DepositBaseOn == DepositBasedOnOption.Total)
          baseAmount = totalRoomCost;
        else if (state.Property.DepositBaseOn == DepositBasedOnOption.FirstNight)
          baseAmount = firstNightCost;
        else if (state.Property.DepositBaseOn == DepositBasedOnOption.AverageNight)
          baseAmount = averageNightCost;
        else if (state.Property.DepositBaseOn == DepositBasedOnOption.MostExpensiveNight)
          baseAmount = expensiveNightCost;
        else
          throw new InvalidDepositBaseOptionException(state.Property.DepositBaseOn);

        // DepositPercent is a fraction: a 200 first night with DepositPercent 0.25 gives a deposit
        // of 50.
        decimal depositAmount = baseAmount * state.Property.DepositPercent;

        return Lib.Round(depositAmount);
      }
      else
        throw new InvalidSessionStateException("State.Property is null");
    }

    public static decimal CalculateTotalTax(TaxBreakdown taxes, decimal price)
    {
      // A missing breakdown means no tax, so callers can add the result without checking.
      if (taxes == null)
        return 0;
      // Tax comes from wrapping the price and breakdown in a throwaway line item and reading its
      // Tax after recalculation, which reuses the line item's tax calculation.
      var lineitem = InvoiceLite.CreateDumbLineItemWrapper(price, taxes);
      lineitem.RecalculateTaxes(false, false, false);
      return lineitem.Tax;
    }

    /// <summary>
    /// Inverts fixed and percentage taxes to find the before-tax price that produces finalPrice.
    /// </summary>
    public static decimal DeriveFixedPrice(TaxBreakdown taxes, decimal finalPrice)
    {
      decimal fixedTax = 0;
      decimal percentageRateTotal = 0;
      if (taxes != null && taxes.Taxes != null)
      {
        foreach (TaxSummary taxSummary in taxes.Taxes)
        {
          // Amount types other than these two are ignored.
          if (taxSummary.AmountType == AmountType.FixedAdjust)
            fixedTax += taxSummary.Amount;
          else if (taxSummary.AmountType == AmountType.PercentageAdjust)
            percentageRateTotal += taxSummary.Amount;
        }
      }
      // Example: fixed taxes totalling 2, percentages 0.10 and 0.05, and a final price of 117 give
      // (117 - 2) / 1.15 = 100. With no taxes the divisor is 1, so finalPrice comes back unchanged
      // apart from rounding.
      decimal derived = (finalPrice - fixedTax) / (percentageRateTotal + 1);
      return Lib.Round(derived);
    }

    public static void CalculatePackageItemPrices(
      Package package,
      ExtraCollection extras,
      DateTime effectiveDate,
      out Dictionary<double, decimal> beforeTaxPrices,
      out Dictionary<double, decimal> afterTaxPrices)
    {
      // A zero PercentageAdjust discount leaves each price as it is, since p + p * 0 = p.
      CalculatePackageItemPrices(package, extras, effectiveDate, 0, AmountType.PercentageAdjust, out beforeTaxPrices, out afterTaxPrices);
    }

    public static void CalculatePackageItemPrices(
      Package package,
      ExtraCollection extras,
      DateTime effectiveDate,
      decimal discount,
      AmountType discountType,
      out Dictionary<double, decimal> beforeTaxPrices,
      out Dictionary<double, decimal> afterTaxPrices)
    {
      if (package == null)
        throw new ArgumentNullException("package");
      if (extras == null)
        throw new ArgumentNullException("extras");

      // Both dictionaries are keyed by PackageExtraLink.ID and always come back non-null; they are
      // empty when the package has no linked extras.
      beforeTaxPrices = new Dictionary<double, decimal>();
      afterTaxPrices = new Dictionary<double, decimal>();

      //find out adjusted cost and city tax, both before and after taxes
      if (package.LinkedExtras != null && package.LinkedExtras.Count > 0)
      {
        foreach (PackageExtraLink link in package.LinkedExtras)
        {
          Extra extra = extras.GetByID(link.ProductId);

          // The extra's taxes also take a fixed after-tax adjustment back to its before-tax price.
          TaxBreakdown taxes = TaxBreakdown.New(extra.TaxPlan, effectiveDate, false);
          decimal beforeTaxPrice = ApplyAdjustment(extra.Price, link.Adjustment, link.AdjustmentType, taxes);
          // The discount is applied after the link adjustment. For example, a link markup of 0.1
          // and then a discount of -0.2 on 100 give 110 and then 88.
          beforeTaxPrice = ApplyAdjustment(beforeTaxPrice, discount, discountType, taxes);
          // Tax is computed on the adjusted before-tax price, and both prices are rounded before
          // they are stored.
          decimal afterTaxPrice = beforeTaxPrice + CalculateTotalTax(taxes, beforeTaxPrice);

          afterTaxPrice = Lib.Round(afterTaxPrice);
          beforeTaxPrice = Lib.Round(beforeTaxPrice);

          // Add throws ArgumentException if two links share an ID.
          afterTaxPrices.Add(link.ID, afterTaxPrice);
          beforeTaxPrices.Add(link.ID, beforeTaxPrice);
        }
      }
    }

    public static decimal ApplyAdjustment(
      decimal originalPrice,
      decimal adjustment,
      AmountType adjustmentType,
      TaxBreakdown taxes
    )
    {
      decimal adjustedPrice = originalPrice;
      // An adjustment type outside these four cases leaves the price unchanged apart from
      // rounding.
      switch (adjustmentType)
      {
        case AmountType.FixedAdjust:
          adjustedPrice += adjustment;
          break;
        case AmountType.PercentageAdjust:
          // Example: 100 with adjustment 0.1 gives 110; a negative adjustment such as -0.2 gives
          // 80.
          adjustedPrice = adjustedPrice + (adjustedPrice * adjustment);
          break;

        case AmountType.FixedBeforeTax:
          // The fixed types replace the price instead of adjusting it.
          adjustedPrice = adjustment;
          break;
        case AmountType.FixedAfterTax:
          // FixedAfterTax treats the adjustment as a tax-inclusive price and backs the taxes out
          // through DeriveFixedPrice; without a breakdown the adjustment is used as it is.
          adjustedPrice = (taxes != null) ? DeriveFixedPrice(taxes, adjustment) : adjustment;
          break;
      }

      return Lib.Round(adjustedPrice);
    }
  }
}
