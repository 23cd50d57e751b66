/*
 * Binds at run time to a native encoder library. The constructor loads the module, looks up three
 * exported functions by name and keeps each address in a public field. The nested delegate types
 * give the managed signatures that those addresses are called through. A failed step only shows a
 * message box and construction goes on, so a caller must compare each pointer with IntPtr.Zero
 * before wrapping it in its delegate.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

namespace ScreenCapture {
    public class EncoderAPI {

        //define profiles
        public const int H264_BASELINE = 0;
        public const int H264_CIF = 1;
        public const int H264_MAIN = 2;
        public const int H264_SVCD = 3;
        public const int H264_D1 = 4;
        public const int H264_HIGH = 5;
        public const int H264_DVD = 6;
        public const int H264_HD_DVD = 7;
        public const int H264_BD = 8;
        public const int H264_BD_HDMV = 9;
        public const int H264_PSP = 10;
        public const int H264_HDTV_720p = 11;
        public const int H264_HDTV_1080i = 12;
        public const int H264_iPOD = 13;
        public const int H264_AVCHD = 14;
        public const int H264_iPOD_640x480 = 15;
        public const int H264_1SEG = 16;
        public const int H264_INTRA_HIGH_10 = 17;
        public const int H264_INTRA_CLASS_50 = 18;
        public const int H264_INTRA_CLASS_100 = 19;

		public const int H264_PSP_480x270 = 20;
		public const int H264_PSP_640x480 = 21;
		public const int H264_DIVX = 22;
		public const int H264_FLASH_LOWRES = 23;
		public const int H264_FLASH_HIGHRES = 24;
		public const int H264_3GP = 25;
		public const int H264_SILVERLIGHT = 26;
		public const int H264_DVB_SD = 27;
		public const int H264_DVB_HD = 28;

		public const int H264_IPTV_480i = 30;
		public const int H264_IPTV_720p = 31;
		public const int H264_IPTV_1080i = 32;

		public const int H264_INTRA_CLASS_50_RP2027 = 33;
		public const int H264_INTRA_CLASS_100_RP2027 = 34;
		public const int H264_iPAD = 35;
		public const int H264_PIFF = 36;
		public const int H264_IIS_SMOOTHSTREAMING = 37;
		public const int H264_RESERVED = 38;

		public const int H264_DPS_L1 = 39;
		public const int H264_DPS_L2 = 40;
		public const int H264_DPS_L3 = 41;
		public const int H264_DPS_L4 = 42;
		public const int H264_DPS_L5 = 43;
		public const int H264_DPS_L6 = 44;
		public const int H264_DPS_L7 = 45;
		public const int H264_DPS_L8 = 46;
		public const int H264_DPS_L9 = 47;
		public const int H264_DPS_TPT = 48;

		public const int H264_DPS_HEMT_L1 = 49;
		public const int H264_DPS_HEMT_L2 = 50;
		public const int H264_DPS_HEMT_L3 = 51;
		public const int H264_DPS_HEMT_L4 = 52;
		public const int H264_DPS_HEMT_L5 = 53;
		public const int H264_DPS_HEMT_L6 = 54;
		public const int H264_DPS_HEMT_L7 = 55;
		public const int H264_DPS_HEMT_L8 = 56;
		public const int H264_DPS_HEMT_L9 = 57;
		public const int H264_DPS_HEMT_L10 = 58;
		public const int H264_DPS_HEMT_L11 = 59;

		public const int H264_DPS_LEM_L1 = 60;
		public const int H264_DPS_LEM_L2 = 61;
		public const int H264_DPS_LEM_L3 = 62;

		public const int H264_HD_DVD_BD_MV = 64;

		public const int H264_ULTRAVIOLET_PD_L1 = 65;
		public const int H264_ULTRAVIOLET_PD_L2 = 66;
		public const int H264_ULTRAVIOLET_PD_L3 = 67;
		public const int H264_ULTRAVIOLET_SD_L1 = 68;
		public const int H264_ULTRAVIOLET_SD_L2 = 69;
		public const int H264_ULTRAVIOLET_HD_L1 = 70;
		public const int H264_ULTRAVIOLET_HD_L2 = 71;

		public const int H264_INTRA_CLASS_200_RP2027 = 72;

		public const int H264_XAVC_INTRA_CBG = 73;
		public const int H264_XAVC_INTRA_VBR = 74;

		public const int H264_AVCHD_20 = 75;

        //define H264 bitrates
        public const int H264_Encode_CBR = 0;
        /// <summary>
        /// Only the code 0 is public. The codes 1 to 3 can be named only inside this class, so
        /// outside callers must pass those values as bare ints.
        /// </summary>
        private const int H264_Encode_CQT = 1;
        private const int H264_Encode_VBR = 2;
        private const int H264_Encode_TQM = 3;

        /// <summary>
        /// Module handle returned by LoadLibrary and used for every lookup; it is IntPtr.Zero when
        /// loading failed. The function addresses stay usable only while the module remains loaded.
        /// </summary>
        private IntPtr pDllEncoder;

        /// <summary>
        /// Raw addresses of the exports, or IntPtr.Zero when a lookup fails. To call one, wrap it
        /// in the matching delegate below, for example with Marshal.GetDelegateForFunctionPointer.
        /// The delegate's signature and calling convention must fit the export exactly.
        /// </summary>
        public IntPtr FunctionCallDoEncode;
        public IntPtr FunctionCallPutFrame;
        public IntPtr FunctionCallClose;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EncoderAPI() {
            // Each new EncoderAPI calls LoadLibrary again. For a module that is already loaded,
            // this returns the same handle and raises its reference count.
            pDllEncoder = NativeMethods.LoadLibrary("Videaprep/EncoderDLL.dll");
            // A failure shows a message but does not stop the constructor, and the lookups below
            // still run with the zero handle.
            if (pDllEncoder == IntPtr.Zero) {
                MessageBox.Show("Failed to load ecoder.Check if all components are registrated!");
            }

            // GetProcAddress matches the export name exactly, including case.
            FunctionCallDoEncode = NativeMethods.GetProcAddress(pDllEncoder, "DoEncode");
            if (FunctionCallDoEncode == IntPtr.Zero) {
                MessageBox.Show("No encoder main start function founded!");
            }

            FunctionCallPutFrame = NativeMethods.GetProcAddress(pDllEncoder, "PutFrame");
            if (FunctionCallPutFrame == IntPtr.Zero) {
                MessageBox.Show("No support-tool putframe function founded!");
            }
            FunctionCallClose = NativeMethods.GetProcAddress(pDllEncoder, "Close");
            if (FunctionCallClose == IntPtr.Zero) {
                MessageBox.Show("No support-tool close function founded!");
            }
        }

        /// <summary>
        /// Cdecl means the caller pops the arguments, so the convention must match the export or
        /// the stack is left unbalanced. Through CharSet.Ansi, logfile is marshalled as a
        /// null-terminated ANSI string, just like out_file, whose MarshalAs states it explicitly.
        /// Characters outside the ANSI code page do not survive. Each bool goes out as a 4-byte
        /// Win32 BOOL, the interop default.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl,CharSet=CharSet.Ansi)]
        public delegate int DoEncode(string logfile, bool h264_encoding,bool _add_demo_logo, 
										int in_width, int in_height, double _in_frame_rate,
                                        [MarshalAs(UnmanagedType.LPStr)]string out_file, double _out_frame_rate,
                                        int _out_width, int _out_height, int sar_width, int sar_height, int crop_x, int crop_y,
                                        int crop_right, int crop_buttom, int _out_vid_profile, int encoderMode, int bitrate, int quant_parameterI);

        /// <summary>
        /// Only the pointer crosses the boundary; no size, stride or format is passed. The memory
        /// it points to must stay valid and unmoved for the whole call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate void PutFrame(IntPtr bitmapData);

        /// <summary>
        /// Takes no arguments, and its Int32 result is handed back unchanged.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate Int32 Close();
    }
}
