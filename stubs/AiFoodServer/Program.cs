/*
 * STAND-IN, not the vendor's program. The AI food-recognition vendor's local program (started by
 * ComBusinessLayer's OpenApiQuery / EvdarenGrpc with the arguments "<port> <authKey> <deviceId>" and then reached
 * by gRPC on 127.0.0.1:<port>) cannot be had. This plain gRPC server answers the RPCs of the
 * EvdaRenAiFood service that the client calls. It holds no recognition engine, no camera and no
 * key: the version and device info describe this stand-in, and the device is never activated
 * (GetActivateState answers ErrNotActivate, Activate always fails, and every RPC that needs an
 * activated engine answers ErrNotActivate).
 * Run: mono AiFoodServer.exe <port> [authKey] [deviceId]. It listens on 127.0.0.1 only and ends
 * when it is killed or when the process that started it ends.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using EvdaRen.ZalvaVel;
using StatusCode = EvdaRen.ZalvaVel.StatusCode;

namespace AiFoodServer
{
    internal class AiFoodService : EvdaRenAiFood.EvdaRenAiFoodBase
    {
        private readonly string deviceId;

        public AiFoodService(string deviceId)
        {
            this.deviceId = deviceId;
        }

        private static PublicReply NotActivated()
        {
            return new PublicReply { Code = StatusCode.ErrNotActivate, Msg = "not activated" };
        }

        public override Task<GetVersionReply> GetVersion(EmptyParams request, ServerCallContext context)
        {
            return Task.FromResult(new GetVersionReply
            {
                Status = new PublicReply { Code = StatusCode.Success, Msg = "stand-in" },
                SdkVer = "stand-in " + typeof(AiFoodService).Assembly.GetName().Version,
                IdentifyModelVer = "",
                LearningModelVer = "",
                CameraLibVer = "",
            });
        }

        public override Task<GetDeviceInfoReply> GetDeviceInfo(EmptyParams request, ServerCallContext context)
        {
            // The device is identified by the id it was started with; no activation has been made.
            return Task.FromResult(new GetDeviceInfoReply
            {
                Status = new PublicReply { Code = StatusCode.Success, Msg = "stand-in" },
                Sn = deviceId,
                ShopCode = "",
                ActivateInfo = new ActivateParams(),
            });
        }

        public override Task<PublicReply> GetActivateState(EmptyParams request, ServerCallContext context)
        {
            return Task.FromResult(NotActivated());
        }

        public override Task<PublicReply> Activate(ActivateParams request, ServerCallContext context)
        {
            // The stand-in holds no key and checks none: every CD key is refused.
            var msg = string.IsNullOrWhiteSpace(request.CdKey) ? "cdKey is empty" : "activation refused by the stand-in";
            return Task.FromResult(new PublicReply { Code = StatusCode.ErrActivateFailed, Msg = msg });
        }

        public override async Task ListenAiMatchResult(EmptyParams request, IServerStreamWriter<ListenAiMatchResultReply> responseStream, ServerCallContext context)
        {
            await responseStream.WriteAsync(new ListenAiMatchResultReply { Status = NotActivated() });
        }

        public override Task<GetCameraListReply> GetCameraList(EmptyParams request, ServerCallContext context)
        {
            return Task.FromResult(new GetCameraListReply { Status = NotActivated() });
        }

        public override Task<PublicReply> OpenCamera(OpenCameraParams request, ServerCallContext context) { return Task.FromResult(NotActivated()); }
        public override Task<PublicReply> AiMatchControl(AiMatchControlParams request, ServerCallContext context) { return Task.FromResult(NotActivated()); }
        public override Task<PublicReply> AiMark(AiMarkParams request, ServerCallContext context) { return Task.FromResult(NotActivated()); }
        public override Task<PublicReply> LearnDataFlush(EmptyParams request, ServerCallContext context) { return Task.FromResult(NotActivated()); }
        public override Task<PublicReply> LearnDataClear(EmptyParams request, ServerCallContext context) { return Task.FromResult(NotActivated()); }
        public override Task<PublicReply> LearnDataImport(LearnDataImportParams request, ServerCallContext context) { return Task.FromResult(NotActivated()); }
        public override Task<PublicReply> PluDataDelete(PluDataDeleteParams request, ServerCallContext context) { return Task.FromResult(NotActivated()); }
        public override Task<PublicReply> PluDataUpdate(PluDataUpdateParams request, ServerCallContext context) { return Task.FromResult(NotActivated()); }

        public override Task<LearnDataExportReply> LearnDataExport(LearnDataExportParams request, ServerCallContext context)
        {
            return Task.FromResult(new LearnDataExportReply { Status = NotActivated() });
        }

        public override Task<PluFeatQueryReply> PluFeatQuery(PluFeatQueryParams request, ServerCallContext context)
        {
            return Task.FromResult(new PluFeatQueryReply { Status = NotActivated() });
        }
    }

    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: AiFoodServer <port> [authKey] [deviceId]");
                return 2;
            }
            string deviceId = args.Length > 2 ? args[2] : "";

            var server = new Server
            {
                Services = { EvdaRenAiFood.BindService(new AiFoodService(deviceId)) },
                Ports = { new ServerPort("127.0.0.1", port, ServerCredentials.Insecure) },
            };
            server.Start();
            Console.Error.WriteLine("AiFoodServer stand-in listening on 127.0.0.1:" + port);

            // Ends with the program that started it (on Linux the parent id changes when it exits).
            int parent = ParentId();
            while (parent <= 1 || ParentId() == parent)
            {
                Thread.Sleep(1000);
            }
            server.ShutdownAsync().Wait();
            return 0;
        }

        private static int ParentId()
        {
            try
            {
                // /proc/self/stat: "pid (comm) state ppid ..."; comm may hold spaces, so read after ')'.
                string stat = File.ReadAllText("/proc/self/stat");
                return int.Parse(stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1]);
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
