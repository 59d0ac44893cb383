/*
 * Describes whether a scan result can be opened at its source location and, if so, which
 * file-system entry to open. Instances are built through the two factory methods, because the
 * setters are private. NavigateToSourceIfPossible passes the entry to OpenInWindowsUtility only
 * when navigation is allowed.
 */
using Alvario.Common.Utilities;
using System.Diagnostics;

namespace Alvario.Modules.MyComputer.Core.ResultModels.NavigationModels
{
    [DebuggerDisplay("Can go to source = {CanGoToSource}. System entry = {SourceSystemEntry}")]
    public class GoToSourceNavigationRule
    {
        /// <summary>
        /// The public constructor leaves CanGoToSource false and SourceSystemEntry null.
        /// </summary>
        public GoToSourceNavigationRule()
		{
		}

        public bool CanGoToSource { get; private set; }

        public string SourceSystemEntry { get; private set; }

        public static GoToSourceNavigationRule FromCanNotNavigate()
        {
            return new GoToSourceNavigationRule()
            {
                CanGoToSource = false,
                SourceSystemEntry = string.Empty
            };
        }

        public static GoToSourceNavigationRule FromCanNavigateToSystemEntry(string systemEntry)
        {
            return new GoToSourceNavigationRule()
            {
                CanGoToSource = true,
                SourceSystemEntry = systemEntry
            };
        }

        public void NavigateToSourceIfPossible()
        {
            // Any exception raised while opening is swallowed, so callers get no signal about
            // whether navigation happened.
            try
            {
                if (this.CanGoToSource)
                {
                    OpenInWindowsUtility.OpenInWindowsExplorer(this.SourceSystemEntry);
                }
            }
            catch
            {

            }
        }
    }
}
