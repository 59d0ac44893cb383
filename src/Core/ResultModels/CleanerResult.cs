/*
 * Accumulates the outcome of a cleaning run: a running total of bytes freed and items removed,
 * plus groups of files that could not be deleted, each group tied to the trash data source it came
 * from. Partial results merge into one through AddDataFromResult.
 */
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;

namespace Alvario.Modules.MyComputer.Core.ResultModels
{
	[DebuggerDisplay("Trash data source = {FailedToDeleteFilesInTrashDataSource.TrashKey}.")]
	public class FailedToDeleteFileModel
	{
		/// <summary>
		/// Both arguments are stored as passed; the file sequence is held by reference, so it is
		/// whatever the caller supplied.
		/// </summary>
		public FailedToDeleteFileModel(TrashDataSource trashDataSource, IEnumerable<FileResultModel.FileModel> failedToDeletePathers)
		{
			this.FailedToDeleteFilesInTrashDataSource = trashDataSource;
			this.FailderToDeleteFiles = failedToDeletePathers;
		}

		public TrashDataSource FailedToDeleteFilesInTrashDataSource { get; }

		public IEnumerable<FileResultModel.FileModel> FailderToDeleteFiles { get; }
	}


	[DebuggerDisplay("Count = {Count}. Size = {Size}. Failed to delete = {FailedToDeleteFileModels.Count}")]
	public class CleanerResult
	{
		public CleanerResult()
		{
			this.FailedToDeleteFileModels = new List<FailedToDeleteFileModel>();
		}

		public long Size { get; private set; }

		public long Count { get; private set; }

		public ICollection<FailedToDeleteFileModel> FailedToDeleteFileModels { get; }

		public void AddSize(long size)
		{
			this.Size += size;
		}

		public void AddCount(long count)
		{
			this.Count += count;
		}

		public void AddFailedToDeleteFiles(TrashDataSource trashDataSource, ICollection<FileResultModel.FileModel> pathes)
		{
			// Empty collections are dropped, so every stored group holds at least one file; a null
			// collection makes Any throw.
			if (pathes.Any())
				this.FailedToDeleteFileModels.Add(new FailedToDeleteFileModel(trashDataSource, pathes));
		}

		/// <summary>
		/// Null is ignored. Otherwise sizes and counts add up (Size 10 merged with 5 gives 15), and
		/// the other result's failure groups are appended as the same instances, not copies.
		/// </summary>
		public void AddDataFromResult(CleanerResult anotherCleanerResult)
		{
			if (anotherCleanerResult == null)
				return;

			this.Size += anotherCleanerResult.Size;
			this.Count += anotherCleanerResult.Count;

			foreach (var item in anotherCleanerResult.FailedToDeleteFileModels)
				this.FailedToDeleteFileModels.Add(item);
		}
	}
}
