/*
 * Wraps a CleanerResult for display and exposes its Size as a read-only property; the wrapped
 * result is set once in the constructor and kept private.
 */
using Alvario.Modules.MyComputer.Core.ResultModels;
using System.Windows.Controls;

namespace Alvario.Modules.MyComputer.FlashScanner.ViewModel
{

    public class CleanerResultViewModel : ViewBase
    {
       public CleanerResultViewModel(CleanerResult cleanerResult)
        {
            this.Model = cleanerResult;
        }
        #region Helper properties
        public long Size
        {
            get
            {
                return this.Model.Size;
            }
        }
        CleanerResult Model { get; }
        #endregion
    }
}
