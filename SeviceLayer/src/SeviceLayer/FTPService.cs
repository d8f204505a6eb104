/*
 * FTP client for the head office's file server (log archives, AI learning data): upload a file into
 * a folder, list, download, test for and delete files, and make a folder. The host may be given
 * with or without "ftp://". Failures are logged; Upload gives 1 or -1, Download gives 1 or -1 with
 * the error text in errmsg, GetFileList gives null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace SeviceLayer
{
    public class FTPService
    {
        private readonly string _host;
        private readonly NetworkCredential _credential;

        public FTPService(string host, string user, string password)
        {
            _host = (host.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase) ? host : "ftp://" + host).TrimEnd('/');
            _credential = new NetworkCredential(user, password);
        }

        public int Upload(string localFile, string remoteDir = "")
        {
            try
            {
                var request = Request(Combine(remoteDir, Path.GetFileName(localFile)), WebRequestMethods.Ftp.UploadFile);
                using (var input = File.OpenRead(localFile))
                using (var stream = request.GetRequestStream())
                {
                    input.CopyTo(stream);
                }
                using (request.GetResponse())
                {
                }
                return 1;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("FTP上传" + localFile + "失败：" + ex.Message);
                return -1;
            }
        }

        public int Download(string localDir, string remoteFile, out string errmsg)
        {
            errmsg = string.Empty;
            try
            {
                Directory.CreateDirectory(localDir);
                var request = Request(remoteFile, WebRequestMethods.Ftp.DownloadFile);
                using (var response = request.GetResponse())
                using (var stream = response.GetResponseStream())
                using (var output = File.Create(Path.Combine(localDir, Path.GetFileName(remoteFile))))
                {
                    stream.CopyTo(output);
                }
                return 1;
            }
            catch (Exception ex)
            {
                errmsg = ex.Message;
                return -1;
            }
        }

        public string[] GetFileList(string remoteDir)
        {
            try
            {
                var request = Request(remoteDir, WebRequestMethods.Ftp.ListDirectory);
                var names = new List<string>();
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Trim().Length > 0)
                        {
                            names.Add(Path.GetFileName(line.Trim()));
                        }
                    }
                }
                return names.ToArray();
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("FTP读取目录" + remoteDir + "失败：" + ex.Message);
                return null;
            }
        }

        public bool FileExist(string remoteDir, string fileName)
        {
            var names = GetFileList(remoteDir);
            return names != null && names.Contains(fileName);
        }

        public bool DeleteFile(string remoteFile)
        {
            return Run(remoteFile, WebRequestMethods.Ftp.DeleteFile);
        }

        public bool MakeDir(string remoteDir)
        {
            return Run(remoteDir, WebRequestMethods.Ftp.MakeDirectory);
        }

        private bool Run(string path, string method)
        {
            try
            {
                using (Request(path, method).GetResponse())
                {
                }
                return true;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("FTP " + method + " " + path + "失败：" + ex.Message);
                return false;
            }
        }

        private FtpWebRequest Request(string path, string method)
        {
            var request = (FtpWebRequest)WebRequest.Create(_host + "/" + path.TrimStart('/'));
            request.Method = method;
            request.Credentials = _credential;
            request.UseBinary = true;
            return request;
        }

        private static string Combine(string dir, string file)
        {
            return string.IsNullOrEmpty(dir) ? file : dir.TrimEnd('/') + "/" + file;
        }
    }
}
