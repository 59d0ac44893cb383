/*
 * Checks how path patterns expand against a real folder tree and how plain and placeholder paths
 * resolve.
 */
using System.IO;
using System.Linq;
using Alvario.Modules.MyComputer.Core.PathParser;
using Xunit;

namespace Alvario.Modules.MyComputer.Tests
{
    public class PathParserTests
    {
        [Fact]
        public void StarSegmentsExpandToTheFoldersThatExist()
        {
            using (var folder = new TestFolder())
            {
                Directory.CreateDirectory(folder.Path("a/x/deep"));
                Directory.CreateDirectory(folder.Path("b"));
                folder.CreateFile("file.txt");
                var parser = new PathPatternSyntaxParser();

                // * yields only the directories directly in the folder, so file.txt is left out.
                // ** yields the folder itself and every directory below it.
                Assert.Equal(new[] { folder.Path("a"), folder.Path("b") }, parser.ExecuteSyntaxParsing(folder.Path("*")).OrderBy(path => path));
                Assert.Equal(new[] { folder.Path("a"), folder.Path("a/x"), folder.Path("a/x/deep") }, parser.ExecuteSyntaxParsing(folder.Path("a/**")).OrderBy(path => path));
                // A star under a missing folder gives an empty result, and a rooted pattern gives
                // rooted results.
                Assert.Empty(parser.ExecuteSyntaxParsing(folder.Path("missing/*")));
                Assert.Equal(new[] { Path.GetFullPath(folder.Path("a")), Path.GetFullPath(folder.Path("b")) }, parser.ExecuteSyntaxParsing(Path.GetFullPath(folder.Path("*"))).OrderBy(path => path));
            }
        }

        [Fact]
        public void PlainPathsStayAndUnknownPlaceholdersGiveNothing()
        {
            var parser = new EnvironmentVariablesParser();

            // A path with no placeholder comes back unchanged as the only result, and an unknown
            // %...% placeholder gives none.
            Assert.Equal(new[] { "junk/Temp" }, parser.GetFullPath("junk/Temp", "user"));
            Assert.Empty(parser.GetFullPath("%nosuchfolder%/Temp", "user"));
        }
    }
}
