// Stand-in for the 1D engine's file paths and file connections.
using System.IO;

namespace LANNOLOR.Mike1D.Generic
{
    public interface IFilePath
    {
        /// <summary>
        /// The path as written.
        /// </summary>
        string Path { get; }

        /// <summary>
        /// The absolute path.
        /// </summary>
        string FullFilePath { get; }
    }

    /// <summary>
    /// A file path, relative paths taken against a base folder (the current folder by default).
    /// </summary>
    public class FilePath : IFilePath
    {
        private readonly string _baseDirectory;

        public FilePath(string path) : this(path, Directory.GetCurrentDirectory())
        {
        }

        public FilePath(string path, string baseDirectory)
        {
            Path = path;
            _baseDirectory = baseDirectory;
        }

        public string Path { get; }

        public string FullFilePath
        {
            get { return string.IsNullOrEmpty(Path) ? Path : System.IO.Path.GetFullPath(System.IO.Path.Combine(_baseDirectory, Path)); }
        }

        /// <summary>
        /// The file name with its extension, without the folder.
        /// </summary>
        public string FileName
        {
            get { return System.IO.Path.GetFileName(Path); }
        }

        public override string ToString()
        {
            return Path;
        }
    }

    /// <summary>
    /// Where a part of the setup is read from: a file and the bridge that reads it.
    /// </summary>
    public class Connection
    {
        public string BridgeName { get; set; }

        public IFilePath FilePath { get; set; }

        /// <summary>
        /// A connection to a file, its bridge named by the file's extension.
        /// </summary>
        public static Connection Create(string filePath)
        {
            return new Connection
            {
                BridgeName = Path.GetExtension(filePath).TrimStart('.').ToLowerInvariant(),
                FilePath = new FilePath(filePath)
            };
        }
    }
}
