/*
 * Lets an enum-valued property bind to a boolean, as with one radio button per enum member.
 * Convert yields true when the value's string form matches the parameter, ignoring case.
 * ConvertBack parses the parameter into the target enum type when the boolean is true, and
 * otherwise returns null.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Norvedex.Pms.Client
{
    public class EnumMatchToBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null)
                return false;

            string checkValue = value.ToString();
            string targetValue = parameter.ToString();
            // Comparison is by name text, so a parameter of "weekly" matches the enum value
            // Weekly.
            return checkValue.Equals(targetValue,
                     StringComparison.InvariantCultureIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null)
                return null;

            // The cast throws if the bound value is not a boolean.
            bool useValue = (bool)value;
            string targetValue = parameter.ToString();
            if (useValue)
                return Enum.Parse(targetType, targetValue);

            return null;
        }

        #endregion
    }
}
