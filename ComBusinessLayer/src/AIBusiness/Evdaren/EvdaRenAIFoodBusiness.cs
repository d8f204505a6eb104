/*
 * Drives a local dish-recognition service over gRPC through the shared aiGrpc client, turning each
 * reply's status into a BusinessResult and logging the raw reply as JSON. Run must succeed first:
 * it checks that the executable at FilePath exists, then calls aiGrpc.Run with a callback that
 * subscribes to match results only if the service reports itself activated. Active calls Run on
 * demand before activating. Product data goes out through DownPlu, PluFeatQuery and
 * DeleteStudyData. Learned data is marked by Study and flushed by SaveStudyData, then either
 * exported and uploaded to FTP or downloaded from FTP and imported, and Exit links the save and
 * the optional upload to shutdown.
 */
using AutoMapper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Google.Protobuf;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.AIModels;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Web;
using EvdaRen.ZalvaVel;

namespace ComBusinessLayer.AIBusiness.Evdaren
{
    public class EvdaRenAIFoodBusiness
    {
        /// <summary>
        /// sdk运行中
        /// </summary>
        public bool sdkRunning = false;

        /// <summary>
        /// AI启动
        /// </summary>
        /// <param name="delegateAIFoodFunc">识别结果回调</param>
        /// <returns></returns>
        public BusinessResult Run(DelegateAIFoodFunc delegateAIFoodFunc)
        {
            // Run fails here without touching aiGrpc when the executable is absent from the
            // application base directory.
            if (!File.Exists(FilePath))
            {
                return new BusinessResult(false, "AI文件不存在");
            }
            // This callback is handed to aiGrpc.Run. It checks activation again and subscribes the
            // match handler only when the state is Success, so an unactivated service can connect but
            // no match results are subscribed.
            DelegateEvdaRenAIGrpcConnectedFunc delegateEvdaRenAIGrpcConnectedFunc = new DelegateEvdaRenAIGrpcConnectedFunc(() =>
            {
                //检测激活状态
                var checkActiveReply = aiGrpc.GetActivateState();
                if (checkActiveReply.Code == StatusCode.Success)
                {
                    if (delegateAIFoodFunc != null)
                    {
                        aiGrpc.ListenAiMatchResult(delegateAIFoodFunc.showEvdaRenMatchReplyFunc);
                    }
                    Log4NetService.NotesToFile("订阅函数启动成功");
                }
                else
                {
                    Log4NetService.NotesToFile("激活状态检测失败，不启动订阅函数");
                }
            });
            var sdkResult = aiGrpc.Run(sdkName, sdkKey, delegateEvdaRenAIGrpcConnectedFunc);
            if (sdkResult.Code != StatusCode.Success)
            {
                return new BusinessResult(false, sdkResult.Msg);
            }
            // Reached only after aiGrpc.Run reports Success, so after a failed start sdkRunning stays
            // false and the next Active call tries Run again.
            sdkRunning = true;
            return new BusinessResult(true, "连接成功");
        }
        /// <summary>
        /// AI激活
        /// </summary>
        /// <param name="cdKey"></param>
        /// <returns></returns>
        public BusinessResult Active(string cdKey)
        {
            // The device code joins the store name and machine number with an underscore; for
            // example, store "A" on machine "01" gives "A_01".
            var deviceCode = CommBusiness.systemParam.StoreInfo.name + "_" + CommBusiness.GetMachNo();
            string linkman = CommBusiness.systemParam.StoreInfo.linkman;
            if (string.IsNullOrWhiteSpace(linkman))
            {
                return new BusinessResult(false, "联系人不能为空");
            }
            string linkmobile = CommBusiness.systemParam.StoreInfo.linkmobile;
            // A blank contact mobile does not stop activation; it is replaced with a fixed string
            // of zeros, whereas a blank linkman is rejected above.
            if (string.IsNullOrWhiteSpace(linkmobile))
            {
                linkmobile = "00000000000";
            }
            if (!sdkRunning)
            {
                Log4NetService.NotesToFile("-------------启动连接----------------");
                // When the connection is not yet up, Run is called here, and any failure from it,
                // such as a missing executable, is returned unchanged.
                var result = Run(null);
                if (!result.Success)
                {
                    return result;
                }
                Log4NetService.NotesToFile("-------------连接完成----------------");
            }
            //检测激活状态
            var checkActiveReply = aiGrpc.GetActivateState();
            // Activation goes ahead when the state check returns Success or the numeric code 1500;
            // any other code aborts with the service's message.
            if (checkActiveReply.Code != StatusCode.Success && (int)checkActiveReply.Code != 1500)
            {
                return new BusinessResult(false, checkActiveReply.Msg);
            }
            //激活
            var activeReply = aiGrpc.Activate(cdKey, deviceCode, linkman, linkmobile);
            Log4NetService.NotesToFile("AI激活返回值：" + JsonConvert.SerializeObject(activeReply));
            if (activeReply.Code != StatusCode.Success)
            {
                return new BusinessResult(false, activeReply.Msg);
            }
            return new BusinessResult(true, "激活成功");
        }
        /// <summary>
        /// AI获取设备信息
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetDeviceInfo(ref AISDKInfo sdkInfo)
        {
            // Only sdkInfo.cdkey is filled, and only on an Success status; the caller's other fields
            // are left as they were.
            var getDeviceInfoReply = aiGrpc.GetDeviceInfo();
            Log4NetService.NotesToFile("GetDeviceInfo返回值：" + JsonConvert.SerializeObject(getDeviceInfoReply));
            // A null reply and a null Status both count as failure, and the status is checked
            // before ActivateInfo is read.
            if (getDeviceInfoReply == null || getDeviceInfoReply.Status == null)
            {
                return new BusinessResult(false, "GetDeviceInfo返回失败，返回空");
            }
            else if (getDeviceInfoReply.Status.Code != StatusCode.Success)
            {
                return new BusinessResult(false, "GetDeviceInfo返回失败." + getDeviceInfoReply.Status.Msg);

            }
            sdkInfo.cdkey = getDeviceInfoReply.ActivateInfo.CdKey;
            return new BusinessResult(true,"获取成功");
        }

