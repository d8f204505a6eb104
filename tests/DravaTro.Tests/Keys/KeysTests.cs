using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.Keys
{
    /// <summary>The settings screen's shortcut keys after an online login on the head-office stand-in's shipped seed.</summary>
    [Collection("HeadOffice")]
    public class KeysTests
    {
        readonly HeadOfficeFixture headOffice;

        public KeysTests(HeadOfficeFixture headOffice)
        {
            this.headOffice = headOffice;
        }

        [Fact]
        public void A_key_changed_on_the_settings_screen_is_shown_at_its_next_opening_and_kept_by_the_next_save()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<KeysProbe>();
                probe.Login(headOffice.Url);
                // the defaults stored at the main window's start: none for clear-table and quantity, CTRL+J for pack
                Assert.Equal(new[] { "", "", "CTRL+J" }, probe.Open());
                // the POS quantity box takes F7, free, and refuses F3, the spec-and-cooking key's default
                Assert.True(probe.PosKeyFree("F7"));
                Assert.False(probe.PosKeyFree("F3"));
                probe.Type("LeftCtrl+Q", "F7", "F9");
                probe.Save();

                var changed = new[] { "LeftCtrl+Q", "F7", "F9" };
                Assert.Equal(changed, probe.Open());
                probe.Save();
                Assert.Equal(changed, probe.Open());
            }
        }
    }
}
