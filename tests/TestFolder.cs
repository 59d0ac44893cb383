/*
 * Gives each test its own folder and user lists file. Test parallelization is turned off because
 * UserLists.FilePath and environment variables are shared by the whole process.
 */
using System;
using System.IO;
using Alvario.Data.UserListsData;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Alvario.Modules.MyComputer.Tests
{
    /// <summary>
    /// A folder of the test's own under the current directory; it also holds the user lists file.
    /// </summary>
    internal sealed class TestFolder : IDisposable
    {
        public TestFolder()
        {
            // The root is a relative path: "t" plus the first eight hex digits of a new GUID.
            this.Root = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Directory.CreateDirectory(this.Root);
            UserLists.FilePath = this.Path("UserLists.xml");
        }

        public string Root { get; }

        public string Path(string relativePath)
        {
            return System.IO.Path.Combine(this.Root, relativePath);
        }

        public string CreateFile(string relativePath, int size = 10)
        {
            var path = this.Path(relativePath);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            // Files are filled with size zero bytes, 10 by default.
            File.WriteAllBytes(path, new byte[size]);
            return path;
        }

        public void Dispose()
        {
            // Deletes the whole tree, files included.
            Directory.Delete(this.Root, true);
        }
    }
}
