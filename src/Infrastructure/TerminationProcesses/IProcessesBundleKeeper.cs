/*
 * Gives access to one named bundle of processes that hold files.
 */
using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;

namespace Alvario.Infrastructure.TerminationProcesses
{
    public interface IProcessesBundleKeeper
    {
        IProcessesBundleInfo ProcessesBundleInfo { get; }
    }
}
