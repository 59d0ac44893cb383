/*
 * Checks how ScannerIgnoreListItemModelIntializer names and validates each shape of stored ignore
 * entry against two groups and one data source.
 */
using System.Collections.Generic;
using System.Linq;
using Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Xunit;

namespace Alvario.Modules.MyComputer.Tests
{
    public class ScannerIgnoreListItemModelIntializerTests
    {
        private static readonly TrashGroup System = new TrashGroup { TrashKey = "System", Name = "System" };
        private static readonly TrashGroup Applications = new TrashGroup { TrashKey = "Applications", Name = "Applications" };
        /// <summary>
        /// TemporaryFiles has paths only under the System key, which decides whether data source
        /// entries below are valid.
        /// </summary>
        private static readonly TrashDataSource TemporaryFiles = new TrashDataSource
        {
            TrashKey = "TemporaryFiles",
            Name = "Temporary files",
            TrashPaths = new Dictionary<string, List<TrashPath>> { { "System", new List<TrashPath> { new TrashPath() } } }
        };

        [Fact]
        public void EachEntryShapeGetsItsNameAndValidity()
        {
            // A folder entry is valid and named by its path, whatever its group key.
            var folder = Initialize(new ScannerIgnoreListItem { DirectoryPath = "junk/Temp", TrashGroupKey = "Unknown" });
            Assert.False(folder.IsInvalid);
            Assert.Equal("junk/Temp", folder.Name);

            // The lowercase key still matches the "System" group.
            var category = Initialize(new ScannerIgnoreListItem { TrashGroupKey = "system" });
            Assert.False(category.IsInvalid);
            Assert.Equal(new[] { "System" }, category.NameItems.Select(item => item.Value));

            var dataSource = Initialize(new ScannerIgnoreListItem { TrashGroupKey = "System", TrashDataSourceKey = "TemporaryFiles" });
            Assert.False(dataSource.IsInvalid);
            Assert.Equal(new[] { "System", "Temporary files" }, dataSource.NameItems.Select(item => item.Value));
            // The same data source under Applications is invalid because it has no paths there.
            Assert.True(Initialize(new ScannerIgnoreListItem { TrashGroupKey = "Applications", TrashDataSourceKey = "TemporaryFiles" }).IsInvalid);

            // Adding a found item path makes the Applications entry valid, and the path becomes
            // the last name item.
            var foundItem = Initialize(new ScannerIgnoreListItem { TrashGroupKey = "Applications", TrashDataSourceKey = "TemporaryFiles", TrashPath = "Temp" });
            Assert.False(foundItem.IsInvalid);
            Assert.Equal(new[] { "Applications", "Temporary files", "Temp" }, foundItem.NameItems.Select(item => item.Value));

            // An entry whose group is unknown is invalid and falls back to its cached name.
            var unknown = Initialize(new ScannerIgnoreListItem { TrashGroupKey = "Unknown", CachedName = "Cached" });
            Assert.True(unknown.IsInvalid);
            Assert.Equal("Cached", unknown.Name);
        }

        private static ScannerIgnoreListItemModel Initialize(ScannerIgnoreListItem scannerIgnoreListItem)
        {
            return new ScannerIgnoreListItemModelIntializer().InitializeScannerIgnoreListItemModel(scannerIgnoreListItem, new[] { System, Applications }, new[] { TemporaryFiles });
        }
    }
}
