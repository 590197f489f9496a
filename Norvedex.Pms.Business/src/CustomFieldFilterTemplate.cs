/*
 * Builds a date filter on a custom date attribute stored in the Occasions0 rows. The user first
 * picks one attribute name from a drop-down (the pre-conditional operand), then a date conditional
 * and its operand. The recurring flag given at construction sets two things: which operand editor
 * GetOperand returns, and whether GetQueryCondition compares full dates or dates with their year
 * removed. GetQueryCondition reads the values those editors produced, so its casts depend on what
 * GetOperand returned.
 */
using System.Collections.Generic;
using System.Text;

using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
  [System.Serializable]
  public class CustomFieldFilterTemplate : FilterTemplateBase, IFilterTemplate     
  {
    /// <summary>
    /// Matched against Occasions0.Category in every generated condition.
    /// </summary>
    private readonly string category;
    /// <summary>
    /// When true, operands use the short-date editors and the SQL comparisons drop the year from
    /// both sides.
    /// </summary>
    private readonly bool isRecurring;

    /// <summary>
    /// Option values and labels are filled from the same StringValue, so each drop-down entry shows
    /// exactly the value later matched against Occasions0.Name.
    /// </summary>
    private readonly List<object> preCondOptions;
    private readonly List<string> preCondLabels;

    public CustomFieldFilterTemplate ( string fieldText, string attribCategory, MetaAttributeCollection attribNames, bool recurring )
      : base ( fieldText, "Occasions0.DateValue", "Occasions0.Category", "Occasions0.Name" )
    {
      category = attribCategory;
      isRecurring = recurring;

      preCondOptions = new List<object> ( );
      preCondLabels = new List<string> ( );
      foreach ( MetaAttribute attribName in attribNames )
      {
        preCondOptions.Add ( attribName.StringValue );
        preCondLabels.Add ( attribName.StringValue );
      }

      // The five conditionals offered; GetOperand and GetQueryCondition handle exactly these and
      // throw for any other.
      _conditionals = new Conditional[]
      {
        Conditional.IsBetweenDates,
        Conditional.IsToday,
        Conditional.IsDate,
        Conditional.IsAfterDay,
        Conditional.IsBeforeDay
      };
    }


    public override IFilterOperandInfo GetPreConditionalOperand ( )
    {
      return new DropDownOperandInfo ( preCondOptions, preCondLabels );
    }


    public override IFilterOperandInfo GetOperand ( Conditional conditional )
    {
      // Recurring attributes get the short-date editors and others the full-date ones; IsToday
      // takes no operand in either case.
      if ( isRecurring )
      {
        return conditional switch
        {
          Conditional.IsBetweenDates => new ShortDateRangeOperandInfo ( ),
          Conditional.IsToday => new NullOperandInfo ( ),
          Conditional.IsDate => new ShortDateOperandInfo ( ),
          Conditional.IsAfterDay => new ShortDateOperandInfo ( ),
          Conditional.IsBeforeDay => new ShortDateOperandInfo ( ),
          _ => throw new UnexpectedConditionalException (conditional),
        };
      }

      return conditional switch
      {
        Conditional.IsBetweenDates => new DateRangeOperandInfo ( ),
        Conditional.IsToday => new NullOperandInfo ( ),
        Conditional.IsDate => new DateOperandInfo ( ),
        Conditional.IsAfterDay => new DateOperandInfo ( ),
        Conditional.IsBeforeDay => new DateOperandInfo ( ),
        _ => throw new UnexpectedConditionalException (conditional),
      };
    }


    public override string GetQueryCondition ( DbParamCollection dbparams, Filter arguments )
    {
      var result = new StringBuilder ( );
      // The drop-down choice is the first pre-conditional value; it must be a string or the cast
      // throws.
      var option = (string)arguments.PreConditionalOperandValues [ 0 ];

      DbParam cat = dbparams.CreateParameter ( category );
      DbParam opt = dbparams.CreateParameter ( option );
      // The prefix ends in AND, so every case below must append a predicate; category and option
      // go in as parameters rather than inline text.
      result.AppendFormat ( "Occasions0.Category = {0} AND Occasions0.Name = {1} AND ", cat.Name, opt.Name );

      DbParam begdate;
      DbParam enddate;
      switch ( arguments.Conditional )
      {
        case Conditional.IsBetweenDates:
          // Missing operands give null instead of a condition; by then the category and option
          // parameters have already been added to dbparams.
          if ( arguments.OperandValues == null || arguments.OperandValues.Length < 2 )
            return null;
          begdate = dbparams.CreateParameter ( (System.DateTime)arguments.OperandValues [ 0 ] );
          enddate = dbparams.CreateParameter ( (System.DateTime)arguments.OperandValues [ 1 ] );
          // DATEADD(YEAR,-DATEDIFF(YEAR,0,x),x) moves x into 1900, the SQL Server base year:
          // 2023-03-15 becomes 1900-03-15, so only month and day are compared. A range of 03-01 to
          // 03-31 then matches any March date in any year. The upper bound is one day past the end
          // date, so times on the last day still match.
          if ( isRecurring )
            result.AppendFormat ( "DATEADD(YEAR,-DATEDIFF(YEAR,0,{0}),{0}) >= DATEADD(YEAR,-DATEDIFF(YEAR,0,{1}),{1}) AND DATEADD(YEAR,-DATEDIFF(YEAR,0,{0}),{0}) < DATEADD(DAY,1,DATEADD(YEAR,-DATEDIFF(YEAR,0,{2}),{2}))", FieldName, begdate.Name, enddate.Name );
          else
            result.AppendFormat ( "{0} >= {1} AND {0} < DATEADD(DAY,1,{2})", FieldName, begdate.Name, enddate.Name );
          break;

        case Conditional.IsToday:
          // Uses the local date of the process building the query, taken when the query is built.
          begdate = dbparams.CreateParameter ( System.DateTime.Now.Date );
          if ( isRecurring )
            result.AppendFormat ( "DATEADD(YEAR,-DATEDIFF(YEAR,0,{0}),{0}) >= DATEADD(YEAR,-DATEDIFF(YEAR,0,{1}),{1}) AND DATEADD(YEAR,-DATEDIFF(YEAR,0,{0}),{0}) < DATEADD(DAY,1,DATEADD(YEAR,-DATEDIFF(YEAR,0,{1}),{1}))", FieldName, begdate.Name );
          else
            result.AppendFormat ( "{0} >= {1} AND {0} < DATEADD(DAY,1,{1})", FieldName, begdate.Name );
          break;

        case Conditional.IsDate:
          if ( arguments.OperandValues == null || arguments.OperandValues.Length < 1 )
            return null;
          begdate = dbparams.CreateParameter ( (System.DateTime)arguments.OperandValues [ 0 ] );
          // The same one-day window as IsToday, but around the chosen date.
          if ( isRecurring )
            result.AppendFormat ( "DATEADD(YEAR,-DATEDIFF(YEAR,0,{0}),{0}) >= DATEADD(YEAR,-DATEDIFF(YEAR,0,{1}),{1}) AND DATEADD(YEAR,-DATEDIFF(YEAR,0,{0}),{0}) < DATEADD(DAY,1,DATEADD(YEAR,-DATEDIFF(YEAR,0,{1}),{1}))", FieldName, begdate.Name );
          else
            result.AppendFormat ( "{0} >= {1} AND {0} < DATEADD(DAY,1,{1})", FieldName, begdate.Name );
          break;

        case Conditional.IsAfterDay:
          if ( arguments.OperandValues == null || arguments.OperandValues.Length < 1 )
            return null;
          begdate = dbparams.CreateParameter ( (System.DateTime)arguments.OperandValues [ 0 ] );
          // Starting at the next day makes the match strictly after the whole given day: for
          // 2024-05-10, a value of 2024-05-10 23:00 is excluded and 2024-05-11 00:00 is included.
          if ( isRecurring )
            result.AppendFormat ( "DATEADD(YEAR,-DATEDIFF(YEAR,0,{0}),{0}) >= DATEADD(DAY,1,DATEADD(YEAR,-DATEDIFF(YEAR,0,{1}),{1}))", FieldName, begdate.Name );
          else
            result.AppendFormat ( "{0} >= DATEADD(DAY,1,{1})", FieldName, begdate.Name );
          break;

        case Conditional.IsBeforeDay:
          if ( arguments.OperandValues == null || arguments.OperandValues.Length < 1 )
            return null;
          begdate = dbparams.CreateParameter ( (System.DateTime)arguments.OperandValues [ 0 ] );
          // Strictly before the given value; no day is added, so the given day itself is excluded.
          if ( isRecurring )
            result.AppendFormat ( "DATEADD(YEAR,-DATEDIFF(YEAR,0,{0}),{0}) < DATEADD(YEAR,-DATEDIFF(YEAR,0,{1}),{1})", FieldName, begdate.Name );
          else
            result.AppendFormat ( "{0} < {1}", FieldName, begdate.Name );
          break;

        default:
          // Reached only for conditionals outside the five set in the constructor.
          throw new UnexpectedConditionalException ( arguments.Conditional );
      }

      return result.ToString ( );
    }
  }
}
