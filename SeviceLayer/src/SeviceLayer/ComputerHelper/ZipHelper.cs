/*
 * Zip archives for the log upload and the program update: one file, a folder's files (the archive
 * itself left out when it is written into that folder), and extracting an archive into a folder.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace SeviceLayer.ComputerHelper
{
    public static class ZipHelper
    {
        public static void ZipFile(string fileToZip, string zipedFile)
        {
            using (var zip = new ZipOutputStream(File.Create(zipedFile)))
            {
                AddFile(zip, fileToZip, Path.GetFileName(fileToZip));
            }
        }

        public static void ZipFileDirectory(string strDirectory, string zipedFile)
        {
            var zipFullPath = Path.GetFullPath(zipedFile);
            using (var zip = new ZipOutputStream(File.Create(zipedFile)))
            {
                var root = Path.GetFullPath(strDirectory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                foreach (var file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                {
                    if (Path.GetFullPath(file) != zipFullPath)
                    {
                        AddFile(zip, file, file.Substring(root.Length).Replace('\\', '/'));
                    }
                }
            }
        }

        public static void UnZip(string fileToUnZip, string zipedFolder, string password, bool overWrite)
        {
            Directory.CreateDirectory(zipedFolder);
            using (var zip = new ZipInputStream(File.OpenRead(fileToUnZip)))
            {
                if (!string.IsNullOrEmpty(password))
                {
                    zip.Password = password;
                }
                ZipEntry entry;
                while ((entry = zip.GetNextEntry()) != null)
                {
                    var target = Path.Combine(zipedFolder, entry.Name.Replace('/', Path.DirectorySeparatorChar));
                    if (entry.IsDirectory)
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    if (File.Exists(target) && !overWrite)
                    {
                        continue;
                    }
                    using (var output = File.Create(target))
                    {
                        zip.CopyTo(output);
                    }
                }
            }
        }

        private static void AddFile(ZipOutputStream zip, string file, string entryName)
        {
            zip.PutNextEntry(new ZipEntry(entryName) { DateTime = File.GetLastWriteTime(file) });
            using (var input = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                input.CopyTo(zip);
            }
            zip.CloseEntry();
        }
    }
}
