/*
 * Keeps a local cache of images fetched from the image server and converts images between formats.
 * The three download methods each build a request URL from an item's image path, map that path to
 * a file under the application's DownImg folder, reject any path that IsUnderFolder finds outside
 * that folder, and then call DownLoad or DownLoad2 to stream the response to disk. User and
 * product images ask the server for a height scaled from the tile width and are fetched only when
 * the file is missing, while print-template images are fetched every time. The other methods save
 * a Bitmap as PNG, turn a Bitmap into a frozen WPF BitmapImage, and decode a Base64 string.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Media.Imaging;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Errors are never thrown to callers: every public download method swallows exceptions, and
    /// SaveImg and Base64StrToImage report failure as an empty string or null.
    /// </summary>
    public class ImgBusiness : IimgBusiness
    {
        public void DownUserImage(List<sys_user> list)
        {
            // A fixed tile width is used for user images. The requested height is double the 5:7
            // height, so 128 / 7 * 5 = 91.43, truncated to 91, then doubled to 182, giving
            // "&h=182".
            double itemWidth = 128;
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                foreach (var item in list)
                {
                    if (!string.IsNullOrWhiteSpace(item.imgurl))
                    {
                        int picHeigth = (int)(itemWidth / 7 * 5);
                        picHeigth = picHeigth * 2;
                        string lastHeigth = "&h=" + picHeigth;
                        string imgUrl = Constants.DownImgURI + "/downimage?picurl=" + item.imgurl + lastHeigth;
                        // The server path keeps its form in the URL, but its slashes become
                        // backslashes so that it can be appended to the local cache folder.
                        string imgPathSub = item.imgurl.Replace('/', '\\');
                        string imgPath = AppDomain.CurrentDomain.BaseDirectory + @"DownImg\user" + imgPathSub;
                        if (!IsUnderFolder(imgPath, AppDomain.CurrentDomain.BaseDirectory + @"DownImg\user"))
                        {
                            continue;
                        }
                        // An existing file counts as cached and is never fetched again.
                        if (!File.Exists(imgPath))
                        {
                            DownLoad(imgUrl, imgPath);
                        }
                    }
                }
            }
            catch
            { 
            }
        }

        public void DownLoad(string sourcefile, string destfile)
        {
            try
            {
                // The parent folder is taken from the text before the last backslash and created
                // when missing. FileMode.Create then overwrites any file already at the
                // destination.
                string tempfile = destfile.Substring(0, destfile.LastIndexOf('\\'));
                if (!Directory.Exists(tempfile))
                {
                    Directory.CreateDirectory(tempfile);
                }

                using (FileStream @out = new FileStream(destfile, FileMode.Create, FileAccess.Write))
                {
                    var req = (HttpWebRequest)WebRequest.Create(sourcefile);
                    req.Referer = "http://ss.csdn.net/p";
                    // Copies the response in chunks of up to 10000 bytes until Read returns 0.
                    // Failures are swallowed without logging, unlike DownLoad2.
                    using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                    using (Stream read = resp.GetResponseStream())
                    {
                        byte[] buffer = new byte[10000];
                        int len = -1;
                        while ((len = read.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            @out.Write(buffer, 0, len);
                        }
                    }
                    @out.Flush();
                    @out.Close();
                }
            }
            catch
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

        public void DownProductImage(List<t_bi_product> list)
        {
            if (list.Count<=0)
            {
                return;
            }
            try
            {
                foreach (var item in list)
                {
                    if (!string.IsNullOrWhiteSpace(item.imageurl))
                    {
                        // Tiles per row come from the ProShowStyleClo setting. A missing,
                        // unparsable or non-positive value falls back to 4.
                        int shopOneRow = 0;
                        int.TryParse(CommBusiness.orderDishesParam.ProShowStyleClo, out shopOneRow);
                        if (shopOneRow<=0)
                        {
                            shopOneRow = 4;
                        }
                        double itemWidth;
                        if (shopOneRow!=0)
                        {
                            // The tile width is the work-area height less 200, less 3 for each
                            // tile, divided by the tile count. For example, with a height of 1040
                            // and 4 tiles the width is (1040 - 200 - 12) / 4 = 207, the 5:7 height
                            // is 147, and the request sends "&h=294".
                            itemWidth = (SystemParameters.WorkArea.Height - 200- shopOneRow*3)/ shopOneRow;
                        }
                        else
                        {
                            itemWidth = 128;
                        }
                        int picHeigth = (int)(itemWidth / 7 * 5);
                        picHeigth = picHeigth * 2;
                        string lastHeigth = "&h=" + picHeigth;
                        string imgUrl = Constants.DownImgURI + "/downimage?picurl=" + item.imageurl + lastHeigth;
                        string imgPathSub = item.imageurl.Replace('/', '\\');
                        // Product images sit directly under DownImg, so the server path decides
                        // the subfolder.
                        string imgPath = AppDomain.CurrentDomain.BaseDirectory + @"DownImg" + imgPathSub;
                        if (!IsUnderFolder(imgPath, AppDomain.CurrentDomain.BaseDirectory + @"DownImg"))
                        {
                            continue;
                        }
                        if (!File.Exists(imgPath))
                        {
                            DownLoad(imgUrl, imgPath);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the full path of the saved PNG, or an empty string after logging when saving
        /// fails or the file is not found afterwards.
        /// </summary>
        public string SaveImg(System.Drawing.Bitmap bitmap, string directoryPath,string fileName,bool delHistoryFiles=false)
        {
            string filePath = directoryPath + @"\" + fileName;
            try
            {
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                else
                {
                    // Old files are cleared only when the folder already existed and
                    // delHistoryFiles is set. Any error while deleting them is ignored, so the
                    // save still goes ahead.
                    if (delHistoryFiles)
                    {
                        try
                        {
                            DirectoryInfo directoryInfo = new DirectoryInfo(directoryPath);
                            foreach (var item in directoryInfo.GetFiles())
                            {
                                File.Delete(item.FullName);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                if (Directory.Exists(directoryPath))
                {
                    // Any existing file with the same name is removed before the new PNG is
                    // written.
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                    bitmap.Save(filePath,System.Drawing.Imaging.ImageFormat.Png);
                    if (File.Exists(filePath))
                    {
                        return filePath;
                    }
                }
                else
                {
                    Log4NetService.NotesToFile("SaveImg:" + directoryPath+"目录创建失败，请检查磁盘模式");
                }
            }
            catch
            {
            }
            Log4NetService.NotesToFile("SaveImg cuo" + filePath);
            return "";
        }

        private static bool IsUnderFolder(string path, string folder)
        {
            try
            {
                // Both paths are made absolute with GetFullPath, which resolves "." and ".."
                // segments. A trailing backslash is added so that a sibling folder sharing the
                // prefix does not match: "C:\app\DownImgX\a.png" fails against "C:\app\DownImg\".
                // Invalid paths throw and return false.
                string fullFolder = Path.GetFullPath(folder).TrimEnd('\\') + "\\";
                return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The Bitmap is encoded as PNG into memory. OnLoad makes the BitmapImage read the whole
        /// stream during EndInit, so the stream can be disposed right after. Freeze makes the
        /// result read-only, so it can be used on threads other than the one that created it.
        /// </summary>
        public BitmapImage BitmapToBitmapImage(System.Drawing.Bitmap bitmap)
        {
            BitmapImage bitmapImage = new BitmapImage();
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = stream;
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
            }
            return bitmapImage;
        }

        /// <summary>
        /// Base64字符串转换成Bitmap
        /// </summary>
        public System.Drawing.Bitmap Base64StrToImage(string txtContent)
        {
            System.Drawing.Bitmap bitmap = null;
            try
            {
                // Invalid Base64 text or undecodable image data is caught here, logged, and gives
                // a null result.
                byte[] bitmapData = Convert.FromBase64String(txtContent);
                System.IO.MemoryStream stream = new System.IO.MemoryStream(bitmapData);
                using (System.Drawing.Bitmap source = new System.Drawing.Bitmap(stream))
                {
                    bitmap = new System.Drawing.Bitmap(source);
                }
                stream.Close();
            }
            catch (Exception ex)
            {
                bitmap = null;
                Log4NetService.NotesToFile("Base64StrToImage cuo:" + ex.Message);
            }
            return bitmap;
        }

        /// <summary>
        /// Does the same work as DownLoad, but sets no Referer header and logs the exception
        /// message when it fails.
        /// </summary>
        private void DownLoad2(string sourcefile, string destfile)
        {
            try
            {
                string tempfile = destfile.Substring(0, destfile.LastIndexOf('\\'));
                if (!Directory.Exists(tempfile))
                {
                    Directory.CreateDirectory(tempfile);
                }

                using (FileStream @out = new FileStream(destfile, FileMode.Create, FileAccess.Write))
                {
                    var req = (HttpWebRequest)WebRequest.Create(sourcefile);
                    using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                    using (Stream read = resp.GetResponseStream())
                    {
                        byte[] buffer = new byte[10000];
                        int len = -1;
                        while ((len = read.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            @out.Write(buffer, 0, len);
                        }
                    }
                    @out.Flush();
                    @out.Close();
                }
            }
            catch (Exception e)
            {
                string exc = e.Message;
                Log4NetService.NotesToFile("下载" + exc);
            }

        }

        public void DownRepModelImage(List<t_print_detailDto> list)
        {
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                foreach (var item in list)
                {
                    if (!string.IsNullOrWhiteSpace(item.imageurl))
                    {
                        string imgUrl = Constants.DownImgURI + "/downimage?picurl=" + item.imageurl;
                        // The local name is built from pcode, parea and field rather than from the
                        // server path. Because "rod" is joined to this name without a backslash,
                        // the file lands directly in DownImg with a name that starts with "rod".
                        string imgPathSub = item.pcode + "_" + item.parea.ToString() + "_" + item.@field + ".png"; 
                        string imgPath = AppDomain.CurrentDomain.BaseDirectory + @"DownImg\rod" + imgPathSub;
                        // The replacement covers the whole path, so any slash in pcode or field
                        // turns into an underscore instead of a subfolder.
                        imgPath = imgPath.Replace("/", "_");
                        if (!IsUnderFolder(imgPath, AppDomain.CurrentDomain.BaseDirectory + @"DownImg"))
                        {
                            continue;
                        }
                        // With no existence check, the template image is downloaded again and
                        // overwritten on every call.
                        DownLoad2(imgUrl, imgPath);
                    }
                }
            }
            catch
            {
            }
        }

    }
}
