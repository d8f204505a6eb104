/*
 * The AI food-recognition start path (AiGrpc -> EvdarenGrpc -> OpenApiQuery), run against the
 * stand-in program of stubs/AiFoodServer, which the solution builds. The AIFoodProgram setting
 * points OpenApiQuery at it. Each run gets an application domain of its own whose configuration
 * file holds that setting, since Mono reads the configuration file only once per domain.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ComBusinessLayer.AIBusiness.Evdaren;
using EvdaRen.ZalvaVel;
using Xunit;

namespace DravaTro.Tests.AI
{
    public class AiFoodStartTests
    {
        public class StartPath : MarshalByRefObject
        {
            public string[] Run(string vendorKey)
            {
                var aiGrpc = new AiGrpc();
                var run = aiGrpc.Run("pos-test", vendorKey, () => { });
                if (run.Code != StatusCode.Success)
                {
                    return new[] { run.Code + " " + run.Msg };
                }
                var version = aiGrpc.GetVersion();
                var device = aiGrpc.GetDeviceInfo();
                var state = aiGrpc.GetActivateState();
                var activate = aiGrpc.Activate("CD-KEY", "shop", "contact", "13800000000");
                return new[] { run.Msg, version.Status.Code + " " + version.SdkVer, device.Status.Code + " " + device.Sn, state.Code.ToString(), activate.Code.ToString() };
            }
        }

        private static string StandInProgram()
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var bin = Path.Combine(dir.FullName, "stubs", "AiFoodServer", "bin");
                if (Directory.Exists(bin))
                {
                    return Directory.GetFiles(bin, "AiFoodServer.exe", SearchOption.AllDirectories).FirstOrDefault();
                }
            }
            return null;
        }

        private static string[] RunStartPath(string vendorKey)
        {
            string program = StandInProgram();
            Assert.True(program != null, "stubs/AiFoodServer is not built");
            string config = Path.GetTempFileName();
            File.WriteAllText(config, "<configuration><appSettings><add key=\"AIFoodProgram\" value=\"" + program + "\"/></appSettings></configuration>");
            var domain = AppDomain.CreateDomain("ai", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = config,
            });
            try
            {
                var startPath = (StartPath)domain.CreateInstanceAndUnwrap(typeof(StartPath).Assembly.FullName, typeof(StartPath).FullName);
                var run = Task.Run(() => startPath.Run(vendorKey));
                Assert.True(run.Wait(TimeSpan.FromSeconds(60)), "the AI program did not come up");
                return run.Result;
            }
            finally
            {
                // The domain is not unloaded: OpenApiQuery's loop keeps waiting on the started
                // program, which ends with this process.
                File.Delete(config);
            }
        }

        [Fact]
        public void RunRefusesAVendorKeyThatIsNot32Characters()
        {
            Assert.Equal(new[] { "ErrParams VendorKey is error." }, RunStartPath(new string('0', 31)));
        }
    }
}
