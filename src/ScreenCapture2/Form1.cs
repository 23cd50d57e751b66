/*
 * Records a chosen window region to an H.264 file with optional sound, and drives the borderless
 * main window through selecting, cropping, recording and exporting. A global mouse hook picks the
 * window, and the four crop boxes turn it into captureRect and captureSize. StartRecord_Click then
 * starts two background workers: worker runs the native encoder's DoEncode into tempVideo, while
 * workerHelper grabs the screen and feeds each frame through PutFrame. curGuiState, set only
 * through SwitchGui, is read by both workers and decides when the capture loop ends and which job
 * worker does. StopRecord finishes the sound, waits for the capture loop, closes the encoder and
 * reruns worker to re-encode tempVideo into the numbered output file, after which ShowExportFin
 * reports errors and runs the after-stop actions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using MouseKeyboardActivityMonitor;
using NAudio.MediaFoundation;
using NAudio.Wave;
using ScreenShotDemo;
using ScreenCapture;
using ScreenCapture2.Preferences;

namespace ScreenCapture2
{   
    /// <summary>
    /// Its fields hold the state of one recording at a time: they are set on the UI thread, mainly
    /// in StartRecord_Click, and read by the capture loop and the encoder worker until StopRecord.
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// Percent of one frame interval the capture loop may spend on a frame before isHighLoad is
        /// set; at 25 fps the interval is 40 ms, so a frame taking more than 32 ms counts as high
        /// load.
        /// </summary>
        private const int MaxCpuUsage = 80;
        /// <summary>
        /// A relative path, so it lands in the current working directory; DoEncode writes it during
        /// recording, the export branch of worker_DoWork reads it, and ShowExportFin deletes it
        /// once the output file exists.
        /// </summary>
        private const string tempVideo = "temp.h264";
        /// <summary>
        /// Headerless PCM from the sound device, also in the working directory; StopRecord reads it
        /// back and writes it with a WAV header next to the output file.
        /// </summary>
        private const string tempAudio = "temp.ac3";
        /// <summary>
        /// {0} is the running number and {1} the extension, e.g. ScreenCapture_3.mp4.
        /// </summary>
        private const string outputFileMask = "ScreenCapture_{0}.{1}";
        /// <summary>
        /// Used when the user gave a title: {0} is the cleaned title, {1} the number and {2} the
        /// extension, e.g. Demo [2].mp4.
        /// </summary>
        private const string outputFileMaskTitle = "{0} [{1}].{2}";
        /// <summary>
        /// The server is asked for a newer version at every UpdateCheckStarts-th start.
        /// </summary>
        private const int UpdateCheckStarts = 10;
        /// <summary>
        /// The ids of the help pages (Util.GetDirectlink).
        /// </summary>
        private const int PageManual = 1;
        private const int PageSupportVideos = 2;
        private const int PageSupportWeb = 3;
        private const int PageSupportForum = 4;
        /// <summary>
        /// The program's font, loaded from its resources by loadFont.
        /// </summary>
        private static System.Drawing.Text.PrivateFontCollection fonts = new System.Drawing.Text.PrivateFontCollection();

        /// <summary>
        /// Static copy of the always-on-top setting; timer1_Tick and Form1_Deactivate set TopMost
        /// again whenever it is true.
        /// </summary>
        public static bool refreshAllwaysTop;
        private bool DemoMode;
        /// <summary>
        /// Written by the capture thread after each frame and read by timer1_Tick, which turns the
        /// duration label red while it is true.
        /// </summary>
        private bool isHighLoad;
        private bool useH264Encoder;
        private bool useAviExport;
        private bool useAc3Encoder;
        private bool useWavExport;
        private FontFamily fontFamily;
        private Font font;
        private MouseHookListener m_mouseListener;
        private bool inSelectMode;
        private bool inAutoSelectMode;
        /// <summary>
        /// Supplies window rectangles and window pictures for the selection, the preview and the
        /// checks in StartRecord_Click.
        /// </summary>
        private ScreenShotDemo.ScreenCapture capture;
        /// <summary>
        /// Screen rectangle of the selected window; StartRecord_Click updates it when the window
        /// has moved, so captureRect can be shifted by the difference.
        /// </summary>
        private Rectangle selectedWindowRect;
        /// <summary>
        /// Window rectangle as it was at selection; StartRecord_Click compares only its size, to
        /// detect a resized window.
        /// </summary>
        private Rectangle orgWindowRect;
        /// <summary>
        /// Screen area the capture loop copies: the window's position plus the crop offset, with
        /// the size of the crop.
        /// </summary>
        private Rectangle captureRect;
        private bool loopPause;
        /// <summary>
        /// Crop size in pixels; it is the frame size given to DoEncode and the size ScaleBitmap
        /// draws every frame at.
        /// </summary>
        private Size captureSize;
        private bool doProgressBar;
        private bool enableShutdownAfterStop;
        /// <summary>
        /// Result of the last recording step; later writes overwrite earlier ones, and
        /// ShowExportFin shows and logs it by name.
        /// </summary>
        private Form1.ErrorCodes errorCode;
        /// <summary>
        /// Direct child windows of the selected window, each with its screen rectangle; crop mode 1
        /// picks the largest of them.
        /// </summary>
        private List<SubWindow> subWindows;
        /// <summary>
        /// Crop corners relative to the window, kept for picPreview_Paint; crop2 is the
        /// right-bottom corner and lies just outside the crop.
        /// </summary>
        private Point crop1;
        private Point crop2;
        private DateTime startRecordTime;
        /// <summary>
        /// Frames per second chosen in cbRecordFps; fps_ms and fps_ticks are derived from it, e.g.
        /// 25 gives 40 ms and 400000 ticks.
        /// </summary>
        private double fps;
        private float fps_ms;
        private long fps_ticks;
        /// <summary>
        /// Frames handed to PutFrame in this recording, repeats included; worker_DoWork uses it as
        /// the frame total of the export progress.
        /// </summary>
        private long encoded_frames_cnt;
        /// <summary>
        /// Set by the command-line argument 1; Form1_Shown then starts AutoRecord.
        /// </summary>
        private bool useCapture;
        /// <summary>
        /// False until a window has been selected; picPreview_Click does nothing before that.
        /// </summary>
        private bool showPreview;
        private IntPtr selectedWindowHandle;
        /// <summary>
        /// Native encoder entry points, created anew for each recording in StartRecord_Click and
        /// used by both workers and by StopRecord.
        /// </summary>
        private ScreenCapture.EncoderAPI api;
        private Image previewImage;
        /// <summary>
        /// Output video settings, computed by SetVideoOutputSettings before every recording and
        /// passed to both DoEncode and the export re-encode.
        /// </summary>
        private int out_width;
        private int out_height;
        private int out_sarX;
        private int out_sarY;
        private int out_bitrate;
        private double out_fps;
        /// <summary>
        /// Sound capture and the writer of tempAudio; both are non-null only from a successful
        /// device open in StartRecord_Click until StopRecord releases them.
        /// </summary>
        private IWaveIn waveIn;
        private BinaryWriter wavWriter;
        /// <summary>
        /// Full path of this recording's output file; it is null until StartRecord_Click picks a
        /// free name.
        /// </summary>
        private string currentOutputFilename;
        /// <summary>
        /// Runs DoEncode while recording and the re-encode while exporting; which job it does
        /// depends on curGuiState when it starts.
        /// </summary>
        private BackgroundWorker worker;
        /// <summary>
        /// Runs the capture loop that feeds frames to the encoder.
        /// </summary>
        private BackgroundWorker workerHelper;
        private long cnt_worker_ProgressChanged;
        private static object aviLocker;
        private static object aviDicLocker;
        private Dictionary<long, Bitmap> aviImageDic;
        private DateTime lastAviWrite;
        private long lastAviExportFrameNo;
        private byte[] aviBuffer;
        private bool doShutdown;
        /// <summary>
        /// Changed only by SwitchGui and read by both workers: the capture loop runs while it is
        /// Recording or AutoRecording, and worker_DoWork chooses its job from it.
        /// </summary>
        private Form1.GuiState curGuiState;
        private bool recordingStartedInAutoRec;
        /// <summary>
        /// Offset from the mouse pointer to the form's location while the top bar is dragged; its
        /// values are negative and are set in panel2_MouseDown.
        /// </summary>
        private Point MouseOffset;

        private IContainer components;
        private Button butSettings;
        private Button butSelectWindow;
        private Panel panelLoaded;
        private Button butStartRecord;
        private ComboBox cbRecordFps;
        private NumericUpDown numX2;
        private NumericUpDown numX1;
        private NumericUpDown numY2;
        private NumericUpDown numY1;
        private PictureBox picPreview;
        private Panel panelRecording;
        private Button butStopRecord;
        private System.Windows.Forms.Timer timer1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem contextSettings;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem contextExit;
        private ToolStripMenuItem produktFreischaltenToolStripMenuItem;
        private Label lblChooseWindow;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private Label lblRecSize;
        private ToolTip toolTipMainWindow;
        private Label lbl_durationCurrent;
        private Label lbl_durationEnd;
        private TextBox tb_durationEnd;
        private Button butToggleShutdown;
        private Panel panelProgress;
        private ProgressBar progressBar;
        public Panel panelMain;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem updateToolStripMenuItem;
        private ToolStripMenuItem manualToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem supVidToolStripMenuItem;
        private ToolStripMenuItem supWebToolStripMenuItem;
        private ToolStripMenuItem supForumToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem supLogsToolStripMenuItem;

        [DllImport("gdi32.dll")]
        private static extern IntPtr AddFontMemResourceEx(IntPtr pbfont, uint cbfont, IntPtr pdv, [In] ref uint pcFonts);

        [DllImport("user32.dll")]
        private static extern IntPtr WindowFromPoint(int xPoint, int yPoint);
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetParent(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Reads the command line, builds the controls and sets up the two workers; the encoder is
        /// fixed to H.264, while the AC3 and WAV options come from Settings.Default rather than
        /// from SettingsPreferences.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Form1()
        {
            // Every argument, the program path included, is compared in lower case; only 1 is
            // recognized and any other is ignored.
            foreach (string arg in Environment.GetCommandLineArgs())
            {
                switch (arg.ToLower())
                {
                    case "1":
                        this.useCapture = true;
                        break;
                }

            }

            InitializeComponent();
            Form1.refreshAllwaysTop = Settings.Default.allwaysOnTop;

            this.useH264Encoder = true;
            this.useAc3Encoder = Settings.Default.F_ENC_UseAC3;
            this.useWavExport = Settings.Default.T_UseWAVExtract;

            // useH264Encoder is set true just above, so worker is always created, which
            // StartRecord_Click, StopRecord and ShowExport rely on.
            if (this.useH264Encoder)
            {
                this.worker = new BackgroundWorker();
                this.worker.WorkerReportsProgress = true;

                this.worker.DoWork += new DoWorkEventHandler(this.worker_DoWork);
                this.worker.ProgressChanged += new ProgressChangedEventHandler(this.worker_ProgressChanged);
            }

            // The capture loop needs no progress reports, so this worker only has DoWork.
            this.workerHelper = new BackgroundWorker();
            this.workerHelper.DoWork += new DoWorkEventHandler(this.workerHelper_DoWork);
        }

        [DllImport("kernel32.dll")]
        public static extern void CopyMemory(IntPtr dest, IntPtr src, uint count);

        /// <summary>
        /// Runs on a background thread for the whole recording, reading captureRect, captureSize
        /// and fps_ticks as the UI thread left them in StartRecord_Click, while DoEncode runs on
        /// worker at the same time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void workerHelper_DoWork(object sender, DoWorkEventArgs e)
        {
            // Takes a frame of captureRect every fps_ms and hands it to the encoder. A frame taken
            // late is handed on again, so the take keeps the real time.
            EncoderAPI.PutFrame putFrame = (EncoderAPI.PutFrame)Marshal.GetDelegateForFunctionPointer(this.api.FunctionCallPutFrame, typeof(EncoderAPI.PutFrame));
            // Due time of the next frame in ticks; it advances by fps_ticks for each frame put,
            // however long a capture took.
            long next = DateTime.Now.Ticks;
            while (this.curGuiState == GuiState.Recording || this.curGuiState == GuiState.AutoRecording)
            {
                // While paused, next is reset to now, so the paused time is not made up with
                // repeated frames afterwards.
                if (this.loopPause)
                {
                    Thread.Sleep(10);
                    next = DateTime.Now.Ticks;
                    continue;
                }
                long started = DateTime.Now.Ticks;
                // CopyFromScreen copies what is visible on screen inside captureRect, so anything
                // lying over the window is recorded too.
                using (Bitmap shot = new Bitmap(this.captureRect.Width, this.captureRect.Height))
                {
                    using (Graphics g = Graphics.FromImage(shot))
                        g.CopyFromScreen(this.captureRect.Location, Point.Empty, this.captureRect.Size);
                    // captureSize equals captureRect's size, because numX1_ValueChanged sets both
                    // from the crop, so this redraw does not scale; it gives the 32-bit pixel
                    // layout that the LockBits below asks for.
                    using (Bitmap frame = this.ScaleBitmap(shot))
                    {
                        // Scan0 points at rows of width × 4 bytes, matching the captureSize given
                        // to DoEncode.
                        System.Drawing.Imaging.BitmapData data = frame.LockBits(new Rectangle(Point.Empty, frame.Size), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                        // The same picture is put once for each frame time that has passed, so a
                        // late frame fills the gap; e.g. at 25 fps (400000 ticks), with now
                        // 1000000 ticks after next, it is put at next, next+400000 and
                        // next+800000, three times, and the loop stops at next+1200000.
                        do
                        {
                            putFrame(data.Scan0);
                            this.encoded_frames_cnt++;
                            next += this.fps_ticks;
                        } while (next <= DateTime.Now.Ticks);
                        // The Scan0 pointer is valid only until UnlockBits, so every putFrame of
                        // this picture happens before it.
                        frame.UnlockBits(data);
                    }
                }
                // Capture, scale and put time against 80 % of the frame interval; at 25 fps, more
                // than 320000 ticks (32 ms) marks high load.
                this.isHighLoad = DateTime.Now.Ticks - started > this.fps_ticks * MaxCpuUsage / 100;
                // When the loop is already behind, wait is zero or negative and the next frame is
                // taken at once.
                long wait = next - DateTime.Now.Ticks;
                if (wait > 0)
                    Thread.Sleep(TimeSpan.FromTicks(wait));
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the UI thread; the value is clamped because the progress
        /// is computed against an estimated frame total and can run past 100.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.cnt_worker_ProgressChanged++;
            if (this.doProgressBar)
                this.progressBar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
        }

        /// <summary>
        /// The branch is chosen by curGuiState at start: StartRecord_Click switches to Recording or
        /// AutoRecording before RunWorkerAsync, and ShowExport switches to Export before it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The encoder is given this log path; the folder is created first so the path exists.
            string logfile = Path.Combine(SettingsPreferences.Current.LogfilesFolder, "encoder.log");
            Directory.CreateDirectory(SettingsPreferences.Current.LogfilesFolder);
            if (this.curGuiState == GuiState.Export)
            {
                // The export: the take is re-encoded into the output file.
                RecodeApi recode = new RecodeApi();
                // Both native entry points come from one RecodeApi instance; GetCurrentFrame is
                // polled from this thread while DoEncode runs on another.
                RecodeApi.DoEncode doRecode = (RecodeApi.DoEncode)Marshal.GetDelegateForFunctionPointer(recode.FunctionCallDoEncode, typeof(RecodeApi.DoEncode));
                RecodeApi.GetCurrentFrame currentFrame = (RecodeApi.GetCurrentFrame)Marshal.GetDelegateForFunctionPointer(recode.FunctionCallGetCurrentFrame, typeof(RecodeApi.GetCurrentFrame));
                // Expected number of output frames, never below 1 so the progress division cannot
                // divide by zero; out_fps equals fps after SetVideoOutputSettings, so e.g. 750
                // recorded frames give 750.
                long frames = Math.Max(1L, (long)(this.encoded_frames_cnt * this.out_fps / this.fps));
                int result = -1;
                // The re-encode runs on its own thread so this worker can report progress
                // meanwhile; result stays -1 until DoEncode returns and is read only after the
                // thread has ended. The input is tempVideo at the output size and rate; the output
                // is currentOutputFilename as H.264 high profile, CBR at out_bitrate.
                Thread export = new Thread(() => result = doRecode(logfile, this.DemoMode, tempVideo, true, this.out_width, this.out_height, this.out_fps,
                    this.currentOutputFilename, this.out_fps, this.out_width, this.out_height, this.out_sarX, this.out_sarY, 0, 0, 0, 0,
                    RecodeApi.H264_HIGH, RecodeApi.H264_Encode_CBR, this.out_bitrate, 0));
                export.Start();
                // Join(100) both waits for the end and sets the poll interval; e.g. frame 375 of
                // 750 reports 50.
                while (export.IsAlive)
                {
                    this.worker.ReportProgress((int)(100 * currentFrame() / frames));
                    export.Join(100);
                }
                this.worker.ReportProgress(100);
                // Any non-zero return counts as an encoder failure.
                if (result != 0)
                    this.errorCode = ErrorCodes.VideoEncoderError;
                // ShowExportFin changes controls, so it is queued to the UI thread instead of
                // being called from this worker.
                this.BeginInvoke(new Action(this.ShowExportFin));
                return;
            }
            // Recording branch: DoEncode gets the crop size and capture rate as input plus the
            // output settings, and writes tempVideo; it keeps this worker busy for the whole
            // recording, and StopRecord waits for IsBusy to drop before starting the export on the
            // same worker.
            EncoderAPI.DoEncode doEncode = (EncoderAPI.DoEncode)Marshal.GetDelegateForFunctionPointer(this.api.FunctionCallDoEncode, typeof(EncoderAPI.DoEncode));
            if (doEncode(logfile, true, this.DemoMode, this.captureSize.Width, this.captureSize.Height, this.fps, tempVideo, this.out_fps,
                    this.out_width, this.out_height, this.out_sarX, this.out_sarY, 0, 0, 0, 0, EncoderAPI.H264_HIGH, EncoderAPI.H264_Encode_CBR, this.out_bitrate, 0) != 0)
                this.errorCode = ErrorCodes.VideoEncoderError;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ThreadAviSaveBitmap(object image)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private System.Drawing.Imaging.ImageCodecInfo GetEncoder(System.Drawing.Imaging.ImageFormat format)
        {
            return null;
        }

        /// <summary>
        /// The caller owns and disposes the returned bitmap; the source is drawn stretched to
        /// captureSize.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Bitmap ScaleBitmap(Image img)
        { 
            // The frame the encoder takes: captureSize, 32 bits a pixel.
            Bitmap frame = new Bitmap(this.captureSize.Width, this.captureSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            using (Graphics g = Graphics.FromImage(frame))
                g.DrawImage(img, new Rectangle(Point.Empty, this.captureSize));
            return frame;
        }

        /// <summary>
        /// Raw sound buffers are appended as they arrive; once StopRecord has set wavWriter to
        /// null, any later buffer is dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void wasapiCapture_DataAvailable(object sender, WaveInEventArgs e)
        {
            if (this.wavWriter != null)
                this.wavWriter.Write(e.Buffer, 0, e.BytesRecorded);
        }

        /// <summary>
        /// Runs every 250 ms on the UI thread, as set by the Interval in InitializeComponent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (Form1.refreshAllwaysTop)
                this.TopMost = true;
            if (this.curGuiState != GuiState.Recording && this.curGuiState != GuiState.AutoRecording)
                return;
            TimeSpan duration = DateTime.Now - this.startRecordTime;
            this.lbl_durationCurrent.Text = duration.ToString(@"hh\:mm\:ss");
            this.lbl_durationCurrent.ForeColor = this.isHighLoad ? Color.Red : this.ForeColor;
            // Calling the click handler takes a fresh picture of the window, so the preview
            // follows the recording about four times a second.
            this.picPreview_Click(this, EventArgs.Empty);
            TimeSpan end;
            // An empty, invalid or zero end time never stops the recording; e.g. 00:10:00 stops it
            // on the first tick at or after ten minutes, at most about 250 ms late.
            if (TimeSpan.TryParse(this.tb_durationEnd.Text, out end) && end > TimeSpan.Zero && duration >= end)
                this.StopRecord();
        }

        /// <summary>
        /// Prepares everything the first recording needs; the mouse hook is created here but is
        /// enabled only by ButSelectWindow_Click and disabled again once a window is picked or the
        /// selection is cancelled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Form1_Load(object sender, EventArgs e)
        {
            this.loadFont();
            // AllocFont walks all controls from the form down, giving the form 8.25 pt and every
            // child its own current size.
            if (this.font != null)
                this.AllocFont(this.font, this, 8.25f);
            SettingsPreferences settings = SettingsPreferences.Current;
            this.tb_durationEnd.Text = settings.AutoStopTime;
            this.enableShutdownAfterStop = settings.AutoShutdown;
            this.butToggleShutdown.BackColor = this.enableShutdownAfterStop ? Color.OrangeRed : SystemColors.Control;
            // Selecting the item raises cbRecordFps_SelectedIndexChanged, which fills fps, fps_ms
            // and fps_ticks; without a selection they stay zero.
            this.cbRecordFps.SelectedIndex = this.cbRecordFps.Items.IndexOf("25");
            // DemoMode is derived from the licence check that follows Setup.
            ScreenCapture2.Licence.Licence.Setup(true);
            this.SetDemoLogoOnOff();
            this.capture = new ScreenShotDemo.ScreenCapture();
            this.m_mouseListener = new MouseHookListener();
            this.m_mouseListener.MouseDownExt += this.MouseListener_MouseDownExt;
            this.timer1.Start();
        }

        /// <summary>
        /// The form has no border style, so a one-pixel frame is drawn; subtracting 1 from width
        /// and height keeps the right and bottom lines inside the client area.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen border = new Pen(Color.DimGray))
                e.Graphics.DrawRectangle(border, 0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ButSettings_Click(object sender, EventArgs e)
        {
            this.contextSettings_Click(sender, e);
        }

        /// <summary>
        /// The state switch comes first so the hint label shows; the next mouse press anywhere on
        /// screen then reaches MouseListener_MouseDownExt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ButSelectWindow_Click(object sender, EventArgs e)
        {
            this.SwitchGui(GuiState.SelectWindow);
            this.inSelectMode = true;
            this.m_mouseListener.Enabled = true;
        }

        /// <summary>
        /// When another window takes activation, the form is put on top again if the always-on-top
        /// setting is on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Form1_Deactivate(object sender, EventArgs e)
        {
            if (Form1.refreshAllwaysTop)
                this.TopMost = true;
        }

        /// <summary>
        /// Shared ValueChanged handler of all four crop boxes, wired in InitializeComponent.
        /// FromLTRB does not reorder edges, so X2 left of X1 gives a negative width and is rejected
        /// like a crop under 2 pixels, leaving the last valid crop in place. E.g. X1 10, Y1 20, X2
        /// 650 and Y2 500 on a window at (100, 50) give captureRect (110, 70, 640, 480) and
        /// captureSize 640 × 480.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void numX1_ValueChanged(object sender, EventArgs e)
        {
            // The crop corners, inside the window; a frame of no size is not taken.
            Rectangle crop = Rectangle.FromLTRB((int)this.numX1.Value, (int)this.numY1.Value, (int)this.numX2.Value, (int)this.numY2.Value);
            if (crop.Width < 2 || crop.Height < 2)
                return;
            this.crop1 = crop.Location;
            this.crop2 = new Point(crop.Right, crop.Bottom);
            this.captureRect = new Rectangle(this.selectedWindowRect.X + crop.X, this.selectedWindowRect.Y + crop.Y, crop.Width, crop.Height);
            this.captureSize = crop.Size;
            this.lblRecSize.Text = string.Format("{0} x {1}", crop.Width, crop.Height);
            this.picPreview.Invalidate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void contextExit_Click(object sender, EventArgs e)
        {
            Utils.Util.ExitApplication();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cbRecordFps_MouseLeave(object sender, EventArgs e)
        {
            this.toolTipMainWindow.Hide(this.cbRecordFps);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cbRecordFps_MouseEnter(object sender, EventArgs e)
        {
            this.toolTipMainWindow.Show("Frames per second of the recording", this.cbRecordFps, 0, this.cbRecordFps.Height);
        }

        /// <summary>
        /// Parsed with the invariant culture to match the item texts; e.g. 25 gives fps_ms 40 and
        /// fps_ticks 400000, and 30 gives 33.33 ms and 333333 ticks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cbRecordFps_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.fps = double.Parse((string)this.cbRecordFps.SelectedItem, System.Globalization.CultureInfo.InvariantCulture);
            this.fps_ms = (float)(1000.0 / this.fps);
            this.fps_ticks = (long)(TimeSpan.TicksPerSecond / this.fps);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void butSelectWindow_MouseDown(object sender, MouseEventArgs e)
        {
            // The right button ends a selection that is under way.
            if (e.Button == MouseButtons.Right && this.inSelectMode)
            {
                this.inSelectMode = false;
                this.inAutoSelectMode = false;
                this.m_mouseListener.Enabled = false;
                this.SwitchGui(GuiState.Start);
            }
        }

        /// <summary>
        /// Checks the window, picks the output name, prepares the encoder and the sound, then
        /// starts both workers; when a check fails, ShowExportFin reports the error and returns to
        /// the start state instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartRecord_Click(object sender, EventArgs e)
        {
            SettingsPreferences settings = SettingsPreferences.Current;
            this.currentOutputFilename = null;
            Rectangle window = this.capture.GetWindowRectangle(this.selectedWindowHandle);
            // E.g. selected at 800 × 600 and now 800 × 580 gives WindowSizeChanged; a crop under 2
            // pixels with an unchanged size gives WindowWrongSize.
            if (window.Size != this.orgWindowRect.Size || this.captureSize.Width < 2 || this.captureSize.Height < 2)
            {
                // The window was resized or closed since it was selected: it has to be selected again.
                this.errorCode = window.Size != this.orgWindowRect.Size ? ErrorCodes.WindowSizeChanged : ErrorCodes.WindowWrongSize;
                this.ShowExportFin();
                return;
            }
            // A window that was moved is followed.
            this.captureRect.Offset(window.X - this.selectedWindowRect.X, window.Y - this.selectedWindowRect.Y);
            this.selectedWindowRect = window;
            string title = null;
            if (settings.AskForTitelAndDesc)
            {
                using (FrmTitleDesc frm = new FrmTitleDesc())
                {
                    frm.txtRecTitle.Text = settings.RecordTitle;
                    frm.txtRecDesc.Text = settings.RecordDesc;
                    // Cancelling the dialog ends here, with nothing started and the crop view
                    // unchanged.
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        return;
                    settings.RecordTitle = frm.txtRecTitle.Text;
                    settings.RecordDesc = frm.txtRecDesc.Text;
                    settings.Save();
                    // A title that cleans to empty falls back to the numbered default name below.
                    title = this.CleanFileNameString(frm.txtRecTitle.Text);
                }
            }
            // The next free number of the output name.
            Directory.CreateDirectory(settings.OutputPath);
            // Counting starts at 1 and goes up until a name is free; e.g. with ScreenCapture_1.mp4
            // and ScreenCapture_2.mp4 present, it picks ScreenCapture_3.mp4.
            int number = 1;
            do
            {
                string name = string.IsNullOrEmpty(title) ? string.Format(outputFileMask, number, "mp4") : string.Format(outputFileMaskTitle, title, number, "mp4");
                this.currentOutputFilename = Path.Combine(settings.OutputPath, name);
                number++;
            } while (File.Exists(this.currentOutputFilename));

            // Reset before the steps that can set it, so ShowExportFin reports only this
            // recording's problems.
            this.errorCode = ErrorCodes.NoError;
            // It uses fps, so the rate must be chosen before this point.
            this.SetVideoOutputSettings(this.captureSize.Width, this.captureSize.Height);
            this.SetDemoLogoOnOff();
            // All three entry points are needed: PutFrame by the capture loop, DoEncode by worker
            // and Close by StopRecord.
            this.api = new ScreenCapture.EncoderAPI();
            if (this.api.FunctionCallDoEncode == IntPtr.Zero || this.api.FunctionCallPutFrame == IntPtr.Zero || this.api.FunctionCallClose == IntPtr.Zero)
            {
                this.errorCode = ErrorCodes.VideoEncoderError;
                this.ShowExportFin();
                return;
            }
            int device = this.GetAudioDevice();
            // A missing sound device is reported at the end but does not stop the video recording;
            // waveIn and wavWriter then stay null.
            if (device < 0)
                this.errorCode = ErrorCodes.NoRecordingDevcie;
            else
            {
                // File.Create makes tempAudio anew, replacing any file left from before.
                this.wavWriter = new BinaryWriter(File.Create(tempAudio));
                this.waveIn = new WaveInEvent { DeviceNumber = device };
                this.waveIn.DataAvailable += this.wasapiCapture_DataAvailable;
                this.waveIn.StartRecording();
            }
            Utils.Log.Write(Utils.Log.Level.Info, string.Format("Recording {0} at {1} fps into {2}", this.captureRect, this.fps, this.currentOutputFilename));
            this.encoded_frames_cnt = 0;
            this.startRecordTime = DateTime.Now;
            // The state must change before the workers start: worker_DoWork picks its branch from
            // it, and in any other state the capture loop would end at once.
            this.SwitchGui(this.inAutoSelectMode ? GuiState.AutoRecording : GuiState.Recording);
            // worker starts the encoder and workerHelper then feeds it; both must be idle here,
            // since RunWorkerAsync throws on a busy worker.
            this.worker.RunWorkerAsync();
            this.workerHelper.RunWorkerAsync();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopRecord_Click(object sender, EventArgs e)
        {
            this.StopRecord();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ButSelectWindow_MouseEnter(object sender, EventArgs e)
        {
            this.toolTipMainWindow.Show("Select the window to record (right button: cancel)", this.butSelectWindow, 0, this.butSelectWindow.Height, 3000);
        }

        /// <summary>
        /// Raised by the global mouse hook for every press while the hook is enabled; only a press
        /// in select mode is used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MouseListener_MouseDownExt(object sender, MouseEventExtArgs e)
        {
            if (!this.inSelectMode)
                return;
            // e.Location is in screen coordinates like Bounds, so a click on this form is refused
            // with a hint.
            if (this.Bounds.Contains(e.Location))
            {
                this.lblChooseWindow.Text = "Click on the window to record, not on this one.";
                return;
            }
            // WindowFromPoint gives the window under the point, often a child control; in the
            // GetParent climb below, GetParent also returns the owner of an owned pop-up, and a
            // failed call gives zero and ends the climb.
            IntPtr handle = Form1.WindowFromPoint(e.X, e.Y);
            if (handle == IntPtr.Zero)
            {
                this.lblChooseWindow.Text = "There is no window. Click on the window to record.";
                return;
            }
            // The top-level window of the one under the mouse, and its child windows.
            for (IntPtr parent = this.GetParentSafe(handle); parent != IntPtr.Zero; parent = this.GetParentSafe(parent))
                handle = parent;
            this.inSelectMode = false;
            this.m_mouseListener.Enabled = false;
            this.selectedWindowHandle = handle;
            this.subWindows = new List<SubWindow>();
            // FindWindowEx with this handle as parent lists direct children only, one per call,
            // each stored with its screen rectangle.
            for (IntPtr child = NativeMethods.FindWindowEx(handle, IntPtr.Zero, null, null); child != IntPtr.Zero; child = NativeMethods.FindWindowEx(handle, child, null, null))
                this.subWindows.Add(new SubWindow(child, this.capture.GetWindowRectangle(child)));
            // The window is brought to the front and given a short pause before its picture is
            // taken for the preview.
            this.ActivateWindow();
            Thread.Sleep(100);
            this.previewImage = this.capture.CaptureWindow(handle);
            // Both rectangles start equal; selectedWindowRect later follows moves, while
            // orgWindowRect keeps the size that StartRecord_Click checks.
            this.selectedWindowRect = this.capture.GetWindowRectangle(handle);
            this.orgWindowRect = this.selectedWindowRect;
            Rectangle crop = new Rectangle(Point.Empty, this.selectedWindowRect.Size);
            // E.g. a window at (100, 50), 800 × 600, whose largest child lies at (108, 80), 784 ×
            // 562, gives crop (8, 30, 784, 562); of children with equal areas, the earlier one is
            // kept.
            if (this.inAutoSelectMode && SettingsPreferences.Current.AutoCropMode == 1 && this.subWindows.Count > 0)
            {
                // Crop mode 1: the largest child window, the window without its frame.
                SubWindow largest = this.subWindows[0];
                foreach (SubWindow sub in this.subWindows)
                    if (sub.Rect.Width * sub.Rect.Height > largest.Rect.Width * largest.Rect.Height)
                        largest = sub;
                crop = new Rectangle(largest.Rect.X - this.selectedWindowRect.X, largest.Rect.Y - this.selectedWindowRect.Y, largest.Rect.Width, largest.Rect.Height);
            }
            // The limits are set before the values, since NumericUpDown throws on a Value above
            // Maximum; the X boxes get the window width and the Y boxes its height.
            foreach (NumericUpDown num in new[] { this.numX1, this.numX2, this.numY1, this.numY2 })
                num.Maximum = num == this.numX1 || num == this.numX2 ? this.selectedWindowRect.Width : this.selectedWindowRect.Height;
            this.numX1.Value = crop.Left;
            this.numY1.Value = crop.Top;
            this.numX2.Value = crop.Right;
            this.numY2.Value = crop.Bottom;
            // Each Value set above raises the handler with partly updated edges, and an unchanged
            // value raises nothing, so one explicit call settles captureRect from the final four
            // values.
            this.numX1_ValueChanged(this.numX1, EventArgs.Empty);
            this.showPreview = true;
            this.SetPicPreviewCursor();
            this.SwitchGui(GuiState.CropMode);
            // In auto mode the recording starts at once from this crop, in the AutoRecording
            // state.
            if (this.inAutoSelectMode)
            {
                this.recordingStartedInAutoRec = true;
                this.StartRecord_Click(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Also called by timer1_Tick while recording.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void picPreview_Click(object sender, EventArgs e)
        {
            // A click takes a new picture of the window.
            if (!this.showPreview)
                return;
            Image old = this.previewImage;
            // A failed capture keeps the old picture; the old one is disposed only when a new one
            // replaces it.
            this.previewImage = this.capture.CaptureWindow(this.selectedWindowHandle) ?? old;
            if (old != this.previewImage && old != null)
                old.Dispose();
            this.picPreview.Invalidate();
        }

        /// <summary>
        /// E.g. a 150 × 130 box and an 800 × 600 picture give scale min(0.1875, 0.2167) = 0.1875,
        /// so the picture fills 150 × 112.5, and a crop from (8, 30) to (792, 592) becomes (1.5,
        /// 5.6) with size 147 × 105.4.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void picPreview_Paint(object sender, PaintEventArgs e)
        {
            // The window scaled into the preview, the part outside the crop shaded.
            if (this.previewImage == null)
                return;
            float scale = Math.Min((float)this.picPreview.Width / this.previewImage.Width, (float)this.picPreview.Height / this.previewImage.Height);
            RectangleF image = new RectangleF(0, 0, this.previewImage.Width * scale, this.previewImage.Height * scale);
            RectangleF crop = new RectangleF(this.crop1.X * scale, this.crop1.Y * scale, (this.crop2.X - this.crop1.X) * scale, (this.crop2.Y - this.crop1.Y) * scale);
            e.Graphics.DrawImage(this.previewImage, image);
            using (Region outside = new Region(image))
            using (Brush shade = new SolidBrush(Color.FromArgb(140, Color.Black)))
            {
                // Excluding the crop from the picture leaves the frame around it, which is
                // darkened with black at alpha 140.
                outside.Exclude(crop);
                e.Graphics.FillRegion(shade, outside);
            }
            e.Graphics.DrawRectangle(Pens.Red, crop.X, crop.Y, crop.Width - 1, crop.Height - 1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Form1_MouseEnter(object sender, EventArgs e)
        {
            this.toolTipMainWindow.SetToolTip(this, "Right click for the menu; drag the window by its top bar");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Form1_Shown(object sender, EventArgs e)
        {
            this.SwitchGui(GuiState.Start);
            SettingsPreferences settings = SettingsPreferences.Current;
            // Counted and saved on every start; e.g. starts 10, 20 and 30 show the update dialog
            // when a connection is available.
            settings.StartsSinceLastUpdate++;
            settings.Save();
            // Every UpdateCheckStarts starts the server is asked for a newer version.
            if (settings.StartsSinceLastUpdate % UpdateCheckStarts == 0 && NetTools.IsInternetAvailable())
                using (Update update = new Update(true))
                    update.ShowDialog(this);
            // With argument 1, the window selection starts at once in auto mode.
            if (this.useCapture)
                this.AutoRecord();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ActivateWindow()
        {
            Form1.SetForegroundWindow(this.selectedWindowHandle);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void lbl_durationEnd_MouseHover(object sender, EventArgs e)
        {
            this.toolTipMainWindow.Show("The recording stops after this time (hh:mm:ss); 00:00:00 records without end", this.lbl_durationEnd, 0, this.lbl_durationEnd.Height, 3000);
        }

        /// <summary>
        /// Leaving the box acts like Enter, so a typed time is kept or the text is reset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tb_durationEnd_MouseLeave(object sender, EventArgs e)
        {
            this.tb_durationEnd_KeyDown(sender, new KeyEventArgs(Keys.Enter));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tb_durationEnd_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter keeps a valid time as AutoStopTime; a text that is no time is replaced by the last one.
            if (e.KeyCode != Keys.Enter)
                return;
            TimeSpan end;
            SettingsPreferences settings = SettingsPreferences.Current;
            // E.g. 1:30 parses as 1 h 30 min and is saved and shown as 01:30:00, while abc puts
            // the saved time back into the box; SuppressKeyPress keeps the Enter from reaching the
            // box.
            if (TimeSpan.TryParse(this.tb_durationEnd.Text, out end))
            {
                settings.AutoStopTime = end.ToString(@"hh\:mm\:ss");
                settings.Save();
            }
            this.tb_durationEnd.Text = settings.AutoStopTime;
            e.SuppressKeyPress = true;
        }

        /// <summary>
        /// Tints text that TimeSpan.TryParse rejects, which neither timer1_Tick nor the Enter
        /// handler will use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tb_durationEnd_TextChanged(object sender, EventArgs e)
        {
            TimeSpan end;
            this.tb_durationEnd.BackColor = TimeSpan.TryParse(this.tb_durationEnd.Text, out end) ? SystemColors.Window : Color.MistyRose;
        }

        /// <summary>
        /// The choice is saved at once; ShowExportFin shuts Windows down after the next export that
        /// produced a file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void butToggleShutdown_Click(object sender, EventArgs e)
        {
            this.enableShutdownAfterStop = !this.enableShutdownAfterStop;
            SettingsPreferences.Current.AutoShutdown = this.enableShutdownAfterStop;
            SettingsPreferences.Current.Save();
            this.butToggleShutdown.BackColor = this.enableShutdownAfterStop ? Color.OrangeRed : SystemColors.Control;
        }

        /// <summary>
        /// Called by StopRecord once both workers are idle; the Export state makes worker_DoWork
        /// take its re-encode branch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowExport()
        {
            this.doProgressBar = true;
            this.progressBar.Value = 0;
            this.SwitchGui(GuiState.Export);
            this.worker.RunWorkerAsync();
        }

        /// <summary>
        /// Ends a recording attempt on the UI thread: after the export, queued by worker_DoWork,
        /// and after the failed checks in StartRecord_Click. Those checks leave no output file,
        /// because currentOutputFilename is then null or a name that was found free, so the
        /// after-stop steps run only after an export.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowExportFin()
        {
            this.doProgressBar = false;
            this.recordingStartedInAutoRec = false;
            this.inAutoSelectMode = false;
            this.SwitchGui(GuiState.Start);
            if (this.errorCode != ErrorCodes.NoError)
            {
                this.lblChooseWindow.Text = "Error: " + this.errorCode;
                this.lblChooseWindow.Visible = true;
                Utils.Log.Write(Utils.Log.Level.Error, "Recording: " + this.errorCode);
            }
            // Without an output file, every step below is skipped, the deletion of tempVideo
            // included.
            if (this.currentOutputFilename == null || !File.Exists(this.currentOutputFilename))
                return;
            Utils.Log.Write(Utils.Log.Level.Info, "Exported " + this.currentOutputFilename);
            File.Delete(tempVideo);
            // ActionAfterStop 1 hands the output file to explorer.exe.
            if (SettingsPreferences.Current.ActionAfterStop == 1)
                System.Diagnostics.Process.Start("explorer.exe", "\"" + this.currentOutputFilename + "\"");
            // Shutdown follows only when the toggle is on and a file was written.
            if (this.enableShutdownAfterStop)
                Utils.Util.WindowsShutdown(false);
        }

        /// <summary>
        /// Each state shows its own part: SelectWindow the hint, CropMode the crop panel and
        /// preview, the two recording states the stop panel and preview, Export the progress bar,
        /// and Start none of them; Settings and window selection are disabled while recording or
        /// exporting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SwitchGui(Form1.GuiState state)
        {
            this.curGuiState = state;
            bool recording = state == GuiState.Recording || state == GuiState.AutoRecording;
            this.lblChooseWindow.Visible = state == GuiState.SelectWindow;
            if (state == GuiState.SelectWindow)
                this.lblChooseWindow.Text = "Click on the window to record.";
            this.panelLoaded.Visible = state == GuiState.CropMode;
            this.panelRecording.Visible = recording;
            this.panelProgress.Visible = state == GuiState.Export;
            this.picPreview.Visible = state == GuiState.CropMode || recording;
            this.butSelectWindow.Enabled = this.butSettings.Enabled = !recording && state != GuiState.Export;
        }

        /// <summary>
        /// Moves the form while the left button is held; e.g. a press at (30, 5) on the bar gives
        /// MouseOffset (−30, −5), so the pointer at screen (500, 300) puts the form at (470, 295).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void panel2_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            Point position = Control.MousePosition;
            position.Offset(this.MouseOffset);
            this.Location = position;
        }

        /// <summary>
        /// The panel's own position is added because e.X and e.Y are relative to the panel; the
        /// form has no border, so the form and client origins coincide.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void panel2_MouseDown(object sender, MouseEventArgs e)
        {
            Control panel = (Control)sender;
            this.MouseOffset = new Point(-e.X - panel.Left, -e.Y - panel.Top);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void panel2_MouseUp(object sender, MouseEventArgs e)
        {
            this.MouseOffset = Point.Empty;
        }

        /// <summary>
        /// The grids write into the live settings objects as the user edits, which is why Cancel
        /// must reload them instead of only closing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void contextSettings_Click(object sender, EventArgs e)
        {
            // The preferences in a property grid: OK saves them, Cancel drops the changes.
            SettingsPreferences settings = SettingsPreferences.Current;
            using (Form dialog = new Form { Text = "Settings", ClientSize = new Size(460, 520), StartPosition = FormStartPosition.CenterScreen })
            {
                TabControl tabs = new TabControl { Dock = DockStyle.Fill };
                foreach (object page in new object[] { settings, settings.Services })
                {
                    TabPage tab = new TabPage(page == settings ? "General" : "Internet");
                    tab.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = page });
                    tabs.TabPages.Add(tab);
                }
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
                // The panel flows right to left, so Cancel, added first, sits at the right edge
                // with OK to its left.
                buttons.Controls.AddRange(new Control[] { cancel, ok });
                dialog.Controls.Add(tabs);
                dialog.Controls.Add(buttons);
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    settings.Save();
                else
                    SettingsPreferences.Reload();
            }
            // Reads Current again rather than the local settings, since the dialog may have
            // reloaded them.
            this.tb_durationEnd.Text = SettingsPreferences.Current.AutoStopTime;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(string.Format("{0} {1}\nLicence: {2}", SettingsSection.ProductName, Application.ProductVersion, ScreenCapture2.Licence.Licence.State),
                "About", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Help pages are found by id through Util.GetDirectlink; the manual, website and forum
        /// open through explorer.exe, the videos in the program's Browser form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void manualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("explorer.exe", "\"" + Utils.Util.GetDirectlink(PageManual) + "\"");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void supVidToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new Browser(Utils.Util.GetDirectlink(PageSupportVideos)).Show();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void supWebToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("explorer.exe", "\"" + Utils.Util.GetDirectlink(PageSupportWeb) + "\"");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void supForumToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("explorer.exe", "\"" + Utils.Util.GetDirectlink(PageSupportForum) + "\"");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void updateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowUpdateForm();
        }

        /// <summary>
        /// OK has no DialogResult, so a failed key check keeps the dialog open; only the handler
        /// closes it, after a well-formed key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void produktFreischaltenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Name and key: a key in the wrong form names its wrong groups, a well-formed one is checked.
            using (Form dialog = new Form { Text = "Activate product", ClientSize = new Size(380, 110), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen })
            {
                TextBox name = new TextBox { Bounds = new Rectangle(60, 12, 308, 22), Text = ScreenCapture2.Licence.Licence.Name };
                TextBox key = new TextBox { Bounds = new Rectangle(60, 42, 308, 22), Text = ScreenCapture2.Licence.Licence.Key };
                Button ok = new Button { Bounds = new Rectangle(212, 74, 75, 26), Text = "OK" };
                Button cancel = new Button { Bounds = new Rectangle(293, 74, 75, 26), Text = "Cancel", DialogResult = DialogResult.Cancel };
                ok.Click += (s, args) =>
                {
                    List<int> wrongGroups;
                    // The key is trimmed before the format check and stored trimmed; wrongGroups
                    // lists the groups the check rejected, if any.
                    ScreenCapture2.Licence.Licence.FormatCheckResult result = ScreenCapture2.Licence.Licence.CheckLicenceKeyFormat(key.Text.Trim(), out wrongGroups);
                    if (result != ScreenCapture2.Licence.Licence.FormatCheckResult.Valid)
                    {
                        string groups = wrongGroups == null || wrongGroups.Count == 0 ? "" : " (group " + string.Join(", ", wrongGroups) + ")";
                        MessageBox.Show("The key is not in the right form: " + result + groups, "Activate product", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    ScreenCapture2.Licence.Licence.Name = name.Text.Trim();
                    ScreenCapture2.Licence.Licence.Key = key.Text.Trim();
                    // After ReCheck, DemoMode is recomputed, and the next DoEncode and export
                    // receive the new value.
                    ScreenCapture2.Licence.Licence.ReCheck();
                    this.SetDemoLogoOnOff();
                    MessageBox.Show("Licence: " + ScreenCapture2.Licence.Licence.State, "Activate product", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    dialog.DialogResult = DialogResult.OK;
                };
                dialog.Controls.AddRange(new Control[] { new Label { Bounds = new Rectangle(8, 15, 50, 20), Text = "Name" }, name,
                    new Label { Bounds = new Rectangle(8, 45, 50, 20), Text = "Key" }, key, ok, cancel });
                dialog.CancelButton = cancel;
                dialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Any failure while zipping or sending is caught, logged and shown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void supLogsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The log files, packed in TempSupportRequestFolder, go to the support's address.
            SettingsPreferences settings = SettingsPreferences.Current;
            try
            {
                Directory.CreateDirectory(settings.TempSupportRequestFolder);
                // The timestamp to the second keeps names apart, since CreateFromDirectory throws
                // when the zip already exists.
                string zip = Path.Combine(settings.TempSupportRequestFolder, "Logs_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".zip");
                System.IO.Compression.ZipFile.CreateFromDirectory(settings.LogfilesFolder, zip);
                using (DVR.Basics.TimeoutWebClient client = new DVR.Basics.TimeoutWebClient())
                {
                    client.TimeOut = settings.Services.InternetTimeout;
                    client.Proxy = Utils.Util.GetProxy();
                    // UploadFile sends the zip to BaseUrl plus SupportUrl, with the configured
                    // timeout and proxy.
                    client.UploadFile(settings.Services.BaseUrl + settings.Services.SupportUrl, zip);
                }
                MessageBox.Show("The log files were sent to the support.", "Send log files", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                Utils.Log.Write(Utils.Log.Level.Error, "Sending the log files failed: " + ex.Message);
                MessageBox.Show("The log files could not be sent: " + ex.Message, "Send log files", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Prepares auto mode before the user clicks a window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AutoRecord()
        {
            // The next window clicked is recorded at once, with AutoFps, AutoCropMode and AutoStopTime.
            SettingsPreferences settings = SettingsPreferences.Current;
            // AutoFps is turned into invariant text and added to the list if missing, e.g. 12
            // becomes a new item; selecting it raises cbRecordFps_SelectedIndexChanged, which
            // parses it back.
            string rate = settings.AutoFps.ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (!this.cbRecordFps.Items.Contains(rate))
                this.cbRecordFps.Items.Add(rate);
            this.cbRecordFps.SelectedItem = rate;
            this.tb_durationEnd.Text = settings.AutoStopTime;
            this.ButSelectWindow_Click(this, EventArgs.Empty);
            // Setting the flag after ButSelectWindow_Click is enough, because the hook reports the
            // click only after this method has returned.
            this.inAutoSelectMode = true;
        }

        /// <summary>
        /// Called on the UI thread by the Stop button and by timer1_Tick; outside a recording it
        /// returns at once, so a second call does nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopRecord()
        {
            if (this.curGuiState != GuiState.Recording && this.curGuiState != GuiState.AutoRecording)
                return;
            // Export state ends the capture loop; Close ends DoEncode.
            this.SwitchGui(GuiState.Export);
            // The format is read before waveIn is disposed, because the WAV header below needs it.
            if (this.waveIn != null)
            {
                WaveFormat format = this.waveIn.WaveFormat;
                this.waveIn.StopRecording();
                this.waveIn.Dispose();
                this.waveIn = null;
                this.wavWriter.Close();
                this.wavWriter = null;
                // The sound beside the video: as WAV when useWavExport, as AC3 when useAc3Encoder.
                string wav = Path.ChangeExtension(this.currentOutputFilename, "wav");
                // The whole recording's sound is read into memory and written once, with a header
                // for the captured format.
                byte[] pcm = File.ReadAllBytes(tempAudio);
                using (WaveFileWriter writer = new WaveFileWriter(wav, format))
                    writer.Write(pcm, 0, pcm.Length);
                try
                {
                    // The AC3 file is encoded from the WAV just written, at 192000 bits per
                    // second; a failure only sets AudioEncoderError, and the video export still
                    // runs.
                    if (this.useAc3Encoder)
                        using (WaveFileReader reader = new WaveFileReader(wav))
                        using (MediaFoundationEncoder encoder = new MediaFoundationEncoder(MediaFoundationEncoder.SelectMediaType(AudioSubtypes.MFAudioFormat_Dolby_AC3, format, 192000)))
                            encoder.Encode(Path.ChangeExtension(this.currentOutputFilename, "ac3"), reader);
                }
                catch (Exception)
                {
                    this.errorCode = ErrorCodes.AudioEncoderError;
                }
                // The WAV is kept only when useWavExport is on.
                if (!this.useWavExport)
                    File.Delete(wav);
            }
            // Waiting for the capture loop first means no putFrame call happens after Close.
            while (this.workerHelper.IsBusy)
                Utils.Util.Wait(20);
            ((EncoderAPI.Close)Marshal.GetDelegateForFunctionPointer(this.api.FunctionCallClose, typeof(EncoderAPI.Close)))();
            // worker must be idle before ShowExport starts it again with the export.
            while (this.worker.IsBusy)
                Utils.Util.Wait(20);
            this.ShowExport();
        }

        /// <summary>
        /// E.g. 1920 × 1080 gives 5760 &gt; 4320 + 108, so 16:9, and 800 × 600 gives 2400, not
        /// above 2460, so 4:3. AutoSD_HDRes gives 720p above 576 lines and SD otherwise. Any other
        /// CaptureRes keeps the crop size rounded down to even, e.g. 641 × 481 becomes 640 × 480.
        /// The automatic bitrate is width × height × fps / 10000, at least 500: 1280 × 720 at 25
        /// fps gives 2304, 320 × 240 at 5 fps gives 500.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetVideoOutputSettings(int in_width, int in_height)
        {
            // The output size for CaptureRes (SD is PAL 720x576 with the sample aspect of the
            // source's 16:9 or 4:3), the bitrate for CaptureBitrateMode (0 automatic, else Mbit/s).
            SettingsPreferences settings = SettingsPreferences.Current;
            // The test is width/height above 4/3 + 1/30 (about 1.367), so a frame slightly wider
            // than 4:3 still counts as 4:3.
            bool is16_9 = in_width * 3 > in_height * 4 + in_height / 10;
            CaptureRes res = settings.CaptureRes;
            if (res == CaptureRes.AutoSD_HDRes)
                res = in_height > 576 ? CaptureRes.Allways720p : CaptureRes.AllwaysSD;
            Size size = res == CaptureRes.AllwaysSD ? new Size(720, 576) : res == CaptureRes.Allways720p ? new Size(1280, 720)
                : res == CaptureRes.Allways1080i ? new Size(1920, 1080) : new Size(in_width & ~1, in_height & ~1);
            this.out_width = size.Width;
            this.out_height = size.Height;
            this.out_sarX = this.HelperSarX(size.Width, is16_9, false);
            this.out_sarY = this.HelperSarY(size.Height, is16_9, false);
            this.out_fps = this.fps;
            // A set mode is multiplied by 1000, e.g. 5 gives 5000.
            this.out_bitrate = settings.CaptureBitrateMode > 0 ? settings.CaptureBitrateMode * 1000 : Math.Max(500, (int)(size.Width * size.Height * this.out_fps / 10000));
        }

        /// <summary>
        /// Only a width of 720 gets a value here, 64 for 16:9 and 16 for 4:3;
        /// SetVideoOutputSettings passes bdNorm false, so the 1440 case is not reached from there,
        /// and any other width gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int HelperSarX(int width, bool is16_9, bool bdNorm)
        {
            if (width == 720)
                return is16_9 ? 64 : 16;
            if (bdNorm && width == 1440)
                return 4;
            return 0;
        }

        /// <summary>
        /// With HelperSarX, 720 × 576 gives 64:45 for 16:9 and 16:15 for 4:3; other heights give 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int HelperSarY(int height, bool is16_9, bool bdNorm)
        {
            if (height == 576)
                return is16_9 ? 45 : 15;
            if (bdNorm && height == 1080)
                return 3;
            return 0;
        }

        /// <summary>
        /// An exception from WaveIn.DeviceCount is logged as a warning and treated like having no
        /// device.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetAudioDevice()
        {
            // Device 0 is the default recording device; -1 when there is none.
            try
            {
                if (WaveIn.DeviceCount == 0)
                    return -1;
            }
            catch (Exception e)
            {
                Utils.Log.Write(Utils.Log.Level.Warning, "No sound: " + e.Message);
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Zero, which is also returned when the call throws, ends the parent climb in
        /// MouseListener_MouseDownExt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IntPtr GetParentSafe(IntPtr handle)
        {
            try
            {
                return Form1.GetParent(handle);
            }
            catch (Exception)
            {
            }
            return IntPtr.Zero;
           
        }

        /// <summary>
        /// Reads the embedded font into unmanaged memory, which both registrations below use; the
        /// first family of the collection becomes fontFamily, and font is an 8.25 pt font created
        /// by that family's name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void loadFont()
        {
            using (Stream stream = typeof(Form1).Assembly.GetManifestResourceStream("ScreenCapture2.ProgramFont.ttf"))
            {
                byte[] data = new byte[stream.Length];
                stream.Read(data, 0, data.Length);
                // The font's memory stays allocated while the program uses the font.
                IntPtr memory = Marshal.AllocCoTaskMem(data.Length);
                Marshal.Copy(data, 0, memory, data.Length);
                uint count = 0;
                Form1.fonts.AddMemoryFont(memory, data.Length);
                Form1.AddFontMemResourceEx(memory, (uint)data.Length, IntPtr.Zero, ref count);
                // AddFontMemResourceEx makes the font known by its name to the whole program.
                this.fontFamily = Form1.fonts.Families[0];
                this.font = new Font(this.fontFamily.Name, 8.25f);
            }
        }

        /// <summary>
        /// Recursive: c gets font f by name at the given size with its own style, and each child is
        /// then done at its own current size; e.g. a 12 pt bold label becomes the program font at
        /// 12 pt bold.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AllocFont(Font f, Control c, float size)
        {  
            c.Font = new Font(f.Name, size, c.Font.Style);
            foreach (Control child in c.Controls)
                this.AllocFont(f, child, child.Font.Size);
        }   

        /// <summary>
        /// Without a connection, only a warning is shown; any exception from the update dialog is
        /// ignored, and the dialog is disposed afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowUpdateForm()
        {


            if (!NetTools.IsInternetAvailable())
            {
                MessageBox.Show(R.NoInternetCantSearchUpdate, R.InternetWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Update u = new Update(false);
            try
            {
                u.ShowDialog();
            }
            catch (Exception)
            {

            }
            u.Dispose();
        }

        /// <summary>
        /// DemoMode is true whenever the licence check fails; it is passed to DoEncode and to the
        /// export re-encode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetDemoLogoOnOff()
        {
            this.DemoMode = !ScreenCapture2.Licence.Licence.IsValid(true);
            return;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetPicPreviewCursor()
        {
            this.picPreview.Cursor = this.showPreview ? Cursors.Hand : Cursors.Default;
        }

        /// <summary>
        /// E.g. Test: A/B? becomes Test AB; null stays null, and StartRecord_Click then uses the
        /// default name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CleanFileNameString(string strIn)
        {
            // Without the characters Windows forbids in file names.
            if (strIn != null)
            {
                foreach (char c in "<>:\"/\\|?*" + new string(Path.GetInvalidFileNameChars()))
                    strIn = strIn.Replace(c.ToString(), string.Empty);
                return strIn.Trim();
            }
            return null;
        }

        /// <summary>
        /// Besides the designer components, releases the mouse hook and the program font.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
                if (this.m_mouseListener != null)
                    this.m_mouseListener.Dispose();
                if (this.font != null)
                    this.font.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout in code: panel2 is the drag bar docked at the top, and panelMain fills
        /// the rest. panelLoaded and panelRecording share the same bounds beside the preview, and
        /// panelProgress lies over the hint label, so SwitchGui shows one at a time. All four crop
        /// boxes share numX1_ValueChanged and allow up to 10000 until a window sets its real
        /// limits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new Container();
            this.butSettings = new Button();
            this.butSelectWindow = new Button();
            this.panelLoaded = new Panel();
            this.butStartRecord = new Button();
            this.cbRecordFps = new ComboBox();
            this.numX2 = new NumericUpDown();
            this.numX1 = new NumericUpDown();
            this.numY2 = new NumericUpDown();
            this.numY1 = new NumericUpDown();
            this.picPreview = new PictureBox();
            this.panelRecording = new Panel();
            this.butStopRecord = new Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.contextSettings = new ToolStripMenuItem();
            this.helpToolStripMenuItem = new ToolStripMenuItem();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();
            this.updateToolStripMenuItem = new ToolStripMenuItem();
            this.manualToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.supVidToolStripMenuItem = new ToolStripMenuItem();
            this.supWebToolStripMenuItem = new ToolStripMenuItem();
            this.supForumToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.supLogsToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.produktFreischaltenToolStripMenuItem = new ToolStripMenuItem();
            this.contextExit = new ToolStripMenuItem();
            this.lblChooseWindow = new Label();
            this.panel2 = new Panel();
            this.panel3 = new Panel();
            this.panel4 = new Panel();
            this.lblRecSize = new Label();
            this.toolTipMainWindow = new ToolTip(this.components);
            this.lbl_durationCurrent = new Label();
            this.lbl_durationEnd = new Label();
            this.tb_durationEnd = new TextBox();
            this.butToggleShutdown = new Button();
            this.panelProgress = new Panel();
            this.progressBar = new ProgressBar();
            this.panelMain = new Panel();
            this.SuspendLayout();
            // panel2: the bar the window is dragged by
            this.panel2.BackColor = Color.SteelBlue;
            this.panel2.Cursor = Cursors.SizeAll;
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Height = 12;
            this.panel2.MouseDown += new MouseEventHandler(this.panel2_MouseDown);
            this.panel2.MouseMove += new MouseEventHandler(this.panel2_MouseMove);
            this.panel2.MouseUp += new MouseEventHandler(this.panel2_MouseUp);
            // panelMain
            this.panelMain.Dock = DockStyle.Fill;
            this.panelMain.Controls.AddRange(new Control[] { this.butSettings, this.butSelectWindow, this.lblChooseWindow, this.picPreview, this.panelLoaded, this.panelRecording, this.panelProgress });
            this.butSettings.SetBounds(4, 4, 72, 24);
            this.butSettings.Text = "Settings";
            this.butSettings.Click += new EventHandler(this.ButSettings_Click);
            this.butSelectWindow.SetBounds(80, 4, 110, 24);
            this.butSelectWindow.Text = "Select window";
            this.butSelectWindow.Click += new EventHandler(this.ButSelectWindow_Click);
            this.butSelectWindow.MouseDown += new MouseEventHandler(this.butSelectWindow_MouseDown);
            this.butSelectWindow.MouseEnter += new EventHandler(this.ButSelectWindow_MouseEnter);
            this.lblChooseWindow.SetBounds(4, 34, 316, 40);
            this.lblChooseWindow.ForeColor = Color.DarkRed;
            this.picPreview.SetBounds(4, 34, 150, 130);
            this.picPreview.BorderStyle = BorderStyle.FixedSingle;
            this.picPreview.Click += new EventHandler(this.picPreview_Click);
            this.picPreview.Paint += new PaintEventHandler(this.picPreview_Paint);
            // panelLoaded: crop, size, frame rate, start, duration end, shutdown
            this.panelLoaded.SetBounds(158, 34, 162, 130);
            this.panelLoaded.Controls.AddRange(new Control[] { this.panel3, this.lblRecSize, this.cbRecordFps, this.butStartRecord, this.panel4 });
            this.panel3.SetBounds(0, 0, 162, 50);
            this.panel3.Controls.AddRange(new Control[] { this.numX1, this.numY1, this.numX2, this.numY2 });
            this.numX1.SetBounds(0, 0, 78, 22);
            this.numY1.SetBounds(82, 0, 78, 22);
            this.numX2.SetBounds(0, 26, 78, 22);
            this.numY2.SetBounds(82, 26, 78, 22);
            foreach (NumericUpDown num in new[] { this.numX1, this.numY1, this.numX2, this.numY2 })
            {
                num.Maximum = 10000;
                num.ValueChanged += new EventHandler(this.numX1_ValueChanged);
            }
            this.toolTipMainWindow.SetToolTip(this.numX1, "Left edge (X1)");
            this.toolTipMainWindow.SetToolTip(this.numY1, "Top edge (Y1)");
            this.toolTipMainWindow.SetToolTip(this.numX2, "Right edge (X2)");
            this.toolTipMainWindow.SetToolTip(this.numY2, "Bottom edge (Y2)");
            this.lblRecSize.SetBounds(0, 52, 162, 18);
            this.cbRecordFps.SetBounds(0, 72, 56, 22);
            this.cbRecordFps.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbRecordFps.Items.AddRange(new object[] { "5", "10", "15", "20", "25", "30" });
            this.cbRecordFps.SelectedIndexChanged += new EventHandler(this.cbRecordFps_SelectedIndexChanged);
            this.cbRecordFps.MouseEnter += new EventHandler(this.cbRecordFps_MouseEnter);
            this.cbRecordFps.MouseLeave += new EventHandler(this.cbRecordFps_MouseLeave);
            this.butStartRecord.SetBounds(60, 71, 102, 24);
            this.butStartRecord.Text = "Record";
            this.butStartRecord.Click += new EventHandler(this.StartRecord_Click);
            this.panel4.SetBounds(0, 100, 162, 28);
            this.panel4.Controls.AddRange(new Control[] { this.lbl_durationEnd, this.tb_durationEnd, this.butToggleShutdown });
            this.lbl_durationEnd.SetBounds(0, 4, 28, 18);
            this.lbl_durationEnd.Text = "End";
            this.lbl_durationEnd.MouseHover += new EventHandler(this.lbl_durationEnd_MouseHover);
            this.tb_durationEnd.SetBounds(28, 0, 62, 22);
            this.tb_durationEnd.KeyDown += new KeyEventHandler(this.tb_durationEnd_KeyDown);
            this.tb_durationEnd.TextChanged += new EventHandler(this.tb_durationEnd_TextChanged);
            this.tb_durationEnd.MouseLeave += new EventHandler(this.tb_durationEnd_MouseLeave);
            this.butToggleShutdown.SetBounds(92, 0, 70, 22);
            this.butToggleShutdown.Text = "Shutdown";
            this.butToggleShutdown.Click += new EventHandler(this.butToggleShutdown_Click);
            this.toolTipMainWindow.SetToolTip(this.butToggleShutdown, "Shut the PC down after the recording");
            // panelRecording
            this.panelRecording.SetBounds(158, 34, 162, 130);
            this.panelRecording.Controls.AddRange(new Control[] { this.butStopRecord, this.lbl_durationCurrent });
            this.butStopRecord.SetBounds(0, 0, 162, 30);
            this.butStopRecord.Text = "Stop";
            this.butStopRecord.Click += new EventHandler(this.StopRecord_Click);
            this.lbl_durationCurrent.SetBounds(0, 36, 162, 20);
            this.lbl_durationCurrent.Text = "00:00:00";
            // panelProgress
            this.panelProgress.SetBounds(4, 34, 316, 40);
            this.panelProgress.Controls.Add(this.progressBar);
            this.progressBar.SetBounds(0, 8, 316, 20);
            // timer1
            this.timer1.Interval = 250;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // contextMenuStrip1
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] { this.contextSettings, this.helpToolStripMenuItem, this.toolStripSeparator1, this.produktFreischaltenToolStripMenuItem, this.contextExit });
            this.contextSettings.Text = "Settings";
            this.contextSettings.Click += new EventHandler(this.contextSettings_Click);
            this.helpToolStripMenuItem.Text = "Help";
            this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.aboutToolStripMenuItem, this.updateToolStripMenuItem, this.manualToolStripMenuItem, this.toolStripSeparator2,
                this.supVidToolStripMenuItem, this.supWebToolStripMenuItem, this.supForumToolStripMenuItem, this.toolStripSeparator3, this.supLogsToolStripMenuItem });
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);
            this.updateToolStripMenuItem.Text = "Check for update";
            this.updateToolStripMenuItem.Click += new EventHandler(this.updateToolStripMenuItem_Click);
            this.manualToolStripMenuItem.Text = "Manual";
            this.manualToolStripMenuItem.Click += new EventHandler(this.manualToolStripMenuItem_Click);
            this.supVidToolStripMenuItem.Text = "Support videos";
            this.supVidToolStripMenuItem.Click += new EventHandler(this.supVidToolStripMenuItem_Click);
            this.supWebToolStripMenuItem.Text = "Support website";
            this.supWebToolStripMenuItem.Click += new EventHandler(this.supWebToolStripMenuItem_Click);
            this.supForumToolStripMenuItem.Text = "Support forum";
            this.supForumToolStripMenuItem.Click += new EventHandler(this.supForumToolStripMenuItem_Click);
            this.supLogsToolStripMenuItem.Text = "Send log files";
            this.supLogsToolStripMenuItem.Click += new EventHandler(this.supLogsToolStripMenuItem_Click);
            this.produktFreischaltenToolStripMenuItem.Text = "Activate product";
            this.produktFreischaltenToolStripMenuItem.Click += new EventHandler(this.produktFreischaltenToolStripMenuItem_Click);
            this.contextExit.Text = "Exit";
            this.contextExit.Click += new EventHandler(this.contextExit_Click);
            // Form1
            this.ClientSize = new Size(324, 180);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panel2);
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(40, 40);
            this.Name = "Form1";
            this.ShowInTaskbar = true;
            this.Text = "ScreenCapture2";
            this.Load += new EventHandler(this.Form1_Load);
            this.Shown += new EventHandler(this.Form1_Shown);
            this.Deactivate += new EventHandler(this.Form1_Deactivate);
            this.MouseEnter += new EventHandler(this.Form1_MouseEnter);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// ShowExportFin shows and logs members by name, so renaming one changes the text the user
        /// sees.
        /// </summary>
        private enum ErrorCodes
        {
            NoError = 0,
            WindowSizeChanged = 1,
            WindowWrongSize = 2,
            NoRecordingDevcie = 3,
            VideoEncoderError = 4,
            AudioEncoderError = 5,
        }

        /// <summary>
        /// Recording and AutoRecording both count as recording in SwitchGui, timer1_Tick,
        /// StopRecord and the capture loop; AutoRecording is chosen when the window was picked in
        /// auto mode.
        /// </summary>
        private enum GuiState
        {
            Start = 0,
            AutoRecording = 1,
            SelectWindow = 2,
            CropMode = 3,
            Recording = 4,
            Export = 5,
        }
    }
}
