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

            // The first segment is taken as is, so a drive token like "C:" starts the path without
            // a leading separator.
            if (string.IsNullOrEmpty(currentPath))
            {
                resultPath = token;
            }
            else
            {
                resultPath = String.Format("{0}{1}{2}", currentPath, Path.DirectorySeparatorChar, token);
            }

            resultPathes.Add(resultPath);

            return resultPathes;
        }
    }
}
