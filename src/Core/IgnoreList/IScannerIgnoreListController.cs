/*
 * Declares adding entries to the scanner ignore list for a folder, a category, a data source
 * within a category or one found item. It also declares asking whether a folder, a path with a
 * parameter, a category or a data source is ignored.
 */
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Modules.MyComputer.Core.ResultModels;

namespace Alvario.Modules.MyComputer.Core.IgnoreList
{
    public interface IScannerIgnoreListController
    {
        void AddToIgnoreList(TrashGroup trashGroup);

        void AddToIgnoreList(string path);

        void AddToIgnoreList(TrashGroup trashGroup, TrashDataSource trashDataSource, string strongDescription);

        void AddToIgnoreList(TrashGroup trashGroup, TrashDataSource trashDataSource, TrashPathRemain trashPathRemain);

        bool GetIsItemIgnored(string path);

        bool GetIsItemIgnored(TrashPath trashPath, string parameter);

        bool GetIsItemIgnored(TrashGroup trashGroup);

        bool GetIsItemIgnored(TrashGroup trashGroup, TrashDataSource trashDataSource);
    }
}
