/*
 * Implements IFileSystemHelper by passing each call straight to File.Delete, a new StreamWriter
 * and Directory.GetFiles; it holds no state of its own.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using DRALADEX.Core.DebugPages.Contracts;

namespace DRALADEX.Core.DebugPages.Services
{
    [ExcludeFromCodeCoverage]
    public class FileSystemHelper : IFileSystemHelper
    {
        public void DeleteFile(string path) => File.Delete(path);

        public TextWriter CreateStreamWriter(string path) => new StreamWriter(path);

        /// <summary>
        /// Directory.GetFiles searches only the top directory and throws if that directory does not
        /// exist.
        /// </summary>
        public IEnumerable<string> GetFilesFromDirectory(string path, string searchPattern) => Directory.GetFiles(path, searchPattern);
    }
}
