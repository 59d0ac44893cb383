using System.Collections.Generic;

namespace Alvario.Infrastructure.MyComputer.FlashScanner.MetaData
{
    public class TrashPath
    {
        /// <summary>
        /// A path pattern that may hold a %placeholder% segment and * or ** segments.
        /// </summary>
        public string DirectoryPath { get; set; }

        /// <summary>
        /// A file search pattern; * takes every file.
        /// </summary>
        public string FileExtension { get; set; }

        public string FileNameRegEx { get; set; }

        public bool IsSearchInSubDirectories { get; set; }

        /// <summary>
        /// The class name of the chain step that handles this path; empty for the default step.
        /// </summary>
        public string ActionKey { get; set; }

        public List<TrashPath> ExcludePaths { get; set; } = new List<TrashPath>();

        /// <summary>
        /// The share of the scan progress that this path stands for.
        /// </summary>
        public long UnitsOfTime { get; set; }

        public bool IsTerminateHolderProcess { get; set; }

        public bool IsShow { get; set; } = true;
    }
}
