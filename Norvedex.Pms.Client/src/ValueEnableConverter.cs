/*
 * Combines a checkbox state with a value. Convert returns values[1] when values[0] is true, and 0
 * when it is false or the value is null. ConvertBack always reports the checkbox as checked and
 * parses the text as a decimal.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Norvedex.Pms.Client
{
    public class ValueEnableConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws if values[0] is not a boolean, for example an unset binding value.
            bool checkd = (bool)values[0];
            if (checkd)
            {
                if (values[1] == null)
                    return 0;
                return values[1];
            }
            else
                return 0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if(value!=null)
            return new object[] { true, decimal.Parse(value.ToString())};
            // A null value maps back to an int 0, not a decimal 0.
            return new object[] { true, 0 };
        }

        #endregion
    }
}
