/*
 * Routes each path segment to one of three parsers by the stars it contains, then returns that
 * parser's expansion of the current path. The parsers are created once and reused for every
 * segment.
 */
using System;
using System.Collections.Generic;

namespace Alvario.Modules.MyComputer.Core.PathParser.SyntaxParsers
{
    public class SyntaxParser
    {
        private const string TwoStarsToken = "**";
        private const string OneStarToken = "*";

        private readonly IConcreteTokenParser oneStarTokenParser;
        private readonly IConcreteTokenParser twoStarsTokenParser;
        private readonly IConcreteTokenParser defaultTokenParser;

        public SyntaxParser()
        {
            this.oneStarTokenParser = new OneStarTokenParser();
            this.twoStarsTokenParser = new TwoStarsTokenParser();
            this.defaultTokenParser = new DefaultTokenParser();
        }

        public IEnumerable<string> ExecuteParsing(string currentPath, string token)
        {
            return this.GetConcreteTokenParser(token).ExecuteTokenParsing(currentPath, token);
        }

        private IConcreteTokenParser GetConcreteTokenParser(string token)
        {
            // The double-star check must come first, because any token containing "**" also
            // contains "*"; beyond choosing the parser, the rest of such a token plays no part in
            // the expansion.
            if (token.IndexOf(TwoStarsToken, StringComparison.OrdinalIgnoreCase) != -1)
            {
                return this.twoStarsTokenParser;
            }

            if (token.IndexOf(OneStarToken, StringComparison.OrdinalIgnoreCase) != -1)
            {
                return this.oneStarTokenParser;
            }

            return this.defaultTokenParser;
        }
    }
}
