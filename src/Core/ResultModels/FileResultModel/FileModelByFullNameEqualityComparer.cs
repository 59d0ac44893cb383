/*
 * Compares FileModel instances by FullName, ordinally and ignoring case, and builds the hash the
 * same way, so paths differing only in case share a set or dictionary entry.
 */
using System;
using System.Collections.Generic;

namespace Alvario.Modules.MyComputer.Core.ResultModels.FileResultModel
{
    public class FileModelByFullNameEqualityComparer : IEqualityComparer<FileModel>
    {
        public FileModelByFullNameEqualityComparer()
		{
		}

        public bool Equals(FileModel x, FileModel y)
        {
            // Null operands, and any model whose FullName is null or empty, never compare equal,
            // not even to the same instance.
            if (x == null || y == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(x.FullName) || string.IsNullOrEmpty(x.FullName))
            {
                return false;
            }

            return x.FullName.Equals(y.FullName, StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(FileModel obj)
        {
            if (obj == null)
                throw new ArgumentException("Parameter can not be null", nameof(obj));

            return StringComparer.OrdinalIgnoreCase.GetHashCode(obj.FullName);
        }
    }
}
