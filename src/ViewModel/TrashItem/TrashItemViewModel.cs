using Alvario.Modules.MyComputer.Core.ResultModels;

namespace Alvario.Modules.MyComputer.ViewModel.TrashItem
{
    /// <summary>
    /// A node of the result tree on the screen: the name, description, size and count of its
    /// result item.
    /// </summary>
    public class TrashItemViewModel
    {
        public TrashItemViewModel(ScannerResultItem scannerResultItem)
        {
            this.ScannerResultItem = scannerResultItem;
        }

        public ScannerResultItem ScannerResultItem { get; }

        public string Name => this.ScannerResultItem.Name;

        public string Description => this.ScannerResultItem.Description;

        public long Size => this.ScannerResultItem.Size;

        public long Count => this.ScannerResultItem.Count;
    }
}
