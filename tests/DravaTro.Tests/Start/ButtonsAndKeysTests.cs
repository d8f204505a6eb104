using DravaTro.Tests.SeviceLayer;
using Xunit;

namespace DravaTro.Tests.Start
{
    /// <summary>Function buttons and shortcut keys keep one row each across starts and settings saves.</summary>
    public class ButtonsAndKeysTests
    {
        [Fact]
        public void Two_logins_leave_one_row_per_button_and_a_moved_button_stays_moved()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<ButtonsAndKeysProbe>();
                int rows = probe.Login();
                Assert.True(rows > 0);
                Assert.Equal(rows, probe.Login());
                int code = probe.MoveFirstTableButton();
                Assert.Equal(rows, probe.Login());
                Assert.Equal("1", probe.TableButtonTypes(code)); // in the more list only
            }
        }

        [Fact]
        public void All_default_and_pay_keys_are_stored_and_read_back_and_a_changed_key_keeps_its_row()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<ButtonsAndKeysProbe>();
                var defaults = probe.InitShortcutKeys().ToString();
                Assert.Equal(new[] { defaults, defaults, "10", "+" }, probe.Keys());
                probe.SaveTableKey("Ctrl+Q");
                probe.InitShortcutKeys();
                Assert.Equal(new[] { defaults, defaults, "10", "Ctrl+Q" }, probe.Keys());
            }
        }
    }
}
