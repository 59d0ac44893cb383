// Stand-in for the interface of the tree-list control (Aga.Controls) that the screen uses; no
// package of it is served here.
using System.Collections;

namespace Aga.Controls.Tree
{
    public interface ITreeModel
    {
        IEnumerable GetChildren(object parent);

        bool HasChildren(object parent);
    }
}
