namespace Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList
{
    /// <summary>
    /// One ignore list entry. A group key alone stands for a whole category, both keys for a data
    /// source in a category, both keys with TrashPath, ActionKey and Parameter for one found item,
    /// and DirectoryPath for a folder the user excluded.
    /// </summary>
    public class ScannerIgnoreListItem
    {
        public string TrashGroupKey { get; set; }

        public string TrashDataSourceKey { get; set; }

        public string TrashPath { get; set; }

        public string ActionKey { get; set; }

        public string Parameter { get; set; }

        public string Name { get; set; }

        public string DirectoryPath { get; set; }

        public string CachedName { get; set; }

        public string CachedDescription { get; set; }
    }
}
