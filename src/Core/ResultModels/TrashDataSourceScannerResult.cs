/*
 * Scan result for one trash data source, sitting between a group result above and path results
 * below. Adding a path result folds its count and size into this node and points the child back
 * here. Skip asks the parent group to drop this node, so HolderTrashGroupScannerResult must be set
 * first. Processes and TrashDataSource are read through from the scanner model.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Modules.MyComputer.Core.ScannerModels;

namespace Alvario.Modules.MyComputer.Core.ResultModels
{
	[DebuggerDisplay("{TrashDataSource.TrashKey}. Size = {Size}. Count = {Count}")]
	public class TrashDataSourceScannerResult : ScannerResultItem, IProcessesBundleHolder
	{
		private readonly List<TrashPathScannerResult> trashPathScannerResults;

		public TrashDataSourceScannerResult(TrashDataSourceScannerModel trashDataSourceScannerModel)
		{
			this.TrashDataSourceScannerModel = trashDataSourceScannerModel;

			this.trashPathScannerResults = new List<TrashPathScannerResult>();
		}

		public TrashGroupScannerResult HolderTrashGroupScannerResult { get; set; }

		public ICollection<IProcessItem> Processes => this.TrashDataSourceScannerModel.TrashDataSource.Processes;

		public TrashDataSource TrashDataSource => this.TrashDataSourceScannerModel.TrashDataSource;

		public TrashDataSourceScannerModel TrashDataSourceScannerModel { get; }

		/// <summary>
		/// Each access builds a new read-only wrapper over the live list, so callers see later
		/// additions but cannot modify the list.
		/// </summary>
		public ReadOnlyCollection<TrashPathScannerResult> TrashPathScannerResults => new ReadOnlyCollection<TrashPathScannerResult>(this.trashPathScannerResults);

		public void AddTrashPathScannerResult(TrashPathScannerResult trashPathScannerResult)
		{
			// Totals are updated before the list changes, so a null child throws before anything
			// is stored.
			this.AddScannerResultItem(trashPathScannerResult);
			this.trashPathScannerResults.Add(trashPathScannerResult);
			trashPathScannerResult.HolderTrashDataSourceScannerResult = this;
		}

		public void RemoveTrashPathScannerResult(TrashPathScannerResult trashPathScannerResult)
		{
			this.RemoveScannerResultItem(trashPathScannerResult);
			this.trashPathScannerResults.Remove(trashPathScannerResult);
		}

		public void Skip()
		{
			// Throws NullReferenceException when no group has been assigned as holder.
			this.HolderTrashGroupScannerResult.RemoveTrashDataSourceScannerResults(this);
		}
	}
}
