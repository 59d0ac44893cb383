using System;
using System.Collections.Generic;
using System.IO;

namespace Alvario.Modules.MyComputer.Core.PathParser.SyntaxParsers
{
    /// <summary>
    /// Handles a literal segment by appending it without touching the disk.
    /// </summary>
    class DefaultTokenParser : IConcreteTokenParser
    {
        public DefaultTokenParser()
        {
        }

        public IEnumerable<string> ExecuteTokenParsing(string currentPath, string token)
        {
            var resultPathes = new List<string>();

            string resultPath;

            // The first segment is taken as is, but a drive token like "C:" gets its separator, so
            // it names the root of the drive and not the drive's current directory.
            if (string.IsNullOrEmpty(currentPath))
            {
                resultPath = token.EndsWith(Path.VolumeSeparatorChar.ToString()) ? token + Path.DirectorySeparatorChar : token;
            }
            else
            {
                // A root such as "C:\" or "/" already ends with a separator.
                resultPath = currentPath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? currentPath + token : String.Format("{0}{1}{2}", currentPath, Path.DirectorySeparatorChar, token);
            }

            resultPathes.Add(resultPath);

            return resultPathes;
        }
    }
}
