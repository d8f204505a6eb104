/*
 * The AI POS activation of the settings screen (SettingViewModel.AIActive -> AIFoodBusiness.Active),
 * against the stand-in program of stubs/AiFoodServer, which never activates a device: the licence
 * check stays in force. Set up as AI/AiFoodStartTests (a domain whose configuration file names the
 * stand-in program).
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ComBusinessLayer.AIBusiness;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.SetModels;
using Xunit;

namespace DravaTro.Tests.Orders
{
    public class AiActivationTests
    {
        public class ActivatePath : MarshalByRefObject
        {
            public string[] Run()
            {
                new DBModelHelper().CheckModelUpdate();
                // as after the login: the store whose contact the activation sends
                CommBusiness.systemParam = new Models.DtoModels.SystemParam { StoreInfo = new sys_store { name = "Demo Store", linkman = "Li Lei" } };
                // no platform chosen: refused before anything is started
                var none = AIFoodBusiness.Active(new AIPosParamDto { OpenFlag = "1", Platform = (int)EnumAIPlatform.None, CDKey = "CDKEY-TEST" });
                // AI recognition switched off: refused, as nothing was started
                var off = AIFoodBusiness.Active(new AIPosParamDto { OpenFlag = "0", Platform = (int)EnumAIPlatform.EvdaRen, CDKey = "CDKEY-TEST" });
                var active = AIFoodBusiness.Active(new AIPosParamDto { OpenFlag = "1", Platform = (int)EnumAIPlatform.EvdaRen, CDKey = "CDKEY-TEST" });
                var state = AIFoodBusiness.GetActivateState();
                return new[] { none.Success.ToString(), off.Success.ToString(), active.Success.ToString(), state.Success.ToString() };
            }
        }

        [Fact]
        public void Activation_with_a_key_the_ai_program_refuses_leaves_the_device_not_activated()
        {
            string program = null;
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null && program == null; dir = dir.Parent)
            {
                var bin = Path.Combine(dir.FullName, "stubs", "AiFoodServer", "bin");
                if (Directory.Exists(bin)) program = Directory.GetFiles(bin, "AiFoodServer.exe", SearchOption.AllDirectories).FirstOrDefault();
            }
            Assert.True(program != null, "stubs/AiFoodServer is not built");
            string config = Path.GetTempFileName();
            File.WriteAllText(config, "<configuration><appSettings><add key=\"AIFoodProgram\" value=\"" + program + "\"/><add key=\"AIVendorCode\" value=\"pos-test\"/><add key=\"AIVendorKey\" value=\"" + new string('0', 32) + "\"/></appSettings></configuration>");
            var domain = AppDomain.CreateDomain("ai-activate", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                var path = (ActivatePath)domain.CreateInstanceAndUnwrap(typeof(ActivatePath).Assembly.FullName, typeof(ActivatePath).FullName);
                var run = Task.Run(() => path.Run());
                Assert.True(run.Wait(TimeSpan.FromSeconds(60)), "the AI program did not come up");
                Assert.Equal(new[] { "False", "False", "False", "False" }, run.Result);
            }
            finally
            {
                File.Delete(config);
            }
        }
    }
}
