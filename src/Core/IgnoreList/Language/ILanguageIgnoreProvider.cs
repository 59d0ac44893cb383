/*
 * Declares reading and saving the language ignore list items, turning them into item models
 * asynchronously, and a migration step that takes the user settings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList;
using Alvario.Infrastructure.UserSettings;

namespace Alvario.Modules.MyComputer.Core.IgnoreList.Language
{
    public interface ILanguageIgnoreProvider
    {
        Task<IEnumerable<LanguageIgnoreListItemModel>> GetIgnoreList(IEnumerable<LanguageIgnoreListItem> languageIgnoreListItems);

        IEnumerable<LanguageIgnoreListItem> GetLanguageIgnoreListItems();

        bool Save(IEnumerable<LanguageIgnoreListItem> languageIgnoreList);

        void MigrateOldLanguageIgnoreListItems(IUserSettings userSettings);
    }
}
