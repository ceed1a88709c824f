/*
 * One-way binding converter that shows an enum value's Description attribute text, falling back to
 * the value's ToString output.
 */
using QueryToolModels;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace QueryTool
{
    public class EnumDescriptionToString : BaseConverter, IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            // Looks up the public field named after the value; a combined flags value such as "A,
            // B" or an undefined number has no such field.
            var enumValue = value.GetType().GetField(value.ToString());

            if (enumValue != null)
            {
                var attribute = (DescriptionAttribute)enumValue.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault();

                if (attribute != null)
                    return attribute.Description;
            }
            return value.ToString();
        }

        public object ConvertBack(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            // Display only; converting back is not supported.
            throw new NotImplementedException();
        }
    }
}
