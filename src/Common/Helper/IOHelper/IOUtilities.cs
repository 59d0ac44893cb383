using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Alvario.Common.Helper.IOHelper
{
    public static class IOUtilities
    {
        private const string NameCharacters = "abcdefghijklmnopqrstuvwxyz0123456789";
        private const int StarLength = 8;

        private static readonly Random Random = new Random();

        public static string GetRandomSystemEntryName(int length)
        {
            var name = new StringBuilder(length);
            lock (Random)
            {
                for (int i = 0; i < length; i++)
                {
                    name.Append(NameCharacters[Random.Next(NameCharacters.Length)]);
                }
            }

            return name.ToString();
        }

        /// <summary>
        /// Gives count distinct names that match a file search pattern, each * filled with random
        /// characters and each ? with one; a pattern without wildcards gives itself alone.
        /// </summary>
        public static IEnumerable<string> GetRandomSystemEntryNameRangeForSearchPatten(string searchPattern, int count)
        {
            if (searchPattern.IndexOfAny(new[] { '*', '?' }) == -1)
            {
                return new[] { searchPattern };
            }

            var names = new HashSet<string>();
            while (names.Count < count)
            {
                names.Add(string.Concat(searchPattern.Select(character => character == '*' ? GetRandomSystemEntryName(StarLength) : character == '?' ? GetRandomSystemEntryName(1) : character.ToString())));
            }

            return names;
        }

        /// <summary>
        /// Creates a file of the given size; returns false, leaving it as it is, when it exists.
        /// </summary>
        public static bool CreateFile(string directory, string name, out string fullPath, long size)
        {
            fullPath = Path.Combine(directory, name);
            if (File.Exists(fullPath))
            {
                return false;
            }

            using (var stream = new FileStream(fullPath, FileMode.CreateNew))
            {
                stream.SetLength(size);
            }

            return true;
        }
    }
}
