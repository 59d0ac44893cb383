/*
 * Counts how many TreeViewItem ancestors an item has by walking the WPF visual tree up to the
 * enclosing TreeView. LeftMarginMultiplierConverter uses this count to scale its indentation.
 */
namespace Alvario.Modules.MyComputer.Converters
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    internal class TreeViewHelper
    {
        public static int GetDepth(TreeViewItem item)
        {
            TreeViewItem parent;
            while ((parent = GetParent(item)) != null)
            {
                return GetDepth(parent) + 1;
            }
            return 0;
        }

        private static TreeViewItem GetParent(TreeViewItem item)
        {
            if (item == null)
            {
                return null;
            }

            DependencyObject depObj = VisualTreeHelper.GetParent(item);

            // Climbs past non-item visuals until it reaches an item or the TreeView. The as-cast
            // turns a TreeView or the tree root into null, which ends the depth recursion.
            while (depObj != null && !(depObj is TreeViewItem || depObj is TreeView))
            {
                depObj = VisualTreeHelper.GetParent(depObj);
            }

            return depObj as TreeViewItem;
        }
    }
}
