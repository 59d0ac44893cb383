/*
 * Feeds a tree control through ITreeModel with a hierarchy of trash view models. A null parent
 * yields the root collection, a group yields its items and a data source yields its path remains.
 * HasChildren tests the same types by their collection counts.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Aga.Controls.Tree;
using Alvario.Modules.MyComputer.ViewModel.TrashItem;

namespace Alvario.Modules.MyComputer.FlashScanner.Model
{
    public class ScannerResultTreeModel : ITreeModel
    {
        /// <summary>
        /// Top-level nodes, returned when the tree asks with a null parent. It starts empty and is
        /// filled by callers.
        /// </summary>
        public ObservableCollection<TrashItemViewModel> ScannerResultViewModels { get; }

        public ScannerResultTreeModel()
        {
            ScannerResultViewModels = new ObservableCollection<TrashItemViewModel>();
        }
        public IEnumerable GetChildren(object parent)
        {
            // A null parent is the tree's request for the root level.
            if (parent == null)
            {
                foreach (var s in ScannerResultViewModels)
                {
                    yield return s;
                }
            }
            else if (parent is TrashGroupScannerResultViewModel group)
            {
                foreach (var trashItemViewModel in group.TrashItemViewModels)
                {
                    yield return trashItemViewModel;
                }
            }
            else if(parent is TrashDataSourceScannerResultViewModel source)
            {
                foreach (var trashPathRemainViewModel in source.TrashPathRemainViewModels)
                {
                    yield return trashPathRemainViewModel;
                }
            }
        }

        public bool HasChildren(object parent)
        {
            switch (parent)
            {
                case TrashGroupScannerResultViewModel group:
                    return group.TrashItemViewModels.Count > 0;
                case TrashDataSourceScannerResultViewModel source:
                    return source.TrashPathRemainViewModels.Count > 0;
                // Path remains are always leaves, whatever the fallback below would say.
                case TrashPathRemainViewModel trashPathRemainViewModel:
                    return false;
            }
            // Any other TrashItemViewModel reports true. Null and objects of other types report
            // false.
            return parent is TrashItemViewModel;
        }

    }
}
