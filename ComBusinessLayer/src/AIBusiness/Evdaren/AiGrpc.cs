/*
 * Wraps a EvdarenGrpc connection so callers can drive the recognition engine through plain methods
 * that report failures as status replies. Run connects with the vendor credentials and installs
 * connection callbacks. Every other method fetches the current client from the shared EvdarenGrpc.
 * When there is none, it returns a fixed unavailable reply; otherwise it forwards one request.
 * ListenAiMatchResult is the only long-running path: a background task reads the server stream and
 * hands each result to a caller callback until the callback, the stream or cancellation stops it.
 * Two static mutexes serialize Run and listener start-up across all instances in the process.
 */
using Grpc.Core;
using Models;
using Models.DtoModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using EvdaRen.ZalvaVel;

namespace ComBusinessLayer.AIBusiness.Evdaren
{
    public class AiGrpc
    {
        /// <summary>
        /// Static, so only one Run proceeds at a time across every AiGrpc instance in the process;
        /// Run waits on it for just 5 ms.
        /// </summary>
        static readonly System.Threading.Mutex mutex_activate = new System.Threading.Mutex();

        /// <summary>
        /// Also static, so it serializes the stop-old, start-new sequence in ListenAiMatchResult
        /// across instances, although the task and token it guards belong to each instance.
        /// </summary>
        static readonly System.Threading.Mutex mutex_listenAiMatchResult = new System.Threading.Mutex();

        /// <summary>
        /// 设备不可用时的默认值
        /// </summary>
        private static readonly PublicReply device_unavilable_default_res = new PublicReply
        {
            Code = 0,
            Msg = "EvdaRen engine unavailable. error:0x10000",
        };

        /// <summary>
        /// 参数不可用时的默认值
        /// </summary>
        private static readonly PublicReply params_unavilable_default_res = new PublicReply
        {
            Code = EvdaRen.ZalvaVel.StatusCode.ErrParams,
            Msg = "params unavailable",
        };

        /// <summary>
        /// Cancels the current listener loop; ListenAiMatchResult replaces it with a fresh source
        /// each time it starts a new loop.
        /// </summary>
        private CancellationTokenSource cancelTokenSource;

        /// <summary>
        /// Background loop reading the result stream; ListenAiMatchResult waits for it to finish
        /// before starting another, so only one loop per instance consumes results.
        /// </summary>
        private Task task_ListenAiMatchResult;

        /// <summary>
        /// Connection wrapper that every method asks for its client; Run sets its handlers and
        /// connects it.
        /// </summary>
        private readonly ComBusinessLayer.AIBusiness.Evdaren.EvdarenGrpc evdarenGrpc = new ComBusinessLayer.AIBusiness.Evdaren.EvdarenGrpc();

        public AiGrpc()
        {
            evdarenGrpc = new Evdaren.EvdarenGrpc();
        }

        /// <summary>
        /// 激活
        /// </summary>
        /// <param name="cdKey"></param>
        /// <param name="shopName"></param>
        /// <param name="shopContact"></param>
        /// <param name="contactPhone"></param>
        /// <returns></returns>
        public PublicReply Activate(string cdKey, string shopName, string shopContact, string contactPhone)
        {
            try
            {
                var client = evdarenGrpc.GetAIClient();
                // With no client nothing is sent and the shared unavailable reply, Code 0, is
                // returned.
                if (null == client)
                {
                    return device_unavilable_default_res;
                }

                // Builds the activation request from the loose shop fields; success or failure is
                // whatever the engine's reply says.
                var shopinfo = new ShopBaseInfo
                {
                    Name = shopName,
                    Contact = shopContact,
                    Phone = contactPhone,
                };
                return client.Activate(new ActivateParams
                {
                    CdKey = cdKey,
                    ShopInfo = shopinfo,
                });
            }
            catch (Exception ex)
            {
                // Here the failure is logged and the reply has Code 0 with no message, so callers
                // never see the exception text.
                SeviceLayer.Log4NetService.NotesToFile("\r\n Client activate fail.\r\n" + ex.Message);
                return new PublicReply
                {
                    Code = 0,
                };
            }
        }

