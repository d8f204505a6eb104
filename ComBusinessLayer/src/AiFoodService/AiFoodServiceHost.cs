/*
 * Keeps an external service process running and exposes a gRPC client to it. Start launches a
 * background loop and blocks until the channel reports Ready or the first pass ends. Each pass of
 * the loop kills leftover instances, picks a free port, runs the process and connects to it. When
 * the process exits or the connection fails, the loop resets the client and port, raises Exited and
 * starts again. This repeats until stopped is set by Stop or by the session ending.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Microsoft.Win32;
using SeviceLayer;
using EvdaRen.ZalvaVel.EvdaRenAiFood;
using SessionEndingEventArgs = Microsoft.Win32.SessionEndingEventArgs;

namespace AiFoodService;

internal class AiFoodServiceHost
{
	public delegate void ServiceEventHandler();

	private int port;

	/// <summary>
	/// Volatile because the loop task writes it while Start polls it from the caller's thread, and
	/// Start's wait ends only when it becomes Ready.
	/// </summary>
	private volatile ChannelState channelState;

	private EvdaRenAiFoodClient client;

	private Channel serviceChannel;

	private ServiceEventHandler startedHandler;

	private ServiceEventHandler exitedHandler;

	private ServiceEventHandler sessionEndingHandler;

	public int Port
	{
		get { return port; }
		private set { port = value; }
	}

	public EvdaRenAiFoodClient Client
	{
		get { return client; }
		private set { client = value; }
	}

	public ServiceEventHandler Started
	{
		get { return startedHandler; }
		set { startedHandler = value; }
	}

	public ServiceEventHandler Exited
	{
		get { return exitedHandler; }
		set { exitedHandler = value; }
	}

	public ServiceEventHandler SessionEnding
	{
		get { return sessionEndingHandler; }
		set { sessionEndingHandler = value; }
	}

	private string workingDirectory = sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(825944758 - 480599348) ^ 345279420);

	/// <summary>
	/// Starts true so the first Start call launches the loop. Setting it true ends the loop after
	/// the current run and makes RunService return without launching.
	/// </summary>
	private volatile bool stopped = true;

	/// <summary>
	/// Raised by each Start, so that a loop an earlier Start launched ends after its current run.
	/// </summary>
	private volatile int generation;

	private volatile bool passEnded;

	private void KillServiceProcesses()
	{
		try
		{
			string processName = sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked((-656164553) ^ -656358379));
			// The text from the last occurrence of the separator onward is removed, but only when
			// the separator appears after position 0.
			int extensionIndex = processName.LastIndexOf(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked((1291443137 + 59980725) ^ 1351474076)));
			if (extensionIndex > 0)
			{
				processName = processName.Remove(extensionIndex);
			}
			Process[] processesByName = Process.GetProcessesByName(processName);
			Process[] array = processesByName;
			// Each kill is guarded separately, so one process that cannot be killed does not stop
			// the others from being tried.
			foreach (Process process in array)
			{
				try
				{
					process.Kill();
					process.WaitForExit();
				}
				catch (Exception ex)
				{
					Log4NetService.NotesToFile(ex.Message);
				}
				finally
				{
					process.Dispose();
				}
			}
		}
		catch (Exception ex2)
		{
			Log4NetService.NotesToFile(ex2.Message);
		}
	}

	/// <summary>
	/// After this runs, Client is null and Port is 0 until the next successful connect, and Start's
	/// wait loop sees a non-Ready state.
	/// </summary>
	private void ResetConnection()
	{
		channelState = ChannelState.Idle;
		Client = null;
		Port = 0;
		Interlocked.Exchange(ref serviceChannel, null)?.ShutdownAsync();
	}

	private bool TryConnect(int servicePort)
	{
		try
		{
			List<ChannelOption> options =
			[
				new(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(826880235 ^ 826953127), 104857600),
				new(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(238832037 ^ 239023147), 104857600)
			];
			Channel channel = new(string.Format(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1294168018 ^ -1293947420), servicePort),
				ChannelCredentials.Insecure, options);
			serviceChannel = channel;
			channel.ConnectAsync();
			// Checks every 500 ms while i runs from 0 to 29500, which is 60 checks or about 30
			// seconds. channelState is refreshed each round for Start's wait loop.
			for (int i = 0; i < 30000; i += 500)
			{
				if (channel.State == ChannelState.Ready)
				{
					Client = new EvdaRenAiFoodClient(channel);
					channelState = channel.State;
					// Started is raised on the loop task's thread, not on the thread that called
					// Start.
					Started?.Invoke();
					return true;
				}

				channelState = channel.State;
				Thread.Sleep(500);
			}

			Log4NetService.NotesToFile(string.Format(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(52761169 ^ 52850617), channel.State));
			return false;
		}
		catch (Exception ex)
		{
			Log4NetService.NotesToFile(string.Format(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1040539227 ^ 1875105865 ^ 1371928670), ex));
			return false;
		}
	}

	private void RunService(int servicePort, string firstArgument, string secondArgument)
	{
		try
		{
			// Keeps a Stop that lands between loop passes from launching a new process.
			if (stopped)
			{
				return;
			}

			string arguments = string.Format(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked((-1924785214) ^ -1924831878)), servicePort, firstArgument, secondArgument);
			Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked((789247299 + 1582116951) ^ -1923392642)) + arguments + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u((-1570900418 >> 2) ^ -392953183));
			ProcessStartInfo processStartInfo = new(workingDirectory + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(434997628 ^ 435091014)),
				arguments)
			{
				UseShellExecute = false,
				CreateNoWindow = true,
				RedirectStandardError = true,
				StandardErrorEncoding = Encoding.UTF8,
				RedirectStandardOutput = true,
				StandardOutputEncoding = Encoding.UTF8,
				WorkingDirectory = workingDirectory
			};
			processStartInfo.EnvironmentVariables.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(713948520 ^ 713982478)), sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(397519797 ^ 397595711)));
			using Process process = new()
			{
				StartInfo = processStartInfo
			};
			if (!process.Start())
			{
				Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked((1626420551 - -1359527282) ^ -1308979935)));
				return;
			}

			process.OutputDataReceived += delegate(object _, DataReceivedEventArgs e)
			{
				Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked((-1774263152) ^ -1774359984)) + e.Data);
			};
			process.ErrorDataReceived += OnServiceErrorData;
			// Standard error is read asynchronously so this thread can block in WaitForExit below
			// while error lines keep being logged.
			process.BeginErrorReadLine();
			process.BeginOutputReadLine();
			// If the channel is not Ready in time, the process handle is only closed, not killed.
			// The next loop pass kills leftover instances by name.
			if (!TryConnect(servicePort))
			{
				process.Close();
				return;
			}

			Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u((-1439680075 >> 6) ^ -22331160));
			// Blocks the loop task for the whole life of the service. Returning from here is what
			// triggers the reset and restart in the loop.
			process.WaitForExit();
			Log4NetService.NotesToFile(string.Format(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked((-1138079237) ^ -1138112073)), process.ExitCode));
		}
		catch (Exception ex)
		{
			Log4NetService.NotesToFile(string.Format(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(1511440569 << 1 ^ -1272053296)), ex));
		}
	}

	private void StartServiceLoop(string firstArgument, string secondArgument)
	{
		int loopGeneration = generation;
		Task.Run(delegate
		{
			bool firstRun = true;
			while (!stopped && loopGeneration == generation)
			{
				try
				{
					if (firstRun)
					{
						Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked((-1157440856) ^ -1157540428)));
						firstRun = false;
					}
					else
					{
						Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked((((int)((uint)1696255132 >> 1)) ^ 848226584))));
					}

					// Runs before every launch, so an instance left running after a failed connect
					// is removed before a new one starts.
					KillServiceProcesses();
					int randomPort = ComBusinessLayer.AIBusiness.Evdaren.AiTools.GetRandomPort();
					Port = randomPort;
					RunService(randomPort, firstArgument, secondArgument);
					// Reached whenever RunService returns, whether the process exited, failed to
					// start or failed to connect, so Exited is raised in all these cases. A loop
					// that a later Start replaced leaves the new loop's connection alone.
					if (loopGeneration == generation)
					{
						passEnded = true;
						ResetConnection();
					}
					Exited?.Invoke();
					Thread.Sleep(100);
				}
				catch (Exception ex)
				{
					Log4NetService.NotesToFile(ex.Message);
				}
			}
		});
	}

	private void OnSessionEnding(object _, SessionEndingEventArgs e)
	{
		try
		{
			stopped = true;
			SessionEnding?.Invoke();
			// Only stops the loop and notifies subscribers. The running process is not killed
			// here.
			e.Cancel = false;
		}
		catch (Exception ex)
		{
			Log4NetService.NotesToFile(ex.Message);
		}
	}

	/// <summary>
	/// The wait returns true once the loop reaches Ready; if the first run ends before that, Start
	/// stops the host again and returns false. A call while already running logs a message and
	/// returns true.
	/// </summary>
	public bool Start(string firstArgument, string secondArgument, string serviceDirectory = ".")
	{
		try
		{
			if (stopped)
			{
				workingDirectory = serviceDirectory;
				generation++;
				passEnded = false;
				stopped = false;
				StartServiceLoop(firstArgument, secondArgument);
				SystemEvents.SessionEnding -= OnSessionEnding;
				SystemEvents.SessionEnding += OnSessionEnding;
				int interval = 10;
				while (channelState != ChannelState.Ready && !passEnded)
				{
					Thread.Sleep(interval);
				}

				if (channelState != ChannelState.Ready)
				{
					Stop();
					return false;
				}

				return true;
			}

			Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked((-1438322542) ^ -1438158438)));
			return true;
		}
		catch (Exception ex)
		{
			Log4NetService.NotesToFile(ex.Message);
			return false;
		}
	}

	/// <summary>
	/// stopped is set first so that, when the kill makes RunService return, the loop ends instead
	/// of relaunching.
	/// </summary>
	public void Stop()
	{
		stopped = true;
		SystemEvents.SessionEnding -= OnSessionEnding;
		ResetConnection();
		KillServiceProcesses();
	}

	private void OnServiceErrorData(object _, DataReceivedEventArgs e)
	{
		// Error lines that arrive after Stop are not logged.
		if (!stopped)
		{
			Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked((-904316457) ^ -904218369)) + e.Data);
		}
	}
}
