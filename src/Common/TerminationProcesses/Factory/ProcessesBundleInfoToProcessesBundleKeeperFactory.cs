/*
 * Wraps each processes bundle info in a new keeper and returns the keepers as a list in input
 * order; an empty input gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Alvario.Infrastructure.TerminationProcesses;
using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;

namespace Alvario.Common.TerminationProcesses.Factory
{
    public class ProcessesBundleInfoToProcessesBundleKeeperFactory
    {
        public IList<IProcessesBundleKeeper> CreateProcessesBundleKeepers(IEnumerable<IProcessesBundleInfo> processesBundleInfos)
        {
            return processesBundleInfos.Select(processesBundleInfo => (IProcessesBundleKeeper)new ProcessesBundleKeeper(processesBundleInfo)).ToList();
        }
    }
}
