/*
 * Scans a test folder through the joined scanner module and checks that each kind of ignore list
 * entry keeps its files out of the results: a folder and what lies under it, a whole category, a
 * data source within one category, and a single found item. It also checks that repeated entries
 * are stored once and still resolve to named, valid models when read back, and how folder entries
 * match paths.
 */
using System;
using System.Linq;
using Alvario.Common.Helper.RestorePoints;
using Alvario.Data.UserListsData;
using Alvario.Modules.MyComputer.Core.DataProvider;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Xunit;

namespace Alvario.Modules.MyComputer.Tests
{
    public class IgnoreListTests
    {
        /// <summary>
        /// One data source with a path in System, whose * expands to Temp/a and Temp/b, and a plain
        /// path in Apps; CreateTestBed puts one file in each of the three folders.
        /// </summary>
        private const string TemporaryFiles = "<TrashDataSource Key='Temp' Name='Temporary files'>"
                                              + "<TrashPath Group='System' DirectoryPath='{root}/Temp/*' FileExtension='*' />"
                                              + "<TrashPath Group='Apps' DirectoryPath='{root}/AppTemp' FileExtension='*' />"
                                              + "</TrashDataSource>";

        [Fact]
        public void AnIgnoredFolderAndWhatIsUnderItAreLeftOut()
        {
            using (var bed = CreateTestBed())
            {
                bed.Service.AddToIgnoreList(bed.Folder.Path("Temp/a"));

                // With Temp/a ignored, x.tmp drops out and the files of Temp/b and AppTemp remain.
                Assert.Equal(new[] { bed.Folder.Path("AppTemp/z.tmp"), bed.Folder.Path("Temp/b/y.tmp") }, ScannerTestBed.Files(bed.Scan().Result));
            }
        }

        [Fact]
        public void AnIgnoredCategoryIsLeftOut()
        {
            using (var bed = CreateTestBed())
            {
                bed.Service.AddToIgnoreList(System(bed.Scan().Result).TrashGroup);

                Assert.Equal(new[] { "Apps" }, bed.Scan().Result.TrashGroupScannerResults.Select(group => group.Name));
            }
        }

        [Fact]
        public void AnIgnoredDataSourceIsLeftOutOfItsCategoryOnly()
        {
            using (var bed = CreateTestBed())
            {
                var system = System(bed.Scan().Result);
                // The data source is ignored only under System, so its Apps path still yields
                // z.tmp.
                bed.Service.AddToIgnoreList(system.TrashGroup, system.TrashDataSourceScannerResults.Single().TrashDataSource, "Temporary files of the system");

                Assert.Equal(new[] { bed.Folder.Path("AppTemp/z.tmp") }, ScannerTestBed.Files(bed.Scan().Result));
            }
        }

        [Fact]
        public void AnIgnoredFolderFoundAndAnIgnoredRestorePointAreLeftOut()
        {
            using (var bed = CreateTestBed("<TrashDataSource Key='RestorePoints' Name='Restore points'><TrashPath Group='System' DirectoryPath='RestorePoints' ActionKey='RestorePointsScannerAction' /></TrashDataSource>"))
            {
                foreach (var sequenceNumber in new[] { "1", "2", "3" })
                {
                    bed.Folder.CreateFile($"Restore/{sequenceNumber}/data");
                }

                // Points the restore points lookup at the Restore folder made above; it is reset
                // in finally so later tests do not see a folder that is deleted with the bed.
                Environment.SetEnvironmentVariable(RestorePointUtilities.RestorePointsDirectoryVariable, bed.Folder.Path("Restore"));
                try
                {
                    var system = System(bed.Scan().Result);
                    foreach (var trashDataSourceScannerResult in system.TrashDataSourceScannerResults)
                    {
                        // For each System data source the found item that sorts first by name is
                        // ignored; the expected files show x.tmp gone, so for the temporary files
                        // that is Temp/a.
                        var trashPathRemain = trashDataSourceScannerResult.TrashPathScannerResults.Single().TrashPathRemains.OrderBy(remain => remain.Name).First();
                        bed.Service.AddToIgnoreList(system.TrashGroup, trashDataSourceScannerResult.TrashDataSource, trashPathRemain);
                    }

                    // Restore point files are listed by bare sequence number rather than a path,
                    // which also sorts them ahead of the folder paths.
                    Assert.Equal(new[] { "2", bed.Folder.Path("AppTemp/z.tmp"), bed.Folder.Path("Temp/b/y.tmp") }, ScannerTestBed.Files(bed.Scan().Result));
                }
                finally
                {
                    Environment.SetEnvironmentVariable(RestorePointUtilities.RestorePointsDirectoryVariable, null);
                }
            }
        }

