/*
 * Exposes the program's stored settings as typed properties, all backed by one settings section
 * that the constructor loads. Each property reads from and writes to that section object directly,
 * so a change made through one instance is seen by every later read of it. Folder getters turn
 * stored relative paths into paths under the program's base directory, while the setters store the
 * value as given. The nested ServiceUrls shares the same section and chooses between the main
 * server address from the section and a fixed backup address.
 */
using System;
using System.IO;
using System.Reflection;
using Basics.Constants;

namespace ScreenCapture2.Preferences {
	[Obfuscation (Exclude = true, ApplyToMembers = true)]
	public class SettingsPreferences : Preferences {
		SettingsSection Section;
		public ServiceUrls         Services;


		public SettingsPreferences () {
			// The section has to be loaded before Services is built, because ServiceUrls reads
			// every value through the same reference; building Services first would leave it
			// holding null.
			Section = LoadSection<SettingsSection>("SettingsSection");
			// Services shares this section reference, so timeout and proxy changes made through
			// Services land in the same object as the other settings.
			Services = new ServiceUrls { Section = Section };
		}

		/// <summary>
		/// A folder stored as a relative path lies in the program's folder.
		/// </summary>
		static string ProgramPath (string folder) {
			// Path.Combine returns the second argument unchanged when it is rooted: with base
			// "C:\App\", "out" gives "C:\App\out", while "D:\Videos" stays "D:\Videos". A null
			// folder becomes "", which yields the base directory itself.
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder ?? "");
		}



		string outputPath;
		string tempPath;
		/// <summary>
		/// The stored folder; a relative one lies in the program's folder.
		/// </summary>
		public string OutputPath {
			get {
				// Reading is not the inverse of writing: after setting "out", the getter returns
				// the full path under the base directory, not "out".
				return ProgramPath(Section.OutputPath);
			}
			set {
				Section.OutputPath = value;
			}
		}


		public bool ShowMsgWebServerActive {
			get { return Section.ShowMsgWebServerActive; }
			set { Section.ShowMsgWebServerActive = value; }
		}


		public bool ShowLegal {
			get { return Section.ShowLegal; }
			set { Section.ShowLegal = value; }
		}


		public string TemporaryFolder {
			get {
				// Resolved the same way as OutputPath, so a null or empty stored value gives the
				// program's own folder.
				return ProgramPath(Section.TemporaryFolder);
			}
			set {
				Section.TemporaryFolder = value;
			}
		}


		public string LogfilesFolder {
			get {
				return ProgramPath(Section.LogfilesFolder);
			}
			set {
				Section.LogfilesFolder = value;
			}
		}


		/// <summary>
		/// Read-only: a folder in the system's temporary folder.
		/// </summary>
		public string TempSupportRequestFolder {
			get {
				// Computed anew on each read from the environment's temporary path plus the
				// product name and "Support"; nothing here creates the folder on disk.
				return Path.Combine(Path.GetTempPath(), SettingsSection.ProductName + "Support");
			}
		}



		/// <summary>
		/// The starts counted since the last update; Form1 counts them at each start.
		/// </summary>
		public long StartsSinceLastUpdate {
			get { return Section.StartsSinceLastUpdate; }
			set { Section.StartsSinceLastUpdate = value; }
		}


		public string VersionString {
			get { return Section.VersionString; }
			set { Section.VersionString = value; }
		}



		/// <summary>
		/// The OutputResMode integers of the section, as CaptureRes.
		/// </summary>
		public CaptureRes CaptureRes {
			// The cast is not checked, so a stored integer outside the CaptureRes values comes
			// back as an undefined enum value rather than failing.
			get { return (CaptureRes)Section.OutputResMode; }
			set { Section.OutputResMode = (int)value; }
		}

		public CaptureRes CaptureResFull {
			// The Full, App and Web variants each read their own stored integer, so the three
			// modes keep separate resolutions from the unsuffixed one.
			get { return (CaptureRes)Section.OutputResModeFull; }
			set { Section.OutputResModeFull = (int)value; }
		}

		public CaptureRes CaptureResApp {
			get { return (CaptureRes)Section.OutputResModeApp; }
			set { Section.OutputResModeApp = (int)value; }
		}

		public CaptureRes CaptureResWeb {
			get { return (CaptureRes)Section.OutputResModeWeb; }
			set { Section.OutputResModeWeb = (int)value; }
		}



		public int CaptureBitrateMode {
			// The bitrate modes stay plain integers and pass through without any range check.
			get { return Section.OutputBitrateMode; }
			set { Section.OutputBitrateMode = value; }
		}

		public int CaptureBitrateModeFull {
			get { return Section.OutputBitrateModeFull; }
			set { Section.OutputBitrateModeFull = value; }
		}

		public int CaptureBitrateModeApp {
			get { return Section.OutputBitrateModeApp; }
			set { Section.OutputBitrateModeApp = value; }
		}

		public int CaptureBitrateModeWeb {
			get { return Section.OutputBitrateModeWeb; }
			set { Section.OutputBitrateModeWeb = value; }
		}


		public int AutoCropMode {
			get { return Section.AutoCropMode; }
			set { Section.AutoCropMode = value; }
		}

		public int CropModeApp {
			get { return Section.CropModeApp; }
			set { Section.CropModeApp = value; }
		}


