/*
 * Drives the one running main window shared by all tests, reading and changing its controls inside
 * ui.Run and calling its handlers by name through ui.Call. Real mouse input comes from xdotool and
 * UiHost.Click. Takes are checked afterwards with ffprobe and ffmpeg, and against the record file
 * named by SC2_STUB_RECORD. The window and the settings carry over from test to test, so most
 * tests put the stop time, the duration box and the crop back. The take numbering and the licence
 * state depend on what ran before.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ScreenCapture2;
using ScreenCapture2.Preferences;
using Xunit;

namespace Tests
{
    public class MainWindowTests
    {
        readonly UiHost ui = UiHost.Get();

        [Fact]
        public void StartShowsTheToolbarInTheProgramFont()
        {
            Assert.Equal("Start", ui.State());
            Assert.True(ui.Run(() => ui.Form.TopMost), "always on top");
            Assert.True(ui.Run(() => ui.Field<Button>("butSelectWindow").Enabled), "select enabled");
            Assert.False(ui.Run(() => ui.Field<Panel>("panelLoaded").Visible));
            Assert.Equal("DejaVu Serif", ui.Run(() => ui.Field<Button>("butSettings").Font.FontFamily.Name));
            ContextMenuStrip menu = ui.Field<ContextMenuStrip>("contextMenuStrip1");
            Assert.Equal(new[] { 5, 9 }, ui.Run(() => new[] { menu.Items.Count, ((ToolStripMenuItem)menu.Items[1]).DropDownItems.Count }));
        }

        [Fact]
        public void DraggingTheBarMovesTheWindowAndAboutNamesTheLicence()
        {
            Point before = ui.Run(() => ui.Form.Location);
            // Presses 60 px right of the window's corner and drags by 100,50, so the window has to
            // land at its old place plus (100,50).
            Process.Start("xdotool", string.Format("mousemove {0} {1} mousedown 1 sleep 0.2 mousemove {2} {3} sleep 0.3 mouseup 1", before.X + 60, before.Y + 5, before.X + 160, before.Y + 55)).WaitForExit();
            UiHost.WaitFor(() => ui.Run(() => ui.Form.Location) == new Point(before.X + 100, before.Y + 50), 5000, "the move");
            // Put back so the later clicks at fixed screen points still hit the same things.
            ui.Run(() => ui.Form.Location = before);
            ui.Call("aboutToolStripMenuItem_Click", true);
            // The licence is None or Invalid depending on whether the licence test has already
            // run.
            Assert.Matches(@"(?s)ScreenCapture2 1\.0\.0.*Licence: (None|Invalid)", ui.CloseMessageBox());
        }

        [Fact]
        public void SettingsDialogSavesOnOkAndDropsOnCancel()
        {
            // Cancel first, then OK. Each time, AutoStopTime is set to 00:10:00 on the object that
            // the dialog's property grid edits.
            string before = UiHost.Settings().AutoStopTime;
            foreach (bool ok in new[] { false, true })
            {
                ui.Call("contextSettings_Click", true);
                Form dialog = ui.WaitForDialog(f => f.Text == "Settings");
                ui.Run(() =>
                {
                    ((SettingsPreferences)dialog.Controls.OfType<TabControl>().First().TabPages[0].Controls.OfType<PropertyGrid>().First().SelectedObject).AutoStopTime = "00:10:00";
                    // Setting DialogResult closes the modal dialog.
                    dialog.DialogResult = ok ? DialogResult.OK : DialogResult.Cancel;
                });
                UiHost.WaitFor(() => !ui.Run(() => dialog.Visible), 5000, "the dialog to close");
                // Drops the cached settings so the value is read from the configuration file
                // again: unchanged after Cancel, 00:10:00 after OK.
                Preferences.Reload();
                Assert.Equal(ok ? "00:10:00" : before, UiHost.Settings().AutoStopTime);
            }
            // Stored stop time and duration box go back to 00:00:00 so later recordings start from
            // that.
            UiHost.Settings().AutoStopTime = "00:00:00";
            UiHost.Settings().Save();
            ui.Run(() => ui.Field<TextBox>("tb_durationEnd").Text = "00:00:00");
        }

        [Fact]
        public void SelectingAWindowShowsItAndCropsIt()
        {
            // SelectTarget leaves a 320 x 240 window at 600,300 selected, and the preview's middle
            // pixel must be its green.
            ui.SelectTarget();
            Assert.Equal("320 x 240", ui.Run(() => ui.Field<Label>("lblRecSize").Text));
            Assert.Equal(new Rectangle(600, 300, 320, 240), ui.Field<Rectangle>("captureRect"));
            using (Bitmap preview = new Bitmap(ui.Field<Image>("previewImage")))
                Assert.Equal(Color.FromArgb(0, 160, 0).ToArgb(), preview.GetPixel(160, 120).ToArgb());
            // numX1 = 20 moves the left edge in, giving X 600 + 20 = 620 and width 320 - 20 = 300.
            // numY2 = 200 puts the bottom edge 200 rows down, giving height 200.
            ui.Run(() => { ui.Field<NumericUpDown>("numX1").Value = 20; ui.Field<NumericUpDown>("numY2").Value = 200; });
            Assert.Equal(new Rectangle(620, 300, 300, 200), ui.Field<Rectangle>("captureRect"));
            // Restored so later selections start uncropped.
            ui.Run(() => { ui.Field<NumericUpDown>("numX1").Value = 0; ui.Field<NumericUpDown>("numY2").Value = 240; });
            ui.Run(() => ui.Field<ComboBox>("cbRecordFps").SelectedItem = "10");
            // 10 frames a second gives 1000 / 10 = 100 ms a frame.
            Assert.Equal(100f, ui.Field<float>("fps_ms"));
        }

        [Fact]
        public void ClickOnTheProgramOrOnNoWindowKeepsTheSelectionOpen()
        {
            ui.ShowTarget();
            ui.Call("ButSelectWindow_Click");
            // (200,100) lies on the program's own window, which the selection refuses while
            // staying open.
            UiHost.Click(200, 100);
            UiHost.WaitFor(() => ui.Run(() => ui.Field<Label>("lblChooseWindow").Text).Contains("not on this one"), 5000, () => ui.Run(() => ui.Field<Label>("lblChooseWindow").Text));
            // (1200,780) has no window under it.
            UiHost.Click(1200, 780);
            UiHost.WaitFor(() => ui.Run(() => ui.Field<Label>("lblChooseWindow").Text).Contains("no window"), 5000, () => ui.Run(() => ui.Field<Label>("lblChooseWindow").Text));
            Assert.Equal("SelectWindow", ui.State());
            // A right press on the select button cancels the selection.
            ui.Call("butSelectWindow_MouseDown", false, null, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
            Assert.Equal("Start", ui.State());
        }

        /// <summary>
        /// Runs ffprobe on the video stream for the chosen entries and returns them as one
        /// comma-separated line, such as h264,320,240,10/1.
        /// </summary>
        static string Probe(string file, string entries)
        {
            Process p = Process.Start(new ProcessStartInfo("ffprobe", "-v error -select_streams v -show_entries stream=" + entries + " -of csv=p=0 \"" + file + "\"") { RedirectStandardOutput = true, UseShellExecute = false });
            string output = p.StandardOutput.ReadToEnd().Trim();
            p.WaitForExit();
            return output;
        }

        /// <summary>A frame of the take, read back through ffmpeg.</summary>
        static Bitmap Frame(string file)
        {
            // The frame half a second into the take is written to a temporary PNG.
            string png = Path.GetTempFileName() + ".png";
            Process.Start("ffmpeg", "-v error -y -ss 0.5 -i \"" + file + "\" -frames:v 1 " + png).WaitForExit();
            // The copy lets go of the file, since a Bitmap made from a file keeps that file open.
            using (Bitmap b = new Bitmap(png))
                return new Bitmap(b);
        }

        /// <summary>
        /// Waits up to 5 s for the recording to start and up to 30 s for the export to bring the
        /// window back to Start.
        /// </summary>
        void Record(int seconds)
        {
            ui.Call("StartRecord_Click", true);
            UiHost.WaitFor(() => ui.State() == "Recording", 5000, "the recording");
            System.Threading.Thread.Sleep(seconds * 1000);
            ui.Call("StopRecord_Click", true);
            UiHost.WaitFor(() => ui.State() == "Start", 30000, "the export");
        }

        [Fact]
        public void RecordingWritesTheTakeWithTheDemoMark()
        {
            SettingsPreferences settings = UiHost.Settings();
            // Source resolution, so the take keeps the window's 320 x 240.
            settings.CaptureRes = CaptureRes.CaptureInSourceRes;
            Directory.CreateDirectory(settings.OutputPath);
            // Emptying the folder restarts the numbering, so the take is ScreenCapture_1.
            foreach (string f in Directory.GetFiles(settings.OutputPath))
                File.Delete(f);
            ui.SelectTarget();
            ui.Run(() => ui.Field<ComboBox>("cbRecordFps").SelectedItem = "10");
            long progressBefore = ui.Field<long>("cnt_worker_ProgressChanged");
            Record(3);
            string take = Path.Combine(settings.OutputPath, "ScreenCapture_1.mp4");
            Assert.Equal("h264,320,240,10/1", Probe(take, "codec_name,width,height,r_frame_rate"));
            // 3 s at 10 frames a second is about 30 frames, and 25 to 45 allows for start and stop
            // timing.
            Assert.InRange(int.Parse(Probe(take, "nb_frames")), 25, 45);
            Assert.True(ui.Field<long>("cnt_worker_ProgressChanged") > progressBefore);
            using (Bitmap frame = Frame(take))
            {
                Color window = frame.GetPixel(20, 20);
                // Encoding shifts colours, hence ranges for the window's green instead of exact
                // values.
                Assert.True(window.G > 120 && window.R < 40 && window.B < 40, "the window's green: " + window);
                int red = 0;
                // The demo mark is counted as strongly red pixels in rows 150 to 239, and more
                // than 500 are required.
                for (int y = 150; y < 240; y++)
                    for (int x = 0; x < 320; x++)
                        if (frame.GetPixel(x, y).R > 150 && frame.GetPixel(x, y).G < 100)
                            red++;
                Assert.True(red > 500, "the red demo mark: " + red);
            }
            // The record file must list the open command for the take.
            Assert.Contains("open " + take, File.ReadAllText(Environment.GetEnvironmentVariable("SC2_STUB_RECORD")));
            ui.SelectTarget();
            Record(1);
            // A second take gets the next number.
            Assert.True(File.Exists(Path.Combine(settings.OutputPath, "ScreenCapture_2.mp4")));
        }

        [Fact]
        public void TitleNamesTheTakeAndAnEmptyTitleFallsBackToTheNumber()
        {
            SettingsPreferences settings = UiHost.Settings();
            // With this on, StartRecord_Click shows FrmTitleDesc before recording.
            settings.AskForTitelAndDesc = true;
            try
            {
            // A title with a colon, then an empty one.
            foreach (string title in new[] { "My: clip", "" })
            {
                ui.SelectTarget();
                ui.Call("StartRecord_Click", true);
                FrmTitleDesc dialog = (FrmTitleDesc)ui.WaitForDialog(f => f is FrmTitleDesc);
                ui.Run(() => { dialog.txtRecTitle.Text = title; dialog.AcceptButton.PerformClick(); });
                UiHost.WaitFor(() => ui.State() == "Recording", 5000, "the recording");
                System.Threading.Thread.Sleep(1000);
                ui.Call("StopRecord_Click", true);
                UiHost.WaitFor(() => ui.State() == "Start", 30000, "the export");
                Assert.Equal(title, settings.RecordTitle);
            }
            // The colon is dropped from the file name and [1] is added, so "My: clip" becomes "My
            // clip [1].mp4".
            Assert.Contains(Path.Combine(settings.OutputPath, "My clip [1].mp4"), Directory.GetFiles(settings.OutputPath));
            // The empty title falls back to the numbered name.
            Assert.Matches(@"ScreenCapture_\d+\.mp4$", ui.Field<string>("currentOutputFilename"));
            }
            finally
            {
                // Restored and saved so later tests record without the dialog.
                settings.AskForTitelAndDesc = false;
                settings.Save();
            }
        }

        [Fact]
        public void StartWithOneRecordsTheNextWindowClickedUntilTheStopTime()
        {
            SettingsPreferences settings = UiHost.Settings();
            settings.AutoFps = 5;
            settings.AutoStopTime = "00:00:02";
            ui.ShowTarget();
            try
            {
                // AutoRecord waits for a click. (760,420) falls inside the target at 600..920 by
                // 300..540, so that window is recorded at AutoFps until AutoStopTime.
                ui.Call("AutoRecord");
                UiHost.Click(760, 420);
                UiHost.WaitFor(() => ui.State() == "AutoRecording", 10000, "the automatic recording");
                UiHost.WaitFor(() => ui.State() == "Start", 30000, "the stop and the export");
                // 5 frames a second, from AutoFps.
                Assert.Equal("h264,5/1", Probe(ui.Field<string>("currentOutputFilename"), "codec_name,r_frame_rate"));
            }
            finally
            {
                settings.AutoStopTime = "00:00:00";
                ui.Run(() => ui.Field<TextBox>("tb_durationEnd").Text = "00:00:00");
            }
        }

        [Fact]
        public void DurationEndStopsTheTakeAndShutdownFollows()
        {
            string record = Environment.GetEnvironmentVariable("SC2_STUB_RECORD");
            // Emptied so only this test's shutdown request can match.
            File.WriteAllText(record, "");
            ui.Run(() => ui.Field<TextBox>("tb_durationEnd").Text = "no time");
            // Text that is no time, confirmed with Enter, is replaced by AutoStopTime.
            ui.Call("tb_durationEnd_KeyDown", false, null, new KeyEventArgs(Keys.Enter));
            Assert.Equal(UiHost.Settings().AutoStopTime, ui.Run(() => ui.Field<TextBox>("tb_durationEnd").Text));
            ui.Run(() => ui.Field<TextBox>("tb_durationEnd").Text = "00:00:02");
            // Turned on here and off again in the finally block, as each call switches it.
            ui.Call("butToggleShutdown_Click");
            try
            {
                ui.SelectTarget();
                ui.Call("StartRecord_Click");
                // The take has to stop on its own after two seconds; 8 s leaves room for the
                // start.
                UiHost.WaitFor(() => ui.State() == "Export", 8000, "the stop at the duration end");
                UiHost.WaitFor(() => ui.State() == "Start", 30000, "the export");
                // After the export, the record file must show the shutdown command.
                UiHost.WaitFor(() => File.ReadAllText(record).Contains("shutdown /s /t 0"), 5000, "the shutdown request");
            }
            finally
            {
                ui.Call("butToggleShutdown_Click");
                ui.Run(() => ui.Field<TextBox>("tb_durationEnd").Text = "00:00:00");
            }
        }
    }
}
