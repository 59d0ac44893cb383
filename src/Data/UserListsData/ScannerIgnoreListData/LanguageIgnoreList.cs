/*
 * Gives the per-culture ignore entries their own list type, which UserLists holds and serializes
 * along with its other lists.
 */
using System.Collections.Generic;
using Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList;

namespace Alvario.Data.UserListsData.ScannerIgnoreListData
{
    public class LanguageIgnoreList : List<LanguageIgnoreListItem>
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to rebuild the list.
        /// </summary>
        public LanguageIgnoreList()
        {
        }

        public LanguageIgnoreList(IEnumerable<LanguageIgnoreListItem> languageIgnoreListItems) : base(languageIgnoreListItems)
        {
        }
    }
}
