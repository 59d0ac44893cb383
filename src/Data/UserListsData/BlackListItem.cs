namespace Alvario.Data.UserListsData
{
    /// <summary>
    /// A legacy ignore entry: a pipe-separated tree path.
    /// </summary>
    public class BlackListItem
    {
        public string TreePath { get; set; }
    }
}
