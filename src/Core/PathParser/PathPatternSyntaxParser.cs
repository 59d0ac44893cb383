/*
 * Expands a path pattern into the existing folders it names. The pattern is split on separators,
 * and each segment in turn maps every candidate path to new ones through SyntaxParser. A plain
 * segment is appended, a single-star segment lists matching subfolders, and a double-star segment
 * adds every folder below. Candidates left after the last segment are kept only if they exist as
 * directories.
 */
using Alvario.Modules.MyComputer.Core.PathParser.SyntaxParsers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Alvario.Modules.MyComputer.Core.PathParser
{
    public class PathPatternSyntaxParser
    {
        private readonly SyntaxParser syntaxParser;

        public PathPatternSyntaxParser()
        {
            this.syntaxParser = new SyntaxParser();
        }

        /// <summary>
        /// Results keep the input order, with each pattern's matches following those of the
        /// previous pattern.
        /// </summary>
        public IEnumerable<string> ExecuteSyntaxParsing(IEnumerable<string> pathsWithPatterns)
        {
            LinkedList<string> resultPathes = new LinkedList<string>();

            foreach (string pathWithPatterns in pathsWithPatterns)
            {
                foreach (string pattern in ExecuteSyntaxParsing(pathWithPatterns))
                {
                    resultPathes.AddLast(pattern);
                }
            }

            return resultPathes;
        }

        public IEnumerable<string> ExecuteSyntaxParsing(string pathWithPatterns)
        {
            // Empty segments are dropped, so a leading separator does not create an empty first
            // token; the leading separators of a rooted pattern (a slash root or a network share)
            // start the path instead.
            string[] tokens = pathWithPatterns.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
            // Example: \\server\share\* gives the root \\ and the segments server, share and *,
            // while C:\Data\* gives an empty root with C: as the first segment.
            string root = pathWithPatterns.Substring(0, pathWithPatterns.Length - pathWithPatterns.TrimStart(Path.DirectorySeparatorChar).Length);

            var subResultPathes = this.ExecuteSyntaxParsingInternal(new [] { root }, tokens, 0);

            return ValidatePathes(subResultPathes);
        }

        private IEnumerable<string> ExecuteSyntaxParsingInternal(
            IEnumerable<string> pathsWithPatterns,
            IList<string> tokens,
            int currentTokenIndex)
        {
            var pathesAfterParsing = new List<string>();

            // With no segments left, the candidates come back as they are; an empty pattern
            // therefore returns its empty root, which the existence check then drops.
            if ((currentTokenIndex) > (tokens.Count - 1))
            {
                return pathsWithPatterns;
            }

            foreach (var currentPath in pathsWithPatterns.ToList())
            {
                var pathesAfterExecutingToken = this.ExecuteToken(currentPath, tokens[currentTokenIndex]);
                pathesAfterParsing.AddRange(pathesAfterExecutingToken);
            }

            // Each recursion level handles one segment; a candidate for which a segment yields
            // nothing drops out, and once none remain the later levels return nothing.
            return this.ExecuteSyntaxParsingInternal(pathesAfterParsing, tokens, ++currentTokenIndex);
        }

        private IEnumerable<string> ExecuteToken(string currentPath, string token)
        {
            return this.syntaxParser.ExecuteParsing(currentPath, token);
        }

        private IEnumerable<string> ValidatePathes(IEnumerable<string> pathes)
        {
            // Where is lazy, so existence is checked only when the caller enumerates the result.
            return pathes.Where(Directory.Exists);
        }
    }
}
