using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Brimeto.AuthAPI.View
{
    /// <summary>
    /// True when all the bound values are equal (e.g. a flow step's Tag and its model's Status)
    /// </summary>
    public class EqualityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.Length > 0 && values.All(v => Equals(v, values[0]));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
