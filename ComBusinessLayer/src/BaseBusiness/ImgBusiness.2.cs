/*
 * Downloads images named by server records into matching paths under the application's base
 * directory, and converts bitmaps to PNG files and WPF images, and Base64 text to bitmaps. Each
 * list method builds a URL and a local path per record, skips blank URLs and paths resolving
 * outside the base directory, then passes the pair to a streaming download helper. User and
 * product pictures are fetched only when missing, with a size value in the URL. Print-template
 * images are always fetched again. Download errors are swallowed, so callers get no result or
 * exception.
 */
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using ComBusinessLayer.IBaseBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    public class ImgBusiness : IimgBusiness
    {
        /// <summary>
        /// An empty list returns at once; an exception outside DownLoad ends the loop for the
        /// remaining users unreported.
        /// </summary>
        public void DownUserImage(List<sys_user> list)
        {
            double imageHeight = 128d;
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                foreach (sys_user user in list)
                {
                    if (string.IsNullOrWhiteSpace(user.imgurl))
                    {
                        continue;
                    }
                    // A 5:7 ratio on the fixed height 128 gives (int)91.43=91, doubled to 182, so
                    // every user gets the same requested size.
                    int size = (int)(imageHeight / 7d * 5d);
                    size *= 2;
                    string sizeQuery = "" + size.ToString();
                    string sourceUrl = Constants.DownImgURI + "" + user.imgurl + sizeQuery;
                    // Turning the server path's forward slashes into backslashes lets the same
                    // image path serve as a relative Windows path.
                    string relativePath = user.imgurl.Replace('/', '\\');
                    string destFile = AppDomain.CurrentDomain.BaseDirectory + "" + relativePath;
                    // Paths with ".." segments that climb out of the application folder are
                    // skipped, so a record cannot direct a write elsewhere.
                    if (!IsUnderBaseDirectory(destFile))
                    {
                        continue;
                    }
                    if (!File.Exists(destFile))
                    {
                        DownLoad(sourceUrl, destFile);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The folder is the text before the last backslash; a path with none makes Substring
        /// throw, swallowed like every other failure.
        /// </summary>
        public void DownLoad(string sourcefile, string destfile)
        {
            bool fileCreated = false;
            try
            {
                string directory = destfile.Substring(0, destfile.LastIndexOf('\\'));
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                // FileMode.Create truncates any existing file of that name before the request is
                // sent.
                using (FileStream fileStream = new FileStream(destfile, FileMode.Create, FileAccess.Write))
                {
                    fileCreated = true;
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sourcefile);
                    request.Referer = "";
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        byte[] buffer = new byte[10000];
                        int read;
                        // Copies in 10000-byte chunks until Read returns 0, the end of the response
                        // body.
                        while ((read = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            fileStream.Write(buffer, 0, read);
                        }
                    }
                    fileStream.Flush();
                    fileStream.Close();
                }
            }
            catch
            {
                if (fileCreated)
                {
                    try
                    {
                        File.Delete(destfile);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Sizes each product picture to fit the configured grid on the current screen, skipping
        /// files already present.
        /// </summary>
        public void DownProductImage(List<t_bi_product> list)
        {
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                foreach (t_bi_product product in list)
                {
                    if (string.IsNullOrWhiteSpace(product.imageurl))
                    {
                        continue;
                    }
                    int columns = 0;
                    // TryParse leaves columns at 0 for a missing or non-numeric setting, which the
                    // check below turns into four.
                    int.TryParse(CommBusiness.orderDishesParam.ProShowStyleClo, out columns);
                    if (columns <= 0)
                    {
                        columns = 4;
                    }
                    // Example: a 1040-pixel work area and 4 columns give (1040-200-12)/4=207, then
                    // (int)147.86=147, doubled to 294.
                    double imageHeight = (System.Windows.SystemParameters.WorkArea.Height - 200d - columns * 3) / columns;
                    int size = (int)(imageHeight / 7d * 5d);
                    size *= 2;
                    string sizeQuery = "" + size.ToString();
                    string sourceUrl = Constants.DownImgURI + "" + product.imageurl + sizeQuery;
                    string relativePath = product.imageurl.Replace('/', '\\');
                    string destFile = AppDomain.CurrentDomain.BaseDirectory + "" + relativePath;
                    if (!IsUnderBaseDirectory(destFile))
                    {
                        continue;
                    }
                    if (!File.Exists(destFile))
                    {
                        DownLoad(sourceUrl, destFile);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the path only if the PNG exists after saving; any failure is logged and yields
        /// an empty string, never an exception.
        /// </summary>
        public string SaveImg(System.Drawing.Bitmap bitmap, string directoryPath, string fileName, bool delHistoryFiles = false)
        {
            string filePath = directoryPath + "" + fileName;
            try
            {
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                else if (delHistoryFiles)
                {
                    try
                    {
                        DirectoryInfo directoryInfo = new DirectoryInfo(directoryPath);
                        foreach (FileInfo file in directoryInfo.GetFiles())
                        {
                            File.Delete(file.FullName);
                        }
                    }
                    catch
                    {
                    }
                }
                if (Directory.Exists(directoryPath))
                {
                    // Deleting first means the existence check below reflects this save, not an
                    // older file.
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                    bitmap.Save(filePath, System.Drawing.Imaging.ImageFormat.Png);
                    if (File.Exists(filePath))
                    {
                        return filePath;
                    }
                }
                else
                {
                    Log4NetService.NotesToFile("" + directoryPath + "");
                }
            }
            catch
            {
            }
            Log4NetService.NotesToFile("" + filePath);
            return "";
        }

        public System.Windows.Media.Imaging.BitmapImage BitmapToBitmapImage(System.Drawing.Bitmap bitmap)
        {
            System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = stream;
                // OnLoad reads all data during EndInit, so disposing the stream at the end of the
                // using block leaves the image intact.
                bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                // Freezing makes the image read-only and usable from threads other than the
                // creating one.
                bitmapImage.Freeze();
            }
            return bitmapImage;
        }

        /// <summary>
        /// Invalid Base64 or undecodable image bytes are logged and produce null, so callers must
        /// check the result.
        /// </summary>
        public System.Drawing.Bitmap Base64StrToImage(string txtContent)
        {
            System.Drawing.Bitmap bitmap = null;
            try
            {
                MemoryStream stream = new MemoryStream(Convert.FromBase64String(txtContent));
                using (System.Drawing.Bitmap source = new System.Drawing.Bitmap(stream))
                {
                    bitmap = new System.Drawing.Bitmap(source);
                }
                stream.Close();
            }
            catch (Exception ex)
            {
                bitmap = null;
                Log4NetService.NotesToFile("" + ex.Message);
            }
            return bitmap;
        }

        /// <summary>
        /// The trailing separator stops a sibling folder whose name merely starts with the base
        /// path from passing; paths GetFullPath rejects count as outside.
        /// </summary>
        private static bool IsUnderBaseDirectory(string path)
        {
            try
            {
                string baseDir = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
                if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    baseDir += Path.DirectorySeparatorChar;
                }
                string fullPath = Path.GetFullPath(path);
                return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same streaming copy as DownLoad, but the request carries no Referer header.
        /// </summary>
        private void DownLoadWithoutReferer(string sourcefile, string destfile)
        {
            try
            {
                string directory = destfile.Substring(0, destfile.LastIndexOf('\\'));
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                using (FileStream fileStream = new FileStream(destfile, FileMode.Create, FileAccess.Write))
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sourcefile);
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        byte[] buffer = new byte[10000];
                        int read;
                        while ((read = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            fileStream.Write(buffer, 0, read);
                        }
                    }
                    fileStream.Flush();
                    fileStream.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Files are named from pcode, parea and field; with no size value and no existence check,
        /// each call downloads again and overwrites.
        /// </summary>
        public void DownRepModelImage(List<t_print_detailDto> list)
        {
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                foreach (t_print_detailDto detail in list)
                {
                    if (string.IsNullOrWhiteSpace(detail.imageurl))
                    {
                        continue;
                    }
                    string sourceUrl = Constants.DownImgURI + "" + detail.imageurl;
                    string fileName = detail.pcode + "" + detail.parea.ToString() + "" + detail.@field + "";
                    string destFile = AppDomain.CurrentDomain.BaseDirectory + "" + fileName;
                    if (!IsUnderBaseDirectory(destFile))
                    {
                        continue;
                    }
                    DownLoadWithoutReferer(sourceUrl, destFile);
                }
            }
            catch
            {
            }
        }
    }
}
