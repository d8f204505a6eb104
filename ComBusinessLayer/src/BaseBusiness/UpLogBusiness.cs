/*
 * Handles day-end closing. The upload path copies the live database, and up to nine days of daily
 * log files, into fresh temporary folders under the application directory. It compresses each into
 * an archive named from the date, store account, store id and machine number, then sends each
 * archive to the same FTP server with fixed credentials. The two uploads share only the
 * application directory and that naming scheme, and each runs whatever the other's outcome. Other
 * methods keep hourly-named database copies, prune logs older than 30 days and copies older than
 * 15 days, and post a file's bytes over HTTP.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models;
using SeviceLayer;
using SeviceLayer.ComputerHelper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 这个类是用来做备份数据库 
    /// 并且要将备份的数据库和log文件上传到服务器上的
    /// </summary>
    public class UpLogBusiness : IUpLogBusiness
    {
        /// <summary>
        /// 每天结算的时候要同时将数据和log文件上传到服务器的
        /// 成功或返回1 失败返回-1
        /// </summary>
        /// <returns></returns>
        public int UpLoadDBLogALL()
        {
            // Both uploads run before either result is checked, so a failed database upload still
            // lets the logs be sent.
            int dbResult = UpLoadDataBase();
            int logResult = UpLoadLogFile();
            // Only both results positive give 1; a mix such as database 1 and logs -1 gives -1.
            if (dbResult > 0 && logResult > 0)
            {
                return 1;
            }
            return -1;
        }



        /// <summary>
        /// 上传数据库
        /// </summary>
        /// <returns></returns>
        public int UpLoadDataBase()
        {
            //定义DB临时目录
            string currentCopyTxtPath = AppDomain.CurrentDomain.BaseDirectory + "TempDbLog";
            // The folder is cleared each run so earlier copies and archives are not picked up
            // again; a failed delete is ignored and the existing folder is reused.
            if (Directory.Exists(currentCopyTxtPath))
            {
                try
                {
                    Directory.Delete(currentCopyTxtPath, true);
                }
                catch { }
            }
            Directory.CreateDirectory(currentCopyTxtPath);

            //文件都放临时目录下
            string filePath = AppDomain.CurrentDomain.BaseDirectory + "linelaberConfig.db";
            // The copy below has no overwrite flag, so it throws if a linelaberConfig.db is still in
            // the folder; that exception is not caught here and reaches the caller.
            string tempFilePath = currentCopyTxtPath + "\\" + "linelaberConfig.db";

            //压缩文件
            File.Copy(filePath, tempFilePath);
            // Name pattern is DbLog_yyyyMMdd_account_id_machine.rar; the log archive uses the same
            // parts with a Log_ prefix, so one day's two archives differ only by prefix.
            string copyZipPath = currentCopyTxtPath + "\\" + "DbLog_" + DateTime.Now.ToString("yyyyMMdd") + "_"
                + CommBusiness.systemParam.StoreInfo.account + "_"
                + CommBusiness.systemParam.StoreInfo.id + "_"
                + CommBusiness.GetMachNo() + ".rar" ;
             SeviceLayer.ComputerHelper.ZipHelper.ZipFile(tempFilePath, copyZipPath);

            // Existence of the archive is the only test of compression; a missing file is logged
            // as code 10 and counts as failure.
            if (!File.Exists(copyZipPath))
            {
                Log4NetService.NotesToFile("Upload Failed_code10");
                return -1;
            }
            else
            {
                try
                {
                    // A positive return from Upload is success; zero or negative falls through to
                    // the final -1 without a log entry.
                    FTPService ftpService = new FTPService(Constants.UpLoadFtpServerURI, Constants.UpLoadUser, Constants.UpLoadPwd);
                    //上传
                    if (ftpService.Upload(copyZipPath) > 0) return 1;
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("UpLoadDataBase =" + ex.Message);
                    return -1;
                }
            }

            return -1;
        }

        /// <summary>
        /// 上传log文件
        /// </summary>
        /// <returns></returns>
        public int UpLoadLogFile()
        {
            // Upper bound for the loop below, which stops at MaxDay - 1.
            int MaxDay = 10;

            //定义LOG临时目录
            string currentCopyLogPath = AppDomain.CurrentDomain.BaseDirectory + "TempLogDir";
            if (Directory.Exists(currentCopyLogPath))
            {
                try
                {
                    Directory.Delete(currentCopyLogPath, true);
                }
                catch { }
            }
            Directory.CreateDirectory(currentCopyLogPath);




            string logDir = AppDomain.CurrentDomain.BaseDirectory + "Log\\Info";
            //当log目录存在
            if (Directory.Exists(logDir))
            {
                // With MaxDay 10, i runs 0 to 8: today back to eight days earlier, nine files at
                // most. Missing days are skipped and a failed copy is ignored, so one unreadable
                // day doesn't stop the rest.
                for (int i = 0; i < MaxDay - 1; i++)
                {
                    DateTime dtNow = DateTime.Now;
                    dtNow = dtNow.AddDays(i * -1);
                    // Only the program's notes, Log\Info\yyyyMMdd.log as log4net writes them, are
                    // collected; anything else in the Log folder is never uploaded.
                    string fileName = dtNow.ToString("yyyyMMdd") + ".log";
                    string tempFilePath = currentCopyLogPath + "\\" + fileName;
                    try
                    {
                        if (File.Exists(logDir + "\\" + fileName))
                        {
                            File.Copy(logDir + "\\" + fileName, tempFilePath);
                        }
                    }
                    catch { }
                }
            }

            string zilFilePath = currentCopyLogPath + "\\" + "Log_" + DateTime.Now.ToString("yyyyMMdd") + "_"
                + CommBusiness.systemParam.StoreInfo.account + "_"
                + CommBusiness.systemParam.StoreInfo.id + "_"
                + CommBusiness.GetMachNo() + ".rar";


            // Compression errors are swallowed; the existence check below alone decides whether to
            // continue.
            try
            {
                SeviceLayer.ComputerHelper.ZipHelper.ZipFileDirectory(currentCopyLogPath, zilFilePath);
            }
            catch { }

            // A missing archive is logged as code 30 and counts as failure.
            if (!File.Exists(zilFilePath))
            {
                Log4NetService.NotesToFile("New Failed_code30");
                return -1;
            }
            else
            {
                try
                {
                    // An exception here is logged, and control reaches the final -1.
                    FTPService ftpService = new FTPService(Constants.UpLoadFtpServerURI, Constants.UpLoadUser, Constants.UpLoadPwd);
                    //上传
                    if (ftpService.Upload(zilFilePath) > 0) return 1;
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("UpLoadLogFile =" + ex.Message);
                }

            }

            return -1;
        }



        /// <summary>
        /// 自动删除Log文件
        /// </summary>
        public void AutoDeleteLogFile()
        {
            try
            {
                int iDelLogFileCount = 0;
                //如果有30天以前创建的日志文件，删除	
                string[] fileNames = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "Log", "*_Log.txt");
                for (int i = fileNames.Length - 1; i >= 0; i--)
                {
                    FileInfo fileInfo = new FileInfo(fileNames[i]);
                    // Age is judged by last write time: a file last written more than 30 days
                    // before now is deleted. Any failure ends the whole pass, leaving later files
                    // for the next run.
                    if (fileInfo.LastWriteTime < DateTime.Now.AddDays(-30))
                    {
                        fileInfo.Delete();
                        iDelLogFileCount = iDelLogFileCount + 1;
                    }
                }
                // The success line is written only when at least one file was removed.
                if (iDelLogFileCount > 0)
                {
                    Log4NetService.NotesToFile("AutoDeleteLog SUCCESS count=" + iDelLogFileCount.ToString() + " 小时结算删除旧数据库成功！");
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("AutoDeleteLog=" + ex.ToString());
            }
        }


        /// <summary>
        /// 备份数据库
        /// </summary>
        public void BackupDB()
        {
            string destData = AppDomain.CurrentDomain.BaseDirectory + "OldDataBase";
            if (!Directory.Exists(destData))
            {
                try
                {
                    // A failed create is ignored; the copy below then fails for lack of the
                    // folder.
                    Directory.CreateDirectory(destData);
                }
                catch { }
            }

            string sourceDB = AppDomain.CurrentDomain.BaseDirectory + "linelaberConfig.db";
            // The name carries date and hour, as DataBaseyyyyMMdd_HH.db. A second backup within
            // the same hour targets the same name, and File.Copy without overwrite throws,
            // uncaught here.
            string destDBName = destData + "\\" + "DataBase" + DateTime.Now.ToString("yyyyMMdd_HH") + ".db";

            File.Copy(sourceDB, destDBName);
        }


        /// <summary>
        /// 删除打包文件夹
        /// </summary>
        public void AutoDeleteHistoryPackage()
        {
            string destData = AppDomain.CurrentDomain.BaseDirectory + "OldDataBase";
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(destData);
                System.IO.FileInfo[] files = dirInfo.GetFiles();
                //删除15天以前的文件
                for (int i = files.Count() - 1; i >= 0; i--)
                {
                    // Every file in the folder is judged, not only .db backups; anything last
                    // written over 15 days ago is removed.
                    if (files[i].LastWriteTime < DateTime.Now.AddDays(-15))
                    {
                        files[i].Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing folder also lands here, since DirectoryInfo.GetFiles throws for it.
                Log4NetService.NotesToFile("AutoDeleteHistoryPackage= " + ex.ToString());
            }

        }

        /// <summary>
        /// Http 发送文件
        /// </summary>
        /// <param name="url"></param>
        /// <param name="headerlist"></param>
        /// <param name="postDataStr"></param>
        /// <returns></returns>
        private string SendReqHttp2(string url, List<string> headerlist, string postDataStr)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ProtocolVersion = new Version(1, 0);
            request.Accept = "*/*";
            request.KeepAlive = true;
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1) AppleWebKit/537.2 (KHTML, like Gecko) Chrome/15.0.87";

            // Each entry goes to Headers.Add, which expects a single "Name: value" string.
            foreach (string strhead in headerlist)
            {
                request.Headers.Add(strhead);
            }


            // postDataStr is opened as a file path, and its contents become the request body, sent
            // in 2048-byte chunks.
            FileStream fs = new FileStream(postDataStr, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] fileBytes = new byte[2048];
            try
            {
                //以流的形式向服务器发送数据
                Stream myRequestStream = request.GetRequestStream();

                int read;
                while ((read = fs.Read(fileBytes, 0, fileBytes.Length)) != 0)
                {
                    myRequestStream.Write(fileBytes, 0, read);
                }

                fs.Close();
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("SendReqHttp2_ex=" + ex.ToString());
                if (request != null)
                {
                    request.Abort();
                    request = null;
                }
                // A failure while sending aborts the request and returns an empty string without
                // reading any response.
                return "";
            }

            // Stays empty if the response cannot be read; the finally block closes the response
            // before aborting the request.
            string result = "";
            HttpWebResponse response = null;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
                using (Stream myResponseStream = response.GetResponseStream())
                {
                    using (StreamReader myStreamReader = new StreamReader(myResponseStream, Encoding.GetEncoding("utf-8")))
                    {
                        result = myStreamReader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("SendReqHttp2_ex2=" + ex.ToString());
            }
            finally
            {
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

            // The full response text is logged and returned; an empty string means either step
            // failed.
            Log4NetService.NotesToFile("SendReqHttp2 result=" + result);
            return result;
        }
    }
}
