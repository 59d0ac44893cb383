using System.Collections.Generic;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;

namespace Alvario.Modules.MyComputer.Core.ScannerModels
{
    /// <summary>
    /// A data source to scan, with the paths it has in the category that holds this model.
    /// </summary>
    public class TrashDataSourceScannerModel
    {
        public TrashDataSourceScannerModel(TrashDataSource trashDataSource)
        {
            this.TrashDataSource = trashDataSource;
        }

        public TrashDataSource TrashDataSource { get; }

        public List<TrashPathScannerModel> TrashPathScannerModels { get; } = new List<TrashPathScannerModel>();
    }
}
