/*
 * Turns a TreeViewItem into a left margin of Length per nesting level, so deeper rows indent
 * further. Any other value gives a zero margin.
 */
namespace Alvario.Modules.MyComputer.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    public class LeftMarginMultiplierConverter : IValueConverter
    {
        public double Length { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var item = value as TreeViewItem;

            if (item == null)
            {
                return new Thickness(0);
            }

            // Depth comes from TreeViewHelper, so Length 19 at depth 2 gives a left margin of 38.
            return new Thickness(this.Length * TreeViewHelper.GetDepth(item), 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
