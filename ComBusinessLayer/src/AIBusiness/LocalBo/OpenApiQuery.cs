/*
 * Runs an external helper executable in a restart loop on a background task and exposes a gRPC
 * client connected to it. Init marks the object open, starts the loop and then blocks until
 * GrpcConnect publishes the Ready channel state, or until the first pass ends, when it closes the
 * object again and returns false. Each pass of the loop ends any running copy of
 * the helper, picks a free port, and launches the helper with the port, key and device id. It then
 * connects and waits for the helper to exit before resetting state and invoking ExitCb. The
 * volatile _isClose flag ends the loop and gates each launch; Destory or the end of the session
 * sets it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Grpc.Core;

using EvdaRenAiFoodClient = EvdaRen.ZalvaVel.EvdaRenAiFood.EvdaRenAiFoodClient;

using static ComBusinessLayer.AIBusiness.Evdaren.AiTools;

namespace ComBusinessLayer.AIBusiness.LocalBo
{
    using System.Diagnostics;

    using Process = System.Diagnostics.Process;
    using ProcessStartInfo = System.Diagnostics.ProcessStartInfo;

    using SeviceLayer;

    /// <summary>
    /// OpenApiQuery 接口
    /// </summary>
    internal class OpenApiQuery
    {
        /// <summary>
        /// 服务端口
        /// </summary>
        public int ServerProcessId { get; private set; }

        /// <summary>
        /// 通道状态
        /// </summary>
        private volatile ChannelState ChannelState;

        /// <summary>
        /// 服务客户端
        /// </summary>
        public EvdaRenAiFoodClient Client { get; private set; }

        /// <summary>
        /// 关闭客户端进程的时间段委托
        /// </summary>
        public ProcessCallback EndServerProcessCb { get; set; }

        /// <summary>
        ///  启动客户端进程的时间段委托
        /// </summary>
        public ProcessCallback StartServerProcessCb { get; set; }

        /// <summary>
        /// 启动退出的委托
        /// </summary>
        public ProcessCallback ExitCb { get; set; }

        /// <summary>
        /// 程序路径
        /// </summary>
        private string _programRoot = ".";

        /// <summary>
        /// 关闭进程
        /// </summary>
        private volatile bool _isClose = true;

        /// <summary>
        /// 当前循环代数
        /// </summary>
        private volatile int _generation;

        /// <summary>
        /// 首轮结束
        /// </summary>
        private volatile bool _passEnded;

        /// <summary>
        /// 当前通道
        /// </summary>
        private Channel _channel;

        /// <summary>
        /// 程序文件: the program that the AIFoodProgram setting names, else
        /// ThirdParty\LaseEvdaren\LaseEvdaren-V3.6.exe under the program root.
        /// </summary>
        internal static string ProgramFile(string programRoot)
        {
            return System.Configuration.ConfigurationManager.AppSettings["AIFoodProgram"]
                ?? System.IO.Path.Combine(programRoot, "ThirdParty", "LaseEvdaren", "LaseEvdaren-V3.6.exe");
        }

        /// <summary>
        /// 结束进程
        /// </summary>
        private void KillProcess()
        {
            try
            {
                //找出所启动程序（LaseEvdaren-V3.6.exe）的进程并杀死
                var exename = System.IO.Path.GetFileName(ProgramFile(this._programRoot));
                // GetProcessesByName expects a name without its extension, so the text from the
                // last dot onward is removed; dot > 0 leaves a name that only starts with a dot
                // unchanged.
                var dot = exename.LastIndexOf(".", StringComparison.Ordinal);
                if (dot > 0)
                {
                    exename = exename.Remove(dot);
                }

                // Every running process with this name is ended, whether or not this object
                // started it.
                Process[] processes = Process.GetProcessesByName(exename);

                foreach (var item in processes)
                {
                    // Each process has its own try, so a Kill that throws (for example, because
                    // the process already exited) does not stop the others from being ended.
                    try
                    {
                        item.Kill();
                        // Waiting here means the old instance is gone before the loop launches a
                        // new one.
                        item.WaitForExit();
                    }
                    catch (Exception exception)
                    {
                        Log4NetService.NotesToFile(exception.Message);
                    }
                    finally
                    {
                        item.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ex.Message);
            }
        }

        /// <summary>
        /// 初始化客户端进程
        /// </summary>
        private void InitInstance()
        {
            // This is the state after a helper exits: callers see no Client, ServerProcessId goes
            // back to 0, ChannelState is no longer Ready, and the connected channel is shut down.
            ChannelState = ChannelState.Idle;
            Client = null;
            ServerProcessId = 0;
            Interlocked.Exchange(ref _channel, null)?.ShutdownAsync();
        }

        /// <summary>
        ///  与客户端启动进程通讯
        /// </summary>
        /// <param name="port"></param>
        private bool GrpcConnect(int port)
        {
            try
            {
                // Both message limits are raised to 1024 * 1024 * 100 = 104,857,600 bytes, well
                // above gRPC's default receive limit.
                List<ChannelOption> options = new List<ChannelOption>
                                                  {
                                                      new ChannelOption("grpc.max_send_message_length", 1024 * 1024 * 100),
                                                      new ChannelOption("grpc.max_receive_message_length", 1024 * 1024 * 100)
                                                  };

                // The channel uses plain loopback on the same port that is passed to the helper as
                // its first command-line argument.
                Channel channel = new Channel(string.Format("127.0.0.1:{0}", port), ChannelCredentials.Insecure, options);
                // The returned task is not awaited; the loop below polls channel.State instead.
                channel.ConnectAsync();
                // The counter i counts elapsed milliseconds in steps of 500, so there are at most
                // 60 checks, about 30 seconds, before giving up.
                for (int i = 0; i < 30000; i += 500)
                {
                    if (channel.State == ChannelState.Ready)
                    {
                        _channel = channel;
                        Client = new EvdaRenAiFoodClient(channel);
                        // Client is assigned before the volatile state, so by the time Init's wait
                        // loop sees Ready, Client is already set.
                        ChannelState = channel.State;
                        this.StartServerProcessCb?.Invoke();
                        return true;
                    }

                    ChannelState = channel.State;
                    Thread.Sleep(500);
                }

                Log4NetService.NotesToFile(String.Format("channel.State:{0}", channel.State));
                channel.ShutdownAsync();
                // On timeout, ClientProcess closes its process handle and returns, and the loop
                // starts another pass.
                return false;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(String.Format("服务连接发生异常！异常信息：<{0}>", ex));
                return false;
            }
        }


        /// <summary>
        /// 客户端启动进程
        /// </summary>
        private void ClientProcess(int port, string authKey, string deviceId)
        {
            Process myProcess = null;
            try
            {
                // This is checked again because Destory or session ending may set _isClose after
                // the loop's own check.
                if (this._isClose)
                    return;

                // The helper takes positional arguments: port, key, then device id; the log line
                // below replaces the key with ***.
                string arguments = $"{port} {authKey} {deviceId}";

                Log4NetService.NotesToFile($"客户端启动参数：<{port} *** {deviceId}>");
                // UseShellExecute must be false for the output redirection and the environment
                // variables to take effect; the working directory is the program root.
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = ProgramFile(this._programRoot),
                    Arguments = arguments,
                    UseShellExecute = false,//是否使用操作系统shell启动
                    CreateNoWindow = true,//不显示Exe窗口
                    RedirectStandardError = true,
                    StandardErrorEncoding = Encoding.UTF8,
                    RedirectStandardOutput = true,
                    StandardOutputEncoding = Encoding.UTF8,
                    WorkingDirectory = this._programRoot
                };
                // The variable is set for the child process only; Add throws if the name is
                // already present, and the catch below logs that.
                startInfo.EnvironmentVariables.Add("yahei", "on");

                myProcess = new Process
                {
                    StartInfo = startInfo
                };

                //获取程序异常信息
                myProcess.OutputDataReceived += (s, e) => Log4NetService.NotesToFile(e.Data);
                // Stderr lines go to OnError, which drops them once _isClose is set.
                myProcess.ErrorDataReceived += OnError;

                //启动程序
                if (!myProcess.Start())
                {
                    // If Start fails, control returns to the loop, which resets state and retries
                    // after 100 ms.
                    Log4NetService.NotesToFile("服务启动进程启动失败！");
                    return;
                }

                //开始读取操作系统的异常信息
                myProcess.BeginErrorReadLine();
                myProcess.BeginOutputReadLine();
                //由客户端进程和服务端进程相互映射的端口，连接客户端进程
                if (!GrpcConnect(port))
                {
                    // Close only releases this object's handle; the helper itself is ended by
                    // KillProcess on the next pass.
                    myProcess.Close();
                    return;
                }

                Log4NetService.NotesToFile("服务连接成功！");
                // This blocks the background task for the helper's whole lifetime; its return is
                // what triggers the restart in StartProcess.
                myProcess.WaitForExit();

                Log4NetService.NotesToFile(String.Format("服务进程关闭{0}", myProcess.ExitCode));
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed so that the restart loop keeps running.
                Log4NetService.NotesToFile(String.Format("客户端启动进程出现异常！异常信息：<{0}>", ex));
            }
            finally
            {
                myProcess?.Dispose();
            }
        }


        /// <summary>
        /// 使用线程启动客户端进程
        /// </summary>
        private void StartProcess(string authKey, string deviceId)
        {
            // The loop occupies a thread-pool thread until _isClose becomes true or a later Init
            // starts a new loop.
            int generation = this._generation;
            Task.Run(() =>
            {
                bool first = true;
                while (!this._isClose && generation == this._generation)
                {
                    try
                    {
                        if (first)
                        {
                            Log4NetService.NotesToFile("开始启动客户端进程！");
                            first = false;
                        }
                        else
                        {
                            Log4NetService.NotesToFile("再次启动客户端进程！");
                        }

                        //杀掉LaseEvdaren.exe进程
                        this.KillProcess();

                        // 生成随机端口，为进程互通用
                        int port = GetRandomPort();


                        // ServerProcessId receives the chosen port, not an operating-system
                        // process id.
                        this.ServerProcessId = port;

                        //实例化客户端进程对象
                        this.ClientProcess(port, authKey, deviceId);
                        // A loop that a later Init has replaced leaves the new loop's state alone.
                        if (generation == this._generation)
                        {
                            this._passEnded = true;
                            //初化客户端进程
                            this.InitInstance();
                        }

                        // ExitCb fires after every pass, whether the helper exited, failed to
                        // start or failed to connect, including the final pass after closing.
                        this.ExitCb?.Invoke();

                        // A short pause between restarts.
                        Thread.Sleep(100);
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile(ex.Message);
                    }
                }
            });
        }

        /// <summary>
        /// 程序关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProcessExit(object sender,
            Microsoft.Win32.SessionEndingEventArgs e)
        {
            try
            {
                // Setting the flag stops further restarts; the running helper ends only if
                // EndServerProcessCb ends it.
                this._isClose = true;

                // 关闭客户端启动进程
                EndServerProcessCb?.Invoke();

                // 不取消会话结束
                e.Cancel = false;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ex.Message);
            }
        }

        /// <summary>
        /// 启动客户端进程
        /// </summary>
        /// <param name="authKey">授权码</param>
        /// <param name="deviceId">设备Id</param>
        /// <param name="programRoot">程序路径</param>
        public bool Init(string authKey, string deviceId,string programRoot = ".")
        {
            try
            {
                // Only the first call, or a call after Destory, starts the loop; any other call
                // logs and returns true.
                if (this._isClose)
                {
                    // 客户端进程能启动设置
                    _programRoot = programRoot;
                    this._generation++;
                    this._passEnded = false;
                    this._isClose = false;

                    StartProcess(authKey, deviceId);
                    // The handler is subscribed on every start and removed again by Destory.
                    Microsoft.Win32.SystemEvents.SessionEnding += OnProcessExit;

                    // 等待连接与客户端启动进程同步     
                    int sleepTime = 10;
                    // Polls every 10 ms until GrpcConnect sets the state to Ready or the first pass ends.
                    while (ChannelState != ChannelState.Ready && !this._passEnded)
                    {
                        Thread.Sleep(sleepTime);
                    }

                    if (ChannelState != ChannelState.Ready && this._passEnded)
                    {
                        Log4NetService.NotesToFile("服务连接未就绪！");
                        // Stops the loop and the helper, so that a later Init starts them again.
                        this.Destory();
                        return false;
                    }


                    return true;
                }

                Log4NetService.NotesToFile("已经启动！");
                return true;
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile(e.Message);
                return false;
            }
        }


        /// <summary>
        /// 关闭
        /// </summary>
        public void Destory()
        {
            // The flag is set first so that when KillProcess ends the helper and WaitForExit
            // returns, the loop exits instead of relaunching.
            this._isClose = true;
            Microsoft.Win32.SystemEvents.SessionEnding -= OnProcessExit;
            this.InitInstance();
            this.KillProcess();
        }

        /// <summary>
        /// 捕获错误信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnError(object sender, DataReceivedEventArgs e)
        {
            // Lines from stderr are marked with a leading "@" in the log.
            if (!this._isClose)
                Log4NetService.NotesToFile("@" + e.Data);
        }

        /// <summary>
        /// 进程回调委托
        /// </summary>
        public delegate void ProcessCallback();
    }
}
