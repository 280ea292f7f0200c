/*
 * Extracts an archive with the SevenZipSharp library, loading 7z.dll from the current working
 * directory. Entries go either into a supplied folder, which is emptied first, or into a folder
 * named after the archive without its extension.
 */
using System;
using System.Linq;
using SevenZip;
using System.IO;
using UpdateDepend.Common;

namespace Update.Common
{
    public class ZipFile
    {

        /// <summary>
        /// 解压缩
        /// </summary>
        /// <param name="path"></param>
        /// <param name="decomPath">解压缩路径,如果为null，解压路径是压缩文件所在的文件</param>
        public static void Decompression(string path, string decomPath = null)
        {
            // The path is built from Environment.CurrentDirectory, so it depends on the working
            // directory, not on where the executable sits.
            string dllFile = string.Format(@"{0}\7z.dll", System.Environment.CurrentDirectory);
            LogHelper.InfoLog(typeof(ZipFile), dllFile);
            SevenZipCompressor.SetLibraryPath(dllFile);
            try
            {
                
                using (SevenZipExtractor extractor = new SevenZipExtractor(path))
                {
                    string extractPath =string.Empty;
                    if (decomPath != null)
                    {
                        // An existing target folder is deleted and recreated, so files from an
                        // earlier extraction don't remain.
                        if (IoHelper.IsExistDirectory(decomPath))
                        {
                            IoHelper.DeleteDirectory(decomPath);
                        }
                    
                        IoHelper.CreateDirectory(decomPath);
                        extractPath = decomPath;
                    }
                    else
                    {
                        extractPath = path.Substring(0, path.LastIndexOf("."));
                    }
                    foreach (ArchiveFileInfo fileInfo in extractor.ArchiveFileData)
                    {
                    }
                    // Extracts one entry per call, addressed by its index in the archive.
                    for (int i = 0; i < extractor.ArchiveFileData.Count; i++)
                    {
                        extractor.ExtractFiles(extractPath, extractor.ArchiveFileData[i].Index);

                    }

                }
            }
            catch (System.Exception)
            {

                throw;
            }
           
        }



        
    }
}
