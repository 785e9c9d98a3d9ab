/*
 * Abstracts file deletion, text writer creation and pattern-based directory listing, which
 * LogShareService uses to clean up and write log files.
 */
using System.Collections.Generic;
using System.IO;

namespace DRALADEX.Core.DebugPages.Contracts
{
    public interface IFileSystemHelper
    {
        void DeleteFile(string path);
        TextWriter CreateStreamWriter(string path);
        IEnumerable<string> GetFilesFromDirectory(string path, string searchPattern);
    }
}
