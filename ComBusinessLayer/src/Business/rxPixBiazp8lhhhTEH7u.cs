/*
 * Launches an external gRPC server process on a random free local port, connects an
 * EvdaRenAiFoodClient to it, and restarts the server each time it exits until the service is
 * stopped. Start bumps a generation counter, starts a background monitor loop, and blocks until
 * the channel is Ready or the first pass ends. Each monitor pass kills leftover server processes,
 * picks a port, and runs the server, which connects the client and then blocks until the process
 * exits. The caller's thread reads isStopped, channelState, generation and passEnded while the
 * monitor thread writes them, so they are volatile. Stop and the Windows session-ending event set
 * isStopped so the loop stops restarting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using SeviceLayer;

using Microsoft.Win32;

using EvdaRen.ZalvaVel;
using static EvdaRen.ZalvaVel.EvdaRenAiFood;
using System.Net.NetworkInformation;

namespace ComBusinessLayer.Business
{
    internal class AiGrpcService
    {
        public delegate void ServiceCallback();
        /// <summary>
        /// Folder for the server executable and its working directory; Start overwrites it with its
        /// grpcPath argument (default ".") before any process is launched.
        /// </summary>
        private String grpcPath = Prinelio.PrinelioHelper.decStr("WK9fWSl0QYCvbHEtD", "Grpc", "");
        /// <summary>
        /// Starts true, so RunGrpcServer and the monitor loop do nothing until Start clears it;
        /// Stop and OnSessionEnding set it back.
        /// </summary>
        private volatile bool isStopped = true;
        private int port;
        /// <summary>
        /// Last observed channel state, written by the monitor thread in ConnectClient and polled
        /// by Start's wait loop; ResetState returns it to Idle.
        /// </summary>
        private volatile ChannelState channelState;
        private EvdaRenAiFoodClient client;
        private Channel grpcChannel;
        /// <summary>
        /// Each Start increments this; a monitor loop keeps the value it began with and stops once
        /// they differ, so an older loop cannot keep restarting the server or reset a newer loop's
        /// connection.
        /// </summary>
        private volatile int generation;
        /// <summary>
        /// Set by the monitor loop after a server pass ends, letting Start stop waiting when the
        /// connection never became Ready; Start clears it before launching.
        /// </summary>
        private volatile bool passEnded;
        private ServiceCallback onConnected;
        private ServiceCallback onServiceExited;
        private ServiceCallback onSessionEnding; //当关闭窗口时, 会调用中心的回调函数。
        /// <summary>
        /// Kills each running process whose name is the first decStr result, cut at the last
        /// occurrence of the second decStr value when that occurrence is past position 0. Each
        /// process is killed and waited for before the next, a failure on one is logged and the
        /// loop goes on, and every Process object is disposed.
        /// </summary>
        private void KillGrpcProcesses()
        {
            //关闭grpc服务
            try
            {
                //获取进程名称，
                String fname = Prinelio.PrinelioHelper.decStr("5qMqZKykvwEuIEiEU5BGZQ", "Grpc", "");
                int indOf = fname.LastIndexOf(Prinelio.PrinelioHelper.decStr("aHK8XziwyBYrahPE4ZEIsw", "Grpc", ""));
                if (indOf > 0)
                {
                    fname = fname.Remove(indOf);
                }
                foreach (Process process in Process.GetProcessesByName(fname))
                {
                    //关闭进程
                    try
                    {
                        process.Kill();
                        process.WaitForExit();
                    }
                    catch (Exception eex)
                    {
                        Log4NetService.NotesToFile(eex.Message);
                    }
                    finally
                    {
                        process.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ex.Message);
            }

        }

        /// <summary>
        /// Clears the connection so GetClient returns null and Start sees a non-Ready state.
        /// Interlocked.Exchange takes the channel out atomically, so when Stop and the monitor loop
        /// both reset, only the caller that receives the non-null channel shuts it down; the
        /// shutdown task is not awaited.
        /// </summary>
        private void ResetState()
        {
            channelState = ChannelState.Idle;
            client = null;
            port = 0;
            Interlocked.Exchange(ref grpcChannel, null)?.ShutdownAsync();
        }
        /// <summary>
        /// Opens a channel to the server on port p and polls its state every 500 ms, up to 120 *
        /// 1000 / 500 = 240 checks, about two minutes of sleeping. On Ready it builds the client,
        /// records the state and raises onConnected on the calling thread; on timeout or exception
        /// it logs and returns false.
        /// </summary>
        private bool ConnectClient(int p)
        {
            try
            {
                List<ChannelOption> lstOpts = new List<ChannelOption>
                            {
                                new ChannelOption(Prinelio.PrinelioHelper.decStr("Xugpo/MI6Fbv8KR4tkzgbA", "Grpc", ""), 104857600),
                                new ChannelOption(Prinelio.PrinelioHelper.decStr("fi63oz3whW7RGJQKZaDIig", "Grpc", ""), 104857600),
                            };
                String url = string.Format(Prinelio.PrinelioHelper.decStr("RspaW1fWK27fNCfY+C0Wtg", "Grpc", ""), p);
                Channel channel = new Channel(url, ChannelCredentials.Insecure, lstOpts);
                // Stored before the wait so ResetState can shut this channel down even if it never
                // becomes Ready.
                grpcChannel = channel;
                channel.ConnectAsync();
                for (int i = 0; i < 120 * 1000; i += 500)
                {
                    if (channel.State == ChannelState.Ready)
                    {
                        client = new EvdaRenAiFoodClient(channel);
                        channelState = channel.State;


                        // 处理回调
                        onConnected?.Invoke();
                        return true;
                    }
                    // Updated on every check so Start's waiting loop sees intermediate states.
                    channelState = channel.State;
                    Thread.Sleep(500);
                }

                Log4NetService.NotesToFile(string.Format(Prinelio.PrinelioHelper.decStr("w+6wWBcWchom4TE/riYocBRJbHcW64gba8wuN1SE1ik=", "Grpc", ""), channel.State));
                return false;

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(string.Format(Prinelio.PrinelioHelper.decStr("GbQ/s3quypAzvrwTVyR11kPFw35kGjit2dHcxioyigg=", "Grpc", ""), ex));
                return false;
            }
        }
        /// <summary>
        /// Starts the server process and blocks the monitor thread for that process's whole life;
        /// the monitor loop treats returning from here as the end of a pass. It returns at once if
        /// the service is stopped, if Process.Start reports failure, or if the client cannot
        /// connect.
        /// </summary>
        private void RunGrpcServer(int aiServicePort, string hostIp, string hostPort)
        {
            {
                try
                {
                    if (isStopped)
                    {
                        return;
                    }
                    string arguments = string.Format(Prinelio.PrinelioHelper.decStr("WlUtaJIpXG4ZYKa0JX1MLFJgJkaIgh4CFvUDVSFYPB+Z/jA09nKXWkj/lYKFb5gUkXXg+eN5l9E=", "Grpc", ""), aiServicePort, hostIp, hostPort);
                    Log4NetService.NotesToFile(Prinelio.PrinelioHelper.decStr("CHwDVEogehN8HpN37CB8eaycJ8gUF/zUofubYwxh2Sw=", "Grpc", "") + arguments + Prinelio.PrinelioHelper.decStr("802NxZvefbJvwRx7zvEL4Q", "Grpc", ""));
                    ProcessStartInfo startInfo = new ProcessStartInfo()
                    {
                        FileName = grpcPath + Prinelio.PrinelioHelper.decStr("jUgHSf1uEw13NLdeTumZ4w", "Grpc", ""),
                        Arguments = arguments,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        StandardOutputEncoding = Encoding.UTF8,
                        CreateNoWindow = true,
                        RedirectStandardError = true,
                        StandardErrorEncoding = Encoding.UTF8,
                        // 设置工作目录
                        WorkingDirectory = grpcPath
                    };

                    // 设置环境变量
                    startInfo.EnvironmentVariables.Add(Prinelio.PrinelioHelper.decStr("QpCpBqOzCvAvAn5Q2uuyu0/lLCpijilsOBSU7+rkNT8=", "Grpc", ""),Prinelio.PrinelioHelper.decStr("QpCpBqOzCvAvAn5Q2uuyu0/lLCpijilsOBSU7+rkNT8=", "Grpc", ""));

                    using Process process = new Process
                    {
                        StartInfo = startInfo
                    };

                    bool success = process.Start();
                    if (!success)
                    {
                        Log4NetService.NotesToFile(Prinelio.PrinelioHelper.decStr("Zb6ynEj3KXNWlD0tft9DDFdLfNh3JWNngJY/UcBcKKQups1LnQ7KDBQ/FLC1A9exc++qIBQgl5c=", "Grpc", ""));
                        return;
                    }
                    // Handlers are attached before BeginErrorReadLine and BeginOutputReadLine,
                    // since the redirected streams raise no line events until those calls are
                    // made.
                    process.OutputDataReceived += (s, e) => Log4NetService.NotesToFile(Prinelio.PrinelioHelper.decStr("nRjr/tVVgq0U1X731UF0Qg", "Grpc", "") + e.Data);
                    process.ErrorDataReceived += updateErrorReceived;
                    process.BeginErrorReadLine();
                    process.BeginOutputReadLine();

                    // 等待grpc服务端启动完成，就是客户端能连接到它。
                    if (!ConnectClient(aiServicePort))
                    {
                        // Close releases the Process object but does not end the process; the next
                        // monitor pass begins with KillGrpcProcesses, which removes a server still
                        // running under that name.
                        process.Close();
                        return;
                    }
                    Log4NetService.NotesToFile(Prinelio.PrinelioHelper.decStr("VVjk3T0L1LKo3+dwdPILPFfnSSkXLfqXrhdmsAlHIfs=", "Grpc", ""));
                    // Blocks until the server exits, including when Stop kills it; only then does
                    // the monitor loop move on.
                    process.WaitForExit();
                    Log4NetService.NotesToFile(string.Format(Prinelio.PrinelioHelper.decStr("ni7dwUkK/qsQRcn5zddlU7Airolc6pBpMW/T0j8PhzY=", "Grpc", ""), process.ExitCode));
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile(string.Format(Prinelio.PrinelioHelper.decStr("07lpiBYXDBx/6XwZrTPHonCWr2GK18iWdCMN82zSs3o=", "Grpc", ""), ex));
                }
            }
        }
        /// <summary>
        /// Runs the restart loop on a thread-pool task and returns immediately. After each pass, if
        /// this loop is still current, it marks the pass ended and resets the connection, then
        /// raises onServiceExited and waits 100 ms before restarting. An exception in a pass is
        /// logged and the loop continues.
        /// </summary>
        private void StartMonitor(string hostIp, string port)
        {
            // Captured outside the task so the loop compares against the generation when this
            // Start ran, not a later one.
            int loopGeneration = generation;
            Task.Run(() =>
            {
                bool firstRun = true;
                while (!isStopped && loopGeneration == generation)
                {
                    try
                    {
                        if (firstRun)
                        {
                            Log4NetService.NotesToFile(Prinelio.PrinelioHelper.decStr("oWckN9qWadQO1s1azAS65K11YRoKesoH5CIGwFWDMLs=", "Grpc", ""));
                            firstRun = false;
                        }
                        else
                        {
                            Log4NetService.NotesToFile(Prinelio.PrinelioHelper.decStr("SP1cZ/cNXue7Rj5j8iMaVwjuhU8iUQukxjVK5xUTV00=", "Grpc", ""));
                        }
                        // 确保上一个grpc服务端已经关闭了
                        KillGrpcProcesses();
                        // A fresh port every pass; SetPort makes it visible through GetPort before
                        // the server starts.
                        int prot = AIBusiness.Evdaren.AiTools.GetRandomPort();
                        SetPort(prot);
                        RunGrpcServer(prot, hostIp, port);
                        // 被后一次Start取代的循环不再改动新循环的连接
                        if (loopGeneration == generation)
                        {
                            passEnded = true;
                            ResetState();
                        }

                        // Raised after every pass, including passes ended by Stop and passes of a
                        // superseded loop.
                        onServiceExited?.Invoke();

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
        /// Only sets isStopped and raises onSessionEnding; the running server is not killed here,
        /// but once it exits the monitor loop starts no new one.
        /// </summary>
        private void OnSessionEnding(object sender, SessionEndingEventArgs e)
        {
            try
            {
                isStopped = true;
                onSessionEnding?.Invoke();
                //e.Cancel是true时会中断关机  
                e.Cancel = false;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ex.Message);
            }
        }
        /// <summary>
        /// Returns true at once if already running. Otherwise it starts the monitor loop and blocks
        /// the caller, checking every 10 ms, until the channel is Ready or the first pass ends. It
        /// has no timeout of its own, so a server that never connects holds it for ConnectClient's
        /// two minutes of polling. On failure it calls Stop and returns false.
        /// </summary>
        public bool Start(string grpcIp, string grpcPort, string grpcPath = ".")
        {
            try
            {
                if (!isStopped)
                {
                    Log4NetService.NotesToFile(Prinelio.PrinelioHelper.decStr("s6KDHkho0lu26t09Gv+gdVakg2VAxEoS9U/8t0OkfBJU8sKgIaRAJW137MZXq+U2", "Grpc", ""));
                    return true; // 也是返回成功
                }
                this.grpcPath = grpcPath;

                // Bumped before isStopped is cleared so an older monitor loop still inside a pass
                // sees a different generation and exits after it.
                generation++;
                passEnded = false;
                isStopped = false;
                StartMonitor(grpcIp, grpcPort);
                //注册windows关机事件
                SystemEvents.SessionEnding -= OnSessionEnding;
                SystemEvents.SessionEnding += new SessionEndingEventHandler(OnSessionEnding);
                // 处理事件需要时间，循环等待，直到连接就绪或首轮结束。
                int tween = 10;
                while (channelState != ChannelState.Ready && !passEnded)
                {
                    Thread.Sleep(tween);
                }
                // Reached when passEnded was set without a Ready state; Stop sets isStopped so the
                // monitor loop does not retry.
                if (channelState != ChannelState.Ready)
                {
                    Stop();
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// isStopped is set first so the monitor loop will not restart. Killing the processes makes
        /// the pending WaitForExit in RunGrpcServer return, after which that loop resets state
        /// again (the channel is already null), raises onServiceExited and exits.
        /// </summary>
        public void Stop()
        {
            isStopped = true;
            SystemEvents.SessionEnding -= OnSessionEnding;
            ResetState();
            KillGrpcProcesses();
        }
        
        /// <summary>
        /// Logs each server stderr line only while the service is running, so output produced while
        /// Stop kills the process is dropped.
        /// </summary>
        private void updateErrorReceived(object sendProcess, DataReceivedEventArgs outLine)
        {
            if (!isStopped)
            {
                Log4NetService.NotesToFile(Prinelio.PrinelioHelper.decStr("/RzDV57GoUrWMbB7T1u2PQSb69UFlJ9Dj371/iundWc=", "Grpc", "") + outLine.Data);
            }
        }

        public int GetPort()
        {
            return port;
        }

        private void SetPort(int value)
        {
            port = value;
        }
        /// <summary>
        /// Null until ConnectClient succeeds and again after each ResetState, so callers must check
        /// before use.
        /// </summary>
        public EvdaRenAiFoodClient GetClient()
        {
            return client;
        }

        private void SetClient(EvdaRenAiFoodClient value)
        {
            client = value;
        }

        public ServiceCallback GetOnConnected()
        {
            return onConnected;
        }

        public void SetOnConnected(ServiceCallback value)
        {
            onConnected = value;
        }

        public ServiceCallback GetOnServiceExited()
        {
            return onServiceExited;
        }

        public void SetOnServiceExited(ServiceCallback value)
        {
            onServiceExited = value;
        }

        public ServiceCallback GetOnSessionEnding()
        {
            return onSessionEnding;
        }

        public void SetOnSessionEnding(ServiceCallback value)
        {
            onSessionEnding = value;
        }
    }
}
namespace ComBusinessLayer.AIBusiness.Evdaren
{
    public class AiTools
    {
        /// <summary>
        /// Draws ports in 10000..44999 (the upper bound of Next is exclusive) from a new Random on
        /// each call. It retries while an active TCP listener already holds the drawn port; only
        /// listening TCP ports are checked.
        /// </summary>
        public static int GetRandomPort()
        {
            Random rd = new Random();
            int port = rd.Next(10000, 45000);
            while (IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(p => p.Port == port))
            {
                port = rd.Next(10000, 45000);
            }
            return port;
        }
    }
}
