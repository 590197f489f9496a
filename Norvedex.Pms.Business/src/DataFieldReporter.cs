/*
 * Turns one field of an entity into display text, pairing a caption (TextToShow) with a value read
 * by reflection from instances of the Source type. ReportValue asks GetValue for the raw value,
 * replaces null with an empty string, then either calls ToString or hands the value to the
 * optional formatter delegate. GetValue returns the whole instance when PropertyName is null,
 * otherwise the named property's value. Occasion collections, activity collections and other lists
 * are flattened into comma-separated text. A null instance, or one not assignable to Source,
 * throws ArgumentException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Norvedex.Pms.Business
{
    public class DataFieldReporter
    {
        private string textToShow;

        public string TextToShow { get { return textToShow; } }
        /// <summary>
        /// Starts false in both constructors; nothing in this class reads it.
        /// </summary>
        public bool IsRequested { get; set; }
        public Type Source { get; private set; }

        private readonly string _propertyName;
        public string PropertyName { get { return _propertyName; } }

        private FormatFieldString _formatfield;

        /// <summary>
        /// The delegate receives the value after null has been replaced by an empty string, so it
        /// never gets null.
        /// </summary>
        public delegate string FormatFieldString(object result);

        public DataFieldReporter(string text, string propertyName, Type source)
        {
            textToShow = text;
            Source = source;
            _propertyName = propertyName;
            IsRequested = false;
        }

        public DataFieldReporter(string text, string propertyName, Type source, FormatFieldString fieldString)
            : this(text, propertyName, source)
        {
            _formatfield = fieldString;
        }

        public string ReportValue(object instance)
        {
            object result = GetValue(instance);
            // Null property values become "" so neither ToString nor the formatter is handed null.
            result = result ?? "";
            if (_formatfield == null)
            {
                return result.ToString();
            }
            else
            {
                return _formatfield(result);
            }
        }

        private object GetValue(object instance)
        {
            if (instance != null && Source.IsAssignableFrom(instance.GetType()))
            {
                // Entities do not have a property name
                if (PropertyName == null)
                {
                    return instance;
                }
                else
                {
                    // Looks up a public property by name on Source, not on the runtime type; a
                    // name that is not found throws instead of returning null.
                    PropertyInfo info = Source.GetProperty(PropertyName);
                    if (info == null)
                        throw new ArgumentException(" The current '" + PropertyName + "' couldn't be found on " + Source);
                    var result = info.GetValue(instance, null);

                    var sb = new StringBuilder();
                    if (result is OccasionCollection)
                    {
                        return OccasionCollection.BuildOccasionsString((OccasionCollection)result);
                    }
                    else if (result is ActivityCollection)
                    {
                        foreach (Activity event1 in (ActivityCollection)result)
                        {
                            // Each activity adds its event, a space, the month/day of its date and
                            // ", ", e.g. "Arrival 03/14, ".
                            sb.Append(event1.Event).Append(" ").Append(event1.EventDate.ToString("MM/dd")).Append(", ");
                        }
                    }
                    else if (result is IList)
                    {
                        foreach (var item in (IList)result)
                        {
                            sb.Append(item.ToString() + ", ");
                        }
                    }
                    else
                    {
                        return result;
                    }
                    // Every appended item ends in ", ", so the last two characters are cut: "a, b,
                    // " becomes "a, b". The StringBuilder itself is returned and ReportValue calls
                    // its ToString; an empty list yields string.Empty.
                    if (sb.Length > 1)
                    {
                        sb.Remove(sb.Length - 2, 2);
                        return sb;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }

            }

            throw new ArgumentException(" The current Instance is not valid for Type: " + Source);
        }

        /// <summary>
        /// Lets the object show its caption wherever it is converted to a string.
        /// </summary>
        public override string ToString()
        {
            return TextToShow;
        }
    }
}
