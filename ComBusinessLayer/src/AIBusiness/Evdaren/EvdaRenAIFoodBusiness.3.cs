/*
 * Wraps a gRPC client for a food-recognition SDK: license checking, device activation, status and
 * version queries, product (PLU) pushes, and management of learned recognition data. Activate must
 * pass Run's license check and an activation-state query before it sends the activation request.
 * Learned data moves through local files and an FTP folder per store account. UpLoadStudyData
 * exports the SDK's data to a .pup file named account_code_machine and uploads it. SyncStudyData
 * downloads every file with that store's account_code_ prefix and imports each one. The aiGrpc
 * client is shared by every method, and Exit flushes the data and can upload it before the final
 * exit call.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.BaseCommon;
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
using EvdaRen.ZalvaVel;

namespace ComBusinessLayer.AIBusiness.Evdaren
{
    /// <summary>
    /// 优途智能识别
    /// </summary>
    public class EvdaRenAIFoodBusiness
    {
        /// <summary>
        /// Shared by every method here. Each SDK call and its reply go through this single client
        /// instance.
        /// </summary>
        public AiGrpc aiGrpc = new AiGrpc();
        /// <summary>
        /// Used only by DownPlu, to read the products that are sent to the SDK.
        /// </summary>
        private IProductBusiness productBusiness = new ProductBusiness();

        /// <summary>
        /// 程序运行License权限检查
        /// </summary>
        /// <returns></returns>
        public BusinessResult Run()
        {
            // The license call is not attempted unless the check file exists under the
            // application's base directory.
            if (!File.Exists(checkFilePath))
            {
                return new BusinessResult(false, Constants.AIActiveMsg01);
            }

            // The appId and appSecret fields are passed to the SDK. The reply's Msg is returned to
            // the caller when the code is not Success.
            var reply = aiGrpc.Run(appId, appSecret);
            if (reply.Code != StatusCode.Success)
            {
                return new BusinessResult(false, reply.Msg);
            }

            return new BusinessResult(true, Constants.AIActiveMsg02);
        }

        /// <summary>
        /// 秤机激活
        /// </summary>
        /// <returns></returns>
        public BusinessResult Active(string cdKey)
        {
            // The device number joins the store name and the machine number with an underscore.
            // For example, store "StoreA" on machine "01" gives "StoreA_01".
            string deviceNo = CommBusiness.systemParam.StoreInfo.name + "_" + CommBusiness.GetMachNo();
            var linkMan = CommBusiness.systemParam.StoreInfo.linkman;
            // A contact name is required. A missing contact mobile, by contrast, is replaced with
            // a fixed placeholder below.
            if (string.IsNullOrWhiteSpace(linkMan))
            {
                return new BusinessResult(false, Constants.AIActiveMsg03);
            }

            var linkMobile = CommBusiness.systemParam.StoreInfo.linkmobile;
            if (string.IsNullOrWhiteSpace(linkMobile))
            {
                linkMobile = "8888888888";
            }

            Log4NetService.NotesToFile("RunBegin");
            // The license check must succeed before any activation call, and its failure result is
            // returned unchanged.
            var rs = Run();
            if (!rs.Success)
            {
                return rs;
            }

            Log4NetService.NotesToFile("GetActivateStateBegin");
            var reply = aiGrpc.GetActivateState();
            // Code1500 is accepted here along with Success, so activation still goes ahead when
            // the state query returns that code.
            if (reply.Code != StatusCode.Success && reply.Code != StatusCode.Code1500) 
            {
                return new BusinessResult(false, reply.Msg);
            }

            var result = aiGrpc.Activate(cdKey, deviceNo, linkMan, linkMobile);
            Log4NetService.NotesToFile("ActivateResult:" + JsonConvert.SerializeObject(result));

            if (result.Code != StatusCode.Success)
            {
                return new BusinessResult(false, result.Msg);
            }
            return new BusinessResult(true, Constants.AIActiveMsg04);
        }

        /// <summary>
        /// 获取识别SDK信息
        /// </summary>
        /// <param name="sdkInfo"></param>
        /// <returns></returns>
        public BusinessResult GetDeviceInfo(ref AISDKInfo sdkInfo)
        {
            var reply = aiGrpc.GetDeviceInfo();
            Log4NetService.NotesToFile("GetDeviceInfo:" + JsonConvert.SerializeObject(reply));
            // A null reply or null Status is reported with a different message from a non-success
            // code. sdkInfo is changed only on the success path.
            if (reply == null || reply.Status == null)
            {
                return new BusinessResult(false, Constants.AIActiveMsg05);
            }

            if (reply.Status.Code != StatusCode.Success)
            {
                return new BusinessResult(false, Constants.AIActiveMsg06 + reply.Status.Msg);
            }

            sdkInfo.cdkey = reply.ActivateInfo.CdKey;
            return new BusinessResult(true);
        }

        /// <summary>
        /// 获取SDK版本号
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetVersion(ref AISDKInfo sdkInfo)
        {
            var reply = aiGrpc.GetVersion();
            Log4NetService.NotesToFile("SDKVer:" + JsonConvert.SerializeObject(reply));
            // Follows the same pattern as GetDeviceInfo. Only sdkversion is set, and only when the
            // SDK reports Success.
            if (reply == null || reply.Status == null)
            {
                return new BusinessResult(false, Constants.AIActiveMsg07);
            }

            if (reply.Status.Code != StatusCode.Success)
            {
                return new BusinessResult(false, Constants.AIActiveMsg08 + reply.Status.Msg);
            }

            sdkInfo.sdkversion = reply.SdkVer;
            return new BusinessResult(true);
        }


        /// <summary>
        /// 设备激活状态
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetActivateState()
        {
            var reply = aiGrpc.GetActivateState();
            Log4NetService.NotesToFile("ActivateState:" + JsonConvert.SerializeObject(reply));
            // A null reply gets its own message. Otherwise the SDK's Msg is passed back for both
            // success and failure.
            if (reply == null)
            {
                return new BusinessResult(false, Constants.AIActiveMsg09);
            }

            if (reply.Code == StatusCode.Success)
            {
                return new BusinessResult(true, reply.Msg);
            }
            return new BusinessResult(false, reply.Msg);
        }

        /// <summary>
        /// 下发plu
        /// </summary>
        public void DownPlu()
        {
            // Nothing is sent unless the AI feature is active and at least one product is
            // returned. The SDK reply is only logged.
            if (!AIFoodBusiness.IsActive)
            {
                return;
            }
            var productList = productBusiness.GetAIPLUProductList();
            if (productList == null || productList.Count <= 0)
            {
                return;
            }
            var reply = aiGrpc.PluDataUpdate(productList);
            Log4NetService.NotesToFile("DownPlu:" + JsonConvert.SerializeObject(reply));
        }

        /// <summary>
        /// 学习数据导入
        /// </summary>
        /// <param name="food"></param>
        /// <returns></returns>
        public BusinessResult Study(AIFoods food)
        {
            // Maps the food's match id, code, name and target id onto the SDK's marking request.
            AiMarkParams aiMarkParams = new AiMarkParams()
            {
                AiMatchID = food.AiMatchID,
                Plu = new PluBaseInfo()
                {
                    Code = food.FoodsCode,
                    Name = food.FoodsName
                },
                TargetID = food.TargetID
            };
            var reply = aiGrpc.AiMarkStudy(aiMarkParams);
            Log4NetService.NotesToFile("Study:" + JsonConvert.SerializeObject(reply));
            if (reply.Code == StatusCode.Success)
            {
                // On success the message is Constants.LogTypeAdd followed by the SDK text. On
                // failure it is the generic operation-failed text followed by the SDK text.
                return new BusinessResult(true, Constants.LogTypeAdd + reply.Msg);
            }
            return new BusinessResult(false, Constants.msgOperationFail + reply.Msg);
        }

        /// <summary>
        /// 学习数据刷新
        /// </summary>
        /// <returns></returns>
        public BusinessResult SaveStudyData()
        {
            var reply = aiGrpc.LearnDataFlush();
            Log4NetService.NotesToFile("SaveStudyData:" + JsonConvert.SerializeObject(reply));
            if (reply.Code == StatusCode.Success)
            {
                return new BusinessResult(true, Constants.LogTypeAdd + reply.Msg);
            }
            return new BusinessResult(false, Constants.msgOperationFail + reply.Msg);
        }

        /// <summary>
        /// 退出时保存数据
        /// </summary>
        public void Exit()
        {
            // Learned data is handled only while the AI feature is active. The exitHelper call
            // below runs in every case.
            if (AIFoodBusiness.IsActive)
            {
                // The flush runs before the optional upload, so the exported file reflects the
                // latest learned data.
                SaveStudyData();
                if (CommBusiness.aiPosParam.AutoUpLoadStudyData == 1)
                {
                    // The upload runs as the worker's DoWork handler. The handler is attached
                    // before the worker starts, and ShowDialog keeps the calling thread in the
                    // dialog while it is shown.
                    BusLoadingWait loadingWait = new BusLoadingWait(Constants.tsmiUpLoadAIStudy);
                    loadingWait.BWAsyn.DoWork += UpLoadStudyDataDoWork;
                    loadingWait.RunBWAsyn();
                    loadingWait.ShowDialog();
                }
            }
            exitHelper.r29iQGNClqw();
        }

        /// <summary>
        /// PLU特征数量查询
        /// </summary>
        /// <returns></returns>
        public BusinessResult PluFeatQuery(List<t_bi_productDto> list)
        {
            // The reply's Data maps a barcode key to a feature count. Matching items in the
            // caller's list are updated in place, and that same list is returned.
            var reply = aiGrpc.PluFeatQuery(list);
            Log4NetService.NotesToFile("PluFeatQuery:" + JsonConvert.SerializeObject(reply));
            if (reply == null || reply.Status == null)
            {
                return new BusinessResult(false, Constants.PluFeatQueryMsg01);
            }
            if (reply.Status.Code != StatusCode.Success)
            {
                return new BusinessResult(false, Constants.PluFeatQueryMsg01 + reply.Status.Msg);
            }
            foreach (var r in reply.Data)
            {
                // Entries with a null value or a count of zero are skipped, so those items keep
                // their existing AIFeatNum. For example, Data {"123": FeatNum 5} sets AIFeatNum 5
                // on the item with barcode "123".
                if (r.Value != null && r.Value.FeatNum > 0)
                {
                    var oldValue = list.FirstOrDefault(c => c.barcode.Equals(r.Key));
                    if (oldValue != null)
                    {
                        oldValue.AIFeatNum = r.Value.FeatNum;
                    }
                }
            }

            return new BusinessResult(true, Constants.PluFeatQueryMsg02, list);
        }

        /// <summary>
        /// AI识别控制
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public BusinessResult AiMatchControl(int mode)
        {
            // The mode is passed straight to the SDK. A null success message is turned into an
            // empty string.
            var reply = aiGrpc.AiMatchControl(mode);
            Log4NetService.NotesToFile("AiMatchControl:" + JsonConvert.SerializeObject(reply));
            if (reply.Code == StatusCode.Success)
            {
                return new BusinessResult(true, reply.Msg ?? "");
            }
            return new BusinessResult(false, Constants.LogTypeAdd + reply.Msg);
        }

        /// <summary>
        /// 同步学习数据
        /// </summary>
        public void SyncStudyData()
        {
            // The import is skipped when the download step returns -1. Exceptions from the import
            // step are logged rather than thrown.
            if (DownStudyFile() < 0)
            {
                Log4NetService.NotesToFile("DownStudyError");
                return;
            }

            try
            {
                if (DownLoadStudyData() > 0)
                {
                    Log4NetService.NotesToFile("UpLoadStudyDataSuccess");
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ex.ToString());
            }
        }

        /// <summary>
        /// 从Ftp上下载学习数据
        /// </summary>
        /// <returns></returns>
        public int DownStudyFile()
        {
            // The import folder is emptied on every run so that only freshly downloaded files get
            // imported. A failed delete is ignored, and CreateDirectory then makes sure the folder
            // exists.
            if (Directory.Exists(importDataPath))
            {
                try
                {
                    Directory.Delete(importDataPath, true);
                }
                catch
                {
                }
            }
            Directory.CreateDirectory(importDataPath);
            // The file prefix is the trimmed account, then "_", then the store code, then "_".
            // With account "acc" and code "S01" it is "acc_S01_", which matches "acc_S01_02.pup"
            // from any machine of that store.
            string str = CommBusiness.systemParam.StoreInfo.account.Trim() + "_" + CommBusiness.systemParam.StoreInfo.code + "_";
            string str2 = "/AIData/" + CommBusiness.systemParam.StoreInfo.account.Trim();
            FTPService fTPService = new FTPService("ftp://203.0.113.10", Constants.UpLoadUser, Constants.UpLoadPwd);
            string[] fileList = fTPService.GetFileList(str2);
            // A null listing is treated as a failure. An empty listing falls through and returns
            // 1.
            if (fileList == null)
            {
                return -1;
            }
            foreach (string text2 in fileList)
            {
                if (text2.Trim().StartsWith(str))
                {
                    string message = "";
                    fTPService.Download(importDataPath, str2 + "/" + text2.Trim(), out message);
                    // A non-empty message from Download marks a failure. The loop stops at the
                    // first failure, and files already downloaded stay in the folder.
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        Log4NetService.NotesToFile("DownloadException-" + text2 + ":" + message);
                        return -1;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// 导入AI识别学习缓存数据文件
        /// </summary>
        /// <returns></returns>
        public int DownLoadStudyData()
        {
            // Reads only the .pup files in the folder that DownStudyFile fills.
            DirectoryInfo directoryInfo = new DirectoryInfo(importDataPath);
            FileInfo[] files = directoryInfo.GetFiles("*.pup");
            if (files == null)
            {
                return 0;
            }
            foreach (FileInfo fileInfo in files)
            {
                // Each file is imported in turn. Per-file results are not checked, so the method
                // returns 1 once the loop completes.
                ImportStudyData(fileInfo.FullName);
            }
            return 1;
        }

        /// <summary>
        /// 导入AI识别学习文件
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public BusinessResult ImportStudyData(string filename)
        {
            bool flag = false;
            string text = "";
            Log4NetService.NotesToFile("开始AI提升数据导入");
            try
            {
                ByteString byteString = null;
                // The whole file is read into memory as a protobuf ByteString before the SDK call,
                // and the stream is closed first.
                using (FileStream fileStream = File.OpenRead(filename))
                {
                    byteString = ByteString.FromStream(fileStream);
                }
                var reply = aiGrpc.StudyDataImport(new LearnDataImportParams
                {
                    Mode = LearnDataImportMode.WriteCover,
                    Data = byteString
                });
                Log4NetService.NotesToFile("StudyDataImport:" + JsonConvert.SerializeObject(reply));
                // Success needs a non-null reply with code Success. An exception anywhere in the
                // try block ends up as a failed result that carries the exception message.
                flag = reply != null && reply.Code == StatusCode.Success;
                text = reply?.Msg ?? "";
            }
            catch (Exception ex)
            {
                text = ex.Message;
                Log4NetService.NotesToFile("AI提升数据导入" + ex.ToString());
            }
            return new BusinessResult(flag, text);
        }

        /// <summary>
        /// 上传格式识别学习缓存数据文件
        /// </summary>
        /// <returns></returns>
        public int UpLoadStudyData()
        {
            // Returns -1 when the feature is inactive, when the export fails, when the written
            // file is missing, when the upload fails, or when any exception occurs. It returns 1
            // only after an upload succeeds.
            if (!AIFoodBusiness.IsActive)
            {
                return -1;
            }
            try
            {
                sys_store StoreInfo = CommBusiness.systemParam.StoreInfo;
                string number = CommBusiness.GetMachNo();
                // The TempData folder is recreated on each call. A failed delete is ignored, just
                // as it is for the import folder.
                string text = AppDomain.CurrentDomain.BaseDirectory + "TempData/";
                if (Directory.Exists(text))
                {
                    try
                    {
                        Directory.Delete(text, true);
                    }
                    catch
                    {
                    }
                }
                Directory.CreateDirectory(text);

                // The name is account_code_machineNo.pup. It begins with the prefix that
                // DownStudyFile looks for, so every machine of the store can download it.
                string text2 = text + StoreInfo.account.Trim() + "_" + StoreInfo.code + "_" + number + ".pup";
                // Requests all data, with LastExportTime set to 0.
                LearnDataExportReply learnDataExportReply = aiGrpc.StudyDataExportReply(new LearnDataExportParams
                {
                    Mode = LearnDataExporMode.AllData,
                    LastExportTime = 0L
                });
                if (learnDataExportReply.Status.Code == StatusCode.Success)
                {
                    using (Stream stream = File.Open(text2, FileMode.Create))
                    {
                        using (BinaryWriter binaryWriter = new BinaryWriter(stream))
                        {
                            // The exported bytes are written as-is to the new file, which is
                            // created or overwritten.
                            binaryWriter.Write(learnDataExportReply.Data.ToArray<byte>());
                        }
                    }
                    if (!File.Exists(text2))
                    {
                        Log4NetService.NotesToFile(text2);
                        return -1;
                    }
                    if (UpLoadFile(text2) > 0)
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
        /// 上传文件
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <returns></returns>
        private int UpLoadFile(string sourceFile)
        {
            FileInfo fileInfo = new FileInfo(sourceFile);
            // Uploads go to the same per-account remote folder that DownStudyFile lists.
            string text = "/AIData/" + CommBusiness.systemParam.StoreInfo.account.Trim();
            FTPService fTPService = new FTPService("ftp://203.0.113.10", Constants.UpLoadUser, Constants.UpLoadPwd);
            try
            {
                // A failure to create the remote folder is swallowed, and the upload is still
                // attempted.
                fTPService.MakeDir(text);
            }
            catch
            {
            }
            // An existing remote file with the same name is deleted first, so the new export takes
            // its place.
            if (fTPService.FileExist(text, fileInfo.Name))
            {
                fTPService.DeleteFile(text + "/" + fileInfo.Name);
            }
            // The FTP service returns a value above zero for a successful upload. Any other value
            // is logged and reported as -1.
            if (fTPService.Upload(sourceFile, text) > 0)
            {
                Log4NetService.NotesToFile("上传缓存数据成功！");
                return 1;
            }
            Log4NetService.NotesToFile("上传缓存数据文件失败!");
            return -1;
        }

        /// <summary>
        /// 删除一条学习数据
        /// </summary>
        /// <param name="productDto"></param>
        /// <returns></returns>
        public BusinessResult DeleteStudyData(t_bi_productDto productDto)
        {
            // Removes one product's learned data. The barcode is logged with the reply, and a null
            // Msg becomes an empty string.
            var reply = aiGrpc.PluDataDelete(productDto);
            Log4NetService.NotesToFile("DeleteStudyData:" + productDto.barcode + "-" + JsonConvert.SerializeObject(reply));
            if (reply.Code == StatusCode.Success)
            {
                return new BusinessResult(true, reply.Msg ?? "");
            }
            return new BusinessResult(false, reply.Msg ?? "");
        }

        /// <summary>
        /// 清除所有学习数据
        /// </summary>
        /// <returns></returns>
        public BusinessResult ClearALLStudyData()
        {
            // Clears every learned entry in the SDK with a single call. The result is reported the
            // same way as DeleteStudyData.
            var reply = aiGrpc.StudyDataClear();
            Log4NetService.NotesToFile("StudyDataClear:" + JsonConvert.SerializeObject(reply));

            if (reply.Code == StatusCode.Success)
            {
                return new BusinessResult(true, reply.Msg ?? "");
            }
            return new BusinessResult(false, reply.Msg ?? "");
        }

        /// <summary>
        /// Passed with appId to the SDK by Run.
        /// </summary>
        private string appSecret = "YOUR_APP_SECRET";
        private string appId = "YOUR_APP_ID";
        /// <summary>
        /// Run refuses to call the SDK unless this file exists.
        /// </summary>
        private string checkFilePath = AppDomain.CurrentDomain.BaseDirectory+ "EvdaRenAISDK/check.dll";
        /// <summary>
        /// Shared by DownStudyFile, which fills it, and DownLoadStudyData, which imports from it.
        /// </summary>
        private string importDataPath = AppDomain.CurrentDomain.BaseDirectory + "ImportData/";
        private string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Used only in Exit, where its method is called after any data handling.
        /// </summary>
        private ShAQ8diQdetLwJS5xt0A.rxPixBiazp8lhhhTEH7u exitHelper = new ShAQ8diQdetLwJS5xt0A.rxPixBiazp8lhhhTEH7u();

        /// <summary>
        /// Runs on the loading worker that Exit starts. UpLoadStudyData's return value is
        /// discarded.
        /// </summary>
        private void UpLoadStudyDataDoWork(object sender, DoWorkEventArgs e)
        {
            UpLoadStudyData();
        }
    }
}
