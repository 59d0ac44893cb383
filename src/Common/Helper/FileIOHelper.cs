using System.IO;

namespace Alvario.Common.Helper
{
    public static class FileIOHelper
    {
        /// <summary>
        /// Returns false instead of throwing when the directory cannot be deleted.
        /// </summary>
        public static bool DeleteDirectory(string path, bool recursive)
        {
            try
            {
                Directory.Delete(path, recursive);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
