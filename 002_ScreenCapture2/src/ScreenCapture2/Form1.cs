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

namespace ScreenCapture2
{   
    public class Form1 : Form
    {
        private const int MaxCpuUsage = 80;
        /// <summary>
        /// Relative file name: file APIs resolve it against the process's current directory, which
        /// can differ from the executable's folder. Two instances started from the same directory
        /// would use the same file.
        /// </summary>
        private const string tempVideo = "temp.h264";
        /// <summary>
        /// Same rule as tempVideo: this relative name resolves against the current directory.
        /// </summary>
        private const string tempAudio = "temp.ac3";
        /// <summary>
        /// Mask for string.Format. The dot is part of the mask, so the extension goes in without
        /// one, e.g. ("1", "mp4") gives "ScreenCapture_1.mp4".
        /// </summary>
        private const string outputFileMask = "ScreenCapture_{0}.{1}";
        /// <summary>
        /// Three-argument mask, e.g. ("Clip", "2", "mp4") gives "Clip [2].mp4". The mask does not
        /// strip characters that Windows forbids in file names, so the arguments must already be
        /// free of them.
        /// </summary>
        private const string outputFileMaskTitle = "{0} [{1}].{2}";

        /// <summary>
        /// Static, so one value is shared by every Form1 instance, and each constructor call
        /// overwrites it from Settings.Default.allwaysOnTop.
        /// </summary>
        public static bool refreshAllwaysTop;
        private bool DemoMode;
        private bool isHighLoad;
        private bool useH264Encoder;
        private bool useAviExport;
        private bool useAc3Encoder;
        private bool useWavExport;
        private FontFamily ff;
        private Font font;
        private MouseHookListener m_mouseListener;
        private bool inSelectMode;
        private bool inAutoSelectMode;
        private ScreenShotDemo.ScreenCapture capture;
        private Rectangle selectedWindowRect;
        private Rectangle orgWindowRect;
        private Rectangle captureRect;
        private bool loopPause;
        private Size captureSize;
        private bool doProgressBar;
        private bool enableShutdownAfterStop;
        /// <summary>
        /// Defaults to ErrorCodes.NoError, the member with value 0, until something assigns it.
        /// </summary>
        private Form1.ErrorCodes errorCode;
        private List<SubWindow> subWindows;
        private Point crop1;
        private Point crop2;
        private DateTime startRecordTime;
        private double fps;
        private float fps_ms;
        private long fps_ticks;
        private long encoded_frames_cnt;
        private bool useCapture;
        private bool showPreview;
        private IntPtr id;
        private ScreenCapture.EncoderAPI api;
        private Image previewImage;
        private int out_width;
        private int out_height;
        private int out_sarX;
        private int out_sarY;
        private int out_bitrate;
        private double out_fps;
        private IWaveIn waveIn;
        private BinaryWriter wavWriter;
        private string currentOutputFilename;
        private BackgroundWorker worker;
        private BackgroundWorker workerHelper;
        private long cnt_worker_ProgressChanged;
        /// <summary>
        /// Both lock objects are static, so locking on them serialises work across all Form1
        /// instances, not just one. Code that takes aviLocker and aviDicLocker together must take
        /// them in the same order everywhere, or two threads can deadlock.
        /// </summary>
        private static object aviLocker;
        private static object aviDicLocker;
        /// <summary>
        /// Each Bitmap here holds unmanaged GDI+ memory until it is disposed. Removing an entry
        /// from the dictionary does not dispose it.
        /// </summary>
        private Dictionary<long, Bitmap> aviImageDic;
        private DateTime lastAviWirte;
        private long lastAviExportFrameNo;
        private byte[] aviBuffer;
        private bool doShutdown;
        /// <summary>
        /// Starts as GuiState.Start, the member with value 0.
        /// </summary>
        private Form1.GuiState curGuiState;
        private bool recoringStatedInAutoRec;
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
        private Panel panlProgress;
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

        /// <summary>
        /// pcFonts receives the number of fonts added. Fonts added this way are visible only to
        /// this process and are removed when it exits.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern IntPtr AddFontMemResourceEx(IntPtr pbfont, uint cbfont, IntPtr pdv, [In] ref uint pcFonts);

