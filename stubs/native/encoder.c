/* Stand-in for the native capture encoder Videaprep/EncoderDLL.dll (DoEncode, PutFrame, Close):
 * the frames handed to PutFrame (32 bits a pixel, BGRX, in_width x in_height) go to Debian's
 * ffmpeg, which writes them as a raw H.264 stream to out_file. DoEncode blocks until Close. */
#include <pthread.h>
#include <stdlib.h>
#include "ffmpeg_filter.h"

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t changed = PTHREAD_COND_INITIALIZER;
static FILE *pipe_out;
static size_t frame_size;
static int closing;

int DoEncode(const char *logfile, int h264_encoding, int add_demo_logo, int in_width, int in_height,
             double in_frame_rate, const char *out_file, double out_frame_rate, int out_width, int out_height,
             int sar_width, int sar_height, int crop_x, int crop_y, int crop_right, int crop_bottom,
             int out_vid_profile, int encoderMode, int bitrate, int quant_parameterI) {
    char filter[512], qout[1024], qlog[1024], cmd[4096];
    video_filter(filter, sizeof filter, add_demo_logo, in_width, in_height, out_frame_rate, out_width, out_height,
                 sar_width, sar_height, crop_x, crop_y, crop_right, crop_bottom);
    quote(qout, sizeof qout, out_file);
    quote(qlog, sizeof qlog, logfile);
    snprintf(cmd, sizeof cmd, "ffmpeg -y -nostdin -loglevel info -f rawvideo -pix_fmt bgra -s %dx%d -r %g -i - "
             "-vf '%s' -c:v libx264 -pix_fmt yuv420p -b:v %dk -f h264 %s 2>>%s",
             in_width, in_height, in_frame_rate, filter, bitrate, qout, qlog);
    FILE *p = popen(cmd, "w");
    if (!p) return -1;
    pthread_mutex_lock(&lock);
    pipe_out = p;
    frame_size = (size_t)in_width * in_height * 4;
    closing = 0;
    pthread_cond_broadcast(&changed);
    while (!closing) pthread_cond_wait(&changed, &lock);
    pipe_out = NULL;
    pthread_mutex_unlock(&lock);
    return pclose(p) == 0 ? 0 : -1;
}

void PutFrame(const void *bitmapData) {
    pthread_mutex_lock(&lock);
    if (pipe_out) fwrite(bitmapData, 1, frame_size, pipe_out);
    pthread_mutex_unlock(&lock);
}

int Close(void) {
    pthread_mutex_lock(&lock);
    closing = 1;
    pthread_cond_broadcast(&changed);
    pthread_mutex_unlock(&lock);
    return 0;
}
