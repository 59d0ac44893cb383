/*
 * Exposes the collection of processes that together make up a bundle.
 */
using System.Collections.Generic;

namespace Alvario.Infrastructure.TerminationProcesses.MetaData.Interface
{
    public interface IProcessesBundleHolder
    {
        ICollection<IProcessItem> Processes { get; }
    }
}
