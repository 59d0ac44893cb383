/*
 * Root of the scan result tree, holding the top-level group results. Each added group is first
 * passed to the inherited AddScannerResultItem and then recorded in a private list, which callers
 * see only through a read-only wrapper.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace Alvario.Modules.MyComputer.Core.ResultModels
{
    [DebuggerDisplay("Size = {Size}. Count = {Count}")]
    public class ScannerResult : ScannerResultItem
    {
        private readonly List<TrashGroupScannerResult> trashGroupScannerResults;

        public ScannerResult()
        {
            this.trashGroupScannerResults = new List<TrashGroupScannerResult>();
        }

        public ReadOnlyCollection<TrashGroupScannerResult> TrashGroupScannerResults
        {
            get
            {
                // Creates a new wrapper on each call over the live list, so it shows later
                // additions but cannot modify the list.
                return new ReadOnlyCollection<TrashGroupScannerResult>(this.trashGroupScannerResults);
            }
        }

        public void AddTrashGroupScannerResult(TrashGroupScannerResult trashGroupScannerResult)
        {
            this.AddScannerResultItem(trashGroupScannerResult);
            this.trashGroupScannerResults.Add(trashGroupScannerResult);
        }
    }
}