        /// <summary>
        /// AI获取版本信息
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetVersion(ref AISDKInfo sdkInfo)
        {
            // Like GetDeviceInfo, this fills only sdkInfo.sdkversion, and only after a non-null
            // reply with an Success status.
            var getVersionReply = aiGrpc.GetVersion();
            Log4NetService.NotesToFile("GetVersion返回值：" + JsonConvert.SerializeObject(getVersionReply));
            if (getVersionReply == null || getVersionReply.Status == null)
            {
                return new BusinessResult(false, "getVersionReply返回失败，返回空");
            }
            else if (getVersionReply.Status.Code != StatusCode.Success)
            {
                return new BusinessResult(false, "getVersionReply返回失败." + getVersionReply.Status.Msg);

            }
            sdkInfo.sdkversion = getVersionReply.SdkVer;
            return new BusinessResult(true,"获取成功");
        }
        /// <summary>
        /// AI获取授权状态
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetActivateState()
        {
            // The service message is returned for both outcomes. Only Success counts as success, so
            // the 1500 code that Active accepts is reported as a failure here.
            var activeReply = aiGrpc.GetActivateState();
            Log4NetService.NotesToFile("GetActivateState返回值：" + JsonConvert.SerializeObject(activeReply));
            if (activeReply == null)
            {
                return new BusinessResult(false, string.Format("SDK激活失败，返回数据为空"));
            }
            else if (activeReply.Code == StatusCode.Success)
            {
                return new BusinessResult(true, activeReply.Msg);
            }
            return new BusinessResult(false, activeReply.Msg);
        }
        /// <summary>
        /// 下传数据
        /// </summary>
        public void DownPlu()
        {
            // Returns silently when AIFoodBusiness.IsActive is false or the product list is null
            // or empty; the caller gets no result, and the reply is only logged.
            if (!AIFoodBusiness.IsActive)
            {
                return;
            }
            List<t_bi_productDto> pluList = productBusiness.GetAIPLUProductList();
            if (pluList == null || pluList.Count <= 0)
            {
                return;
            }
            //下传数据
            var pluReply = aiGrpc.PluDataUpdate(pluList);
            Log4NetService.NotesToFile("PluData返回值：" + JsonConvert.SerializeObject(pluReply));
        }

        /// <summary>
        /// AI学习
        /// </summary>
        /// <returns></returns>
        public BusinessResult Study(AIFoods food)
        {
            // Sends the match and target ids from the food together with its code and name as the
            // PLU to mark.
            var reply = aiGrpc.AiMarkStudy(new AiMarkParams()
            {
                AiMatchID = food.AiMatchID,
                Plu = new PluBaseInfo() { Code = food.FoodsCode, Name = food.FoodsName },
                TargetID = food.TargetID,
            });
            Log4NetService.NotesToFile("AiMarkStudy返回值：" + JsonConvert.SerializeObject(reply));
            if (reply.Code == StatusCode.Success)
            {
                return new BusinessResult(true, "学习成功." + reply.Msg);
            }
            return new BusinessResult(false, "学习失败." + reply.Msg);
        }

