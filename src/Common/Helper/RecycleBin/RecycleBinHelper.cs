using System.Runtime.InteropServices;

namespace Alvario.Common.Helper.RecycleBin
{
    public static class RecycleBinHelper
    {
        /// <summary>
        /// Asks the Windows shell to redraw the recycle bin icon; throws where there is no shell.
        /// </summary>
        public static void UpdateRecycleBinIcon()
        {
            SHUpdateRecycleBinIcon();
        }

        [DllImport("shell32.dll")]
        private static extern int SHUpdateRecycleBinIcon();
    }
}
