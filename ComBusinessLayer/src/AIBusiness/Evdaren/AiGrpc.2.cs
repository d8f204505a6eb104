/*
 * Exposes the calls of a gRPC service client as methods that report failure through reply objects
 * instead of exceptions. Each call gets the client from _aiService.G5NiQUc3BRd(), returns a shared
 * unavailable reply when that is null, forwards the request and turns a caught exception into
 * StatusCode.Unknown with the exception message. Run hands a vendor code, a key and the program
 * directory to _aiService.uohiQc94LTD after registering three callbacks. ListenAiMatchResult
 * starts a background task that feeds streamed match results to a caller callback until the
 * callback returns false, the stream ends or the next listen call cancels it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using EvdaRen.ZalvaVel;
using Models.DtoModels;
using EvdaRen;
using static EvdaRen.ZalvaVel.EvdaRenAiFood;
using SeviceLayer;
using ShAQ8diQdetLwJS5xt0A;
using StatusCode = EvdaRen.ZalvaVel.StatusCode;

namespace ComBusinessLayer.AIBusiness.Evdaren
{
    /// <summary>
    /// All instances share the static mutexes and reply objects, but each instance has its own
    /// _aiService, listener task and cancellation source. A listen call on one instance therefore
    /// does not cancel a listener started on another.
    /// </summary>
    public class AiGrpc
    {
        // 服务不可用
        private static readonly PublicReply ServiceUnavailableReply = new PublicReply() { Code = StatusCode.Unknown, Msg = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(580700502 ^ 580786292) };

        // 参数无效
        private static readonly PublicReply InvalidParamsReply = new PublicReply() { Code = StatusCode.Failed, Msg = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1106137246 ^ 1106018730) };

        /// <summary>
        /// Token source for the current listener's MoveNext loop. Each ListenAiMatchResult call
        /// that gets a client cancels it and replaces it with a new one.
        /// </summary>
        private CancellationTokenSource _listenCts;

        /// <summary>
        /// Background task reading the match-result stream. The next listen call waits for it, so a
        /// new reader starts only after the old one has ended.
        /// </summary>
        private Task _listenTask;

        /// <summary>
        /// Every method fetches its client from this object, and Run registers its callbacks and
        /// start parameters on it.
        /// </summary>
        private readonly rxPixBiazp8lhhhTEH7u _aiService = new rxPixBiazp8lhhhTEH7u();

        public AiGrpc()
        {
            _aiService = new rxPixBiazp8lhhhTEH7u();
        }

        // Activate 激活
        public PublicReply Activate(string cdKey, string shopName, string shopContact, string contactPhone)
        {
            try
            {
                // A null client is answered with the shared unavailable reply rather than with an
                // exception.
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    return ServiceUnavailableReply;
                }

                ShopBaseInfo shopBaseInfo = new ShopBaseInfo()
                {
                    Name = shopName,
                    Contact = shopContact,
                    Phone = contactPhone
                };

                // 激活参数
                ActivateParams activateParams = new ActivateParams()
                {
                    CdKey = cdKey,
                    ShopInfo = shopBaseInfo
                };

                // The service's reply is returned as is, so its code and message reach the caller
                // unchanged.
                return client.Activate(activateParams);
            }
            catch (Exception e)
            {
                // The log line is a fixed prefix plus the exception text, but the returned reply
                // carries only StatusCode.Unknown, with no message.
                Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1896912592 ^ 1897023172) + e.Message);
                return new PublicReply() { Code = StatusCode.Unknown };
            }
        }

        // Run
        private static readonly Mutex RunMutex = new Mutex();

        public PublicReply Run(string vendorCode, string vendorKey)
        {
            // Waits at most 5 ms, so a caller arriving while another Run holds the mutex gets an
            // immediate Unknown reply instead of queuing. This check sits outside the try so the
            // finally never releases a mutex that was not acquired.
            if (!RunMutex.WaitOne(5))
            {
                return new PublicReply() { Code = StatusCode.Unknown, Msg = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(2128151034 ^ 1656527391 ^ 476531623) };
            }

            try
            {
                // A null vendorCode throws here; the catch below turns that into an Unknown reply
                // carrying the exception message, and the finally still releases the mutex.
                vendorCode = vendorCode.Trim();

                if (string.IsNullOrEmpty(vendorCode))
                {
                    return new PublicReply() { Code = StatusCode.Unknown, Msg = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1178129648 ^ -1178207364) };
                }

                vendorKey = vendorKey.Trim();

                // After trimming, the key must be exactly 32 characters. A 31- or 33-character
                // key, or a blank one, returns StatusCode.Failed before anything is started.
                if (string.IsNullOrEmpty(vendorKey) || vendorKey.Length != 32)
                {
                    return new PublicReply() { Code = StatusCode.Failed, Msg = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ((1551987320 - 770124227) ^ 781752373) };
                }

                // The three callbacks are registered before uohiQc94LTD is called. The first two
                // do nothing and the third only writes a fixed log line.
                _aiService.EsuiQxcTMVQ(() => { });
                _aiService.MsAiQ6wlwwK(() => { });
                _aiService.cTEiQaqiUuZ(() =>
                {
                    Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-801922747 ^ -802077937));
                });

                // 证书文件目录
                string certPath = AppDomain.CurrentDomain.BaseDirectory;

                // The application's base directory is passed as the certificate folder. A true
                // result maps to Successful and false maps to Unknown, each with its own fixed
                // message.
                if (_aiService.uohiQc94LTD(vendorCode, vendorKey, certPath))
                {
                    return new PublicReply() { Code = StatusCode.Successful, Msg =  OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1272358975 ^ 504817417 ^ -1438818212) };
                }

                return new PublicReply() { Code = StatusCode.Unknown, Msg =  OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(2049938132 ^ 2049786488) };
                
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ex.Message);
                // The exception is both logged and returned as the reply message.
                return new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message };
            }
            finally
            {
                // Runs on every path after the mutex was acquired, including the early validation
                // returns.
                RunMutex.ReleaseMutex();
            }
        }

        // GetVersion
        public GetVersionReply GetVersion()
        {
            try
            {
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    // Calls with their own reply type wrap the shared unavailable reply in the
                    // Status field, so callers check Status instead of a top-level code.
                    return new GetVersionReply() { Status = ServiceUnavailableReply };
                }
                return client.GetVersion(new EmptyParams());
            }
            catch (Exception ex)
            {
                return new GetVersionReply() { Status = new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message } };
            }

        }

    
        // GetActivateState
        public PublicReply GetActivateState()
        {
            try
            {
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    return ServiceUnavailableReply;
                }
                return client.GetActivateState(new EmptyParams());
            }
            catch (Exception ex)
            {
                return new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message };
            }

        }

        // ActivateParams
        public PublicReply Activate(ActivateParams activateRequest)
        {
            try
            {
                // A null request is rejected with InvalidParamsReply (StatusCode.Failed) before
                // the client is fetched.
                if (activateRequest == null)
                {
                    return InvalidParamsReply;
                }
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    return ServiceUnavailableReply;
                }
                return client.Activate(activateRequest);
            }
            catch (Exception ex)
            {
                return new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message };
            }
        }

        private static readonly Mutex ListenMutex = new Mutex();

        /// <summary>
        /// 监听 AI 匹配结果
        /// </summary>
        public PublicReply ListenAiMatchResult(ListenAiMatchResultFunc replyFunc)
        {
            // Has no timeout, unlike Run, so concurrent listen calls queue here one after another
            // instead of failing fast.
            if (!ListenMutex.WaitOne())
            {
                return new PublicReply() { Code = StatusCode.Unknown, Msg = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(35898807 ^ 35722611) };
            }

            try
            {
                // Without a callback no stream is opened and the current listener keeps running.
                if (replyFunc == null)
                {
                    return new PublicReply() { Code = StatusCode.Unknown, Msg = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-801922747 ^ -802066031) };
                }

                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    return ServiceUnavailableReply;
                }

                // 取消上一个任务
                _listenCts?.Cancel();

                // 等待上一个任务结束
                _listenTask?.Wait();

                // Created only after the previous task has ended, so the old loop and the new one
                // never share a token.
                _listenCts = new CancellationTokenSource();

                // The server stream opens here, on the calling thread. If opening throws, the
                // outer catch returns Unknown and no new task is started.
                var replyStream = client.ListenAiMatchResult(new EmptyParams { });

                // Task.Run returns at once, so success below only means reading has begun, not
                // that any result has arrived.
                _listenTask = Task.Run(async () =>
                {
                    try
                    {
                        try
                        {
                            // MoveNext observes the cancellation token. Each received message is
                            // handed to the callback, and the loop ends when the server closes the
                            // stream.
                            while (await replyStream.ResponseStream.MoveNext(_listenCts.Token) && replyFunc != null)
                            {
                                // A false return from the callback stops listening and leads to
                                // the cleanup in the finally.
                                if (!replyFunc(replyStream.ResponseStream.Current))
                                {
                                    break;
                                }
                            }
                        }
                        catch (RpcException e)
                        {
                            // Errors with status Cancelled are not logged, so stopping the stream
                            // through the token leaves no log entry; other RPC errors log their
                            // status detail.
                            if (e.StatusCode != global::Grpc.Core.StatusCode.Cancelled)
                            {
                                Log4NetService.NotesToFile(e.Status.Detail);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile(ex.Message);
                        }
                        finally
                        {
                            // The stream is disposed on every exit from the loop: normal end, a
                            // callback returning false, or an exception.
                            replyStream.Dispose();
                            _listenCts?.Cancel();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches whatever the inner cleanup throws, so the background task never
                        // ends faulted.
                        Log4NetService.NotesToFile(ex.Message);
                    }
                });

                // 返回成功
                return new PublicReply() { Code = StatusCode.Successful, Msg = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1955938800 ^ 1956090132) };
            }
            catch (Exception e)
            {
                // Errors from fetching the client or opening the stream arrive here; the mutex is
                // still released by the finally.
                return new PublicReply() { Code = StatusCode.Unknown, Msg = e.Message };
            }
            finally
            {
                // Released on every path after WaitOne succeeded, including the null-callback and
                // unavailable returns.
                ListenMutex.ReleaseMutex();
            }
        }

        // AiMark
        public PublicReply AiMarkStudy(AiMarkParams aiMarkParams)
        {
            try
            {
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    return ServiceUnavailableReply;
                }
                // aiMarkParams is forwarded as given, with no local validation.
                return client.AiMark(aiMarkParams);
            }
            catch (Exception ex)
            {
                return new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message };
            }
        }

        // StudyDataFlush
        public PublicReply StudyDataFlush()
        {
            try
            {
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    return ServiceUnavailableReply;
                }
                // Sends the same LearnDataFlush request as LearnDataFlush below.
                return client.LearnDataFlush(new EmptyParams());
            }
            catch (Exception ex)
            {
                return new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message };
            }
        }

        // StudyDataExportReply
        public LearnDataExportReply StudyDataExportReply(LearnDataExportParams studyDataExportParams)
        {
            try
            {
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    // The unavailable and exception replies both carry their status in the Status
                    // field of the export reply.
                    return new LearnDataExportReply() { Status = ServiceUnavailableReply };
                }
                return client.LearnDataExport(studyDataExportParams);
            }
            catch (Exception ex)
            {
                return new LearnDataExportReply() { Status = new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message } };
            }
        }

        // StudyDataImport
        public PublicReply StudyDataImport(LearnDataImportParams studyDataImportParams)
        {
            try
            {
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    return ServiceUnavailableReply;
                }
                return client.LearnDataImport(studyDataImportParams);
            }
            catch (Exception ex)
            {
                return new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message };
            }
        }

        // StudyDataClear
        public PublicReply StudyDataClear()
        {
            try
            {
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    return ServiceUnavailableReply;
                }
                return client.LearnDataClear(new EmptyParams { });
            }
            catch (Exception ex)
            {
                return new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message };
            }
        }

        // PluDataDelete
        public PublicReply PluDataDelete(t_bi_productDto productDto)
        {
            try
            {
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    return ServiceUnavailableReply;
                }

                PluDataDeleteParams pluDataDeleteParams = new PluDataDeleteParams();
                // Deletes exactly one code, the product's barcode. A null productDto throws here
                // and comes back as an Unknown reply.
                pluDataDeleteParams.PluCodeList.Add(productDto.barcode);

                return client.PluDataDelete(pluDataDeleteParams);
            }
            catch (Exception ex)
            {
                return new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message };
            }

        }

        // GetCameraList
        public GetCameraListReply GetCameraList()
        {
            try
            {
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    return new GetCameraListReply() { Status = ServiceUnavailableReply };
                }
                return client.GetCameraList(new EmptyParams());
            }
            catch (Exception ex)
            {
                return new GetCameraListReply() { Status = new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message } };
            }
        }

        // OpenCamera
        public PublicReply OpenCamera(OpenCameraParams openCameraRequest)
        {
            try
            {
                if (openCameraRequest == null)
                {
                    return InvalidParamsReply;
                }
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    return ServiceUnavailableReply;
                }
                return client.OpenCamera(openCameraRequest);
            }
            catch (Exception ex)
            {
                return new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message };
            }
        }

        // GetDeviceInfo
        public GetDeviceInfoReply GetDeviceInfo()
        {
            try
            {
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    return new GetDeviceInfoReply() { Status = ServiceUnavailableReply };
                }
                return client.GetDeviceInfo(new EmptyParams());
            }
            catch (Exception ex)
            {
                return new GetDeviceInfoReply() { Status = new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message } };
            }
        }

        // PluDataUpdate
        public PublicReply PluDataUpdate(List<t_bi_productDto> list)
        {
            try
            {
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    return ServiceUnavailableReply;
                }
                PluDataUpdateParams request = new PluDataUpdateParams();
                // Each product becomes one entry with its barcode and name, marked unlocked and on
                // sale. A null list throws and is returned as Unknown with the exception message.
                foreach (t_bi_productDto productDto in list)
                {
                    request.PluStatusList.Add(new PluStatusInfo()
                    {
                        Plu = new PluBaseInfo()
                        {
                            Code = productDto.barcode,
                            Name = productDto.name
                        },
                        IsLock = false,
                        IsSale = true
                    });
                }

                // An empty list only writes a log line; the empty request is still sent to the
                // service.
                if (request.PluStatusList.Count() == 0)
                {
                    Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-394769900 ^ -394618140));
                }

                return client.PluDataUpdate(request);
            }
            catch (Exception ex)
            {
                return new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message };
            }
        }

        // LearnDataFlush
        public PublicReply LearnDataFlush()
        {
            try
            {
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    return ServiceUnavailableReply;
                }
                return client.LearnDataFlush(new EmptyParams());
            }
            catch (Exception ex)
            {
                return new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message };
            }
        }

        // PluFeatQuery
        public PluFeatQueryReply PluFeatQuery(List<t_bi_productDto> list)
        {
            try
            {
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    return new PluFeatQueryReply() { Status = ServiceUnavailableReply };
                }
                PluFeatQueryParams request = new PluFeatQueryParams();
                foreach (t_bi_productDto productDto in list)
                {
                    // Barcodes are added in list order, one per product, duplicates included.
                    request.PluCodeList.Add(productDto.barcode);
                }
                return client.PluFeatQuery(request);
            }
            catch (Exception ex)
            {
                return new PluFeatQueryReply() { Status = new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message } };
            }
        }

        // AiMatchControl
        public PublicReply AiMatchControl(int mode)
        {
            try
            {
                EvdaRenAiFoodClient client = _aiService.G5NiQUc3BRd();
                if (client == null)
                {
                    return ServiceUnavailableReply;
                }

                AiMatchControlParams aiMatchControlParams = new AiMatchControlParams();
                // Only 1 turns matching on; any other value, for example 0, 2 or -1, turns it off.
                aiMatchControlParams.Mode = mode == 1 ? AiMatchControlMode.On : AiMatchControlMode.Off;

                return client.AiMatchControl(aiMatchControlParams);
            }
            catch (Exception ex)
            {
                return new PublicReply() { Code = StatusCode.Unknown, Msg = ex.Message };
            }
        }

        /// <summary>
        ///  监听响应 处理回调函数
        /// </summary>
        public delegate bool ListenAiMatchResultFunc(ListenAiMatchResultReply reply);
    }
}
