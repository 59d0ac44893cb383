/*
 * Checks that the trash generator makes folders for star patterns and files for search patterns.
 * It also checks that a session records every folder and file it made, along with files that
 * already existed.
 */
using System.IO;
using System.Linq;
using Alvario.Modules.MyComputer.Utilities.TrashGenerator;
using Alvario.Modules.MyComputer.Utilities.TrashGenerator.Generators.Directories;
using Alvario.Modules.MyComputer.Utilities.TrashGenerator.Generators.Files;
using Xunit;

namespace Alvario.Modules.MyComputer.Tests
{
    public class TrashGeneratorTests
    {
        [Fact]
        public void StarSegmentsMakeRandomFolders()
        {
            using (var folder = new TestFolder())
            {
                var session = new TrashGenerationSession();
                var generatedEntries = 0;
                session.EntryGenerated += (sender, e) => generatedEntries++;

                // The pattern expands under junk with random folder names.
                var directories = new DirectoriesGenerator().GenerateDirectories(folder.Path("junk/*/**"), session);

                Assert.Equal(9, directories.Count);
                Assert.All(directories, directory => Assert.True(Directory.Exists(directory)));
                Assert.Equal(3, Directory.GetDirectories(folder.Path("junk")).Length);
                // The session counts 22 folders, more than the 9 returned, and raises
                // EntryGenerated once for each.
                Assert.Equal(1 + 3 + 3 * (3 + 0 + 1 + 2), session.GeneratedDirectories.Count);
                Assert.Equal(session.GeneratedDirectories.Count, generatedEntries);

                // A rooted pattern works too and makes three folders under rooted.
                new DirectoriesGenerator().GenerateDirectories(Path.GetFullPath(folder.Path("rooted/*")), session);
                Assert.Equal(3, Directory.GetDirectories(folder.Path("rooted")).Length);
            }
        }

        [Fact]
        public void FilesMatchThePatternAndExistingFilesAreReported()
        {
            using (var folder = new TestFolder())
            {
                var session = new TrashGenerationSession();

                var files = FilesGenerator.GenerateFilesForSearchPattern(folder.Root, "*.tmp", session);
                // The star pattern gives ten distinct files of 100 bytes, each ending in .tmp.
                Assert.Equal(10, files.Distinct().Count());
                Assert.All(files, file => Assert.Equal(100, new FileInfo(file).Length));
                Assert.All(files, file => Assert.EndsWith(".tmp", file));

                FilesGenerator.GenerateFilesForSearchPattern(folder.Root, "fixed.log", session);
                // A name without wildcards is made on the first call. The second call finds it,
                // returns nothing and records it in ExistingFiles, so 11 files were generated in
                // all.
                Assert.Empty(FilesGenerator.GenerateFilesForSearchPattern(folder.Root, "fixed.log", session));
                Assert.Equal(new[] { folder.Path("fixed.log") }, session.ExistingFiles);
                Assert.Equal(11, session.GeneratedFiles.Count);
            }
        }
    }
}
