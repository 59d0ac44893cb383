/*
 * Screen node for one leftover of a trash path; it adds nothing to its base.
 */
using Alvario.Modules.MyComputer.Core.ResultModels;

namespace Alvario.Modules.MyComputer.ViewModel.TrashItem
{
    public class TrashPathRemainViewModel : TrashItemViewModel
    {
        public TrashPathRemainViewModel(TrashPathRemain trashPathRemain) : base(trashPathRemain)
        {
        }
    }
}
