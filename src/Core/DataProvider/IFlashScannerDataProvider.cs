/*
 * Declares asynchronous loading of the trash categories and data sources, which the XML provider
 * implements from a definitions file.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;

namespace Alvario.Modules.MyComputer.Core.DataProvider
{
    public interface IFlashScannerDataProvider
    {
        Task<IEnumerable<TrashGroup>> LoadTrashGroupsAsync();

        Task<IEnumerable<TrashDataSource>> LoadTrashDataSourcesAsync();
    }
}
