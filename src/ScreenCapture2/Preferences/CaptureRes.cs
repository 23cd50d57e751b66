/*
 * Five capture resolution choices, numbered 0 to 4 in declaration order.
 */
namespace ScreenCapture2.Preferences
{
    public enum CaptureRes
    {
        CaptureInSourceRes,
        AutoSD_HDRes,
        AllwaysSD,
        Allways720p,
        Allways1080i,
    }
}
