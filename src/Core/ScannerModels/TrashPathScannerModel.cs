using System.Collections.Generic;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;

namespace Alvario.Modules.MyComputer.Core.ScannerModels
{
    public class TrashPathScannerModel
    {
        public TrashPathScannerModel(TrashPath trashPath)
        {
            this.TrashPath = trashPath;
        }

        public TrashPath TrashPath { get; }

        /// <summary>
        /// The folders that ConsiderScan expanded from the trash path; the scan reads them.
        /// </summary>
        public List<string> ScanFolder { get; } = new List<string>();
    }
}
