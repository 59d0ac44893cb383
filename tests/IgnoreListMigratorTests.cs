/*
 * Runs IgnoreListMigrator over three pipe-separated legacy BlackList entries in a fresh user lists
 * file and checks which scanner ignore list items come out. Two entry shapes resolve against the
 * System group and the Temporary files data source, and one of them also carries a folder path. A
 * third entry names a group that does not exist and fails.
 */
using System.Collections.Generic;
using System.Linq;
using Alvario.Data.UserListsData;
using Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Modules.MyComputer.Core.IgnoreList.Migrations;
using Xunit;

namespace Alvario.Modules.MyComputer.Tests
{
    public class IgnoreListMigratorTests
    {
        [Fact]
        public void BothLegacyPatternsMigrateAndABadEntryFails()
        {
            using (var folder = new TestFolder())
            {
                var system = new TrashGroup { TrashKey = "System", Name = "System" };
                var temporaryFiles = new TrashDataSource { TrashKey = "TemporaryFiles", Name = "Temporary files" };
                UserLists.Current.BlackList.Add(new BlackListItem { TreePath = "Temporary files|system|TemporaryFiles|System" });
                UserLists.Current.BlackList.Add(new BlackListItem { TreePath = "junk/Temp|TemporaryFiles|System|TemporaryFiles|System" });
                UserLists.Current.BlackList.Add(new BlackListItem { TreePath = "Unknown|System" });

                List<ScannerIgnoreListItem> migrationResults;
                var isMigrated = new IgnoreListMigrator().MigrateOldIgnoreList(new List<TrashDataSource> { temporaryFiles }, new List<TrashGroup> { system }, out migrationResults);

                // One failing entry of three makes the call return false, but the two good entries
                // are still handed back.
                Assert.False(isMigrated);
                Assert.Equal(2, migrationResults.Count);
                Assert.All(migrationResults, item => Assert.Equal("System", item.TrashGroupKey));
                Assert.All(migrationResults, item => Assert.Equal("Temporary files.System", item.CachedName));
                Assert.Equal(new[] { null, "junk/Temp" }, migrationResults.Select(item => item.DirectoryPath));
                // Assigning the same path again before reading Current checks the saved file. The
                // test expects it to hold no BlackList entries at all, including the one that
                // failed.
                UserLists.FilePath = folder.Path("UserLists.xml");
                Assert.Empty(UserLists.Current.BlackList);
            }
        }
    }
}
