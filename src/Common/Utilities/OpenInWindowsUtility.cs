using System.Diagnostics;

namespace Alvario.Common.Utilities
{
    public static class OpenInWindowsUtility
    {
        /// <summary>
        /// Opens Windows Explorer with the entry selected.
        /// </summary>
        public static void OpenInWindowsExplorer(string path)
        {
            Process.Start("explorer.exe", $"/select,\"{path}\"");
        }
    }
}
