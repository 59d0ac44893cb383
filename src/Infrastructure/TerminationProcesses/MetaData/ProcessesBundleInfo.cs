/*
 * Settable implementation of IProcessesBundleInfo. Besides the name and processes it carries a
 * key, icon data and type, a description and a Holder reference kept apart from its own Processes
 * collection.
 */
using System.Collections.Generic;
using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;

namespace Alvario.Infrastructure.TerminationProcesses.MetaData
{
    public class ProcessesBundleInfo : IProcessesBundleInfo
    {
        public IProcessesBundleHolder Holder { get; set; }

        public string Name { get; set; }

        public string BundleInfoKey { get; set; }

        public string IconData { get; set; }

        public string IconType { get; set; }

        public string Description { get; set; }

        public ICollection<IProcessItem> Processes { get; set; }
    }
}
