namespace Basics.Constants
{
    /// <summary>
    /// The program's fixed values that no configuration property holds.
    /// </summary>
    public static class ProgramConstants
    {
        public const string ProductName = "ScreenCapture2";
        public const string BackupServerBaseUrl = "http://backup.vendor.example/prog/";
        public const int MaxConnectionLoops = 3;
    }
}