        /// <summary>
        /// 加密锁运行
        /// </summary>
        public PublicReply Run(string vendorCode, string vendorKey, DelegateEvdaRenAIGrpcConnectedFunc grpcConnectedFunc)
        {
            // The 5 ms wait makes a concurrent Run get the busy reply at once instead of queuing.
            // Returning before the try keeps the finally from releasing a mutex this thread does
            // not own.
            if (!mutex_activate.WaitOne(5))
            {
                return new PublicReply { Code = 0, Msg = "系统忙碌，请稍后再试。" };
            }

            try
            {
                // A null vendorCode makes Trim throw; the catch turns that into a Code 0 reply
                // carrying the exception message.
                vendorCode = vendorCode.Trim();
                if (string.IsNullOrEmpty(vendorCode))
                {
                    return new PublicReply { Code = 0, Msg = "vendorCode is empty." };
                }

                vendorKey = vendorKey.Trim();
                // The key must be exactly 32 characters after trimming: a 34-character value with
                // one space at each end passes, while 31 characters fails with ErrParams.
                if (string.IsNullOrEmpty(vendorKey) || vendorKey.Length != 32)
                {
                    return new PublicReply { Code = EvdaRen.ZalvaVel.StatusCode.ErrParams, Msg = "VendorKey is error." };
                }

                // Handlers are set before Connect so a connection made during Connect can already
                // reach the caller's callback; a null callback is tolerated by the ?. call.
                this.evdarenGrpc.SetConnectedStateHandler(() =>
                {
                    grpcConnectedFunc?.Invoke();
                });
                // Disconnects are ignored; only the offline handler below logs anything.
                this.evdarenGrpc.SetDisconnectedStateHandler(() =>
                {
                });
                this.evdarenGrpc.SetOfflineHandler(() =>
                {
                    SeviceLayer.Log4NetService.NotesToFile("evdaren client offline.");
                });

                // Connect gets the application's base directory alongside the trimmed credentials,
                // and its bool result is the only success signal.
                if (this.evdarenGrpc.Connect(vendorCode, vendorKey, AppDomain.CurrentDomain.BaseDirectory))
                {
                    return new PublicReply { Code = EvdaRen.ZalvaVel.StatusCode.Success, Msg = "evdaren client connected." };
                }
                else
                {
                    return new PublicReply { Code = 0, Msg = "connect fail" };
                }
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile(ex.Message);
                return new PublicReply { Code = 0, Msg = ex.Message };
            }
            finally { mutex_activate.ReleaseMutex(); }
        }

        /// <summary>
        /// 获取加密锁引擎绑定的版本
        /// </summary>
        /// <returns></returns>
        public GetVersionReply GetVersion()
        {
            try
            {
                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    // Replies that carry data wrap the failure in their Status field and leave the
                    // data fields unset.
                    return new GetVersionReply { Status = device_unavilable_default_res };
                }

                return client.GetVersion(new EmptyParams());
            }
            catch (Exception ex)
            {
                // Exceptions become a Status with Code 0 and the exception text.
                return new GetVersionReply
                {
                    Status = new PublicReply
                    {
                        Code = 0,
                        Msg = ex.Message
                    }
                };
            }
        }

