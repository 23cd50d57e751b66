/*
 * Looks up two strings by name in the assembly's embedded ScreenCapture2.R resources through one
 * shared ResourceManager; each get asks the manager again, in the current UI culture.
 */
using System.Resources;

namespace ScreenCapture2
{
    /// <summary>
    /// The program's string resources (R.resx).
    /// </summary>
    internal static class R
    {
        private static readonly ResourceManager resources = new ResourceManager("ScreenCapture2.R", typeof(R).Assembly);

        internal static string NoInternetCantSearchUpdate
        {
            get { return resources.GetString("NoInternetCantSearchUpdate"); }
        }

        internal static string InternetWarning
        {
            get { return resources.GetString("InternetWarning"); }
        }
    }
}
