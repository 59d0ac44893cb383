/*
 * Expands a wildcard segment by listing the immediate subfolders of the current path that match
 * it, using the segment as the Directory.GetDirectories search pattern; a missing folder or any
 * listing error gives an empty result.
 */
using System.Collections.Generic;
using System.IO;

namespace Alvario.Modules.MyComputer.Core.PathParser.SyntaxParsers
{
    class OneStarTokenParser : IConcreteTokenParser
    {
        public OneStarTokenParser()
        {
        }

        public IEnumerable<string> ExecuteTokenParsing(string currentPath, string token)
        {
            var resultPathes = new List<string>();

            if (!Directory.Exists(currentPath))
            {
                return resultPathes;
            }

            try
            {
                resultPathes.AddRange(Directory.GetDirectories(currentPath, token));
            }
            catch
            {
                return resultPathes;
            }


            return resultPathes;
        }
    }
}
