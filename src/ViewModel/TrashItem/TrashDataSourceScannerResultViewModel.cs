/*
 * Screen node for a data source. It keeps only the leftovers its caller marks visible, and the
 * go-to-source rule is a plain settable property that the caller fills in.
 */
using System.Collections.ObjectModel;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ResultModels.NavigationModels;

namespace Alvario.Modules.MyComputer.ViewModel.TrashItem
{
    public class TrashDataSourceScannerResultViewModel : TrashItemViewModel
    {
        public TrashDataSourceScannerResultViewModel(TrashDataSourceScannerResult trashDataSourceScannerResult) : base(trashDataSourceScannerResult)
        {
        }

        /// <summary>
        /// The visible leftovers; those of hidden trash paths stay out.
        /// </summary>
        public ObservableCollection<TrashPathRemainViewModel> TrashPathRemainViewModels { get; } = new ObservableCollection<TrashPathRemainViewModel>();

        public GoToSourceNavigationRule GoToSourceNavigationRule { get; set; }

        public void AddTrashPathViewModel(TrashPathRemainViewModel trashPathRemainViewModel, bool isHidden)
        {
            // Hidden leftovers are discarded rather than stored, so the collection cannot be
            // filtered again later without adding them anew.
            if (!isHidden)
            {
                this.TrashPathRemainViewModels.Add(trashPathRemainViewModel);
            }
        }
    }
}
