using System.Collections.Generic;
using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;

namespace Alvario.Infrastructure.MyComputer.FlashScanner.MetaData
{
    public class TrashDataSource : TrashItem
    {
        /// <summary>
        /// The paths keyed by the TrashKey of the group they belong to, so one data source can
        /// stand under several groups.
        /// </summary>
        public Dictionary<string, List<TrashPath>> TrashPaths { get; set; } = new Dictionary<string, List<TrashPath>>();

        /// <summary>
        /// The programs that hold the files of this data source.
        /// </summary>
        public ICollection<IProcessItem> Processes { get; set; } = new List<IProcessItem>();
    }
}
