/*
 * Holds one culture entry of the language ignore list, with its enabled and checked flags.
 */
namespace Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList
{
    public class LanguageIgnoreListItem
    {
        public string Culture { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsChecked { get; set; }
    }
}
