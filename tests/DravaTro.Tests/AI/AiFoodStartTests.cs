/*
 * The AI food-recognition start path (AIFoodBusiness -> EvdaRenAIFoodBusiness -> AiGrpc -> EvdarenGrpc ->
 * OpenApiQuery), run against the
 * stand-in program of stubs/AiFoodServer, which the solution builds. The AIFoodProgram setting
 * points OpenApiQuery at it. Each run gets an application domain of its own whose configuration
 * file holds that setting, since Mono reads the configuration file only once per domain.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ComBusinessLayer.AIBusiness;
using ComBusinessLayer.BaseBusiness;
using Xunit;

namespace DravaTro.Tests.AI
{
    public class AiFoodStartTests
    {
        public class StartPath : MarshalByRefObject
        {
            // As the program joins it: MainViewModel sets the platform from the AI parameters,
            // AIPosManageView runs the service, then reads device, version and activation.
            public string[] Run()
            {
                CommBusiness.aiPosParam.OpenFlag = "1";
                CommBusiness.aiPosParam.Platform = (int)EnumAIPlatform.EvdaRen;
                AIFoodBusiness.SetAIPlatfom();
                var run = AIFoodBusiness.Run(new DelegateAIFoodFunc());
                if (!run.Success)
                {
                    return new[] { run.Message };
                }
                AIFoodBusiness.GetDeviceInfo();
                AIFoodBusiness.GetVersion();
                var state = AIFoodBusiness.GetActivateState();
                return new[] { run.Message, AIFoodBusiness.aiSDKInfo.sdkversion, state.Success.ToString() };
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

        private static string[] RunStartPath(string vendorKey, string program = null)
        {
            program = program ?? StandInProgram();
            Assert.True(program != null, "stubs/AiFoodServer is not built");
            string config = Path.GetTempFileName();
            File.WriteAllText(config, "<configuration><appSettings><add key=\"AIFoodProgram\" value=\"" + program + "\"/><add key=\"AIVendorCode\" value=\"pos-test\"/><add key=\"AIVendorKey\" value=\"" + vendorKey + "\"/></appSettings></configuration>");
            var domain = AppDomain.CreateDomain("ai", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = config,
            });
            try
            {
                var startPath = (StartPath)domain.CreateInstanceAndUnwrap(typeof(StartPath).Assembly.FullName, typeof(StartPath).FullName);
                var run = Task.Run(() => startPath.Run());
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
            Assert.Equal(new[] { "VendorKey is error." }, RunStartPath(new string('0', 31)));
        }

        [Fact]
        public void RunReportsAFailureWhenTheAiProgramDoesNotStart()
        {
            // The file is there but is no program: its start fails, and Run must say so rather
            // than wait for ever.
            string notAProgram = Path.GetTempFileName();
            try
            {
                Assert.Equal(new[] { "connect fail" }, RunStartPath(new string('0', 32), notAProgram));
            }
            finally
            {
                File.Delete(notAProgram);
            }
        }
    }
}
