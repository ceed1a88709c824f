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

            // Null, or a value that does not implement the non-generic ICollection (such as a bare
            // IEnumerable), reaches the throw below instead of getting a visibility.
            if (value is ICollection collection)
                return collection.Count == 0 ? Visibility.Collapsed : Visibility.Visible;

            throw new NotImplementedException();
        }

        public object ConvertBack(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
