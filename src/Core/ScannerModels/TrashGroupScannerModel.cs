using System.Collections.Generic;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;

namespace Alvario.Modules.MyComputer.Core.ScannerModels
{
    /// <summary>
    /// A category to scan, with its child categories and its data sources.
    /// </summary>
    public class TrashGroupScannerModel
    {
        public TrashGroupScannerModel(TrashGroup trashGroup)
        {
            this.TrashGroup = trashGroup;
        }

        public TrashGroup TrashGroup { get; }

        public List<TrashGroupScannerModel> TrashGroupScannerModels { get; } = new List<TrashGroupScannerModel>();

        public List<TrashDataSourceScannerModel> TrashDataSourceScannerModels { get; } = new List<TrashDataSourceScannerModel>();
    }
}