		/// <summary>
		/// The four frame rates of the automatic capture.
		/// </summary>
		public float AutoFps {
			// Values pass straight through, so zero or a negative rate is stored and returned as
			// given.
			get { return Section.AutoFps; }
			set { Section.AutoFps = value; }
		}

		public float AutoFpsFull {
			get { return Section.AutoFpsFull; }
			set { Section.AutoFpsFull = value; }
		}

		public float AutoFpsApp {
			get { return Section.AutoFpsApp; }
			set { Section.AutoFpsApp = value; }
		}

		public float AutoFpsWeb {
			get { return Section.AutoFpsWeb; }
			set { Section.AutoFpsWeb = value; }
		}



		public string AutoStopTime {
			// Kept as a string; nothing here parses or checks its format.
			get { return Section.AutoStopTime; }
			set { Section.AutoStopTime = value; }
		}


		public bool AutoShutdown {
			get { return Section.AutoShutdown; }
			set { Section.AutoShutdown = value; }
		}



		public bool UseTwoPassWeb {
			get { return Section.UseTwoPassWeb; }
			set { Section.UseTwoPassWeb = value; }
		}

		public bool UseTwoPassApp {
			get { return Section.UseTwoPassApp; }
			set { Section.UseTwoPassApp = value; }
		}

		public bool UseTwoPassFull {
			get { return Section.UseTwoPassFull; }
			set { Section.UseTwoPassFull = value; }
		}


		public bool AskForTitelAndDesc {
			get { return Section.AskForTitelAndDesc; }
			set { Section.AskForTitelAndDesc = value; }
		}

		public bool AskForTitelAndDescWeb {
			get { return Section.AskForTitelAndDescWeb; }
			set { Section.AskForTitelAndDescWeb = value; }
		}

		public bool AskForTitelAndDescApp {
			get { return Section.AskForTitelAndDescApp; }
			set { Section.AskForTitelAndDescApp = value; }
		}


		public int ActionAfterStop {
			get { return Section.ActionAfterStop; }
			set { Section.ActionAfterStop = value; }
		}



		public string RecordTitle {
			get { return Section.RecordTitle; }
			set { Section.RecordTitle = value; }
		}


		public string RecordDesc {
			get { return Section.RecordDesc; }
			set { Section.RecordDesc = value; }
		}



		/// <summary>
		/// The logger writes the lines at this level and above.
		/// </summary>
		public Utils.Log.Level LogLevel {
			get { return Section.LogLevel; }
			set { Section.LogLevel = value; }
		}



		public class LastUsedFolders {
			internal SettingsSection Section;
		}



		/// <summary>
		/// The addresses of the vendor's server; BaseUrl is the main or the backup server as BWs says.
		/// </summary>
		public class ServiceUrls {
			internal SettingsSection Section;


			/// <summary>
			/// Starts at 0, so BaseUrl points to the main server until BWs is assigned.
			/// </summary>
			int _useBackUpWs;
			bool backupChecked;
			/// <summary>
			/// 0 the main server, 1 the backup server.
			/// </summary>
			public int BWs {
				get { return _useBackUpWs; }
				// Any assignment sets backupChecked, including setting BWs back to 0.
				set { _useBackUpWs = value; backupChecked = true; }
			}


			public string MainServerBaseUrl {
				get { return Section.BaseUrl; }
			}
			public string BackupServerBaseUrl {
				// Comes from ProgramConstants rather than the section, so the stored settings
				// cannot change it; the same holds for MaxConnectionLoops.
				get { return ProgramConstants.BackupServerBaseUrl; }
			}
			public string BaseUrl {
				// Any nonzero value selects the backup: BWs = 2 gives the backup address just as 1
				// does, and only 0 gives the main one.
				get { return BWs == 0 ? MainServerBaseUrl : BackupServerBaseUrl; }
			}
			public string MediaInfoUrl {
				get { return Section.MediaInfoUrl; }
			}
			public string SupportUrl {
				get { return Section.SupportUrl; }
			}



			public int InternetTimeout {
				get { return Section.InternetTimeout; }
				set { Section.InternetTimeout = value; }
			}
			public int MaxConnectionLoops {
				get { return ProgramConstants.MaxConnectionLoops; }
			}


			/// <summary>
			/// When true, the proxy address, port and credentials below are applied.
			/// </summary>
			public bool ProxyUse {
				get { return Section.ProxyUse; }
				set { Section.ProxyUse = value; }
			}
			public string ProxyUrl {
				get { return Section.ProxyUrl; }
				set { Section.ProxyUrl = value; }
			}
			public int ProxyPort {
				// Stored as any integer, with no check that it lies in the valid port range.
				get { return Section.ProxyPort; }
				set { Section.ProxyPort = value; }
			}
			public string ProxyUser {
				get { return Section.ProxyUser; }
				set { Section.ProxyUser = value; }
			}
			public string ProxyPw {
				get { return Section.ProxyPw; }
				set { Section.ProxyPw = value; }
			}


			public bool UsePing {
				get { return Section.UsePing; }
				set { Section.UsePing = value; }
			}


			public bool DontShowMoveLicenceMsg {
				get { return Section.DontShowMoveLicenceMsg; }
				set { Section.DontShowMoveLicenceMsg = value; }
			}
		}
	}
}
