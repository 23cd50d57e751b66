using System.Reflection;
using Basics.Constants;

namespace ScreenCapture2.Preferences {
	[Obfuscation (Exclude = true, ApplyToMembers = true)]
	public class SettingsPreferences : Preferences {
		SettingsSection Section;
		public ServiceUrls         Services;


		public SettingsPreferences () {
		}



		string outputPath;
		string tempPath;
		/// <summary>
		/// Always returns null, even right after a set, so callers that build paths from it must
		/// handle null.
		/// </summary>
		public string OutputPath {
			get {
				return null;
			}
			set {
			}
		}


		public bool ShowMsgWebServerActive {
			get { return false;   }
			set                  { }
		}


		public bool ShowLegal {
			get { return false; }
			set                  { }
		}


		public string TemporaryFolder {
			get {
				return null;
			}
			set {
			}
		}


		public string LogfilesFolder {
			get {
				return null;
			}
			set {
			}
		}


		/// <summary>
		/// Read-only and always null, so nothing may combine it with a file name unchecked.
		/// </summary>
		public string TempSupportRequestFolder {
			get {
				return null;
			}
		}



		/// <summary>
		/// Always 0 and never incremented by the setter, so any count-based check sees a fresh
		/// install on every start.
		/// </summary>
		public long StartsSinceLastUpdate {
			get { return 0L; }
			set                 { }
		}


		public string VersionString {
			get { return null; }
			set                 { }
		}



		/// <summary>
		/// The full, app and web variants all report CaptureInSourceRes regardless of what was
		/// stored.
		/// </summary>
		public CaptureRes CaptureRes {
			get { return CaptureRes.CaptureInSourceRes; }
			set { }
		}

		public CaptureRes CaptureResFull {
			get { return CaptureRes.CaptureInSourceRes; }
			set { }
		}

		public CaptureRes CaptureResApp {
			get { return CaptureRes.CaptureInSourceRes; }
			set { }
		}

		public CaptureRes CaptureResWeb {
			get { return CaptureRes.CaptureInSourceRes; }
			set { }
		}



		public int CaptureBitrateMode {
			get { return 0; }
			set { }
		}

		public int CaptureBitrateModeFull {
			get { return 0; }
			set { }
		}

		public int CaptureBitrateModeApp {
			get { return 0; }
			set { }
		}

		public int CaptureBitrateModeWeb {
			get { return 0; }
			set { }
		}


		public int AutoCropMode {
			get { return 0; }
			set { }
		}

		public int CropModeApp {
			get { return 0; }
			set { }
		}


		/// <summary>
		/// All four frame-rate values are 0, so any division by them or timing derived from them
		/// yields zero or infinity.
		/// </summary>
		public float AutoFps {
			get { return 0; }
			set { }
		}

		public float AutoFpsFull {
			get { return 0; }
			set { }
		}

		public float AutoFpsApp {
			get { return 0; }
			set { }
		}

		public float AutoFpsWeb {
			get { return 0; }
			set { }
		}



		public string AutoStopTime {
			get { return null;   }
			set { }
		}


		public bool AutoShutdown {
			get { return false;   }
			set { }
		}



		public bool UseTwoPassWeb {
			get { return false;   }
			set { }
		}

		public bool UseTwoPassApp {
			get { return false;   }
			set { }
		}

		public bool UseTwoPassFull {
			get { return false;   }
			set { }
		}


		public bool AskForTitelAndDesc {
			get { return false;   }
			set { }
		}

		public bool AskForTitelAndDescWeb {
			get { return false;   }
			set { }
		}

		public bool AskForTitelAndDescApp {
			get { return false;   }
			set { }
		}


		public int ActionAfterStop {
			get { return 0;   }
			set { }
		}



		public string RecordTitle {
			get { return null;   }
			set { }
		}


		public string RecordDesc {
			get { return null;   }
			set { }
		}



		/// <summary>
		/// Fixed at Trace, the most verbose level, so logging cannot be reduced through this
		/// setting.
		/// </summary>
		public Basics.Utils.Log.Level LogLevel {
			get { return Basics.Utils.Log.Level.Trace; }
			set { }
		}



		public class LastUsedFolders {
			internal SettingsSection Section;
		}



		/// <summary>
		/// Every address here is null, so a request built from it fails before connecting.
		/// </summary>
		public class ServiceUrls {
			internal SettingsSection Section;


			int _useBackUpWs;
			bool backupChecked;
			/// <summary>
			/// Always 0, whatever is assigned.
			/// </summary>
			public int BWs {
				get { return 0; }
				set { }
			}


			public string MainServerBaseUrl {
				get { return null; }
			}
			public string BackupServerBaseUrl {
				get { return null; }
			}
			public string BaseUrl {
				get { return null; }
			}
			public string MediaInfoUrl {
				get { return null; }
			}
			public string SupportUrl {
				get { return null; }
			}



			/// <summary>
			/// A timeout of 0 is passed through as-is, and MaxConnectionLoops of 0 means a retry
			/// loop bounded by it runs no attempts.
			/// </summary>
			public int InternetTimeout {
				get { return 0; }
				set { }
			}
			public int MaxConnectionLoops {
				get { return 0; }
			}


			/// <summary>
			/// Always false, so the proxy address, port and credentials below are never applied.
			/// </summary>
			public bool ProxyUse {
				get { return false;   }
				set                  { }
			}
			public string ProxyUrl {
				get { return null;   }
				set                  { }
			}
			public int ProxyPort {
				get { return 0;   }
				set                  { }
			}
			public string ProxyUser {
				get { return null;   }
				set                  { }
			}
			public string ProxyPw {
				get { return null;   }
				set                  { }
			}


			public bool UsePing {
				get { return false;   }
				set                  { }
			}


			public bool DontShowMoveLicenceMsg {
				get { return false;   }
				set                  { }
			}
		}
	}
}
