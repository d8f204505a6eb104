using DravaTro.Tests.SeviceLayer;
using Xunit;

namespace DravaTro.Tests.Devices
{
    /// <summary>The electronic scale's readings: serial weights converted to the unit set, packet frames parsed.</summary>
    public class DevicesTests
    {
        [Fact]
        public void A_serial_reading_read_twice_in_jin_gives_the_same_weight_both_times()
        {
            using (var folder = new ProgramFolderCopy())
            {
                // 1.25 kg read in unit 02 (jin) is 2.5 on each read until the next reading
                Assert.Equal(new[] { 2.5m, 2.5m }, folder.Create<DevicesProbe>().ComWeightTwice("台秤", "02", 1.25m));
            }
        }
    }
}
