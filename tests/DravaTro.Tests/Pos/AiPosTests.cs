/*
 * The AI recognition POS (AIPosManageView) as it starts: run the AI service, read its activation, then
 * resume matching so that recognised dishes reach the screen's callback, which adds them. Against the
 * stand-in of stubs/AiFoodServer the device is never activated, so nothing may be recognised or added,
 * and saving the learned data stops at the activation check: the licence check stays in force.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ComBusinessLayer.AIBusiness;
using ComBusinessLayer.BaseBusiness;
using Xunit;

namespace DravaTro.Tests.Pos
{
    public class AiPosTests
    {
        public class AiPosStart : MarshalByRefObject
        {
            // As AIPosManageView.Init and PosManageViewModel (AiReStart) call it: run value, activation,
            // IsActive as the view sets it, matching replies received; then the save-learning button.
            public string[] Run()
            {
                CommBusiness.aiPosParam.OpenFlag = "1";
                CommBusiness.aiPosParam.Platform = (int)EnumAIPlatform.EvdaRen;
                AIFoodBusiness.SetAIPlatfom();
                int replies = 0;
                var callBack = new DelegateAIFoodFunc();
                callBack.showEvdaRenMatchReplyFunc = reply => { Interlocked.Increment(ref replies); return true; };
                var run = AIFoodBusiness.Run(callBack);
                if (!run.Success)
                {
                    return new[] { run.Message };
                }
                var state = AIFoodBusiness.GetActivateState();
                AIFoodBusiness.IsActive = state.Success;
                AIFoodBusiness.AiMatchControl(1);
                Thread.Sleep(2000);
                // the save-learning button (AiSaveLearnData)
                var save = AIFoodBusiness.SaveStudyData();
                return new[] { run.Success.ToString(), state.Success.ToString(), AIFoodBusiness.IsActive.ToString(), replies.ToString(), save.Success + " " + save.Message };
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

        [Fact]
        public void The_AI_POS_recognises_and_adds_nothing_while_the_device_is_not_activated()
        {
            string program = StandInProgram();
            Assert.True(program != null, "stubs/AiFoodServer is not built");
            // Mono reads a configuration file once per domain: the AI settings get a domain of their own.
            string config = Path.GetTempFileName();
            File.WriteAllText(config, "<configuration><appSettings><add key=\"AIFoodProgram\" value=\"" + program + "\"/><add key=\"AIVendorCode\" value=\"pos-test\"/><add key=\"AIVendorKey\" value=\"" + new string('0', 32) + "\"/></appSettings></configuration>");
            var domain = AppDomain.CreateDomain("aipos", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = config,
            });
            try
            {
                var start = (AiPosStart)domain.CreateInstanceAndUnwrap(typeof(AiPosStart).Assembly.FullName, typeof(AiPosStart).FullName);
                var run = Task.Run(() => start.Run());
                Assert.True(run.Wait(TimeSpan.FromSeconds(90)), "the AI program did not come up");

                // run, activation state, IsActive, match replies, save-learning refused at the activation check
                Assert.Equal(new[] { "True", "False", "False", "0", "False AI未授权服务未开启" }, run.Result);
            }
            finally
            {
                File.Delete(config);
            }
        }
    }
}
