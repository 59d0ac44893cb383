/*
 * Builds a small scan result by hand and checks the view model tree that
 * ScanResultToViewModelFactory and ScannerResultTreeModel make of it. A root group holds a child
 * group and a shown data source with two found items. The child holds a data source whose path is
 * not shown, and that source's only found item carries a navigation rule.
 */
using System.Collections.Generic;
using System.Linq;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ResultModels.NavigationModels;
using Alvario.Modules.MyComputer.Core.ScannerModels;
using Alvario.Modules.MyComputer.FlashScanner.Model;
using Alvario.Modules.MyComputer.ViewModel.Factory;
using Alvario.Modules.MyComputer.ViewModel.TrashItem;
using Xunit;

namespace Alvario.Modules.MyComputer.Tests
{
    public class ScanResultToViewModelFactoryTests
    {
        [Fact]
        public void TreeShowsEachLevelAndKeepsHiddenPathsOut()
        {
            var root = new TrashGroupScannerResult(new TrashGroupScannerModel(new TrashGroup()));
            var child = new TrashGroupScannerResult(new TrashGroupScannerModel(new TrashGroup()));
            root.AddTrashGroupScannerResult(child);
            root.AddTrashDataSourceScannerResults(CreateDataSource(true, "a", "b"));
            var rule = GoToSourceNavigationRule.FromCanNavigateToSystemEntry("hidden");
            child.AddTrashDataSourceScannerResults(CreateDataSource(false, "hidden"));
            // The rule is put on the hidden found item, and the assertions expect its data source
            // view model to carry it.
            child.TrashDataSourceScannerResults[0].TrashPathScannerResults[0].TrashPathRemains[0].GoToSourceNavigationRule = rule;
            var scannerResult = new ScannerResult();
            scannerResult.AddTrashGroupScannerResult(root);

            var treeModel = new ScannerResultTreeModel();
            foreach (var trashItemViewModel in new ScanResultToViewModelFactory().CreateTrashItemViewModels(scannerResult))
            {
                treeModel.ScannerResultViewModels.Add(trashItemViewModel);
            }

            // GetChildren(null) gives the top level, where only the root group sits.
            var rootViewModel = treeModel.GetChildren(null).Cast<TrashItemViewModel>().Single();
            var children = treeModel.GetChildren(rootViewModel).Cast<TrashItemViewModel>().ToList();
            // Under the root, the child group comes before the data source, whose children are the
            // found items a and b.
            Assert.IsType<TrashGroupScannerResultViewModel>(children[0]);
            Assert.Equal(new[] { "a", "b" }, treeModel.GetChildren(children[1]).Cast<TrashItemViewModel>().Select(item => item.Name));
            var hidden = (TrashDataSourceScannerResultViewModel)treeModel.GetChildren(children[0]).Cast<object>().Single();
            // The data source with the hidden path shows no children. Yet it takes the rule, and
            // the hidden item's one file still counts in its group.
            Assert.False(treeModel.HasChildren(hidden));
            Assert.Same(rule, hidden.GoToSourceNavigationRule);
            Assert.Equal(1, children[0].Count);
        }

        private static TrashDataSourceScannerResult CreateDataSource(bool isShow, params string[] remainNames)
        {
            // IsShow on the path decides whether its found items appear as children in the tree.
            var trashPathScannerModel = new TrashPathScannerModel(new TrashPath { IsShow = isShow });
            var trashPathScannerResult = new TrashPathScannerResult(trashPathScannerModel);
            foreach (var remainName in remainNames)
            {
                var trashPathRemain = new TrashPathRemain(trashPathScannerModel) { Name = remainName };
                trashPathRemain.AddCleanFile(remainName, 1);
                // Each found item gets one file of size 1, named like the item.
                trashPathScannerResult.AddTrarshPathRemain(trashPathRemain);
            }

            var trashDataSourceScannerResult = new TrashDataSourceScannerResult(new TrashDataSourceScannerModel(new TrashDataSource()));
            trashDataSourceScannerResult.AddTrashPathScannerResult(trashPathScannerResult);
            return trashDataSourceScannerResult;
        }
    }
}
