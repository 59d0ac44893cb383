/*
 * Node of the scan result tree for one trash group, holding nested group results and data-source
 * results in separate lists. Adding a child passes it to the inherited AddScannerResultItem,
 * stores it, and points the child's HolderTrashGroupScannerResult back at this node, so the tree
 * can be walked upward. Removing a child calls the inherited RemoveScannerResultItem and drops the
 * child from its list.
 */
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Modules.MyComputer.Core.ScannerModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace Alvario.Modules.MyComputer.Core.ResultModels
{
    [DebuggerDisplay("{TrashGroup.TrashKey}. Size = {Size}. Count = {Count}")]
    public class TrashGroupScannerResult : ScannerResultItem
    {
        private readonly List<TrashGroupScannerResult> trashGroupScannerResults;
        private readonly List<TrashDataSourceScannerResult> trashDataSourceScannerResults;

        public TrashGroupScannerResult(TrashGroupScannerModel trashGroupScannerModel)
        {
            this.TrashGroupScannerModel = trashGroupScannerModel;
            this.trashGroupScannerResults = new List<TrashGroupScannerResult>();
            this.trashDataSourceScannerResults = new List<TrashDataSourceScannerResult>();
        }

        public TrashGroupScannerModel TrashGroupScannerModel { get; }

        /// <summary>
        /// Forwards to the model's TrashGroup; the debugger display reads its TrashKey.
        /// </summary>
        public TrashGroup TrashGroup
        {
            get
            {
                return this.TrashGroupScannerModel.TrashGroup;
            }
        }

        /// <summary>
        /// Parent node in the result tree. The parent's add method sets it, and it stays null for a
        /// group added only to ScannerResult, whose add method does not set it.
        /// </summary>
        public TrashGroupScannerResult HolderTrashGroupScannerResult { get; set; }


        public ReadOnlyCollection<TrashGroupScannerResult> TrashGroupScannerResults
        {
            get
            {
                return new ReadOnlyCollection<TrashGroupScannerResult>(this.trashGroupScannerResults);
            }
        }


        public ReadOnlyCollection<TrashDataSourceScannerResult> TrashDataSourceScannerResults
        {
            get
            {
                return new ReadOnlyCollection<TrashDataSourceScannerResult>(this.trashDataSourceScannerResults);
            }
        }


        /// <summary>
        /// The child goes both to the inherited item tracking and to the typed list, so both views
        /// include it. List.Add accepts duplicates, so adding the same child twice stores it twice.
        /// </summary>
        public void AddTrashGroupScannerResult(TrashGroupScannerResult trashGroupScannerResult)
        {
            this.AddScannerResultItem(trashGroupScannerResult);
            this.trashGroupScannerResults.Add(trashGroupScannerResult);
            trashGroupScannerResult.HolderTrashGroupScannerResult = this;
        }

        public void AddTrashDataSourceScannerResults(TrashDataSourceScannerResult trashDataSourceScannerResult)
        {
            this.AddScannerResultItem(trashDataSourceScannerResult);
            this.trashDataSourceScannerResults.Add(trashDataSourceScannerResult);
            trashDataSourceScannerResult.HolderTrashGroupScannerResult = this;
        }

        /// <summary>
        /// List.Remove drops only the first matching entry and returns false, without throwing,
        /// when the child is absent. The child's holder reference is left as it was.
        /// </summary>
        public void RemoveTrashGroupScannerResult(TrashGroupScannerResult trashGroupScannerResult)
        {
            this.RemoveScannerResultItem(trashGroupScannerResult);
            this.trashGroupScannerResults.Remove(trashGroupScannerResult);
        }

        public void RemoveTrashDataSourceScannerResults(TrashDataSourceScannerResult trashDataSourceScannerResult)
        {
            this.RemoveScannerResultItem(trashDataSourceScannerResult);
            this.trashDataSourceScannerResults.Remove(trashDataSourceScannerResult);
        }
    }
}
