/*
 * Collects local diagnostics (a copy of the log database and recent daily text logs), compresses
 * each set into an archive named from store, device and machine identifiers, and uploads it over
 * FTP. It also does housekeeping: pruning old log and package files and writing timestamped copies
 * of the main database. Both upload methods wipe and recreate the same temp folder at start, so
 * they must not overlap, and running one clears the folder the other used. Upload_Request posts a
 * file's raw bytes over HTTP and returns the response text.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Web;
using System.Data.SQLite;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 后台管理程序
    /// </summary>
    public class UpLogBusiness : IBaseBusiness.IUpLogBusiness
    {
        /// <summary>
        /// 日志数据库文件上传
        /// </summary>
        /// <returns>1成功，-1失败</returns> 
        public int UpLoadDBLogALL()
        {
            // Both uploads always run, even when the first fails; the result is 1 only when both
            // are positive, so 1 and -1 give -1.
            int flag = UpLoadDataBase();
            int flag1 = UpLoadLogFile();
            if (flag > 0 && flag1 > 0) return 1;
            return -1;
        }

        #region 【上传日志数据】
        /// <summary>
        /// 日志数据库文件上传
        /// </summary>
        /// <returns>1成功，-1失败</returns> 
        public int UpLoadDataBase()
        {
            // The folder is shared with UpLoadLogFile. If deleting it fails, for example because a
            // file is locked, the error is swallowed and CreateDirectory leaves the existing
            // folder as it is, so old files can remain.
            string tempdir = AppDomain.CurrentDomain.BaseDirectory + "UpLogTempfiles\\";
            //创建临时文件夹
            if (Directory.Exists(tempdir))
            {
                try { Directory.Delete(tempdir, true); }
                catch { }
            }
            Directory.CreateDirectory(tempdir);

            //3.将数据库文件复制到临时文件中
            string tb_logDBFile = AppDomain.CurrentDomain.BaseDirectory + "logmanager.db";
            string logDBFile = tempdir + "manager_logdb.db";
            // This copy is outside any try, so a missing source file or an existing target throws
            // to the caller. File.Copy without overwrite needs the freshly emptied folder.
            File.Copy(tb_logDBFile, logDBFile);

            //创建压缩文件命名
            string zipFile = tempdir + "" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" +
                CommBusiness.systemParam.StoreInfo.account + "_" +
                CommBusiness.systemParam.StoreInfo.id + "_" + CommBusiness.systemParam.configParam.DriverNo + "_"
                + CommBusiness.GetMachNo() + "_Javi.rar";

            //压缩数据库文件
            SeviceLayer.ComputerHelper.ZipHelper.ZipFile(logDBFile, zipFile);

            // The zip helper's result is not examined; the archive existing on disk is the only
            // success test.
            if (!File.Exists(zipFile))
            {
                SeviceLayer.Log4NetService.NotesToFile("压缩数据库文件出错！");
                return -1;
            }

            try
            {
                //上传压缩后的文件
                FTPService ftpService = new FTPService(Constants.UpLoadFtpServerURI, Constants.UpLoadUser, Constants.UpLoadPwd);
                // Only a positive value from Upload counts as success; zero or less falls through
                // to -1.
                if (ftpService.Upload(zipFile) > 0)
                    return 1;
            }
            catch (Exception e)
            {
                SeviceLayer.Log4NetService.NotesToFile("云端上传日志数据出错" + e.Message);
                return -1;
            }
            return -1;
        }
        #endregion

        #region 【上传日志文件】
        /// <summary>
        /// 上传错误日志文件
        /// </summary>
        /// <returns>1成功，-1失败</returns>
        public int UpLoadLogFile()
        {
            // The loop below stops at days - 1, so i runs 0 to 8: today's file and the eight days
            // before it.
            int days = 10;

            string tempdir = AppDomain.CurrentDomain.BaseDirectory + "UpLogTempfiles\\";
            //创建临时文件夹
            if (Directory.Exists(tempdir))
            {
                try { Directory.Delete(tempdir, true); }
                catch { }
            }
            Directory.CreateDirectory(tempdir);

            // This uses a forward slash and AutoDeleteLogFile uses a backslash; Windows resolves
            // both to the same log folder.
            string logPath = AppDomain.CurrentDomain.BaseDirectory + "log/";
            string tmp;
            if (Directory.Exists(logPath))
            {
                //将日志文件复制到临时文件夹
                for (int i = 0; i < days - 1; i++)
                {
                    // Daily logs are named yyyy-MM-dd.txt; i = 2 selects the file dated two days
                    // before today.
                    tmp = DateTime.Now.AddDays(i * -1).ToString("yyyy-MM-dd") + ".txt";
                    string tempFile = tempdir + "" + tmp;
                    // Copy errors are swallowed per file, so one unreadable log does not stop the
                    // others.
                    try
                    {
                        if (File.Exists(logPath + tmp))
                        {
                            File.Copy(logPath + tmp, tempFile);
                        }
                    }
                    catch { }
                }
            }
            //创建压缩文件命名
            string zipFile = tempdir + "" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" +
                CommBusiness.systemParam.StoreInfo.account + "_" +
                CommBusiness.systemParam.StoreInfo.id + "_" + CommBusiness.systemParam.configParam.DriverNo + "_"
                + CommBusiness.GetMachNo() + "_Javi.rar";

            try
            {
                // The whole temp folder is compressed. If no logs were copied, success depends on
                // whether the helper still writes an archive, which the existence check below
                // catches.
                SeviceLayer.ComputerHelper.ZipHelper.ZipFileDirectory(tempdir, zipFile);
            }
            catch { }

            if (!File.Exists(zipFile))
            {
                SeviceLayer.Log4NetService.NotesToFile("压缩日志文件出错！");
                return -1;
            }

            try
            {
                //上传压缩后的文件
                FTPService ftpService = new FTPService(Constants.UpLoadFtpServerURI, Constants.UpLoadUser, Constants.UpLoadPwd);
                if (ftpService.Upload(zipFile) > 0)
                    return 1;
            }
            catch (Exception e)
            {
                // Unlike UpLoadDataBase, the error path falls through to the shared -1 return.
                SeviceLayer.Log4NetService.NotesToFile("云端上传日志文件出错" + e.Message);
            }
            return -1;
        }
        #endregion

        #region 【自动删除过期的日志】
        /// <summary>
        /// 自动删除过期的日志 
        /// </summary>
        public void AutoDeleteLogFile()
        {
            try
            {
                int cou = 0;
                // If the folder is missing, GetFiles throws; the catch below logs it and nothing
                // is deleted.
                string[] files = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + @"log\", "*.txt");
                for (int i = files.Length - 1; i >= 0; i--)
                {
                    FileInfo file = new FileInfo(files[i]);
                    // The cutoff is recomputed on each pass: a file last written 31 days ago is
                    // deleted, one written 29 days ago is kept.
                    if (file.LastWriteTime < DateTime.Now.AddDays(-30))
                    {
                        file.Delete();
                        cou++;
                    }
                }
                // A message is written only when at least one file was removed.
                if (cou > 0)
                {
                    SeviceLayer.Log4NetService.NotesToFile("自动删除日志文件" + cou.ToString() + "个");
                }
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("自动删除31天以前的日志文件出错1：" + ex.ToString());
            }
        }
        #endregion
             
        #region 【备份数据库】
        /// <summary>
        /// 备份数据库
        /// </summary>
        public void BackupDB()
        {
            string backpath = AppDomain.CurrentDomain.BaseDirectory + "backup";
            if (!Directory.Exists(backpath))
            {
                try
                {
                    // A failure here is swallowed, which leaves the copy below to throw.
                    Directory.CreateDirectory(backpath);
                }
                catch { }
            }
            //3.将数据库文件复制到临时文件中
            string dbfile = AppDomain.CurrentDomain.BaseDirectory + "manager.db";
            string backfile = backpath + "/manager" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".bak";
            // Not caught: a missing manager.db or backup folder throws to the caller. Names are
            // unique only to the second, so two backups within one second collide and the second
            // copy throws.
            File.Copy(dbfile, backfile);
        }
        #endregion

        #region 【自动删除过期的包裹】
        /// <summary>
        /// 自动删除过期的包裹
        /// </summary>
        public void AutoDeleteHistoryPackage()
        {
            string backPath = AppDomain.CurrentDomain.BaseDirectory + "tempPackage";
            try
            {
                DirectoryInfo path = new DirectoryInfo(backPath);
                // Only files directly in the folder are checked; subfolders are left alone.
                FileInfo[] files = path.GetFiles();
                for (int i = files.Count() - 1; i >= 0; i--)
                {

                    //删除15天以前的
                    if (files[i].LastWriteTime < DateTime.Now.AddDays(-15))
                    {
                        // Any exception ends the whole loop, so the remaining files stay until the
                        // next run.
                        files[i].Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("自动删除包裹出错：" + ex.ToString());
            }
        }

        #endregion

        // 上传包
        private string Upload_Request(string url, List<string> strHeaders, string strFilePath)
        {
            // Sends the file as an HTTP/1.0 POST body of type application/octet-stream and returns
            // the response body read as UTF-8, or an empty string when the send or the response
            // fails.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/octet-stream";
            request.ProtocolVersion = HttpVersion.Version10;
            request.Accept = "*/*";
            request.KeepAlive = true;
            request.UserAgent = "Javi.exe";

            // Each entry must be a single "Name: value" string. This runs before any try, so a
            // malformed or restricted header throws to the caller.
            foreach (string strHeader in strHeaders)
            {
                request.Headers.Add(strHeader);
            }

            // Opened outside the try, so a missing file throws to the caller. FileShare.Read still
            // lets other readers open it.
            FileStream fileStream = new FileStream(@strFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            Byte[] buffer = new Byte[2048];

            try
            {
                using (Stream streamRequest = request.GetRequestStream())
                {
                    int intReadLen = 0;
                    // Copies in 2048-byte chunks; Read returns 0 only at end of file.
                    while ((intReadLen = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        streamRequest.Write(buffer, 0, intReadLen);
                    }
                }
                fileStream.Close();
            }
            catch (Exception ex)
            {
                fileStream.Close();
                SeviceLayer.Log4NetService.NotesToFile("上传包裹出错" + ex.ToString());

                if (request != null)
                {
                    request.Abort();
                    request = null;
                }
                return "";
            }

            string strResult = "";
            HttpWebResponse response = null;
            try
            {
                // GetResponse throws a WebException for error status codes; it is logged below and
                // strResult stays empty.
                response = (HttpWebResponse)request.GetResponse();

                using (Stream stream = response.GetResponseStream())
                {
                    using (StreamReader read = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8")))
                    {
                        strResult = read.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("上传包裹出错1" + ex.ToString());
            }
            finally
            {
                // Runs on success and failure alike, closing the response and aborting the
                // request.
                if (response != null)
                {
                    response.Close();
                    response = null;
                }

                if (request != null)
                {
                    request.Abort();
                    request = null;
                }
            }

            // Logged even when the result is empty.
            SeviceLayer.Log4NetService.NotesToFile("包裹上传结果：" + strResult);

            return strResult;
        }

    }
}