        /// <summary>
        /// 获取激活状态
        /// </summary>
        /// <returns></returns>
        public PublicReply GetActivateState()
        {
            try
            {
                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    return device_unavilable_default_res;
                }

                return client.GetActivateState(new EmptyParams());
            }
            catch (Exception ex)
            {
                return new PublicReply { Code = 0, Msg = ex.Message };
            }
        }

        /// <summary>
        /// 激活
        /// </summary>
        /// <param name="activateRequest"></param>
        /// <returns></returns>
        public PublicReply Activate(ActivateParams activateRequest)
        {
            try
            {
                // This overload takes a ready-made request and rejects null with ErrParams
                // before contacting the engine.
                if (null == activateRequest)
                {
                    return params_unavilable_default_res;
                }

                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    return device_unavilable_default_res;
                }

                return client.Activate(activateRequest);
            }
            catch (Exception ex)
            {
                return new PublicReply { Code = 0, Msg = ex.Message };
            }
        }

        /// <summary>
        /// Called once per recognition result; returning false stops the loop and ends the stream.
        /// </summary>
        public delegate bool ListenAiMatchResultFunc(ListenAiMatchResultReply reply);

        /// <summary>
        /// 监听AI识别结果
        /// </summary>
        /// <param name="replyFunc"></param>
        /// <returns></returns>
        public PublicReply ListenAiMatchResult(ListenAiMatchResultFunc replyFunc)
        {
            // Waits with no timeout, so concurrent callers queue here instead of getting a busy
            // reply as in Run.
            if (!mutex_listenAiMatchResult.WaitOne())
            {
                return new EvdaRen.ZalvaVel.PublicReply { Code = 0, Msg = "Thread program call failure." };
            }

            try
            {
                // Checked before the old loop is touched, so a null callback leaves any running
                // listener as it is.
                if (null == replyFunc)
                {
                    return new PublicReply
                    {
                        Code = 0,
                        Msg = "replyFunc handler is null.",
                    };
                }

                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    return device_unavilable_default_res;
                }

                // Stops the previous loop first. It cancels that loop's token, then blocks until
                // the task ends, which disposes its stream in its finally. Only after that is a
                // new token source created, so at most one loop per instance reads results.
                cancelTokenSource?.Cancel();
                task_ListenAiMatchResult?.Wait();
                cancelTokenSource = new CancellationTokenSource();

                // The server-streaming call is opened on the calling thread; the task only
                // consumes it.
                AsyncServerStreamingCall<ListenAiMatchResultReply> stream_listen_ai_match_result = client.ListenAiMatchResult(new EmptyParams());
                task_ListenAiMatchResult = Task.Run(async () =>
                {
                    try
                    {
                        try
                        {
                            // MoveNext takes the token, so cancelling it ends the wait for the
                            // next result. Each result goes to replyFunc in arrival order on the
                            // task's thread-pool thread.
                            while (await stream_listen_ai_match_result.ResponseStream.MoveNext(cancelTokenSource.Token) && replyFunc != null)
                            {
                                if (!replyFunc(stream_listen_ai_match_result.ResponseStream.Current))
                                {
                                    break;//外部要求终止
                                }
                            }
                        }
                        catch (RpcException ex)
                        {
                            // Call failures raised by MoveNext land here; the status detail is
                            // logged unless the call was cancelled.
                            if (ex.StatusCode != global::Grpc.Core.StatusCode.Cancelled)
                            {
                                SeviceLayer.Log4NetService.NotesToFile(ex.Status.Detail);
                            }
                        }
                        catch (Exception ex)
                        {
                            SeviceLayer.Log4NetService.NotesToFile(ex.Message);
                        }
                        finally
                        {
                            // However the loop ends, the call is disposed and the token cancelled.
                            // This releases the stream and leaves the token reading as cancelled.
                            stream_listen_ai_match_result.Dispose();
                            cancelTokenSource?.Cancel();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The outer catch keeps a failure during cleanup from escaping the
                        // background task; it is only logged.
                        SeviceLayer.Log4NetService.NotesToFile(ex.Message);
                    }
                });

                // Success here only means the loop was started. Stream errors are logged inside
                // the task and never reported to the caller.
                return new PublicReply
                {
                    Code = EvdaRen.ZalvaVel.StatusCode.Success,
                    Msg = "ok",
                };
            }
            catch (Exception ex)
            {
                // A failure while starting the listener, such as when opening the stream, comes
                // back with StatusCode.ErrUnknown and the exception text.
                return new PublicReply { Code = EvdaRen.ZalvaVel.StatusCode.ErrUnknown, Msg = ex.Message };
            }
            finally
            { mutex_listenAiMatchResult.ReleaseMutex(); }
        }

        /// <summary>
        /// AI标注训练
        /// </summary>
        /// <param name="aiMarkParams"></param>
        /// <returns></returns>
        public PublicReply AiMarkStudy(AiMarkParams aiMarkParams)
        {
            try
            {
                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    return device_unavilable_default_res;
                }

                // The labelling request is passed on as given, without the null check that
                // Activate and OpenCamera apply.
                return client.AiMark(aiMarkParams);
            }
            catch (Exception ex)
            {
                return new PublicReply { Code = 0, Msg = ex.Message };
            }
        }

        /// <summary>
        /// 刷新学习数据
        /// </summary>
        /// <returns></returns>
        public PublicReply StudyDataFlush()
        {
            try
            {
                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    return device_unavilable_default_res;
                }

                // Sends the same LearnDataFlush request as the LearnDataFlush method below.
                return client.LearnDataFlush(new EmptyParams());
            }
            catch (Exception ex)
            {
                return new PublicReply { Code = 0, Msg = ex.Message };
            }
        }

        /// <summary>
        /// 导出学习数据
        /// </summary>
        /// <returns></returns>
        public LearnDataExportReply StudyDataExportReply(LearnDataExportParams studyDataExportParams)
        {
            try
            {
                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    return new LearnDataExportReply
                    {
                        Status = device_unavilable_default_res,
                    };
                }

                // The export result comes back in the engine's reply; on a missing client only
                // Status is set.
                return client.LearnDataExport(studyDataExportParams);
            }
            catch (Exception ex)
            {
                // This catch uses StatusCode.ErrUnknown, with the exception text in Msg.
                return new LearnDataExportReply
                {
                    Status = new PublicReply
                    {
                        Code = EvdaRen.ZalvaVel.StatusCode.ErrUnknown,
                        Msg = ex.Message,
                    },
                };
            }
        }

        /// <summary>
        /// 导入学习数据
        /// </summary>
        /// <returns></returns>
        public PublicReply StudyDataImport(EvdaRen.ZalvaVel.LearnDataImportParams studyDataImportParams)
        {
            try
            {
                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    return device_unavilable_default_res;
                }

                // Import parameters are forwarded as given.
                return client.LearnDataImport(studyDataImportParams);
            }
            catch (Exception ex)
            {
                return new PublicReply { Code = 0, Msg = ex.Message };
            }
        }

        /// <summary>
        /// 清除所有学习数据
        /// </summary>
        /// <returns></returns>
        public PublicReply StudyDataClear()
        {
            try
            {
                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    return device_unavilable_default_res;
                }

                // The request carries no product selection, unlike PluDataDelete, which names
                // barcodes.
                return client.LearnDataClear(new EmptyParams());
            }
            catch (Exception ex)
            {
                // Failures here also report StatusCode.ErrUnknown, with the exception text in Msg.
                return new PublicReply { Code = EvdaRen.ZalvaVel.StatusCode.ErrUnknown, Msg = ex.Message };
            }
        }

        /// <summary>
        /// 删除特征
        /// </summary>
        /// <param name="productDto"></param>
        /// <returns></returns>
        public PublicReply PluDataDelete(t_bi_productDto productDto)
        {
            try
            {
                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    return device_unavilable_default_res;
                }

                PluDataDeleteParams pluDataDeleteParams = new PluDataDeleteParams();
                // Only the product's barcode is sent, as a one-item code list; a null productDto
                // throws here and becomes a Code 0 reply.
                pluDataDeleteParams.PluCodeList.Add(productDto.barcode);

                return client.PluDataDelete(pluDataDeleteParams);
            }
            catch (Exception ex)
            {
                return new PublicReply { Code = 0, Msg = ex.Message };
            }
        }

        /// <summary>
        /// 获取摄像头列表
        /// </summary>
        /// <returns></returns>
        public GetCameraListReply GetCameraList()
        {
            try
            {
                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    return new GetCameraListReply { Status = device_unavilable_default_res };
                }

                return client.GetCameraList(new EmptyParams());
            }
            catch (Exception ex)
            {
                return new GetCameraListReply
                {
                    Status = new PublicReply { Code = 0, Msg = ex.Message },
                };
            }
        }

        /// <summary>
        /// 打开摄像头
        /// </summary>
        /// <param name="openCameraRequest"></param>
        /// <returns></returns>
        public PublicReply OpenCamera(OpenCameraParams openCameraRequest)
        {
            try
            {
                // A null request is rejected with ErrParams before any client lookup.
                if (null == openCameraRequest)
                {
                    return params_unavilable_default_res;
                }

                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    return device_unavilable_default_res;
                }

                return client.OpenCamera(openCameraRequest);
            }
            catch (Exception ex)
            {
                return new PublicReply { Code = 0, Msg = ex.Message };
            }
        }

        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <returns></returns>
        public GetDeviceInfoReply GetDeviceInfo()
        {
            try
            {
                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    return new GetDeviceInfoReply
                    {
                        Status = device_unavilable_default_res,
                    };
                }

                return client.GetDeviceInfo(new EmptyParams());
            }
            catch (Exception ex)
            {
                return new GetDeviceInfoReply
                {
                    Status = new PublicReply { Code = 0, Msg = ex.Message }
                };
            }
        }

        /// <summary>
        /// 更新商品
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public PublicReply PluDataUpdate(List<t_bi_productDto> list)
        {
            try
            {
                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    return device_unavilable_default_res;
                }

                // Every product is sent as on sale and unlocked, identified by its barcode and
                // name. For example, two DTOs give two PluStatusInfo entries in list order.
                PluDataUpdateParams mPluDataUpdateParams = new PluDataUpdateParams();
                foreach (var t in list)
                {
                    mPluDataUpdateParams.PluStatusList.Add(new EvdaRen.ZalvaVel.PluStatusInfo()
                    {
                        Plu = new PluBaseInfo { Code = t.barcode, Name = t.name },
                        IsLock = false,
                        IsSale = true,
                    });
                }

                // An empty list is only logged, and the empty update is still sent. A null list
                // throws in the foreach and becomes a Code 0 reply.
                if (mPluDataUpdateParams.PluStatusList.Count() == 0)
                {
                    SeviceLayer.Log4NetService.NotesToFile("参数有误");
                }
                return client.PluDataUpdate(mPluDataUpdateParams);
            }
            catch (Exception ex)
            {
                return new PublicReply { Code = 0, Msg = ex.Message };
            }
        }

        /// <summary>
        /// 刷新学习数据
        /// </summary>
        /// <returns></returns>
        public PublicReply LearnDataFlush()
        {
            try
            {
                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    return device_unavilable_default_res;
                }

                // Same request as StudyDataFlush.
                return client.LearnDataFlush(new EmptyParams());
            }
            catch (Exception ex)
            {
                return new PublicReply { Code = 0, Msg = ex.Message };
            }
        }

        /// <summary>
        /// 查询商品特征
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public PluFeatQueryReply PluFeatQuery(List<t_bi_productDto> list)
        {
            try
            {
                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    return new PluFeatQueryReply
                    {
                        Status = device_unavilable_default_res,
                    };
                }

                // Features are queried by barcode only. An empty list sends an empty code list,
                // and a null list throws and becomes a Code 0 reply.
                PluFeatQueryParams mPluFeatQueryParams = new PluFeatQueryParams();
                foreach (var t in list)
                {
                    mPluFeatQueryParams.PluCodeList.Add(t.barcode);
                }

                return client.PluFeatQuery(mPluFeatQueryParams);
            }
            catch (Exception ex)
            {
                return new PluFeatQueryReply
                {
                    Status = new PublicReply { Code = 0, Msg = ex.Message }
                };
            }
        }

        /// <summary>
        /// 设置识别模式
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public PublicReply AiMatchControl(int mode)
        {
            try
            {
                var client = evdarenGrpc.GetAIClient();
                if (null == client)
                {
                    return device_unavilable_default_res;
                }

                // Mode 1 selects Start; any other value, such as 0, 2 or -1, selects Stop.
                var request = new AiMatchControlParams
                {
                    Mode = mode == 1 ? AiMatchControlMode.Start : AiMatchControlMode.Stop,
                };
                return client.AiMatchControl(request);
            }
            catch (Exception ex)
            {
                return new PublicReply { Code = 0, Msg = ex.Message };
            }

        }
    }
}
