/*
 * Drives a local food-recognition service over gRPC on behalf of the point-of-sale. Run checks for
 * the service executable and connects, registering a callback that subscribes to match results
 * once activation is confirmed. Active starts the service on demand and then activates it with
 * store details. Query methods copy service replies into caller objects, while DownPlu, Study,
 * DeleteStudyData and ClearALLStudyData push product and learning changes. Learning data moves
 * between tills through one FTP folder per account: UpLoadStudyData exports and uploads one file
 * per machine, and SyncStudyData downloads all of the store's files into a local folder and
 * imports each one. The shared aiGrpc client and the sdkRunning flag tie these calls together.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Models.DtoModels.AIModels;
using EvdaRen.ZalvaVel;
using ComBusinessLayer.IBaseBusiness;
using Google.Protobuf;
using Newtonsoft.Json;

namespace ComBusinessLayer.AIBusiness.Evdaren
{
    /// <summary>
    /// Each instance owns its own gRPC client, sdkHost and sdkRunning flag, so Active on a fresh
    /// instance starts the service again through Run.
    /// </summary>
    public class EvdaRenAIFoodBusiness
    {
        /// <summary>
        /// Passed with sdkName to aiGrpc.Run; both are set once, when the instance is built.
        /// </summary>
        private string sdkKey = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-306079258 - -735036424) ^ 429019628);

        private string sdkName = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-16308492 ^ -16504142);

        /// <summary>
        /// Full path of the service executable under the application base directory; Run fails
        /// without contacting the service when no file is there.
        /// </summary>
        private string sdkExePath = AppDomain.CurrentDomain.BaseDirectory + x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(984746972 ^ 984680770);

        /// <summary>
        /// Local folder that DownStudyFile deletes and recreates for each sync, and that
        /// DownLoadStudyData then scans for files to import.
        /// </summary>
        private string studyDownloadDir = string.Concat(AppDomain.CurrentDomain.BaseDirectory, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(-1666534920)) ^ 1666597468));

        private string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Used only in Exit, which calls Ibjjex8t1iA on it as its last step.
        /// </summary>
        private SuheV9jeRe4DpoaY8gNQ.H5bXrOjefy6t4cBIDWPi sdkHost = new SuheV9jeRe4DpoaY8gNQ.H5bXrOjefy6t4cBIDWPi();

        /// <summary>
        /// Set to true only after aiGrpc.Run replies Ok; Active reads it to decide whether to start
        /// the service first, and nothing in this class sets it back to false.
        /// </summary>
        public bool sdkRunning = false;

        public AiGrpc aiGrpc = new AiGrpc();

        /// <summary>
        /// Source of the product list that DownPlu sends to the service.
        /// </summary>
        private IProductBusiness productBusiness = new ProductBusiness();

        /// <summary>
        /// The result reflects only the start reply from aiGrpc.Run, not activation; activation is
        /// checked later, inside the connected callback.
        /// </summary>
        public BusinessResult Run(DelegateAIFoodFunc delegateAIFoodFunc)
        {
            if (!File.Exists(sdkExePath))
            {
                return new BusinessResult(false, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-1429895955 + 371919988) ^ -1057778297));
            }
            // Runs when the gRPC connection comes up. Only an activated service gets a
            // match-result listener; otherwise the state is just logged, and nothing else in this
            // class calls ListenAiMatchResult.
            DelegateEvdaRenAIGrpcConnectedFunc aIGrpcConnectedFunc = delegate
            {
                if (aiGrpc.GetActivateState().Code == StatusCode.Ok)
                {
                    if (delegateAIFoodFunc != null)
                    {
                        aiGrpc.ListenAiMatchResult(delegateAIFoodFunc.showEvdaRenMatchReplyFunc);
                    }
                    Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(-824395621)) ^ 824202339));
                }
                else
                {
                    Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(~-1385716258 ^ 1385908489));
                }
            };
            // A non-Ok reply leaves sdkRunning false, so a later Active call tries to start the
            // service again.
            PublicReply publicReply = aiGrpc.Run(sdkName, sdkKey, aIGrpcConnectedFunc);
            if (publicReply.Code != StatusCode.Ok)
            {
                return new BusinessResult(false, publicReply.Msg);
            }
            sdkRunning = true;
            return new BusinessResult(true, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1761635702 ^ 1761831308));
        }

        /// <summary>
        /// Builds the device name from the store name, a fixed separator and the machine number,
        /// takes the store contact as linkman, and uses the contact phone or a fixed fallback text
        /// when it is blank. These are sent with cdKey once the service is running.
        /// </summary>
        public BusinessResult Active(string cdKey)
        {
            string text = CommBusiness.systemParam.StoreInfo.name + x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1614503182 ^ -1614464628) + CommBusiness.GetMachNo();
            string text2 = CommBusiness.systemParam.StoreInfo.linkman;
            // A blank contact name stops activation before the service is even started.
            if (string.IsNullOrWhiteSpace(text2))
            {
                return new BusinessResult(false, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(2028349039 ^ 2028282723));
            }
            string text3 = CommBusiness.systemParam.StoreInfo.linkmobile;
            if (string.IsNullOrWhiteSpace(text3))
            {
                text3 = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(-824395621)) ^ 824197703);
            }
            if (!sdkRunning)
            {
                Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(2027030720 - -281170165) ^ -1986569061));
                // Run(null) passes no match-result callbacks.
                BusinessResult businessResult = Run(null);
                if (!businessResult.Success)
                {
                    return businessResult;
                }
                Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-85051470 ^ -85145500));
            }
            PublicReply activateState = aiGrpc.GetActivateState();
            // Activation continues when the state is Ok or the raw code 1500; any other code
            // returns the service message. An already-Ok service is therefore still sent the
            // activation request.
            if (activateState.Code != StatusCode.Ok && (int)activateState.Code != 1500)
            {
                return new BusinessResult(false, activateState.Msg);
            }
            PublicReply publicReply = aiGrpc.Activate(cdKey, text, text2, text3);
            // The whole reply is serialized into the log before its code is checked.
            Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1689349435 ^ -1689413745) + JsonConvert.SerializeObject(publicReply));
            if (publicReply.Code != StatusCode.Ok)
            {
                return new BusinessResult(false, publicReply.Msg);
            }
            return new BusinessResult(true, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1613143273 << 3 ^ -20439600));
        }

        /// <summary>
        /// Only sdkInfo.cdkey is filled, from the reply's activation info. A null reply or status,
        /// or a non-Ok code, returns failure and leaves sdkInfo unchanged; the non-Ok case appends
        /// the service message.
        /// </summary>
        public BusinessResult GetDeviceInfo(ref AISDKInfo sdkInfo)
        {
            GetDeviceInfoReply deviceInfo = aiGrpc.GetDeviceInfo();
            Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(642507937 ^ 642310613) + JsonConvert.SerializeObject(deviceInfo));
            if (deviceInfo == null || deviceInfo.Status == null)
            {
                return new BusinessResult(false, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1652752863 ^ -1652556867));
            }
            if (deviceInfo.Status.Code != StatusCode.Ok)
            {
                return new BusinessResult(false, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(1383493839)) ^ -1383429389) + deviceInfo.Status.Msg);
            }
            sdkInfo.cdkey = deviceInfo.ActivateInfo.CdKey;
            return new BusinessResult(true, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(-124211306)) ^ 124016012));
        }

        /// <summary>
        /// Same pattern as GetDeviceInfo, but copies only SdkVer into sdkInfo.sdkversion.
        /// </summary>
        public BusinessResult GetVersion(ref AISDKInfo sdkInfo)
        {
            GetVersionReply version = aiGrpc.GetVersion();
            Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1335534154 ^ 1335469130) + JsonConvert.SerializeObject(version));
            if (version == null || version.Status == null)
            {
                return new BusinessResult(false, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(1284024984 - 1722898612) ^ -439068730));
            }
            if (version.Status.Code != StatusCode.Ok)
            {
                return new BusinessResult(false, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-424450479 - -416478287) ^ -8037148) + version.Status.Msg);
            }
            sdkInfo.sdkversion = version.SdkVer;
            return new BusinessResult(true, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1576796160 ^ 201986195 ^ 1375016695));
        }

        /// <summary>
        /// Success mirrors an Ok code, and the service message is returned either way. The reply is
        /// logged first: Json.NET writes a null reply as the text null, so the null check below is
        /// still reached.
        /// </summary>
        public BusinessResult GetActivateState()
        {
            PublicReply activateState = aiGrpc.GetActivateState();
            Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1921808175 ^ -2088780406 ^ 235877159) + JsonConvert.SerializeObject(activateState));
            if (activateState == null)
            {
                return new BusinessResult(false, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1666065449 ^ -1665999491));
            }
            if (activateState.Code == StatusCode.Ok)
            {
                return new BusinessResult(true, activateState.Msg);
            }
            return new BusinessResult(false, activateState.Msg);
        }

        /// <summary>
        /// Does nothing unless AIFoodBusiness.IsActive is true, and also skips a null or empty
        /// product list. The reply is only logged, so callers get no outcome.
        /// </summary>
        public void DownPlu()
        {
            if (!AIFoodBusiness.IsActive)
            {
                return;
            }
            List<t_bi_productDto> aIPLUProductList = productBusiness.GetAIPLUProductList();
            if (aIPLUProductList != null && aIPLUProductList.Count > 0)
            {
                PublicReply publicReply = aiGrpc.PluDataUpdate(aIPLUProductList);
                Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1002603074 ^ 1002538138) + JsonConvert.SerializeObject(publicReply));
            }
        }

        /// <summary>
        /// Sends a correction that ties a recognition result, identified by AiMatchID and TargetID,
        /// to the chosen product's code and name. Both outcomes prefix the service message with
        /// fixed text.
        /// </summary>
        public BusinessResult Study(AIFoods food)
        {
            PublicReply publicReply = aiGrpc.AiMarkStudy(new AiMarkParams
            {
                AiMatchID = food.AiMatchID,
                Plu = new PluBaseInfo
                {
                    Code = food.FoodsCode,
                    Name = food.FoodsName
                },
                TargetID = food.TargetID
            });
            Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(~-1759781303 ^ 1759979190) + JsonConvert.SerializeObject(publicReply));
            if (publicReply.Code == StatusCode.Ok)
            {
                return new BusinessResult(true, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(1284024984 - 1722898612) ^ -439068992) + publicReply.Msg);
            }
            return new BusinessResult(false, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-653314973 ^ -653511853) + publicReply.Msg);
        }

        /// <summary>
        /// Asks the service to flush its learning data. Exit calls this before UpLoadStudyData, so
        /// the flush always comes before the export.
        /// </summary>
        public BusinessResult SaveStudyData()
        {
            PublicReply publicReply = aiGrpc.LearnDataFlush();
            Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1067060748 ^ -1682960022 ^ -1540810662) + JsonConvert.SerializeObject(publicReply));
            if (publicReply.Code == StatusCode.Ok)
            {
                return new BusinessResult(true, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1614503182 ^ -1614305920) + publicReply.Msg);
            }
            return new BusinessResult(false, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1615147625 ^ -1692244801 ^ -77311660) + publicReply.Msg);
        }

        /// <summary>
        /// When active, this flushes learning data and, if AutoUpLoadStudyData is 1, uploads it
        /// from the loading dialog's worker; the upload's return value is ignored.
        /// sdkHost.Ibjjex8t1iA runs whether or not the service was active.
        /// </summary>
        public void Exit()
        {
            if (AIFoodBusiness.IsActive)
            {
                SaveStudyData();
                if (CommBusiness.aiPosParam.AutoUpLoadStudyData == 1)
                {
                    BusLoadingWait busLoadingWait = new BusLoadingWait(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(1594334871 - -974063455) ^ -1726635420));
                    // The upload runs in the DoWork handler, and the worker is started before
                    // ShowDialog is called.
                    busLoadingWait.BWAsyn.DoWork += delegate
                    {
                        UpLoadStudyData();
                    };
                    busLoadingWait.RunBWAsyn();
                    busLoadingWait.ShowDialog();
                }
            }
            sdkHost.Ibjjex8t1iA();
        }

        /// <summary>
        /// Updates the caller's list in place and also returns it as the result data. Reply Data
        /// maps a barcode to its feature info. Example: for Data {"690": FeatNum 3, "691": FeatNum
        /// 0}, AIFeatNum is set to 3 on the first product whose barcode is "690". Product "691"
        /// keeps its old value, and keys with no matching barcode are skipped.
        /// </summary>
        public BusinessResult PluFeatQuery(List<t_bi_productDto> list)
        {
            PluFeatQueryReply plufeat = aiGrpc.PluFeatQuery(list);
            Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1323819832 ^ 1323623564) + JsonConvert.SerializeObject(plufeat));
            if (plufeat == null || plufeat.Status == null)
            {
                return new BusinessResult(false, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1558568372 ^ 1558633070));
            }
            if (plufeat.Status.Code != StatusCode.Ok)
            {
                return new BusinessResult(false, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-909565302 ^ -909497718) + plufeat.Status.Msg);
            }
            foreach (KeyValuePair<string, PluFeatInfo> d in plufeat.Data)
            {
                if (d.Value != null && d.Value.FeatNum > 0)
                {
                    // string.Equals makes the barcode match exact and case-sensitive.
                    t_bi_productDto t_bi_productDto = list.FirstOrDefault((t_bi_productDto c) => c.barcode.Equals(d.Key));
                    if (t_bi_productDto != null)
                    {
                        t_bi_productDto.AIFeatNum = d.Value.FeatNum;
                    }
                }
            }
            return new BusinessResult(true, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(701077310 ^ 701144858), list);
        }

        /// <summary>
        /// mode is passed through unchanged. On success a null service message becomes an empty
        /// string; on failure fixed text is prefixed.
        /// </summary>
        public BusinessResult AiMatchControl(int mode)
        {
            PublicReply publicReply = aiGrpc.AiMatchControl(mode);
            Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(1594334871 - -974063455) ^ -1726632498) + JsonConvert.SerializeObject(publicReply));
            if (publicReply.Code == StatusCode.Ok)
            {
                return new BusinessResult(true, publicReply.Msg ?? "");
            }
            return new BusinessResult(false, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-1470849648 + 619009967) ^ -851772067) + publicReply.Msg);
        }

        /// <summary>
        /// Download comes first; a negative result stops before any import and is only logged.
        /// Exceptions from the import step are caught and logged, but the download step is called
        /// outside the try.
        /// </summary>
        public void SyncStudyData()
        {
            if (DownStudyFile() < 0)
            {
                Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(898532319)) ^ -898468697));
                return;
            }
            try
            {
                if (DownLoadStudyData() > 0)
                {
                    Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-476271991 ^ -476077469));
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(~-890766088 ^ 890964525) + ex.ToString());
            }
        }

        /// <summary>
        /// The prefix is the trimmed account, a separator, the store code and another separator,
        /// with no machine number. It therefore matches the file every till of the store uploads,
        /// including this one's. Returns -1 when the listing is null or any download reports a
        /// message. Otherwise it returns 1, even when no file matched.
        /// </summary>
        public int DownStudyFile()
        {
            if (Directory.Exists(studyDownloadDir))
            {
                try
                {
                    // A failed delete is ignored, so files left over from an earlier sync stay in
                    // the folder and are imported along with the new ones.
                    Directory.Delete(studyDownloadDir, recursive: true);
                }
                catch
                {
                }
            }
            Directory.CreateDirectory(studyDownloadDir);
            string downStudyFilePreString = CommBusiness.systemParam.StoreInfo.account.Trim() + x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-2134929452 - 450383866) ^ 1709614244) + CommBusiness.systemParam.StoreInfo.code + x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-41996498 - 1287615060) ^ -1329715292);
            string text = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-498585402 << 6 ^ -1844496148) + CommBusiness.systemParam.StoreInfo.account.Trim();
            FTPService fTPService = new FTPService(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-476271991 ^ -476077305), Constants.UpLoadUser, Constants.UpLoadPwd);
            string[] fileList = fTPService.GetFileList(text);
            if (fileList == null)
            {
                return -1;
            }
            string[] array = fileList;
            foreach (string text2 in array)
            {
                if (text2.Trim().StartsWith(downStudyFilePreString))
                {
                    string msg = "";
                    // The remote path is the account folder, a fixed separator and the trimmed
                    // name. The first download that reports a message ends the loop, and files
                    // already downloaded stay in the folder.
                    fTPService.Download(studyDownloadDir, text + x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(~-1324867747 ^ 1324848600) + text2.Trim(), out msg);
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1846634250 ^ 1846701750) + text2 + x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-1470849648 + 619009967) ^ -851772199) + msg);
                        return -1;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Imports every file matching a fixed search pattern, and ignores each import's result.
        /// GetFiles throws when the folder is missing, and SyncStudyData catches that.
        /// </summary>
        public int DownLoadStudyData()
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(studyDownloadDir);
            FileInfo[] files = directoryInfo.GetFiles(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(1578523826)) ^ -1578456394));
            if (files == null)
            {
                return 0;
            }
            FileInfo[] array = files;
            foreach (FileInfo fileInfo in array)
            {
                ImportStudyData(fileInfo.FullName);
            }
            return 1;
        }

        /// <summary>
        /// Reads the whole file into memory and imports it in Importforce mode; the service reply
        /// is not inspected. An exception from reading or from the call is logged and its message
        /// returned.
        /// </summary>
        public BusinessResult ImportStudyData(string filename)
        {
            bool flag = false;
            string msg = "";
            Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1327906005 << 1 ^ -1638960212));
            try
            {
                ByteString data = null;
                using (FileStream input = File.OpenRead(filename))
                {
                    data = ByteString.FromStream(input);
                }
                aiGrpc.StudyDataImport(new LearnDataImportParams
                {
                    Mode = LearnDataImportMode.Importforce,
                    Data = data
                });
                flag = true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-478684122 - -1769033263) ^ 1290412141) + ex.ToString());
            }
            return new BusinessResult(flag, msg);
        }

        /// <summary>
        /// Returns 1 only after a successful upload. Inactive state, a non-Ok export, a file
        /// missing after writing, a failed upload or any logged exception all return -1.
        /// </summary>
        public int UpLoadStudyData()
        {
            if (!AIFoodBusiness.IsActive)
            {
                return -1;
            }
            try
            {
                sys_store storeInfo = CommBusiness.systemParam.StoreInfo;
                string machNo = CommBusiness.GetMachNo();
                // A fixed subfolder of the base directory that is deleted and recreated on every
                // upload; a failed delete is ignored.
                string text = AppDomain.CurrentDomain.BaseDirectory + x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(967154950 + -297572910) ^ 669649086);
                if (Directory.Exists(text))
                {
                    try
                    {
                        Directory.Delete(text, recursive: true);
                    }
                    catch
                    {
                    }
                }
                Directory.CreateDirectory(text);
                // The file name joins account, store code and machine number with fixed separators
                // plus a fixed suffix. The machine number keeps each till's upload apart in the
                // shared account folder.
                string text2 = text + storeInfo.account.Trim() + x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(325010125 ^ 324983219) + storeInfo.code + x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(984746972 ^ 984846498) + machNo + x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-2066942053 >> 4 ^ -129080847);
                // ExportAll with LastExportTime 0 asks for the full learning data, not an
                // increment.
                LearnDataExportReply learnDataExportReply = aiGrpc.StudyDataExportReply(new LearnDataExportParams
                {
                    Mode = LearnDataExporMode.ExportAll,
                    LastExportTime = 0
                });
                if (learnDataExportReply.Status.Code == StatusCode.Ok)
                {
                    // FileMode.Create truncates any earlier file with this name before the
                    // exported bytes are written.
                    using (Stream output = File.Open(text2, FileMode.Create))
                    {
                        using (BinaryWriter binaryWriter = new BinaryWriter(output))
                        {
                            binaryWriter.Write(learnDataExportReply.Data.ToArray());
                        }
                    }
                    if (!File.Exists(text2))
                    {
                        Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1615147625 ^ -1692244801 ^ -77308844) + text2);
                        return -1;
                    }
                    if (UploadStudyFile(text2) > 0)
                    {
                        return 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1079536547 ^ -1079730553) + ex.ToString());
            }
            return -1;
        }

        /// <summary>
        /// Errors from MakeDir are ignored. A remote file with the same name is deleted before the
        /// upload. Returns 1 when Upload reports a positive value, otherwise -1.
        /// </summary>
        private int UploadStudyFile(string filePath)
        {
            FileInfo fileInfo = new FileInfo(filePath);
            // Remote folder per account, built the same way as in DownStudyFile so downloads find
            // what uploads write.
            string text = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1172267083 ^ 1172072743) + CommBusiness.systemParam.StoreInfo.account.Trim();
            FTPService fTPService = new FTPService(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(280733692 ^ 280538738), Constants.UpLoadUser, Constants.UpLoadPwd);
            try
            {
                fTPService.MakeDir(text);
            }
            catch
            {
            }
            if (fTPService.FileExist(text, fileInfo.Name))
            {
                fTPService.DeleteFile(text + x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-159316013 << 5 ^ -803172582) + fileInfo.Name);
            }
            if (fTPService.Upload(filePath, text) > 0)
            {
                Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1424832705 ^ 1245849640 ^ 514595815));
                return 1;
            }
            Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1047081733 ^ 1047148623));
            return -1;
        }

        /// <summary>
        /// Removes one product's learning data in the service; the log records the barcode beside
        /// the reply. A null message becomes an empty string on both outcomes.
        /// </summary>
        public BusinessResult DeleteStudyData(t_bi_productDto productDto)
        {
            PublicReply publicReply = aiGrpc.PluDataDelete(productDto);
            Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-487048652 ^ -486854220) + productDto.barcode + x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1320853036 ^ -1320785302) + JsonConvert.SerializeObject(publicReply));
            if (publicReply.Code == StatusCode.Ok)
            {
                return new BusinessResult(true, publicReply.Msg ?? "");
            }
            return new BusinessResult(false, publicReply.Msg ?? "");
        }

        /// <summary>
        /// Clears all learning data in the service and returns its message, normalized the same way
        /// as DeleteStudyData.
        /// </summary>
        public BusinessResult ClearALLStudyData()
        {
            PublicReply publicReply = aiGrpc.StudyDataClear();
            Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-206516125 ^ -206316635) + JsonConvert.SerializeObject(publicReply));
            if (publicReply.Code == StatusCode.Ok)
            {
                return new BusinessResult(true, publicReply.Msg ?? "");
            }
            return new BusinessResult(false, publicReply.Msg ?? "");
        }
    }
}
