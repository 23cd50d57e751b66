/* Shared by the encoder and re-encoder stand-ins: the ffmpeg video filter for the native
 * encoders' arguments, and shell quoting for the paths handed to ffmpeg. */
#include <stdio.h>
#include <string.h>

/* Writes s in single quotes into out. */
static void quote(char *out, size_t n, const char *s) {
    size_t o = 0;
    out[o++] = '\'';
    for (; *s && o + 6 < n; s++) {
        if (*s == '\'') { memcpy(out + o, "'\\''", 4); o += 4; }
        else out[o++] = *s;
    }
    out[o++] = '\'';
    out[o] = 0;
}

/* crop, scale to the output size with its sample aspect ratio, output rate, demo mark. */
static void video_filter(char *out, size_t n, int demo, int in_w, int in_h, double out_fps, int out_w, int out_h,
                         int sar_w, int sar_h, int crop_x, int crop_y, int crop_right, int crop_bottom) {
    int len = snprintf(out, n, "crop=%d:%d:%d:%d,scale=%d:%d,setsar=%d/%d,fps=%g",
                       in_w - crop_x - crop_right, in_h - crop_y - crop_bottom, crop_x, crop_y,
                       out_w, out_h, sar_w > 0 ? sar_w : 1, sar_h > 0 ? sar_h : 1, out_fps);
    if (demo)
        snprintf(out + len, n - len, ",drawtext=fontfile=/usr/share/fonts/truetype/dejavu/DejaVuSans-Bold.ttf"
                 ":text=DEMO:fontsize=h/8:fontcolor=white@0.8:box=1:boxcolor=red@0.6:x=(w-tw)/2:y=h-th-h/10");
}