        /// <summary>
        /// AI把学习的数据保存为文件
        /// </summary>
        /// <returns></returns>
        public BusinessResult SaveStudyData()
        {
            // Success or failure follows only the reply code, and the service message is appended
            // in both cases.
            var reply = aiGrpc.LearnDataFlush();
            Log4NetService.NotesToFile("LearnDataFlush返回值：" + JsonConvert.SerializeObject(reply));
            if (reply.Code == StatusCode.Success)
            {
                return new BusinessResult(true, "保存成功." + reply.Msg);
            }
            return new BusinessResult(false, "保存失败." + reply.Msg);
        }

        public void Exit()
        {
            // Flushing and uploading happen only while AI is active, but mylog.Destory below
            // always runs.
            if (AIFoodBusiness.IsActive)
            {
                //保存文件
                SaveStudyData();

                //上传
                if (CommBusiness.aiPosParam.AutoUpLoadStudyData == 1)
                {
                    // BWAsyn_DoWork is attached before RunBWAsyn so that the worker runs
                    // UpLoadStudyData, while ShowDialog blocks the caller as long as the dialog is
                    // shown.
                    BusLoadingWait wait = new BusLoadingWait("正在上传AI学习数据，请稍等");
                    wait.BWAsyn.DoWork += BWAsyn_DoWork;
                    wait.RunBWAsyn();
                    wait.ShowDialog();
                }
            }
            mylog.Destory();
        }

        /// <summary>
        /// 特征抽取
        /// </summary>
        /// <returns></returns>
        public BusinessResult PluFeatQuery(List<t_bi_productDto> list)
        {
            // Writes each returned FeatNum back into the matching item of the caller's list by
            // barcode and returns that same list instance in the result.
            var reply = aiGrpc.PluFeatQuery(list);
            Log4NetService.NotesToFile("PluFeatQuery返回值：" + JsonConvert.SerializeObject(reply));
            if (reply == null || reply.Status == null)
            {
                return new BusinessResult(false, string.Format("返回失败"));
            }
            else if (reply.Status.Code != StatusCode.Success)
            {
                return new BusinessResult(false, string.Format("返回失败." + reply.Status.Msg));
            }
            foreach (var item in reply.Data)
            {
                // Entries with a null value or a FeatNum of 0 are skipped, so those items keep
                // their earlier AIFeatNum.
                if (item.Value != null && item.Value.FeatNum > 0)
                {
                    // Only the first item with the barcode is updated. For example, a reply entry
                    // "690123" with FeatNum 3 sets AIFeatNum to 3 on the first item whose barcode
                    // is "690123".
                    var model = list.FirstOrDefault(c => c.barcode.Equals(item.Key));
                    if (model != null)
                    {
                        model.AIFeatNum = item.Value.FeatNum;
                    }
                }
            }
            return new BusinessResult(true, "", list);
        }

        /// <summary>
        /// 设置AI匹配控制
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public BusinessResult AiMatchControl(int mode)
        {
            // mode is passed through unchanged. On success a null Msg becomes an empty string,
            // while on failure it is appended to the error text.
            var data = aiGrpc.AiMatchControl(mode);
            Log4NetService.NotesToFile("AiMatchControl返回值：" + JsonConvert.SerializeObject(data));
            if (data.Code == StatusCode.Success)
            {
                return new BusinessResult(true, data.Msg ?? "");
            }
            else
            {
                return new BusinessResult(false, "设置AI匹配控制失败." + data.Msg);
            }
        }

        /// <summary>
        /// 下传学分数据文件
        /// </summary>
        public void SyncStudyData()
        {
            // DownStudyFile returns either -1 or 1, so the import runs only after every matching
            // file has downloaded without error.
            if (DownStudyFile() < 0)
            {
                Log4NetService.NotesToFile("下载数据学习文件不成功");
                return;
            }
            try
            {
                // Exceptions from the import are logged and not passed on to the caller.
                if (DownLoadStudyData() > 0)
                {
                    Log4NetService.NotesToFile("导入学习文件成功");
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ex.ToString());
            }
        }