        /// <summary>
        /// Takes screen coordinates. The handle returned can belong to a child control inside the
        /// window under the point rather than to the top-level window.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr WindowFromPoint(int xPoint, int yPoint);
        /// <summary>
        /// Returns IntPtr.Zero when the window has neither parent nor owner. For an owned pop-up it
        /// returns the owner.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetParent(IntPtr hWnd);
        /// <summary>
        /// Windows may refuse to bring another process's window to the foreground. The call then
        /// returns false, and nothing else reports it.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Command-line arguments are read before InitializeComponent, so useCapture is already set
        /// before any control exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Form1()
        {
            // The first element is the executable path, and it is compared like every other
            // argument.
            foreach (string arg in Environment.GetCommandLineArgs())
            {
                // Only an argument equal to "1" is recognised. Anything else is ignored, and
                // giving "1" several times has the same effect as giving it once.
                switch (arg.ToLower())
                {
                    case "1":
                        this.useCapture = true;
                        break;
                }

            }

            InitializeComponent();
            Form1.refreshAllwaysTop = Settings.Default.allwaysOnTop;

            // Set to true unconditionally, so the branch below always runs and worker is always
            // created in this constructor.
            this.useH264Encoder = true;
            this.useAc3Encoder = Settings.Default.F_ENC_UseAC3;
            this.useWavExport = Settings.Default.T_UseWAVExtract;

            if (this.useH264Encoder)
            {
                // worker is created only inside this branch. If the flag ever comes from a
                // setting, any code touching worker has to cope with null.
                this.worker = new BackgroundWorker();

                this.worker.DoWork += new DoWorkEventHandler(this.worker_DoWork);
                // BackgroundWorker catches an exception thrown in DoWork and hands it only to
                // RunWorkerCompleted, which is not subscribed here.
                this.worker.ProgressChanged += new ProgressChangedEventHandler(this.worker_ProgressChanged);
            }

            // workerHelper is created whatever the encoder flag says, and it gets only a DoWork
            // handler.
            this.workerHelper = new BackgroundWorker();
            this.workerHelper.DoWork += new DoWorkEventHandler(this.workerHelper_DoWork);
        }

        [DllImport("kernel32.dll")]
        public static extern void CopyMemory(IntPtr dest, IntPtr src, uint count);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void workerHelper_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Bitmap ScaleBitmap(Image img)
        { 
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void wasapiCapture_DataAvailable(object sender, WaveInEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void timer1_Tick(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Form1_Load(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ButSettings_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ButSelectWindow_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Form1_Deactivate(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void numX1_ValueChanged(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void contextExit_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void comboBox1_MouseLeave(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void comboBox1_MouseEnter(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cbRecordFps_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void butSelectWindow_MouseDown(object sender, MouseEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartRecord_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopRecord_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ButSelectWindow_MouseEnter(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MouseListener_MouseDownExt(object sender, MouseEventExtArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void picPreview_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void picPreview_Paint(object sender, PaintEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Form1_MouseEnter(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Form1_Shown(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ActivateWindow()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void lbl_durationEnd_MouseHover(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tb_durationEnd_MouseLeave(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tb_durationEnd_KeyDown(object sender, KeyEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tb_durationEnd_TextChanged(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void butToggleShutdown_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowExport()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowExportFin()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SwitchGui(Form1.GuiState state)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void panel1_MouseMove(object sender, MouseEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void panel1_MouseUp(object sender, MouseEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void contextSettings_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void manualToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void supVidToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void supWebToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void supForumToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void updateToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void produktFreischaltenToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void supLogsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AutoRecord()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopRecord()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetVideoOutputSettings(int in_width, int in_height)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int HelperSarX(int width, bool is16_9, bool bdNorm)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int HelperSarY(int height, bool is16_9, bool bdNorm)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetAudioDevice()
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IntPtr GetParentSafe(IntPtr handle)
        {
            return IntPtr.Zero;
           
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void loadFont()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AllocFont(Font f, Control c, float size)
        {  
        }   

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowUpdateForm()
        {


            // Checked before the dialog is built. With no connection, the Update form is never
            // constructed and the method returns after the warning.
            if (!NetTools.IsInternetAvailable())
            {
                MessageBox.Show(R.NoInternetCantSearchUpdate, R.InternetWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Update u = null;

            u = new Update(false);
            // Any exception raised while the dialog is shown is swallowed, so a failed update
            // check never reaches the caller.
            try
            {
                u.ShowDialog();
            }
            catch (Exception)
            {

            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetDemoLogoOnOff()
        {
            return;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetPicPreviewCursor()
        {
            return;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CleanFileNameString(string strIn)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
        }

        private enum ErrorCodes
        {
            /// <summary>
            /// NoError must stay 0 so that a freshly constructed errorCode field means no error.
            /// </summary>
            NoError = 0,
            WindowSizeChanged = 1,
            WindowWrongSize = 2,
            NoRecordingDevcie = 3,
            VideoEncoderError = 4,
            AudioEncoderError = 5,
        }

        private enum GuiState
        {
            /// <summary>
            /// Start must stay 0 so that the default value of curGuiState is the start state.
            /// </summary>
            Start = 0,
            AutoRecording = 1,
            SelectWindow = 2,
            CropMode = 3,
            Recording = 4,
            Export = 5,
        }
    }
}
