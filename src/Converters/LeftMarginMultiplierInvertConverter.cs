/*
 * Computes a margin for a TreeViewItem whose left part shrinks by Length for each nesting level,
 * starting from FirstColumnWidth. Content placed after an indented row therefore starts at the
 * same horizontal position on every row. The top, right and bottom sides are fixed at 2, 7 and 2.
 * The class carries its own private copy of the depth walk that TreeViewHelper also provides.
 */
namespace Alvario.Modules.MyComputer.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;

    public class LeftMarginMultiplierInvertConverter : IValueConverter
    {
        public double Length { get; set; }

        public double FirstColumnWidth { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var item = value as TreeViewItem;

            if (item == null)
            {
                return new Thickness(0);
            }

            // With FirstColumnWidth 200 and Length 19, an item at depth 2 gets a left margin of
            // 200 - 38 = 162.
            return new Thickness(this.FirstColumnWidth - (this.Length * this.GetDepth(item)), 2, 7, 2);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private int GetDepth(TreeViewItem item)
        {
            TreeViewItem parent;
            // The body returns on its first pass, so this loop acts as an if. Recursion adds one
            // per TreeViewItem ancestor: a top-level item gives 0 and its child gives 1.
            while ((parent = GetParent(item)) != null)
            {
                return GetDepth(parent) + 1;
            }

            return 0;
        }

        private TreeViewItem GetParent(TreeViewItem item)
        {
            if (item == null)
            {
                return null;
            }

            DependencyObject depObj = VisualTreeHelper.GetParent(item);

            // Skips the intermediate visual elements between rows and stops at the nearest
            // TreeViewItem or TreeView. Reaching the TreeView yields null, which marks a top-level
            // item.
            while (depObj != null && !(depObj is TreeViewItem || depObj is TreeView))
            {
                depObj = VisualTreeHelper.GetParent(depObj);
            }

            return depObj as TreeViewItem;
        }
    }
}