        /// <summary>
        /// 下载学习文件
        /// </summary>
        /// <returns></returns>
        public int DownStudyFile()
        {
            // The folder is emptied before each download so that only files from this download get
            // imported. A failed delete is ignored, and CreateDirectory then keeps the existing
            // folder.
            if (Directory.Exists(StudyDir))
            {
                try
                {
                    Directory.Delete(StudyDir, true);
                }
                catch
                {
                }
            }
            Directory.CreateDirectory(StudyDir);
            // 下载数据学习文件
            string findFileName = CommBusiness.systemParam.StoreInfo.account.Trim() + "_" + CommBusiness.systemParam.StoreInfo.code + "_";
            string ftpPath = "/StudyData/" + CommBusiness.systemParam.StoreInfo.account.Trim();
            FTPService ftpService = new FTPService(Constants.UpLoadFtpServerURI, Constants.UpLoadUser, Constants.UpLoadPwd);
            var remoteFiles = ftpService.GetFileList(ftpPath);
            // A null listing means the remote directory could not be read; an empty listing still
            // returns 1.
            if (remoteFiles == null)
            {
                return -1;
            }
            foreach (var item in remoteFiles)
            {
                if (item.Trim().StartsWith(findFileName))
                {
                    string errmsg = "";
                    //查找到要下载的文件，下载文件
                    ftpService.Download(StudyDir, ftpPath + "/" + item.Trim(), out errmsg);
                    // The first download error stops the loop, and files already downloaded remain
                    // in StudyDir.
                    if (!string.IsNullOrWhiteSpace(errmsg))
                    {
                        Log4NetService.NotesToFile("下载" + item + "学习文件失败." + errmsg);
                        return -1;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// 导入学习数据
        /// </summary>
        public int DownLoadStudyData()
        {
            DirectoryInfo dirInfo = new DirectoryInfo(StudyDir);
            // Only files ending in "_V1.dat", the suffix UpLoadStudyData writes, are picked up.
            var studyFiles = dirInfo.GetFiles(@"*_V1.dat");
            if (studyFiles == null)
            {
                return 0;
            }
            foreach (var item in studyFiles)
            {
                // Each result from ImportStudyData is discarded, so 1 is returned whatever the
                // outcome of each single import.
                ImportStudyData(item.FullName);
            }
            return 1;
        }

        /// <summary>
        /// 导入学习数据
        /// </summary>
        public BusinessResult ImportStudyData(string filename)
        {
            bool success = false;
            string msg = "";
            Log4NetService.NotesToFile("-------------导入学习数据开始----------------");
            try
            {
                ByteString value = null;
                // The whole file is read into a ByteString, and the stream is closed before the
                // gRPC call.
                using (var stream = File.OpenRead(filename))
                {
                    value = ByteString.FromStream(stream);
                }
                // Imported in AllImport mode; each file in the loop of DownLoadStudyData is sent
                // in turn.
                aiGrpc.StudyDataImport(new LearnDataImportParams() { Mode = LearnDataImportMode.AllImport, Data = value });
                success = true;
            }
            catch (Exception ex)
            {
                // Exceptions from reading the file or from the gRPC call are turned into the
                // returned message rather than thrown.
                msg = ex.Message;
                Log4NetService.NotesToFile("导入学习数据失败。" + ex.ToString());
            }
            return new BusinessResult(success, msg);
        }

        /// <summary>
        /// 上传学习数据
        /// </summary>
        public int UpLoadStudyData()
        {
            // Returns 1 only when the FTP upload succeeds; inactivity, a non-ok export, a missing
            // file or any exception gives -1.
            if (!AIFoodBusiness.IsActive)
            {
                return -1;
            }
            try
            {
                sys_store store = CommBusiness.systemParam.StoreInfo;
                string deviceNo = CommBusiness.GetMachNo();
                // The temporary folder is recreated on each call so that it holds only this
                // export.
                var baseDir = AppDomain.CurrentDomain.BaseDirectory + "StudyDataUpLoad/";
                if (Directory.Exists(baseDir))
                {
                    try
                    {
                        Directory.Delete(baseDir, true);
                    }
                    catch
                    {
                    }
                }
                Directory.CreateDirectory(baseDir);
                //创建临时文件
                string uploadFileName = baseDir + store.account.Trim() + "_" + store.code + "_" + deviceNo + "_YYAI_V1.dat";
                // Requested with AllExport mode and a LastExportTime of 0.
                var reply = aiGrpc.StudyDataExportReply(new LearnDataExportParams()
                {
                    Mode = LearnDataExporMode.AllExport,
                    LastExportTime = 0
                });
                // A non-ok status falls through to the -1 return without any log entry.
                if (reply.Status.Code == StatusCode.Success)
                {
                    using (Stream stream = File.Open(uploadFileName, FileMode.Create))
                    {
                        using (BinaryWriter writer = new BinaryWriter(stream))
                        {
                            // BinaryWriter.Write(byte[]) writes the raw bytes without a length
                            // prefix, so the file holds exactly the exported data.
                            writer.Write(reply.Data.ToArray());
                        }
                    }
                    if (!File.Exists(uploadFileName))
                    {
                        Log4NetService.NotesToFile("生成上传文件失败:" + uploadFileName);
                        return -1;
                    }
                    if (UpLoadToFtp(uploadFileName) > 0)
                    {
                        return 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ex.ToString());
            }
            return -1;
        }

        /// <summary>
        /// Uses the same remote directory, /StudyData/&lt;account&gt;, that DownStudyFile lists.
        /// </summary>
        private int UpLoadToFtp(string file)
        {
            FileInfo fileInfo = new FileInfo(file);
            string ftpPath = "/StudyData/" + CommBusiness.systemParam.StoreInfo.account.Trim();
            FTPService ftpService = new FTPService(Constants.UpLoadFtpServerURI, Constants.UpLoadUser, Constants.UpLoadPwd);
            try
            {
                // Exceptions from MakeDir are swallowed, so a directory that already exists does
                // not stop the upload.
                ftpService.MakeDir(ftpPath);
            }
            catch
            {
            }
            // A file of the same name is deleted first, so each machine's upload replaces its
            // previous one.
            if (ftpService.FileExist(ftpPath, fileInfo.Name))
            {
                ftpService.DeleteFile(ftpPath + "/" + fileInfo.Name);
            }
            if (ftpService.Upload(file, ftpPath) > 0)
            {
                Log4NetService.NotesToFile("上传学习数据成功");
                return 1;
            }
            Log4NetService.NotesToFile("上传学习数据失败");
            return -1;
        }

        /// <summary>
        /// Runs on the background worker started in Exit, and its return value is discarded.
        /// </summary>
        private void BWAsyn_DoWork(object sender, DoWorkEventArgs e)
        {
            UpLoadStudyData();
        }

        /// <summary>
        /// 删除单个商品学习数据
        /// barcode: 菜品PLU条码
        /// 0:成功 1：商品不存在 101：参数无效 401：AI数据更新忙碌 999：其他错误
        /// </summary>
        /// <returns></returns>
        public BusinessResult DeleteStudyData(t_bi_productDto productDto)
        {
            // Only Success counts as success; the other codes listed above come back only through the
            // message, with null turned into an empty string.
            var reply = aiGrpc.PluDataDelete(productDto);
            Log4NetService.NotesToFile("删除单个商品学习数据" + productDto.barcode + ":" + JsonConvert.SerializeObject(reply));
            if (reply.Code == StatusCode.Success)
            {
                return new BusinessResult(true, reply.Msg ?? "");
            }
            return new BusinessResult(false, reply.Msg ?? "");
        }

        /// <summary>
        /// 清空所有学习数据
        /// 0:成功 401：AI数据更新忙碌 999：其他错误
        /// </summary>
        /// <returns></returns>
        public BusinessResult ClearALLStudyData()
        {
            // Removes all learned data in the service in one call, and the result follows the same
            // Success rule as DeleteStudyData.
            var reply = aiGrpc.StudyDataClear();
            Log4NetService.NotesToFile("清空所有学习数据:" + JsonConvert.SerializeObject(reply));
            if (reply.Code == StatusCode.Success)
            {
                return new BusinessResult(true, reply.Msg ?? "");
            }
            return new BusinessResult(false, reply.Msg ?? "");
        }

        /// <summary>
        /// Vendor code and 32-character vendor key passed to aiGrpc.Run, from the AIVendorCode and
        /// AIVendorKey settings.
        /// </summary>
        string sdkName = System.Configuration.ConfigurationManager.AppSettings["AIVendorCode"] ?? "";
        string sdkKey = System.Configuration.ConfigurationManager.AppSettings["AIVendorKey"] ?? "";
        /// <summary>
        /// Run checks that the program OpenApiQuery starts exists before it starts the service.
        /// </summary>
        string FilePath = LocalBo.OpenApiQuery.ProgramFile(AppDomain.CurrentDomain.BaseDirectory);
        /// <summary>
        /// Download target for shared learning files; it is deleted and recreated by each
        /// DownStudyFile call.
        /// </summary>
        string StudyDir = AppDomain.CurrentDomain.BaseDirectory + "StudyDataDown/";
        string dllpath = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Used only by Exit, which calls Destory after any save and upload to end the program.
        /// </summary>
        LocalBo.OpenApiQuery mylog = new LocalBo.OpenApiQuery();
        /// <summary>
        /// 创建 访问DLL的对象
        /// </summary>
        public AiGrpc aiGrpc = new AiGrpc();
        /// <summary>
        /// Provides the AI product list that DownPlu sends to the service.
        /// </summary>
        IProductBusiness productBusiness = new ProductBusiness();
    }

}
