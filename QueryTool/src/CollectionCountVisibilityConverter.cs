/*
 * Maps a bound value to WPF Visibility, so an element shows only when the value holds at least one
 * item; null, empty sequences and non-enumerable values give Collapsed.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace QueryTool
{
    public class CollectionCountVisibilityConverter : BaseConverter, IValueConverter
    {

        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {

            // ICollection is checked first so Count is read without starting an enumeration; an
            // empty list gives Collapsed.
            if (value is ICollection collection)
                return collection.Count == 0 ? Visibility.Collapsed : Visibility.Visible;

            // Null counts as empty; a bare IEnumerable is visible when it yields an item.
            return value is IEnumerable items && items.GetEnumerator().MoveNext() ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Bindings using this converter must be one-way, because converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
