/*
 * Builds, saves and migrates the list of languages the scanner ignores. GetLanguageIgnoreListItems
 * merges candidate cultures (the installed UI culture, the current UI culture, installed input
 * languages and a fixed table) with the list saved in UserLists.Current into one set deduplicated
 * by LanguageIgnoreListItemComparer. Save replaces that saved list and persists it.
 * MigrateOldLanguageIgnoreListItems moves language entries from user settings into UserLists and
 * then clears them from the settings. GetIgnoreList wraps items into models on a worker thread.
 */
namespace Alvario.Modules.MyComputer.Core.IgnoreList.Language
{
    using Alvario.Data.UserListsData;
    using Alvario.Data.UserListsData.ScannerIgnoreListData;
    using Alvario.Infrastructure.Interfaces;
    using Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList;
    using Alvario.Infrastructure.UserSettings;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public class LanguageIgnoreProvider : ILanguageIgnoreProvider
    {
        /// <summary>
        /// Each key becomes an extra candidate culture in GetLanguageIgnoreListItems; this class
        /// reads only the keys.
        /// </summary>
        public static readonly Dictionary<string, string[]> WellKnownCultures = new Dictionary<string, string[]>()
        {
            {"af", new string[]{ "af" }},
            {"am", new string[]{ "am" }},
            {"ar", new string[]{ "ar" }},
            {"as", new string[]{ "as" }},
            {"az", new string[]{ "az" }},
            {"be", new string[]{ "be" }},
            {"bg", new string[]{"bm"}},
            {"bm", new string[]{"bm"}},
            {"bn", new string[]{ "bn" }},
            {"ca", new string[]{ "ca" }},
            {"cs", new string[]{ "cs" }},
            {"da", new string[]{ "da" }},
            {"de", new string[]{ "de" }},
            {"el", new string[]{ "el" }},
            {"en", new string[]{ "en" }},
            {"es", new string[]{ "es" }},
            {"et", new string[]{ "et" }},
            {"eu", new string[]{ "eu" }},
            {"fa", new string[]{ "fa" }}
        };

        public LanguageIgnoreProvider()
        {
        }

        public Task<IEnumerable<LanguageIgnoreListItemModel>> GetIgnoreList(IEnumerable<LanguageIgnoreListItem> languageIgnoreListItems)
        {
            // The input sequence is enumerated inside the task, on a thread-pool thread. Each item
            // is wrapped in a new model in input order.
            return Task.Run<IEnumerable<LanguageIgnoreListItemModel>>(() =>
            {
                var languageIgnoreListItemModels = new List<LanguageIgnoreListItemModel>();
                foreach (var languageIgnoreListItem in languageIgnoreListItems)
                {
                    languageIgnoreListItemModels.Add(new LanguageIgnoreListItemModel
                    {
                        LanguageIgnoreListItem = languageIgnoreListItem
                    });
                }

                return languageIgnoreListItemModels;
            });
        }

        public virtual IEnumerable<LanguageIgnoreListItem> GetLanguageIgnoreListItems()
        {
            // HashSet.Add ignores an item the comparer judges equal to one already present, so the
            // first item added for a culture wins. The order of the steps below therefore decides
            // which flags survive.
            var result = new HashSet<LanguageIgnoreListItem>(new LanguageIgnoreListItemComparer());

            // Added first, so this disabled and checked entry for the installed UI culture takes
            // precedence over any later equal item.
            var systemCulture = new LanguageIgnoreListItem
            {
                Culture = CultureInfo.InstalledUICulture.TwoLetterISOLanguageName,
                IsEnabled = false,
                IsChecked = true
            };
            result.Add(systemCulture);

            var otherCulture = new LanguageIgnoreListItem
            {
                Culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName,
                IsChecked = true
            };
            // If the comparer treats this as equal to the system item, for example when both
            // cultures are the same, this Add is ignored.
            result.Add(otherCulture);

            foreach (InputLanguage installedInputLanguage in InputLanguage.InstalledInputLanguages)
            {
                var inputLanguage = new LanguageIgnoreListItem
                {
                    Culture = installedInputLanguage.Culture.TwoLetterISOLanguageName,
                    IsChecked = true,
                };

                result.Add(inputLanguage);
            }

            // Table cultures are added without setting IsChecked or IsEnabled, so they only fill
            // gaps not already covered above.
            foreach (var wellKnownCulture in WellKnownCultures)
            {
                var wellKnownLanguage = new LanguageIgnoreListItem
                {
                    Culture = wellKnownCulture.Key
                };

                result.Add(wellKnownLanguage);
            }

            foreach (var savedLanguageIgnoreListItem in UserLists.Current.LanguageScannerIgnoreList)
            {
                // Matches on Culture ignoring case, among the candidates collected so far.
                var itemInResult = result.FirstOrDefault(item => item.Culture.Equals(savedLanguageIgnoreListItem.Culture, System.StringComparison.InvariantCultureIgnoreCase));
                // A saved choice overrides the checked state only of a candidate that is already
                // enabled. Otherwise the saved item is marked enabled and offered to the set; if
                // an equal item exists, Add keeps the existing one. A saved entry for the disabled
                // system culture therefore changes nothing.
                if (itemInResult != null && itemInResult.IsEnabled == true)
                {
                    itemInResult.IsChecked = savedLanguageIgnoreListItem.IsChecked;
                    continue;
                }

                savedLanguageIgnoreListItem.IsEnabled = true;
                result.Add(savedLanguageIgnoreListItem);
            }

            return result;
        }

        /// <summary>
        /// Returns false instead of throwing when building, assigning or persisting the list fails.
        /// </summary>
        public bool Save(IEnumerable<LanguageIgnoreListItem> languageIgnoreList)
        {
            try
            {
                var languageIgnoreListCollection = new LanguageIgnoreList(languageIgnoreList);
                // The in-memory list is replaced before UserLists.Save runs, so it stays replaced
                // even if saving throws.
                UserLists.Current.LanguageScannerIgnoreList = languageIgnoreListCollection;
                UserLists.Save();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void MigrateOldLanguageIgnoreListItems(IUserSettings userSettings)
        {
            LanguageList oldLanguagesValue = userSettings.LanguageSettings;
            // With no old settings there is nothing to move and nothing is saved. After one
            // completed migration the settings are empty, so later calls return here.
            if (oldLanguagesValue.Count == 0)
            {
                return;
            }

            var currentLanguageIgnoreListValue = UserLists.Current.LanguageScannerIgnoreList;
            foreach (var oldLanguage in oldLanguagesValue)
            {
                var oldLanguagesValueClone = new LanguageIgnoreListItem
                {
                    Culture = oldLanguage.Name,
                    IsEnabled = oldLanguage.IsEnabled,
                    IsChecked = oldLanguage.IsChecked
                };

                // An entry already in the new list, matched by culture ignoring case, only takes
                // the old IsChecked value. Its IsEnabled flag is left as it is.
                var alreadyExistingIgnoreListValue = currentLanguageIgnoreListValue.FirstOrDefault(item => item.Culture.Equals(oldLanguagesValueClone.Culture, System.StringComparison.InvariantCultureIgnoreCase));
                if (alreadyExistingIgnoreListValue != null)
                {
                    alreadyExistingIgnoreListValue.IsChecked = oldLanguage.IsChecked;
                    continue;
                }

                UserLists.Current.LanguageScannerIgnoreList.Add(oldLanguagesValueClone);
            }

            // The old settings are cleared and saved before the user lists are persisted.
            userSettings.LanguageSettings.Clear();
            userSettings.Save(true);
            UserLists.Save();
        }
    }
}
