// Part of the stand-in for Windows System Restore (see RestorePointUtilities).
using System;

namespace Alvario.Common.Helper.RestorePoints
{
    public class RestorePointInfo
    {
        public long SequenceNumber { get; set; }

        public string Description { get; set; }

        public DateTime CreationTime { get; set; }

        public long Size { get; set; }
    }
}
