/*
 * Turns one path, for a given user, into a list of full paths.
 */
using System.Collections.Generic;

namespace Alvario.Modules.MyComputer.Core.PathParser
{
    public interface IEnvironmentVariablesParser
    {
        List<string> GetFullPath(string specificPath, string userName, bool isReplaceUserName = false);
    }
}
