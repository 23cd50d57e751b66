/*
 * Checks licence keys in two ways: the format check, which names the faulty groups, and activation
 * through the main window's dialog. Every key is refused there, yet a well-formed one is stored in
 * the current user's registry and read back by Setup.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DVR.Basics;
using Microsoft.Win32;
using Xunit;
using L = ScreenCapture2.Licence.Licence;

namespace Tests
{
    public class LicenceTests
    {
        readonly UiHost ui = UiHost.Get();
        const string WellFormed = "S-ABCDE-FGHJK-LMNPQ-RSTUV-WXYZ2";

        [Theory]
        [InlineData("S-ABCDE", (int)L.FormatCheckResult.InvalidLength, null)]
        [InlineData("X-ABCDE-FGHJK-LMNPQ-RSTUV-WXYZ2", (int)L.FormatCheckResult.InvalidProduct, null)]
        [InlineData("S-ABCDE-FGHIK-LMNPQ-RST0V-WXYZ2", (int)L.FormatCheckResult.InvalidChar, new[] { 2, 4 })]
        [InlineData("S-ABCD-EFGHJK-LMNPQ-RSTUV-WXYZ2", (int)L.FormatCheckResult.InvalidGroup, new[] { 1, 2 })]
        [InlineData(WellFormed, (int)L.FormatCheckResult.Valid, null)]
        public void KeyFormatNamesTheWrongGroups(string key, int result, int[] groups)
        {
            L.FormatCheckResult expected = (L.FormatCheckResult)result;
            List<int> wrongGroups;
            Assert.Equal(expected, L.CheckLicenceKeyFormat(key, out wrongGroups));
            if (groups != null)
                Assert.Equal(groups, wrongGroups);
            if (expected == L.FormatCheckResult.Valid)
                Assert.Null(wrongGroups);
        }

        /// <summary>
        /// Opens the activation dialog, types a name and the key, presses OK, returns the text of
        /// the message box that follows and then closes the dialog.
        /// </summary>
        string Activate(string key)
        {
            ui.Call("produktFreischaltenToolStripMenuItem_Click", true);
            Form dialog = ui.WaitForDialog(f => f.Text == "Activate product");
            // Posted rather than waited for, since the OK click leads to a modal message box that
            // the test thread then has to close.
            ui.Form.BeginInvoke(new System.Action(() =>
            {
                TextBox[] boxes = dialog.Controls.OfType<TextBox>().ToArray();
                boxes[0].Text = "A User";
                boxes[1].Text = key;
                dialog.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
            }));
            string message = ui.CloseMessageBox(f => f != dialog);
            ui.Run(() => dialog.Close());
            return message;
        }

        [Fact]
        public void ActivationRefusesEveryKeyAndTheProgramStaysUnlicensed()
        {
            // With no stored key, Setup starts from None.
            new RegistryHelper(Registry.CurrentUser, @"Software\ScreenCapture2").DeleteSubKeyTree();
            L.Setup(true);
            Assert.Equal(L.LicenceState.None, L.State);
            // The digit 1 in FGH1K is refused as well.
            Assert.Contains("group 2", Activate("S-ABCDE-FGH1K-LMNPQ-RSTUV-WXYZ2"));
            Assert.Contains("Licence: Invalid", Activate(WellFormed));
            Assert.Equal(WellFormed, new RegistryHelper(Registry.CurrentUser, @"Software\ScreenCapture2").Read("Key"));
            // Setup reads the stored key again and now reports Invalid.
            L.Setup(true);
            Assert.Equal(L.LicenceState.Invalid, L.State);
            Assert.False(L.IsValid(true));
            Assert.True(ui.Field<bool>("DemoMode"));
        }
    }
}
