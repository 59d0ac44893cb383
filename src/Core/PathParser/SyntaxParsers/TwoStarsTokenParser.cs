/*
 * Expands a double-star segment into the current folder plus every folder beneath it, depth first,
 * each subfolder followed directly by its own descendants. A missing start folder gives nothing.
 * If listing a folder throws, that level stops and keeps what it has collected, while the levels
 * above go on with their remaining siblings.
 */
using System.Collections.Generic;
using System.IO;

namespace Alvario.Modules.MyComputer.Core.PathParser.SyntaxParsers
{
    class TwoStarsTokenParser : IConcreteTokenParser
    {
        public TwoStarsTokenParser()
        {
        }

        public IEnumerable<string> ExecuteTokenParsing(string currentPath, string token)
        {
            var resultPathes = new List<string>();

            if (!Directory.Exists(currentPath))
            {
                return resultPathes;
            }

            resultPathes.Add(currentPath);
            resultPathes.AddRange(ExecuteTokenParsingInternal(currentPath));

            return resultPathes;
        }

        private IEnumerable<string> ExecuteTokenParsingInternal(string currentPath)
        {
            var resultPathes = new List<string>();

            if (!Directory.Exists(currentPath))
            {
                return resultPathes;
            }

            try
            {
                foreach (var directory in Directory.GetDirectories(currentPath))
                {
                    resultPathes.Add(directory);
                    resultPathes.AddRange(ExecuteTokenParsingInternal(directory));
                }
            }
            catch
            {
                return resultPathes;
            }

            return resultPathes;
        }
    }
}
