/*
 * Holds a single LanguageIgnoreListItem in a settable property and adds no behaviour of its own; a
 * new instance starts with that property null.
 */
using Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList;
using Alvario.Modules.MyComputer.Core.ModelsUtilities;
using Alvario.Modules.MyComputer.Core.ScannerModels;

namespace Alvario.Modules.MyComputer.Core.IgnoreList
{
    public class LanguageIgnoreListItemModel
    {
        public LanguageIgnoreListItemModel()
        {
        }

        public LanguageIgnoreListItem LanguageIgnoreListItem { get; set; }
    }
}
