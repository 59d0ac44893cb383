/*
 * Leaf of the scan result tree for one trash path, collecting the TrashPathRemain entries found
 * there. Unlike group nodes, it does not use AddScannerResultItem. Each add raises the inherited
 * Count and Size by the remains' own totals and then stores the remains, and FlatCleanFiles
 * flattens the clean files of every stored remain.
 */
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Modules.MyComputer.Core.ScannerModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

namespace Alvario.Modules.MyComputer.Core.ResultModels
{
    [DebuggerDisplay("Size = {Size}. Remains count = {TrashPathRemains.Count}. Directory = {TrashPath.DirectoryPath}. Action = {TrashPath.ActionKey}")]
    public class TrashPathScannerResult : ScannerResultItem
    {
        private readonly List<TrashPathRemain> trashPathRemains;

        public TrashPathScannerResult(TrashPathScannerModel trashPathScannerModel)
        {
            // TrashPath and the debugger display read from the model, so a null model is rejected
            // up front.
            if (trashPathScannerModel == null)
                throw new ArgumentNullException(nameof(trashPathScannerModel));

            this.TrashPathScannerModel = trashPathScannerModel;
            this.trashPathRemains = new List<TrashPathRemain>();
        }

        public TrashPathScannerModel TrashPathScannerModel { get; }

        public TrashPath TrashPath
        {
            get
            {
                return this.TrashPathScannerModel.TrashPath;
            }
        }

        public ReadOnlyCollection<TrashPathRemain> TrashPathRemains
        {
            get
            {
                return new ReadOnlyCollection<TrashPathRemain>(this.trashPathRemains);
            }
        }

        public TrashDataSourceScannerResult HolderTrashDataSourceScannerResult { get; set; }

        public void AddTrarshPathRemain(TrashPathRemain trashPathRemain)
        {
            this.Count += trashPathRemain.Count;
            this.Size += trashPathRemain.Size;
            this.trashPathRemains.Add(trashPathRemain);
        }

        /// <summary>
        /// Sums Count and Size over the range before storing it. For remains with count 3, size 100
        /// and count 2, size 50, Count rises by 5 and Size by 150. An empty range changes nothing.
        /// </summary>
        public void AddTrashPathRemainsRange(ICollection<TrashPathRemain> trashPathRemainsRange)
        {
            this.Count += trashPathRemainsRange.Sum(item => item.Count);
            this.Size += trashPathRemainsRange.Sum(item => item.Size);
            this.trashPathRemains.AddRange(trashPathRemainsRange);
        }

        /// <summary>
        /// Evaluated lazily: the files are read from the remains only when the result is
        /// enumerated, in the order the remains were added.
        /// </summary>
        public IEnumerable<Core.ResultModels.FileResultModel.FileModel> FlatCleanFiles()
        {
            return this.TrashPathRemains.SelectMany(item => item.CleanFiles);
        }
    }
}
