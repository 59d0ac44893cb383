/*
 * Settable implementation of IProcessItem that carries only a process name.
 */
using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;

namespace Alvario.Infrastructure.TerminationProcesses.MetaData
{
    public class ProcessItem : IProcessItem
    {
        public string ProcessName { get; set; }
    }
}
