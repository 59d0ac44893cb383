/*
 * Collects the files found for one trash path, along with their combined size and item count. A
 * file can stand for several items: the overload that takes a count records it, so RemoveCleanFile
 * later subtracts the same amount. Range additions either sum sizes and count files themselves, or
 * take caller-supplied totals as given. Language, description parameters, extra info and
 * navigation rule are plain settable display properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvario.Modules.MyComputer.Core.ScannerModels;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Modules.MyComputer.Core.ResultModels.NavigationModels;
using Alvario.Modules.MyComputer.Core.ResultModels.FileResultModel;

namespace Alvario.Modules.MyComputer.Core.ResultModels
{
	using System.Collections.ObjectModel;
	using System.Diagnostics;

	[DebuggerDisplay("{Name} - {Description}. Size  = {Size}. Count: {CleanFiles.Count}.")]
	public class TrashPathRemain : ScannerResultItem
	{		
		private readonly List<FileModel> cleanFiles;

		/// <summary>
		/// Holds item counts only for files added through AddCleanFile(file, size, count).
		/// </summary>
		private readonly Dictionary<FileModel, long> cleanFileCounts = new Dictionary<FileModel, long>();

		public TrashPathRemain(TrashPathScannerModel trashPathScannerModel)
		{
			if (trashPathScannerModel == null)
				throw new ArgumentNullException($"{nameof(trashPathScannerModel)} был равен нулю.");

			// The model is kept because TrashPath reads through it on every access.
			this.TrashPathScannerModel = trashPathScannerModel;
			this.cleanFiles = new List<FileModel>();
		}

		public TrashPathScannerModel TrashPathScannerModel { get; }

		public TrashPath TrashPath => this.TrashPathScannerModel.TrashPath;

		public ReadOnlyCollection<FileModel> CleanFiles => new ReadOnlyCollection<FileModel>(this.cleanFiles);

		public GoToSourceNavigationRule GoToSourceNavigationRule { get; set; }

		public string TwoLetterIsoLanguageName { get; set; }

		public string AdditionalInfo { get; set; }

		public object[] DescriptionParameters { get; set; }

		public void AddCleanFile(string file, long size)
		{
			this.cleanFiles.Add(new FileModel(file, size));
			this.Size += size;
			this.Count += 1;
		}

		public void AddCleanFile(string file, long size, long count)
		{
			var fileModel = new FileModel(file, size);
			this.cleanFiles.Add(fileModel);
			this.cleanFileCounts[fileModel] = count;
			this.Size += size;
			this.Count += count;
		}

		public void RemoveCleanFile(FileModel fileModel)
		{
			// Nothing changes when the file is not in the list, so totals do not drop for a file
			// that was never added or was already removed.
			bool removingWasSuccessfull = this.cleanFiles.Remove(fileModel);
			if (!removingWasSuccessfull)
				return;

			this.Size -= fileModel.Size;
			// A file added with a count takes that count away again; any other file counts one.
			this.Count -= this.cleanFileCounts.TryGetValue(fileModel, out var count) ? count : 1;
		}

		public void AddCleanFile(FileModel file)
		{
			this.cleanFiles.Add(file);
			this.Size += file.Size;
			this.Count += 1;
		}

		public void AddCleanFilesRange(ICollection<FileModel> filesRange)
		{
			this.cleanFiles.AddRange(filesRange);
			// Size grows by the sum of the files' sizes and Count by one per file; for example,
			// files of 100 and 300 bytes add 400 to Size and 2 to Count.
			this.Size += filesRange.Sum(file => file.Size);
			this.Count += filesRange.Count;
		}

		/// <param name="size">
		/// Размер файлов, которые добавляются в параметре <paramref name="filesRange"/>.
		/// </param>
		/// <param name="count">
		/// Количество файлов, которые добавляются в параметре <paramref name="filesRange"/>.
		/// </param>
		public void AddCleanFilesRange(ICollection<FileModel> filesRange, long size, long count)
		{
			this.cleanFiles.AddRange(filesRange);
			this.Size += size;
			this.Count += count;
		}
	}
}
