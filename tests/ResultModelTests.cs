/*
 * Builds result models by hand and checks how sizes and counts add up: within a found item, up a
 * tree of groups, and across merged cleaner results. It also checks that a path result knows its
 * holding data source and that Skip takes a data source out of its group.
 */
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ResultModels.FileResultModel;
using Alvario.Modules.MyComputer.Core.ScannerModels;
using Xunit;

namespace Alvario.Modules.MyComputer.Tests
{
    public class ResultModelTests
    {
        /// <summary>
        /// One shared path model; its contents play no part in the totals.
        /// </summary>
        private static readonly TrashPathScannerModel PathModel = new TrashPathScannerModel(new TrashPath());

        [Fact]
        public void TrashPathRemainCountsItsFiles()
        {
            var trashPathRemain = new TrashPathRemain(PathModel);
            trashPathRemain.AddCleanFile("a", 10);
            // The third argument adds 5 to Count. After the range, the totals are 10 + 20 + 1 + 2
            // = 33 bytes and 1 + 5 + 1 + 1 = 8 files.
            trashPathRemain.AddCleanFile("b", 20, 5);
            trashPathRemain.AddCleanFilesRange(new[] { new FileModel("c", 1), new FileModel("d", 2) });

            // A new FileModel with the same name and size is not the stored one, so this removal
            // leaves both totals unchanged.
            trashPathRemain.RemoveCleanFile(new FileModel("a", 10));
            Assert.Equal(33, trashPathRemain.Size);
            Assert.Equal(8, trashPathRemain.Count);

            // Removing the stored "a" takes off 10 bytes and one file: 33 - 10 = 23 and 8 - 1 = 7.
            trashPathRemain.RemoveCleanFile(trashPathRemain.CleanFiles[0]);
            Assert.Equal(23, trashPathRemain.Size);
            Assert.Equal(7, trashPathRemain.Count);
        }

        [Fact]
        public void TreeTotalsAddUpAndSkipTakesADataSourceOut()
        {
            var small = new TrashPathRemain(PathModel);
            small.AddCleanFile("a", 10);
            var large = new TrashPathRemain(PathModel);
            large.AddCleanFile("b", 30);
            var trashPathScannerResult = new TrashPathScannerResult(PathModel);
            trashPathScannerResult.AddTrashPathRemainsRange(new[] { small, large });
            var trashDataSourceScannerResult = new TrashDataSourceScannerResult(new TrashDataSourceScannerModel(new TrashDataSource()));
            trashDataSourceScannerResult.AddTrashPathScannerResult(trashPathScannerResult);
            var child = new TrashGroupScannerResult(new TrashGroupScannerModel(new TrashGroup()));
            child.AddTrashDataSourceScannerResults(trashDataSourceScannerResult);
            var root = new TrashGroupScannerResult(new TrashGroupScannerModel(new TrashGroup()));
            root.AddTrashGroupScannerResult(child);

            // Totals roll up through the path result, data source and child group: 10 + 30 = 40
            // bytes in two files.
            Assert.Equal(40, root.Size);
            Assert.Equal(2, root.Count);
            Assert.Same(trashDataSourceScannerResult, trashPathScannerResult.HolderTrashDataSourceScannerResult);

            // Skip detaches the data source from its group, which then totals zero.
            trashDataSourceScannerResult.Skip();
            Assert.Empty(child.TrashDataSourceScannerResults);
            Assert.Equal(0, child.Size);
        }

        [Fact]
        public void CleanerResultMergesPartsAndKeepsOnlyRealFailures()
        {
            var trashDataSource = new TrashDataSource();
            var cleanerResult = new CleanerResult();
            cleanerResult.AddFailedToDeleteFiles(trashDataSource, new FileModel[0]);
            var part = new CleanerResult();
            part.AddSize(5);
            part.AddCount(1);
            part.AddFailedToDeleteFiles(trashDataSource, new[] { new FileModel("f", 5) });

            cleanerResult.AddDataFromResult(part);
            // Merging adds the part's size and count, and the null result is ignored. The empty
            // failure list added first leaves no entry, so one failed file remains.
            cleanerResult.AddDataFromResult(null);

            Assert.Equal(5, cleanerResult.Size);
            Assert.Equal(1, cleanerResult.Count);
            Assert.Single(cleanerResult.FailedToDeleteFileModels);
        }
    }
}
