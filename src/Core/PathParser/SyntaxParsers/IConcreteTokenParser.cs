/*
 * Resolves one token against the current path into zero or more resulting paths.
 */
using System.Collections.Generic;

namespace Alvario.Modules.MyComputer.Core.PathParser.SyntaxParsers
{
    public interface IConcreteTokenParser
    {
        IEnumerable<string> ExecuteTokenParsing(string currentPath, string token);
    }
}
