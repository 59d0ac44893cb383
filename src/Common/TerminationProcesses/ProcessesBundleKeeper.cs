/*
 * Holds one processes bundle info, set at construction and not changed afterwards, and exposes it
 * through the keeper interface.
 */
using Alvario.Infrastructure.TerminationProcesses;
using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;

namespace Alvario.Common.TerminationProcesses
{
    public class ProcessesBundleKeeper : IProcessesBundleKeeper
    {
        public ProcessesBundleKeeper(IProcessesBundleInfo processesBundleInfo)
        {
            this.ProcessesBundleInfo = processesBundleInfo;
        }

        public IProcessesBundleInfo ProcessesBundleInfo { get; }
    }
}
