/*
 * Exposes a property's settings as typed properties, each reading one key through a MetaProvider
 * tied to the PropertySettings category and the caller's state token, and falling back to a
 * built-in default when the key is unset. Policy message properties build resource keys by joining
 * a PropertyDetails name, the current option name and sometimes an "Inline" suffix, then look them
 * up in the Messages resources. Some values are derived from others, such as weekday days from
 * weekend days and the accepted card list from the four card flags. Refresh is passed through to
 * the provider, and HoldCreditCard is the only setting with a setter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;

using Norvedex.Common;
using Norvedex.Common.Data;

using Resource = Norvedex.Pms.Business.Resources.Messages;

namespace Norvedex.Pms.Business.Settings
{
  public class Property
  {
    /// <summary>
    /// Holds the declaring type's name, found by reflection when the type is initialised.
    /// </summary>
    private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;
   
    private MetaProvider _provider;

    public Property(StateToken token)
    {
      // Every getter and the one setter below go through this provider, so they all share the same
      // category and token.
      _provider = new MetaProvider((Enum)MetaCategory.PropertySettings, token);
    }

    public void Refresh()
    {
      _provider.Refresh();
    }

    public Decimal TimeZone
    {
      get { return _provider.TryLoad("TimeZone", (Decimal)(-6)); }
    }

    public String TimeZoneName
    {
      get { return _provider.TryLoad("TimeZoneName", ""); }
    }

    public Boolean UseDst
    {
      // Reads the "UseDst" key as a Boolean, with true as the default.
      get { return _provider.TryLoad("UseDst", true); }
    }

    public String Description
    {
      get { return _provider.TryLoad("Description", "", false); }
    }
    
    public String InnkeeperNames
    {
      get { return _provider.TryLoad("InnkeeperNames", "Innkeepers", false); }
    }

    public PropertyDetailOption AllowSmoking
    {
      get { return _provider.TryLoadEnum("AllowSmoking", PropertyDetailOption.No); }
    }

    public String AllowSmokingMessage
    {
      // The key is the two enum names joined together, so a No option gives "AllowSmokingNo".
      // ResourceManager.GetString returns null when no such key exists.
      get { return Resource.ResourceManager.GetString(PropertyDetails.AllowSmoking.ToString() + AllowSmoking.ToString()); }  
    }

    public PropertyDetailOption AllowPets
    {
      get { return _provider.TryLoadEnum("AllowPets", PropertyDetailOption.Yes); }
    }

    public String AllowPetsMessage
    {
      get { return Resource.ResourceManager.GetString(PropertyDetails.AllowPets.ToString() + AllowPets.ToString()); }     
    }
    
    public Int32 ChildMinimumAge
    {
      // Besides being a setting, this value fills the {0} placeholder in both children policy
      // messages.
      get { return _provider.TryLoad("ChildMinimumAge", 1); }
    }

    public PropertyDetailOption AllowChildren
    {
      get { return _provider.TryLoadEnum("AllowChildren", PropertyDetailOption.Yes); }
    }

    public String AllowChildrenMessage
    {
      get 
      { 
        // The resource text is used as a format string with the minimum age as its argument. With
        // option Yes and age 1, the key is "AllowChildrenYes" and {0} becomes 1. A missing
        // resource gives a null format, and string.Format throws on that.
        string message = string.Format(
          Resource.ResourceManager.GetString(PropertyDetails.AllowChildren.ToString() + AllowChildren.ToString()), ChildMinimumAge);

        Norvedex.Common.Log.Debug("Children policy is: " + message);
        return message;
      }     
    }

    public String AllowChildrenMessageInline
    {
      get 
      { 
        // Same lookup as AllowChildrenMessage, with "Inline" added to the key, for example
        // "AllowChildrenYesInline".
        string message = string.Format(
          Resource.ResourceManager.GetString(PropertyDetails.AllowChildren.ToString() + AllowChildren.ToString() + "Inline"), ChildMinimumAge);

        Norvedex.Common.Log.Debug("(inline) Children policy is: " + message);
        return message;
      }     
    }

    public PropertyDetailOption HandicapAccess
    {
      get { return _provider.TryLoadEnum("HandicapAccess", PropertyDetailOption.No); }
    }

    public String HandicapAccessMessage
    {
      get { return Resource.ResourceManager.GetString(PropertyDetails.HandicapAccess.ToString() + HandicapAccess.ToString()); }       
    }

    public DaysInWeek WeekendDays
    {
      // Flags value. When the key is unset, the weekend is Friday plus Saturday.
      get { return _provider.TryLoadEnum("WeekendDays", DaysInWeek.Friday | DaysInWeek.Saturday); }
    }

    public DaysInWeek WeekdayDays
    {
      // Adds all seven day flags and subtracts the weekend flags. If each day is a distinct single
      // bit, subtracting a subset removes exactly those bits. With the default Friday | Saturday
      // weekend, the result is Sunday through Thursday.
      get { return (DaysInWeek)((int)DaysInWeek.Sunday + (int)DaysInWeek.Monday + (int)DaysInWeek.Tuesday + (int)DaysInWeek.Wednesday + 
       (int)DaysInWeek.Thursday + (int)DaysInWeek.Friday + (int)DaysInWeek.Saturday - (int)WeekendDays); }
    }
    
    public Boolean AcceptAmEx
    {
      get { return _provider.TryLoad("AcceptAmEx", true); }
    }

    public Boolean AcceptDiscover
    {
      get { return _provider.TryLoad("AcceptDiscover", true); }
    }

    public Boolean AcceptVisa
    {
      get { return _provider.TryLoad("AcceptVisa", true); }
    }

    public Boolean AcceptMasterCard
    {
      get { return _provider.TryLoad("AcceptMasterCard", true); }
    }

    public IList<CreditCardAccount.CreditCardType> AcceptedCardTypes
    {
      get
      {
        // Starts from every card type that has a name entry and removes each brand whose accept
        // flag is off. Card types outside these four always stay in the list. Removing a type that
        // is absent does nothing.
        List<CreditCardAccount.CreditCardType> list = 
           new List<CreditCardAccount.CreditCardType>(CreditCardAccount.CreditCardNames.Keys);

        if (!AcceptDiscover)
          list.Remove(CreditCardAccount.CreditCardType.Discover);
        if (!AcceptAmEx)
          list.Remove(CreditCardAccount.CreditCardType.AmericanExpress);
        if (!AcceptMasterCard)
          list.Remove(CreditCardAccount.CreditCardType.MasterCard);
        if (!AcceptVisa)
          list.Remove(CreditCardAccount.CreditCardType.Visa);
        return list;
      }
    }

    public Boolean AcceptCash
    {
      get { return _provider.TryLoad("AcceptCash", true); }
    }

    public Boolean AcceptChecks
    {
      get { return _provider.TryLoad("AcceptChecks", true); }
    }

    public Boolean AcceptGiftCertificates
    {
      get { return _provider.TryLoad("AcceptGiftCertificates", true); }
    }

    public Boolean AcceptThirdPartyGCs
    {
      get { return _provider.TryLoad("AcceptThirdPartyGCs", true); }
    }

    public Boolean AcceptPrepaidAccounts
    {
      get { return _provider.TryLoad("AcceptPrepaidAccounts", true); }
    }

    public Boolean AcceptOtherPayments
    {
      get { return _provider.TryLoad("AcceptOtherPayments", true); }
    }

    public DepositTypeOption DepositType
    {
      get { return _provider.TryLoadEnum("DepositType", DepositTypeOption.None); }
    }
     
    public bool HoldCreditCard
    {
      // The stored key is "HoldReservationsCreditCard", not the property name, and the setter
      // writes to that same key.
      get { return _provider.TryLoadBool("HoldReservationsCreditCard", false, false); }
      set { _provider.Update("HoldReservationsCreditCard", value); }
    }

    public Decimal DepositFixed
    {
      get { return _provider.TryLoad("DepositFixed", (Decimal)0.0); }
    }

    public Decimal DepositPercent
    {
      get { return _provider.TryLoad("DepositPercent", (Decimal)0.0); }
    }

    public DepositBasedOnOption DepositBaseOn
    { 
      get { return _provider.TryLoadEnum("DepositBaseOn", DepositBasedOnOption.FirstNight); }
    }

    public Boolean DepositFullSingleNight
    {
      get { return _provider.TryLoad("DepositFullSingleNight", true); }
    }

    public CancelFeeTypeOption CancelFeeType
    {
      get { return _provider.TryLoadEnum("CancelFeeType", CancelFeeTypeOption.None); }
    }

    public Decimal CancelFeeFixed
    {
      get { return _provider.TryLoad("CancelFeeFixed", (Decimal)0.0); }
    }

    public Decimal CancelFeePercent
    {
      get { return _provider.TryLoad("CancelFeePercent", (Decimal)0.0); }
    }

    public String PoliciesInline
    {
      // Joins the four inline policy texts with ", ", in the order smoking, pets, accessibility
      // and children. A missing resource concatenates as empty text and leaves its separators in
      // place. Reading this also writes the children debug log line.
      get { return 
          Resource.ResourceManager.GetString(PropertyDetails.AllowSmoking.ToString() + AllowSmoking.ToString() + "Inline") + ", " +
          Resource.ResourceManager.GetString(PropertyDetails.AllowPets.ToString() + AllowPets.ToString() + "Inline")  + ", " +
          Resource.ResourceManager.GetString(PropertyDetails.HandicapAccess.ToString() + HandicapAccess.ToString()  + "Inline")  + ", " +
          AllowChildrenMessageInline;
      }     
    }
    
    public Boolean CreditCardQuickbooksEnabled
    {
      get { return _provider.TryLoad("CreditCardQuickbooksEnabled", false); }  
    }

    public Boolean CreditCardQuickbooksBatchDef
    {
      get { return _provider.TryLoad("CreditCardQuickbooksBatchDef", true); }  
    }

    public DateTime CreditCardQuickbooksBatchTime
    {
      get { return _provider.TryLoad("CreditCardQuickbooksBatchTime", new DateTime(2010, 1, 1, 0, 0, 0)); }  
    }

    public Boolean CreditCardQuickbooksIsDST
    {
      // The default is computed on each read from the local clock. When the key is unset, the
      // result can change as daylight saving time starts or ends.
      get { return _provider.TryLoad("CreditCardQuickbooksIsDST", DateTime.Now.IsDaylightSavingTime()); }  
    }
  }
}