        [Fact]
        public void EntriesAreAddedOnceAndSurviveAReload()
        {
            using (var bed = CreateTestBed())
            {
                var system = System(bed.Scan().Result);
                var trashDataSourceScannerResult = system.TrashDataSourceScannerResults.Single();
                // Every kind of entry is added twice; the count of four below shows each was
                // stored once.
                for (var i = 0; i < 2; i++)
                {
                    bed.Service.AddToIgnoreList(bed.Folder.Path("Temp/a"));
                    bed.Service.AddToIgnoreList(system.TrashGroup);
                    bed.Service.AddToIgnoreList(system.TrashGroup, trashDataSourceScannerResult.TrashDataSource, "Temporary files of the system");
                    bed.Service.AddToIgnoreList(system.TrashGroup, trashDataSourceScannerResult.TrashDataSource, trashDataSourceScannerResult.TrashPathScannerResults.Single().TrashPathRemains.First());
                }

                // The test expects reassigning the path to make Current read the saved file again,
                // and a new provider rereads the definitions.
                UserLists.FilePath = bed.Folder.Path("UserLists.xml");
                var dataProvider = new XmlFlashScannerDataProvider(bed.Folder.Path("definitions.xml"));
                var trashGroups = dataProvider.LoadTrashGroupsAsync().Result.ToList();
                var trashDataSources = dataProvider.LoadTrashDataSourcesAsync().Result.ToList();
                var models = UserLists.Current.ScannerIgnoreList.Select(item => new ScannerIgnoreListItemModelIntializer().InitializeScannerIgnoreListItemModel(item, trashGroups, trashDataSources)).ToList();

                Assert.Equal(4, models.Count);
                Assert.All(models, model => Assert.False(model.IsInvalid));
                // Entries keep the order they were added in (folder, category, data source, found
                // item), and a folder entry is named by its path.
                Assert.Equal(bed.Folder.Path("Temp/a"), models[0].Name);
                Assert.All(models.Skip(1), model => Assert.NotEmpty(model.NameItems));
                // The data source entry's name comes from the group and data source names, not
                // from the text passed when it was added.
                Assert.Equal("System.Temporary files", models[2].Name);
            }
        }

        [Fact]
        public void FoldersMatchWhateverTheCaseAndOnlyBelowThemselves()
        {
            // The TestFolder only gives the controller a fresh user lists file; no scan is
            // involved.
            using (new TestFolder())
            {
                var controller = new ScannerIgnoreListController();
                controller.AddToIgnoreList("junk/Cache");

                // Matching ignores case and covers paths below the folder. A sibling that merely
                // shares the prefix does not match, and neither does the parent.
                Assert.True(controller.GetIsItemIgnored("JUNK/cache"));
                Assert.True(controller.GetIsItemIgnored("junk/Cache/sub/file.tmp"));
                Assert.False(controller.GetIsItemIgnored("junk/CacheOld"));
                Assert.False(controller.GetIsItemIgnored("junk"));
            }
        }

        private static ScannerTestBed CreateTestBed(string otherDataSources = "")
        {
            // Extra data sources are appended after the temporary files one inside the same
            // definitions file.
            var bed = new ScannerTestBed(TemporaryFiles + otherDataSources);
            bed.Folder.CreateFile("Temp/a/x.tmp");
            bed.Folder.CreateFile("Temp/b/y.tmp");
            bed.Folder.CreateFile("AppTemp/z.tmp");
            return bed;
        }

        private static TrashGroupScannerResult System(ScannerResult scannerResult)
        {
            // Single throws unless exactly one top-level group is named System.
            return scannerResult.TrashGroupScannerResults.Single(group => group.Name == "System");
        }
    }
}
