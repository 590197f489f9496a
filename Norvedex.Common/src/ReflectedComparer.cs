/*
 * Sorts arbitrary objects by one named field or property, found through reflection whether public
 * or not. Compare takes the member type from the first object only: DateTime and decimal members
 * are compared natively, and any other type is turned into a string and compared without regard to
 * case. Each lookup tries a field first and falls back to a property of the same name, throwing
 * ArgumentException when neither exists.
 */
using System;
using System.Collections;
using System.Reflection;

namespace Norvedex.Common {
    /// <summary>
    /// ReflectedComparer class exposes a standard Comparer instance
    /// that compares values of a specified private property/field.
    /// </summary>
    public class ReflectedComparer : IComparer {
        /// <summary>
        /// Set once in the constructor; the same member name is looked up on both objects in every
        /// comparison.
        /// </summary>
        string _propertyToCompare;

        /// <summary> Creates a comparer for the given property or field </summary>
        /// <param name="propertyName">The name of the private property or private field to compare</param>
        public ReflectedComparer(string propertyName) {
            _propertyToCompare = propertyName;
        }

        /// <summary>
        /// Returns the string  value of the private property specified in the constructor
        /// </summary>
        /// <param name="x">The object that owns the private property</param>
        /// <returns>The value of the private property</returns>
        private string GetStringProperty(object x, string propertyOrFieldName) {
            // The lookup runs on each call, so every comparison in a sort pays for two reflection
            // lookups per object.
            Type objType = x.GetType();
            FieldInfo fieldInfo = objType.GetField(propertyOrFieldName,
                                  BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
            if (fieldInfo != null) {
                // A null member value is returned as an empty string, so it sorts first.
                return Convert.ToString(fieldInfo.GetValue(x));
            } else {
                PropertyInfo propInfo = objType.GetProperty(propertyOrFieldName,
                                   BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                if (propInfo == null) {
                    // Raised only when neither a field nor a property of that name exists on the
                    // object's runtime type.
                    throw new ArgumentException("Property '" + propertyOrFieldName + "' not found in class " + x.ToString());
                }
                return Convert.ToString(propInfo.GetValue(x, null));
            }
        }

        private DateTime GetDateTimeProperty(object x, string propertyOrFieldName) {
            Type objType = x.GetType();
            FieldInfo fieldInfo = objType.GetField(propertyOrFieldName,
                                  BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
            if (fieldInfo != null) {
                // The unboxing cast needs the member to hold exactly a DateTime; another type
                // throws InvalidCastException.
                return (DateTime)fieldInfo.GetValue(x);
            } else {
                PropertyInfo propInfo = objType.GetProperty(propertyOrFieldName,
                                   BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                if (propInfo == null) {
                    throw new ArgumentException("Property '" + propertyOrFieldName + "' not found in class " + x.ToString());
                }
                return (DateTime)propInfo.GetValue(x, null);
            }
        }

        private decimal GetDecimalProperty(object x, string propertyOrFieldName) {
            Type objType = x.GetType();
            FieldInfo fieldInfo = objType.GetField(propertyOrFieldName,
                                  BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
            if (fieldInfo != null) {
                // As with dates, the stored value must be a decimal itself for this unboxing cast
                // to succeed.
                return (decimal)fieldInfo.GetValue(x);
            } else {
                PropertyInfo propInfo = objType.GetProperty(propertyOrFieldName,
                                   BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                if (propInfo == null) {
                    throw new ArgumentException("Property '" + propertyOrFieldName + "' not found in class " + x.ToString());
                }
                return (decimal)propInfo.GetValue(x, null);
            }
        }

        private Type GetPropertyType(object x, string propertyOrFieldName) {
            Type objType = x.GetType();
            FieldInfo fieldInfo = objType.GetField(propertyOrFieldName,
                                  BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
            if (fieldInfo != null) {
                // A field wins over a property with the same name, matching the order used by the
                // value getters.
                return fieldInfo.FieldType;
            } else {
                PropertyInfo propInfo = objType.GetProperty(propertyOrFieldName,
                                   BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                if (propInfo == null) {
                    throw new ArgumentException("Property '" + propertyOrFieldName + "' not found in class " + x.ToString());
                }
                return propInfo.PropertyType;
            }
        }

        public int Compare(object x, object y) {
            // Determine the property type to compare
            if (GetPropertyType(x, _propertyToCompare) == typeof(DateTime)) {
                DateTime date1 = GetDateTimeProperty(x, _propertyToCompare);
                DateTime date2 = GetDateTimeProperty(y, _propertyToCompare);
                return DateTime.Compare(date1, date2);
            } else if (GetPropertyType(x, _propertyToCompare) == typeof(Decimal)) {
                Decimal dnum1 = GetDecimalProperty(x, _propertyToCompare);
                Decimal dnum2 = GetDecimalProperty(y, _propertyToCompare);
                return Decimal.Compare(dnum1, dnum2);
            } else {
                string str1 = GetStringProperty(x, _propertyToCompare);
                string str2 = GetStringProperty(y, _propertyToCompare);
                // Values such as ints fall here and compare as text, so 10 sorts before 9; null
                // members became empty strings and sort before any text.
                return CaseInsensitiveComparer.Default.Compare(str1, str2);
            }
        }
    }
}
