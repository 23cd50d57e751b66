/* Stand-in for the native re-encoder Videaprep/IgniteDLL.dll (DoEncode, GetCurrentFrame,
 * CancelEncoding): Debian's ffmpeg re-encodes in_file_v into out_file; the frame it is at is read
 * from its progress output. */
#include <signal.h>
#include <stdlib.h>
#include <sys/wait.h>
#include <unistd.h>
#include "ffmpeg_filter.h"

static volatile int current_frame;
static volatile pid_t child;

int DoEncode(const char *logfile, int add_demo_logo, const char *in_file_v, int h264_input, int in_width,
             int in_height, double in_frame_rate, const char *out_file, double out_frame_rate, int out_width,
             int out_height, int sar_width, int sar_height, int crop_x, int crop_y, int crop_right, int crop_bottom,
             int out_vid_profile, int encoderMode, int bitrate, int quant_parameterI) {
    char filter[512], qin[1024], qout[1024], qlog[1024], cmd[4096], line[256];
    int fds[2], status;
    video_filter(filter, sizeof filter, add_demo_logo, in_width, in_height, out_frame_rate, out_width, out_height,
                 sar_width, sar_height, crop_x, crop_y, crop_right, crop_bottom);
    quote(qin, sizeof qin, in_file_v);
    quote(qout, sizeof qout, out_file);
    quote(qlog, sizeof qlog, logfile);
    snprintf(cmd, sizeof cmd, "exec ffmpeg -y -nostdin -nostats -progress pipe:1 %s-framerate %g -i %s "
             "-vf '%s' -c:v libx264 -pix_fmt yuv420p -b:v %dk %s 2>>%s",
             h264_input ? "-f h264 " : "", in_frame_rate, qin, filter, bitrate, qout, qlog);
    current_frame = 0;
    if (pipe(fds)) return -1;
    pid_t pid = fork();
    if (pid < 0) return -1;
    if (pid == 0) {
        dup2(fds[1], 1);
        close(fds[0]);
        execl("/bin/sh", "sh", "-c", cmd, (char *)NULL);
        _exit(127);
    }
    child = pid;
    close(fds[1]);
    FILE *progress = fdopen(fds[0], "r");
    while (fgets(line, sizeof line, progress))
        if (!strncmp(line, "frame=", 6)) current_frame = atoi(line + 6);
    fclose(progress);
    waitpid(pid, &status, 0);
    child = 0;
    return WIFEXITED(status) && WEXITSTATUS(status) == 0 ? 0 : -1;
}

int GetCurrentFrame(void) { return current_frame; }

void CancelEncoding(void) {
    if (child) kill(child, SIGTERM);
}
