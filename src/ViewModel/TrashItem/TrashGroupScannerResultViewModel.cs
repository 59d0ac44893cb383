/*
 * Screen node for a trash group. Its single collection mixes child group nodes and data-source
 * nodes in the order they are added. Both public add methods funnel into one private filter that
 * drops hidden items.
 */
using System.Collections.ObjectModel;
using Alvario.Modules.MyComputer.Core.ResultModels;

namespace Alvario.Modules.MyComputer.ViewModel.TrashItem
{
    public class TrashGroupScannerResultViewModel : TrashItemViewModel
    {
        public TrashGroupScannerResultViewModel(TrashGroupScannerResult trashGroupScannerResult) : base(trashGroupScannerResult)
        {
        }

        /// <summary>
        /// The visible child categories and data sources.
        /// </summary>
        public ObservableCollection<TrashItemViewModel> TrashItemViewModels { get; } = new ObservableCollection<TrashItemViewModel>();

        public void AddTrashGroupScannerResultViewModel(TrashGroupScannerResultViewModel trashGroupScannerResultViewModel, bool isHidden)
        {
            this.AddTrashItemViewModel(trashGroupScannerResultViewModel, isHidden);
        }

        public void AddTrashDataSourceScannerResultViewModel(TrashDataSourceScannerResultViewModel trashDataSourceScannerResultViewModel, bool isHidden)
        {
            this.AddTrashItemViewModel(trashDataSourceScannerResultViewModel, isHidden);
        }

        /// <summary>
        /// The caller decides visibility and this only checks the flag. Hidden items are kept
        /// nowhere, so TrashItemViewModels holds only the visible adds, in the order they came.
        /// </summary>
        private void AddTrashItemViewModel(TrashItemViewModel trashItemViewModel, bool isHidden)
        {
            if (!isHidden)
            {
                this.TrashItemViewModels.Add(trashItemViewModel);
            }
        }
    }
}
