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

        [Fact]
        public void A_751912V_frame_gives_its_weight_with_its_sign()
        {
            // "HD", ten characters, the sign byte (20 space, 2D minus), the weight's seven characters "001.250" in hex
            string frame = "HD0000000000{0}3030312E32353000000000";
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<DevicesProbe>();
                Assert.Equal(new[] { 1m, 1.25m }, probe.PackFrame("751912V", string.Format(frame, "20")));
                Assert.Equal(new[] { 1m, -1.25m }, probe.PackFrame("751912V", string.Format(frame, "2D")));
            }
        }

        [Fact]
        public void A_KSI_500_frame_whose_start_arrives_alone_gives_its_weight()
        {
            // the "ST" chunk, then the rest: "wn", 18 characters, the unit pair (00 kg), "001.250" in hex, padding
            string rest = "wn000000000000000000" + "00" + "3030312E323530" + new string('0', 30);
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal(new[] { 1m, 1.25m }, folder.Create<DevicesProbe>().PackFrame("KSI_500", "ST,GS,", rest));
            }
        }
    }
}
