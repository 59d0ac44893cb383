/*
 * Holds one ignore-list entry prepared for display: the stored entry, plain Name and Description
 * text, and localized name and description parts.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Alvario.Infrastructure.LocalizationUtilities;
using Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList;

namespace Alvario.Modules.MyComputer.Core.IgnoreList
{
    [DebuggerDisplay("Name = {" + nameof(Name) + "}. Description = {" + nameof(Description) + "}")]
    public class ScannerIgnoreListItemModel
    {
        public ScannerIgnoreListItem ScannerIgnoreListItem { get; set; }
        /// <summary>
        /// Starts true in the initializer and is cleared only once the entry's target is found.
        /// </summary>
        public bool IsInvalid { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The default empty lists keep these non-null when no match fills them.
        /// </summary>
        public IEnumerable<LocalizationPropertyItem> DescriptionItems { get; set; } = new List<LocalizationPropertyItem>();
        public string Description { get; set; }
        public IEnumerable<LocalizationPropertyItem> NameItems { get; set; } = new List<LocalizationPropertyItem>();
    }
}
