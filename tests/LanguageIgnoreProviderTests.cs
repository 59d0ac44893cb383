/*
 * Checks LanguageIgnoreProvider against a fresh user lists file: the list it offers, saving that
 * list, and moving legacy language settings from IUserSettings into the user lists.
 * TestUserSettings implements IUserSettings with a plain list and only records that Save was
 * called.
 */
using System.Globalization;
using System.Linq;
using Alvario.Data.UserListsData;
using Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList;
using Alvario.Infrastructure.UserSettings;
using Alvario.Modules.MyComputer.Core.IgnoreList.Language;
using Xunit;

namespace Alvario.Modules.MyComputer.Tests
{
    public class LanguageIgnoreProviderTests
    {
        [Fact]
        public void ListKeepsTheSystemLanguageAndMergesSavedChoices()
        {
            using (new TestFolder())
            {
                var systemCulture = CultureInfo.InstalledUICulture.TwoLetterISOLanguageName;
                // The system language is saved unchecked and in upper case, yet the list below
                // still offers it checked and not enabled.
                UserLists.Current.LanguageScannerIgnoreList.Add(new LanguageIgnoreListItem { Culture = systemCulture.ToUpper(), IsChecked = false });
                UserLists.Current.LanguageScannerIgnoreList.Add(new LanguageIgnoreListItem { Culture = "zu", IsChecked = true });

                var items = new LanguageIgnoreProvider().GetLanguageIgnoreListItems().ToList();

                var system = items.Single(item => item.Culture == systemCulture);
                Assert.True(system.IsChecked);
                Assert.False(system.IsEnabled);
                // Every well-known culture is offered. A saved culture other than the system one
                // comes back enabled, with its saved check.
                Assert.All(LanguageIgnoreProvider.WellKnownCultures.Keys, culture => Assert.Contains(items, item => item.Culture == culture));
                var saved = items.Single(item => item.Culture == "zu");
                Assert.True(saved.IsEnabled && saved.IsChecked);
            }
        }

        [Fact]
        public void SaveWritesTheUserListsFile()
        {
            using (var folder = new TestFolder())
            {
                Assert.True(new LanguageIgnoreProvider().Save(new[] { new LanguageIgnoreListItem { Culture = "de", IsChecked = true } }));

                UserLists.FilePath = folder.Path("UserLists.xml");
                Assert.Equal("de", UserLists.Current.LanguageScannerIgnoreList.Single().Culture);
            }
        }

        [Fact]
        public void LegacySettingsMoveIntoTheUserLists()
        {
            using (var folder = new TestFolder())
            {
                // An entry for the same language in other casing already exists before migration.
                UserLists.Current.LanguageScannerIgnoreList.Add(new LanguageIgnoreListItem { Culture = "DE", IsChecked = true });
                var userSettings = new TestUserSettings();
                userSettings.LanguageSettings.Add(new LanguageListItem { Name = "de", IsEnabled = true, IsChecked = false });
                userSettings.LanguageSettings.Add(new LanguageListItem { Name = "fr", IsEnabled = true, IsChecked = true });

                new LanguageIgnoreProvider().MigrateOldLanguageIgnoreListItems(userSettings);

                Assert.Empty(userSettings.LanguageSettings);
                Assert.True(userSettings.IsSaved);
                UserLists.FilePath = folder.Path("UserLists.xml");
                var items = UserLists.Current.LanguageScannerIgnoreList;
                // The existing "DE" keeps its casing and place and is not doubled by the legacy
                // "de"; "fr" is appended after it.
                Assert.Equal(new[] { "DE", "fr" }, items.Select(item => item.Culture));
                // The merged entry ends neither checked nor enabled, while "fr" keeps both flags
                // from the legacy settings.
                Assert.False(items[0].IsChecked || items[0].IsEnabled);
                Assert.True(items[1].IsChecked && items[1].IsEnabled);
            }
        }

        private class TestUserSettings : IUserSettings
        {
            public LanguageList LanguageSettings { get; } = new LanguageList();

            public bool IsSaved { get; private set; }

            /// <summary>
            /// isForce is ignored; only the fact of saving is recorded, for the assertion on
            /// IsSaved.
            /// </summary>
            public void Save(bool isForce)
            {
                this.IsSaved = true;
            }
        }
    }
}
