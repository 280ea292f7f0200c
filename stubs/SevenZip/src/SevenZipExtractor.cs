// Stand-in for the SevenZip members the updater calls (SevenZipCompressor.SetLibraryPath,
// SevenZipExtractor with ArchiveFileData and ExtractFiles). The update package is a zip, so the
// work hands on to System.IO.Compression and needs no native library.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace SevenZip
{
    /// <summary>
    /// 压缩库设置
    /// </summary>
    public static class SevenZipCompressor
    {
        /// <summary>
        /// 原库要指定本机压缩库的位置；zip 由 .NET 自带的压缩解压，无需本机库
        /// </summary>
        public static void SetLibraryPath(string libraryPath)
        {
        }
    }

    /// <summary>
    /// 压缩包中的一项
    /// </summary>
    public class ArchiveFileInfo
    {
        public int Index { get; internal set; }

        public string FileName { get; internal set; }
    }

    /// <summary>
    /// 读取并解压压缩包
    /// </summary>
    public class SevenZipExtractor : IDisposable
    {
        private readonly ZipArchive archive;

        public SevenZipExtractor(string archiveFullName)
        {
            archive = ZipFile.OpenRead(archiveFullName);
            ArchiveFileData = new ReadOnlyCollection<ArchiveFileInfo>(
                archive.Entries.Select((e, i) => new ArchiveFileInfo { Index = i, FileName = e.FullName }).ToList());
        }

        public ReadOnlyCollection<ArchiveFileInfo> ArchiveFileData { get; }

        /// <summary>
        /// 按序号解压到目录，保留压缩包中的相对路径
        /// </summary>
        public void ExtractFiles(string directory, params int[] indexes)
        {
            foreach (int index in indexes)
            {
                ZipArchiveEntry entry = archive.Entries[index];
                string target = Path.GetFullPath(Path.Combine(directory, entry.FullName));
                if (entry.FullName.EndsWith("/"))
                {
                    Directory.CreateDirectory(target);
                    continue;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                entry.ExtractToFile(target, true);
            }
        }

        public void Dispose()
        {
            archive.Dispose();
        }
    }
}
