/*
 * Immutable pair of a file's full path and its size, both fixed at construction.
 */
namespace Alvario.Modules.MyComputer.Core.ResultModels.FileResultModel
{
    public class FileModel
    {
        public FileModel(string fullName, long size)
		{
			this.FullName = fullName;
			this.Size = size;
		}

		public string FullName { get; }

		public long Size { get; }
	}
}
