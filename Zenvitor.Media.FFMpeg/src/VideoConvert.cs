using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Zenvitor.Infrastructure.Utility;

namespace Zenvitor.Media.FFMpeg
{
    public class VideoConvert : BaseClass
    {
        /// <summary>
        /// Video sync modes for do_video_out. VSYNC_AUTO is resolved there from the output format.
        /// PASSTHROUGH and DROP stamp each frame with its own pts, and DROP also makes write_frame
        /// strip packet timestamps. CFR duplicates or drops frames to hold a fixed rate. VFR only
        /// drops frames or jumps ahead. VSCFR acts as CFR but first moves the output clock to the
        /// first frame's pts when that frame starts half a tick or more after it.
        /// </summary>
        public const int VSYNC_AUTO = -1;
        public const int VSYNC_PASSTHROUGH = 0;
        public const int VSYNC_CFR = 1;
        public const int VSYNC_VFR = 2;
        public const int VSYNC_DROP = 255;
        public const int VSYNC_VSCFR = 254;

        public const int MAX_STREAMS = 1024;

        public const int WM_USER = 0x0400;

        /// <summary>
        /// Nonzero ends the transcode loop before the next step. In ffmpeg_cleanup it also keeps a
        /// nonzero result from turning the state into TASK_ERROR.
        /// </summary>
        private volatile int received_sigterm = 0;
        /// <summary>
        /// Signal count that decode_interrupt_cb compares with transcode_init_done.
        /// </summary>
        private volatile int received_nb_signals = 0;

        /// <summary>
        /// Set to 1 when transcode_init completes every step.
        /// </summary>
        private volatile  int transcode_init_done = 0;
        /// <summary>
        /// Set to 1 by write_frame when the muxer rejects a packet. The loop keeps running; the
        /// streams are only marked finished.
        /// </summary>
        private int main_return_code = 0;

        /// <summary>
        /// When nonzero, update_benchmark refreshes current_time around each decode and encode
        /// call.
        /// </summary>
        private int do_benchmark_all = 0;
        public  int nb_filtergraphs = 0;
        public AVIOInterruptCB int_cb;

        public List<InputStream> input_streams = null;
        public int nb_input_streams = 0;

        public List<InputFile> input_files = null;
        public int nb_input_files = 0;

        public List<OutputStream> output_streams = null;
        public int nb_output_streams = 0;

        public List<OutputFile> output_files = null;
        public int nb_output_files = 0;

        public List<FilterGraph> filtergraphs = null;

        private int run_as_daemon = 0;

        /// <summary>
        /// Count of extra copies do_video_out emits when one input frame fills several output
        /// slots; a frame that yields 4 frames adds 3.
        /// </summary>
        private int nb_frames_dup = 0;
        /// <summary>
        /// Count of input frames do_video_out drops, either because they land on no output slot or
        /// because they would need an implausibly large number of copies.
        /// </summary>
        private int nb_frames_drop = 0;
        private int video_discard = 0;
        private int intra_dc_precision = 8;
        /// <summary>
        /// Microsecond wall-clock time from av_gettime. It is taken just before transcode starts
        /// and refreshed by update_benchmark when every call is benchmarked.
        /// </summary>
        private long current_time = 0;
        /// <summary>
        /// Decode outcome tally shared by the audio, video and subtitle decoders. Index 0 counts
        /// calls that succeeded and index 1 calls that failed; a call on an empty packet that
        /// produces nothing is not counted.
        /// </summary>
        private long[] decode_error_stat = new long[2];
        /// <summary>
        /// Tolerated share of failed decode calls, checked against decode_error_stat after
        /// transcode finishes.
        /// </summary>
        private float max_error_rate = 0f;
        /// <summary>
        /// Variable names for force_key_frames expressions. Their order matches the slots of
        /// forced_keyframes_expr_const_values that do_video_out updates, and the trailing null ends
        /// the list for av_expr_parse.
        /// </summary>
        private string[] forced_keyframes_const_names = null;
        /// <summary>
        /// Native encode buffer for subtitles. The first do_subtitle_out call allocates it at 1
        /// MiB, every later subtitle reuses it, and ffmpeg_cleanup releases it with av_freep.
        /// </summary>
        IntPtr subtitle_out = IntPtr.Zero;
        /// <summary>
        /// Expected output length in AV_TIME_BASE units (microseconds). print_report rescales
        /// stream end timestamps to the same scale, so progress is pts divided by this value.
        /// </summary>
        public long duration = 0;
        /// <summary>
        /// Command written by StopConvert, PauseConvert and ReStartConvert and read by checkCMD
        /// before every transcode step.
        /// </summary>
        private TaskCmd cmd = TaskCmd.CMD_PROCESS;

        /// <summary>
        /// Reports _convertState, which the class moves through TASK_INIT_FINISH, TASK_PROCESS,
        /// TASK_PAUSE, TASK_STOP, TASK_FINISH and TASK_ERROR as the conversion runs.
        /// </summary>
        public Taskstate ConvertState
        {
            get { return _convertState; } 
            private set {}
        }
        
        private Taskstate _convertState;
        /// <summary>
        /// Current subscriber chain of VideoConvertProgressEvent, or null when nobody has
        /// subscribed. print_report invokes it during the run and ffmpeg_cleanup for the closing
        /// report.
        /// </summary>
        private VideoConvertProgressEventHandler an = null;

        /// <summary>
        /// Subtitle temporary path with filter-style escaping undone. VideoConvertInit fills it and
        /// ffmpeg_cleanup clears it.
        /// </summary>
        public string utf8FilePath = null;
        /// <summary>
        /// Lock-manager delegate built in the constructor; holding it in a field keeps the delegate
        /// reachable for as long as this object lives.
        /// </summary>
        private AVCodecDll.CBCallback lockcallback;
        /// <summary>
        /// Last remaining-time estimate, in milliseconds, that print_report sent with a progress
        /// event.
        /// </summary>
        private long remainning_time = 0;

        /// <summary>
        /// Volume taken from the task. transcode_init refuses audio stream copy unless this is
        /// still 256, because copied audio frames are not decoded.
        /// </summary>
        public int audio_volume = 256;
        public int stdin_interaction = 1;
        public int frame_bits_per_raw_sample = 0;
        public string vstats_filename = null;
        public float audio_drift_threshold = 0.1f;
        /// <summary>
        /// Largest timestamp jump, in seconds, that process_input accepts in formats with
        /// discontinuous timestamps before it folds the jump into the file's ts_offset; 10 means
        /// 10,000,000 microseconds.
        /// </summary>
        public float dts_delta_threshold = 10f;
        /// <summary>
        /// Timestamp error limit in seconds (3600 * 30 = 108000) for formats without
        /// discontinuities. process_input sets a dts or pts that is farther than this from the
        /// predicted dts to unknown, and do_video_out drops a frame that would need more than 30
        /// times this many copies.
        /// </summary>
        public float dts_error_threshold = 3600 * 30;
        /// <summary>
        /// A negative value makes do_audio_out restamp every frame from the running sample count
        /// and makes write_frame strip audio packet timestamps.
        /// </summary>
        public int audio_sync_method = 0;
        /// <summary>
        /// Starts as VSYNC_AUTO so that do_video_out picks the mode from each output format.
        /// </summary>
        public int video_sync_method = VSYNC_AUTO;
        public int do_deinterlace = 1;
        public int do_benchmark = 0;
        public int do_hex_dump = 0;
        public int do_pkt_dump = 0;
        /// <summary>
        /// Nonzero turns off the timestamp discontinuity handling in process_input and turns a CFR
        /// choice in do_video_out into VSCFR.
        /// </summary>
        public int copy_ts = 0;
        /// <summary>
        /// Stream-copy time base choice in transcode_init. A negative value lets the tests there
        /// decide. 0 forces the codec time base times ticks_per_frame, halved again for AVI. 2
        /// forces half the frame duration for AVI.
        /// </summary>
        public int copy_tb = -1;
        public int debug_ts = 0;
        public int exit_on_error = 1;
        public int print_stats = 1;
        public int qp_hist = 0;
        public int intra_only = 0;
        public int file_overwrite = 0;
        public int no_file_overwrite = 0;
        public int do_psnr = 0;

        public event VideoConvertProgressEventHandler VideoConvertProgressEvent
        {
            // Publishes the combined delegate with CompareExchange. When another thread changed an
            // between the read and the swap, the call returns that newer value and the loop
            // retries from it, so no concurrent subscription is dropped.
            add
            {
                VideoConvertProgressEventHandler VideoConvertProgressEventHandler = an;
                VideoConvertProgressEventHandler VideoConvertProgressEventHandler2;
                do
                {
                    VideoConvertProgressEventHandler2 = VideoConvertProgressEventHandler;
                    VideoConvertProgressEventHandler VideoConvertProgressEventHandler3 = (VideoConvertProgressEventHandler)Delegate.Combine(VideoConvertProgressEventHandler2, value);
                    VideoConvertProgressEventHandler = Interlocked.CompareExchange<VideoConvertProgressEventHandler>(ref an, VideoConvertProgressEventHandler3, VideoConvertProgressEventHandler2);
                }
                while (VideoConvertProgressEventHandler != VideoConvertProgressEventHandler2);
            }

            // Same retry loop as add, using Delegate.Remove; removing a handler that is not in the
            // chain leaves the chain as it was.
            remove
            {
                VideoConvertProgressEventHandler VideoConvertProgressEventHandler = an;
                VideoConvertProgressEventHandler VideoConvertProgressEventHandler2;
                do
                {
                    VideoConvertProgressEventHandler2 = VideoConvertProgressEventHandler;
                    VideoConvertProgressEventHandler VideoConvertProgressEventHandler3 = (VideoConvertProgressEventHandler)Delegate.Remove(VideoConvertProgressEventHandler2, value);
                    VideoConvertProgressEventHandler = Interlocked.CompareExchange<VideoConvertProgressEventHandler>(ref an, VideoConvertProgressEventHandler3, VideoConvertProgressEventHandler2);
                }
                while (VideoConvertProgressEventHandler != VideoConvertProgressEventHandler2);
            }
        }

        /// <summary>
        /// Builds the lock-manager delegate and the constant-name table that transcode_init passes
        /// to av_expr_parse for expression-based forced keyframes.
        /// </summary>
        public VideoConvert()
        {
            lockcallback = new AVCodecDll.CBCallback(CommonClass.LockMgr);
            forced_keyframes_const_names = new string[] { "n", "n_forced", "prev_forced_n", "prev_forced_t", "t", null };
        }

        /// <summary>
        /// Sets up values the run reads later. The interrupt callback is copied into each output
        /// format context by transcode_init; networking is initialized; the volume is taken from
        /// the task; and the expected duration and time estimate are computed for print_report.
        /// </summary>
        public void ResourceCleanupRegister(ConvertTask task)
        {
            int_cb.callback = new AVIOInterruptCB.Callback(decode_interrupt_cb);
            int_cb.opaque = IntPtr.Zero;

            CMDUtils.register_exit(null);

            AVFormatDll.avformat_network_init();

            audio_volume = task.volume;

            // The whole task duration is used when the clip list is missing or empty, or when its
            // first clip's duration is 0 or long.MinValue. Otherwise the clip durations are added
            // onto duration: clips of 2,000,000 and 3,000,000 give 5,000,000 when duration starts
            // at 0, the value ffmpeg_cleanup restores after each run.
            if (task.clip_time_list == null || task.clip_time_list.Count == 0 || task.clip_time_list[0].clip_duration == 0 || task.clip_time_list[0].clip_duration == long.MinValue)
            {
                duration = task.duration;
            }
            else
            {
                for (int i = 0; i < task.clip_time_list.Count; i++)
                {
                    duration += task.clip_time_list[i].clip_duration;
                }
            }

            // A changed speed (pts_rate) changes the output's length by as much.
            duration = (long)(duration * task.pts_rate);
            // The estimate is fed whole seconds, so 2,500,000 microseconds becomes 2. A task whose
            // video_stream is -1 is estimated as audio only.
            estimate_covert_time = estimate_convert_duration(task.out_vcname, duration / 1000000, task.out_reso_w, task.out_reso_h, task.video_stream == -1);
        }

        /// <summary>
        /// Function main() in Ffmpeg
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public ConvertTask converttask = null;
        DateTime start_time = DateTime.MinValue;
        long estimate_covert_time = 0;
        List<string> cmds = null;
        /// <summary>
        /// Runs a full conversion on the calling thread and returns only when it is over. After the
        /// DLL check, every failure goes through CMDUtils.exit_program with status 1, an exception
        /// with -1 and success with 0. The result of that call is what the caller receives.
        /// </summary>
        public int VideoConvertInit(ConvertTask task)
        {
            try
            {
                int ret = 0;
                if (!CommonClass.InitDllDone)
                {
                    Log.E("Dlls don't init");
                    // Returns -1 directly, before any option parsing, without going through
                    // exit_program.
                    return -1;
                }

                if (task == null)
                {
                    Log.E("task= null");
                    return CMDUtils.exit_program(1, this);
                }

                // GetCmdargv turns the task into an ffmpeg-style argument list, which stays in
                // cmds until ffmpeg_cleanup clears it.
                cmds = task.GetCmdargv();
                if (cmds == null)
                {
                    Log.E("GetCmdargv failed");
                    return CMDUtils.exit_program(1, this);
                }

                // Undoes filter-style escaping: C\:\\temp\\a.ass becomes C:\temp\a.ass.
                if (task.sub_info != null && !string.IsNullOrEmpty(task.sub_info.sub_temp_path))
                    utf8FilePath = task.sub_info.sub_temp_path.Replace("\\\\","\\").Replace("\\:",":");

                // Option parsing and later filter configuration work on this object's own
                // ConvertTask, filled from the caller's task by CommonClass.CopyValue.
                converttask = new ConvertTask();
                CommonClass.CopyValue(task, converttask);
                // Parsing fills the input and output file and stream lists and their counts on
                // this object, and transcode reads everything from there.
                ret = FFmpegOption.ffmpeg_parse_options(cmds.Count, cmds, this);
                if (ret < 0)
                {
                    Log.E("ffmpeg_parse_options failed!");
                    return CMDUtils.exit_program(1, this);
                }

                // The combined case is checked first so that a command with neither inputs nor
                // outputs gets one message rather than only the first missing side.
                if (nb_output_files <= 0 && nb_input_files == 0)
                {
                    Log.E("nb_output_files <= 0 && nb_input_files == 0");
                    return CMDUtils.exit_program(1, this);
                }
                else if (nb_output_files <= 0)
                {
                    Log.E("At least one output file must be specified");
                    return CMDUtils.exit_program(1, this);
                }
                else if (nb_input_files == 0)
                {
                    Log.E("At least one input file must be specified\n");
                    return CMDUtils.exit_program(1, this);
                }

                current_time = getutime();

                // transcode covers initialization, the whole read-decode-encode loop, flushing and
                // trailers, and returns below 0 if any of those fails.
                if (transcode() < 0)
                {
                    Log.E("transcode failed!");
                    return CMDUtils.exit_program(1, this);
                }

                long ti = (getutime() - current_time);
                int need_d = do_benchmark;
                // Compares failures with the allowed share of all decode calls. With 98 successes,
                // 2 failures and max_error_rate 0.1 the limit is 10, so 2 stays under it. With the
                // default rate of 0, any single failure takes this branch.
                if ((decode_error_stat[0] + decode_error_stat[1]) * max_error_rate < decode_error_stat[1])
                    return CMDUtils.exit_program(0, this);

                ret = CMDUtils.exit_program(0, this);
                return ret;
            }
            catch (Exception ex)
            {
                Log.E(ex);
                return CMDUtils.exit_program(-1, this);
            }
        }

        /// <summary>
        /// Replaces the subtitle canvas with a fresh BGRA buffer of sub2video.w by h.
        /// av_frame_get_buffer allocates from the width, height and format in native memory, so the
        /// managed copy must be written back first; the buffer uses an alignment of 32.
        /// </summary>
        private int sub2video_get_blank_frame(InputStream ist)
        {
            AVUtil.av_frame_unref(ist.sub2video.frame);
            int ret;
            AVFrame frame = (AVFrame)Marshal.PtrToStructure(ist.sub2video.frame, typeof(AVFrame));
            frame.width = ist.sub2video.w;
            frame.height = ist.sub2video.h;
            frame.format = (int)AVPixelFormat.AV_PIX_FMT_BGRA;

            Marshal.StructureToPtr(frame, ist.sub2video.frame, true);
            if ((ret = AVUtil.av_frame_get_buffer(ist.sub2video.frame, 32)) < 0)
                return ret;
            return 0;
        }

        /// <summary>
        /// Paints one paletted bitmap subtitle rect onto a 4-byte-per-pixel canvas of w by h; every
        /// source byte is an index into the 32-bit palette in pict.data[1]. A rect that does not
        /// fit at its position is first rescaled as 8-bit gray to at most the canvas size, then
        /// placed as close to its position as still fits.
        /// </summary>
        private  void sub2video_copy_rect(IntPtr dst, int dst_linesize, int w, int h, AVSubtitleRect rect)
        {
            // Only bitmap rects carry pixels and a palette; other rect types draw nothing here.
            if (rect.type != AVSubtitleType.SUBTITLE_BITMAP)
                return;

            IntPtr src;
            IntPtr src2;
            IntPtr pal;
            IntPtr dst2;
            int x, y;

            int w1 = rect.w;
            int h1 = rect.h;
            AVPicture resize = new AVPicture();
            IntPtr sws_ctx = IntPtr.Zero;

            // Only a dimension larger than the canvas shrinks. On a 640x360 canvas, an 800x100
            // rect at y 250 is scaled to 640x100. A rect that merely sits too low keeps its size
            // but is still copied through the scaled buffer.
            if (rect.x + rect.w > w || rect.y + rect.h > h)
            {
                if (rect.w > w)
                    w1 = w;
                if (rect.h > h)
                    h1 = h;

                AVCodecDll.avpicture_alloc(out resize, AVPixelFormat.AV_PIX_FMT_GRAY8, w1, h1);
                sws_ctx = SwsCale.sws_getContext(rect.w, rect.h, AVPixelFormat.AV_PIX_FMT_GRAY8,
                    w1, h1, AVPixelFormat.AV_PIX_FMT_GRAY8, 16, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);

                SwsCale.sws_scale(sws_ctx, rect.pict.data, rect.pict.linesize, 0, rect.h, resize.data, resize.linesize);
            }

            // Clamps the top-left corner so the drawn w1 by h1 block stays on the canvas. With
            // width 640, a 200-wide rect at x 500 gets k 200 and x clipped to 0..440, so drawing
            // starts 440 pixels (1760 bytes) into the row.
            if (rect.x + rect.w > w || rect.y + rect.h > h)
            {
                if (rect.x + rect.w > w)
                {
                    int k = 0;
                    int x2 = 0;
                    if (rect.w > w)
                        k = AVUtil.av_clip(w, 0, w);
                    else
                        k = AVUtil.av_clip(rect.w, 0, w);

                    x2 = AVUtil.av_clip(rect.x, 0, w - k);

                    dst = dst + x2 * 4;
                }
                else
                {
                     dst = dst + rect.x * 4 ;
                }

                // Same clamping for rows; each row step is dst_linesize bytes, so a clamped y of
                // 260 moves the start 260 * dst_linesize bytes down.
                if (rect.y + rect.h > h)
                {
                    int k = 0;
                    int y2 = 0;
                    if (rect.h > h)
                        k = AVUtil.av_clip(h, 0, h);
                    else
                        k = AVUtil.av_clip(rect.h, 0, h);

                    y2 = AVUtil.av_clip(rect.y, 0, h - k);

                    dst = dst + y2 * dst_linesize;
                }
                else 
                {
                    dst = dst + rect.y * dst_linesize;
                }

                src = resize.data[0];
            }
            else
            {
                // A rect that fits is drawn at its own position straight from the decoded bitmap.
                dst = dst + rect.y * dst_linesize + (rect.x * 4);
                src = rect.pict.data[0];
            }

            pal = rect.pict.data[1];

            // Each canvas row advances by dst_linesize. Each source row advances by the linesize
            // of the bitmap being read, the scaled one or the original, chosen by the same fit
            // test as above.
            for (y = 0; y < h1; y++)
            {
                dst2 = dst;
                src2 = src;
                for (x = 0; x < w1; x++)
                {
                    // Source byte 3 reads the palette entry at byte offset 12 and writes those 4
                    // bytes as one canvas pixel.
                    int tmpv = Marshal.ReadInt32(pal, Marshal.ReadByte(src2) * ((int)BytesPerPixel.Bytes4));
                    Marshal.WriteInt32(dst2, tmpv);
                    src2 = src2 + 1;
                    dst2 = dst2 + (int)BytesPerPixel.Bytes4;
                }
                dst = dst + dst_linesize;

                if (rect.x + rect.w > w || rect.y + rect.h > h)
                {
                    src = src + resize.linesize[0];
                }
                else
                {
                    src = src + rect.pict.linesize[0];
                }
            }

            // The scaled picture and the scaler context exist only on the does-not-fit path, so
            // they are freed under the same test.
            if (rect.x + rect.w > w || rect.y + rect.h > h)
            {
                AVCodecDll.avpicture_free(ref resize);
                SwsCale.sws_freeContext(sws_ctx);
            }
            
        }

        /// <summary>
        /// Stamps the canvas with pts in the subtitle stream's time base and records it as last_pts
        /// for the heartbeat. The same frame then goes to every buffer source fed by this stream;
        /// KEEP_REF leaves the canvas owned here so it can be pushed again later.
        /// </summary>
        private  void sub2video_push_ref(InputStream ist, long pts)
        {
            int i;
            AVFrame frame = (AVFrame)Marshal.PtrToStructure(ist.sub2video.frame, typeof(AVFrame));
            ist.sub2video.last_pts = frame.pts = pts;
            Marshal.StructureToPtr(frame, ist.sub2video.frame, true);
            for (i = 0; i < ist.nb_filters; i++)
                AVFilterDll.av_buffersrc_add_frame_flags(ist.filters[i].filter, ist.sub2video.frame,
                    AVUtil.AV_BUFFERSRC_FLAG_KEEP_REF | AVUtil.AV_BUFFERSRC_FLAG_PUSH);
        }

        /// <summary>
        /// Redraws the subtitle canvas. With bflag set it renders sub over its display window.
        /// Without it, it produces a blank canvas shown from the previous end_pts with no end,
        /// which is how heartbeat and flush clear an expired subtitle.
        /// </summary>
        private  void sub2video_update(InputStream ist, ref AVSubtitle sub,bool bflag)
        {
            int w = ist.sub2video.w;
            int h = ist.sub2video.h;

            if (ist.sub2video.frame == IntPtr.Zero)
                return;

            IntPtr dst;
            int dst_linesize;
            int i, num_rects;
            long start_time, end_time;
        
            if (bflag)
            {
                // Display times are milliseconds added to sub.pts, which is in microseconds. pts
                // 10,000,000 with start_display_time 500 gives 10,500,000, and a 1/1000 stream
                // time base turns that into 10500.
                start_time = AVUtil.av_rescale_q((sub.pts + sub.start_display_time*1000), AVUtil.AV_TIME_BASE_Q(), ist.st.time_base);
                end_time = AVUtil.av_rescale_q((sub.pts + sub.end_display_time*1000), AVUtil.AV_TIME_BASE_Q(), ist.st.time_base);
                num_rects = (int)sub.num_rects;
            }
            else
            {
                start_time = ist.sub2video.end_pts;
                end_time = long.MaxValue;
                num_rects = 0;
            }

            // A fresh buffer is allocated before each redraw; if that fails, nothing is drawn or
            // pushed.
            if (sub2video_get_blank_frame(ist) < 0)
                return;
            AVFrame frame = (AVFrame)Marshal.PtrToStructure(ist.sub2video.frame, typeof(AVFrame));
            dst = frame.data[0];
            dst_linesize = frame.linesize[0];

            IntPtr[] rect_ptr = null;
            AVSubtitleRect[] rect = null;

            // Rect positions from the decoder are overridden. A single rect is centered
            // horizontally with its bottom 30 pixels above the frame bottom: a 600x50 rect on
            // 1280x720 goes to x 340, y 640. Negative results are clamped to 0.
            if (num_rects > 0)
            {
                rect_ptr = new IntPtr[num_rects];
                rect = new AVSubtitleRect[num_rects];

                Marshal.Copy(sub.rects, rect_ptr, 0, num_rects);
                if (num_rects == 1)
                {
                    rect[0] = (AVSubtitleRect)Marshal.PtrToStructure(rect_ptr[0], typeof(AVSubtitleRect));
                    rect[0].x = (frame.width - rect[0].w) / 2;
                    if (rect[0].x < 0)
                        rect[0].x = 0;
                    rect[0].y = frame.height - rect[0].h - 30;
                    if (rect[0].y < 0)
                        rect[0].y = 0;
                }
                else
                {
                    // Several rects are stacked as one block whose bottom sits 30 pixels above the
                    // frame bottom, ordered by their original y. When their total height leaves no
                    // room (dy 0 or less), they keep the decoder's positions.
                    int tot_h = 0;
                    int dy = 0;

                    int[] index = new int[num_rects];
                    int[] s_y = new int[num_rects];

                    for (i = 0; i < num_rects; ++i)
                    {
                        rect[i] = (AVSubtitleRect)Marshal.PtrToStructure(rect_ptr[i], typeof(AVSubtitleRect));
                        s_y[i] = rect[i].y;
                        tot_h += rect[i].h;
                    }

                    dy = frame.height - 30 - tot_h;
                    if (dy > 0)
                    {
                        // Selection sort over the original y values: each pass picks the smallest
                        // unmarked y, records its rect in index and marks it -1. Rects at y 600
                        // and 550 with heights 40 on a 720-high frame give dy 610, so the 550 rect
                        // goes to 610 and the 600 rect to 650.
                        int min = int.MaxValue;
                        int p = 0;

                        for (i = 0; i < num_rects; ++i)
                        {
                            min = int.MaxValue;
                            for (int j = 0; j < num_rects; j++)
                            {
                                if (s_y[j] != -1 && s_y[j] < min)
                                {
                                    min = s_y[j];
                                    p = j;
                                }
                            }
                            s_y[p] = -1;
                            index[i] = p;
                        }

                        // Any rect the sort left unmarked is moved into the last slot of the
                        // order.
                        for (i = 0; i < num_rects; ++i)
                        {
                            if (s_y[i] != -1)
                                index[num_rects - 1] = i;
                        }

                        // Each rect in order is centered horizontally and placed directly below
                        // the previous one.
                        for (i = 0; i < num_rects; ++i)
                        {
                            p = index[i];
                            rect[p].x = (frame.width - rect[p].w) / 2;
                            if (rect[p].x < 0)
                                rect[p].x = 0;

                            rect[p].y = dy;
                            dy = dy + rect[p].h;
                        }
                    }
                   
                }
			    
            }

            // Draws the rects at the positions set above, pushes the canvas at start_time and
            // stores end_time, which heartbeat compares against to tell when the subtitle has
            // expired.
            for (i = 0; i < num_rects; ++i)
            {
                IntPtr r = Marshal.ReadIntPtr(sub.rects, i*IntPtr.Size);
                sub2video_copy_rect(dst, dst_linesize, w, h, rect[i]);

            }
            sub2video_push_ref(ist, start_time);
            ist.sub2video.end_pts = end_time;
        }

        /// <summary>
        /// Keeps subtitle canvases flowing while other streams of the same input advance. For each
        /// rendered subtitle stream in ist's file, it converts pts to that stream's time base minus
        /// one tick and blanks an expired or never-drawn canvas. The canvas is pushed again only
        /// when a buffer source reported failed requests, meaning the filter graph has asked for a
        /// frame it did not get.
        /// </summary>
        private  void sub2video_heartbeat(InputStream ist, long pts)
        {
            int j, k, i;
            InputFile infile = input_files[ist.file_index];

            /* heartbeat on other subtitle streams */
            for (j = 0; j < infile.nb_streams; j++)
            {
                InputStream ist2 = input_streams[infile.ist_index + j];
                if (ist2.sub2video.frame == IntPtr.Zero)
                    continue;
                // A 1 s pts of 90000 in a 1/90000 time base becomes 1000 - 1 = 999 in a 1/1000
                // subtitle time base. Nothing is pushed unless this comes after the last pushed
                // pts.
                long ts2 = AVUtil.av_rescale_q(pts, ist.st.time_base, ist2.st.time_base) - 1;
                if (ts2 <= ist2.sub2video.last_pts)
                    continue;

                AVFrame frame = (AVFrame)Marshal.PtrToStructure(ist2.sub2video.frame, typeof(AVFrame));
                if (ts2 >= ist2.sub2video.end_pts || frame.data[0] == IntPtr.Zero)
                {
                    AVSubtitle sub = new AVSubtitle();
                    sub2video_update(ist2, ref sub, false);
                }

                k = 0;
                for (i = 0; i < ist2.nb_filters; i++)
                {
                    k += (int)AVFilterDll.av_buffersrc_get_nb_failed_requests(ist2.filters[i].filter);
                }

                if (k != 0)
                    sub2video_push_ref(ist2, ts2);
            }
        }

        /// <summary>
        /// Called when a subtitle decoder gets an empty packet. A subtitle still on screen (finite
        /// end_pts) is replaced by a blank canvas, then a null frame is sent to every buffer source
        /// to end its input.
        /// </summary>
        private  void sub2video_flush(InputStream ist)
        {
            int i;
            if (ist.sub2video.end_pts < long.MaxValue)
            {
                AVSubtitle sub = new AVSubtitle();
                sub2video_update(ist, ref sub,false);
            }
            for (i = 0; i < ist.nb_filters; i++)
                AVFilterDll.av_buffersrc_add_ref(ist.filters[i].filter, IntPtr.Zero, 0);
        }

        /// <summary>
        /// Decodes one subtitle packet, optionally adjusts durations, renders the result onto the
        /// sub2video canvas and encodes it into every subtitle output fed by this stream. With
        /// fix_sub_duration, each subtitle is held back until the next one arrives, and the held
        /// one's end is trimmed to the gap between them.
        /// </summary>
        private  int transcode_subtitles(InputStream ist, ref AVPacket pkt, ref int got_output)
        {
            AVSubtitle subtitle = new AVSubtitle();
            int i, ret = AVCodecDll.avcodec_decode_subtitle2(ist.dec_ctx, out subtitle, ref got_output, ref pkt);

            // Counts only calls that produced output, failed or carried data, so a final empty
            // packet with nothing left is not counted as a success.
            if (got_output != 0 || ret < 0 || pkt.size != 0)
                decode_error_stat[ret < 0 ? 1 : 0]++;

            if (ret < 0 ||  got_output == 0)
            {
                // An empty packet marks the end of input, so the canvas is cleared and the filters
                // get end of stream.
                if (pkt.size == 0)
                    sub2video_flush(ist);
                // Callers here treat -1 as a request to abort the whole transcode. A decoder
                // result of -1 is therefore passed on as -2, which process_input handles by
                // dropping the packet.
                if (ret == -1)
                    return -2;
                else
                    return ret;
            }

            // A previous pts of 5,000,000 and a current one of 6,500,000 give end 1500 ms, so a
            // previous end_display_time of 3000 is cut to 1500. The swaps make the previous
            // subtitle the one processed now and store the current one for the next call, so the
            // very first subtitle produces nothing yet.
            if (ist.fix_sub_duration != 0)
            {
                int end = 1;
                if (ist.prev_sub.got_output != 0)
                {
                    end = (int)AVUtil.av_rescale(subtitle.pts - ist.prev_sub.subtitle.pts,
                                       1000, AVUtil.AV_TIME_BASE);
                    if (end < (long)ist.prev_sub.subtitle.end_display_time)
                    {
                        ist.prev_sub.subtitle.end_display_time = (uint)end;
                    }
                }

                AVUtil.FFSWAP<int>(ref got_output, ref ist.prev_sub.got_output);
                AVUtil.FFSWAP<int>(ref ret, ref ist.prev_sub.ret);
                AVUtil.FFSWAP<AVSubtitle>(ref subtitle, ref ist.prev_sub.subtitle);
                // An end of 0 or less means two subtitles start together; the one taken out of the
                // holding slot is freed without being shown.
                if (end <= 0)
                    goto discard;
            }

            if (got_output == 0)
                return ret;

	        sub2video_update(ist,ref subtitle,true);

	        // A subtitle without rects is freed without counting a decoded frame or encoding
	        // anything.
	        if (subtitle.num_rects == 0u) 
                goto discard;

	        ist.frames_decoded++;

	        // The subtitle goes only to outputs that take this input stream, are not finished,
	        // have reached their start time, need encoding and use a subtitle encoder.
	        for (i = 0; i < nb_output_streams; i++) 
            {
		        OutputStream ost = output_streams[i];
                AVCodec cdc = (AVCodec)Marshal.PtrToStructure(ost.enc, typeof(AVCodec));
		        if (check_output_constraints(ist, ost) == 0 || ost.encoding_needed == 0
                    || cdc.type != AVMediaType.AVMEDIA_TYPE_SUBTITLE)
			        continue;

		        // A -1 from do_subtitle_out is passed straight up.
		        if (do_subtitle_out(output_files[ost.file_index].ctx, ost, ist, ref subtitle) == -1)
			        return -1;
	        }

        discard:

	        AVCodecDll.avsubtitle_free(ref subtitle);
	        return ret;

        }

        /// <summary>
        /// Encodes one decoded subtitle for one output stream and writes the packets. DVB subtitles
        /// are encoded twice, once with their rects and once with none, the second packet clearing
        /// the display at the end time. Returns 0 when the subtitle has no pts or the stream has
        /// reached its recording time.
        /// </summary>
        private  int do_subtitle_out(IntPtr s, OutputStream ost, InputStream ist, ref AVSubtitle sub)
        {
                int subtitle_out_max_size = 1024 * 1024;
                int subtitle_out_size, nb, i;
                AVPacket pkt = new AVPacket();  

                if (sub.pts == long.MinValue)
                {
                    return 0;
                }

		        if (subtitle_out == IntPtr.Zero)
                    subtitle_out = AVUtil.av_malloc((uint)subtitle_out_max_size);

	            long pts;

                AVCodecContext enc = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));
                if (enc.codec_id == AVCodecID.AV_CODEC_ID_DVB_SUBTITLE)
                {
                    nb = 2;
                }
                else
                {
			        nb = 1;
                }

		        // Timestamps are made relative to the output file's start time, all in
		        // microseconds.
		        pts = sub.pts;
		        if (output_files[ost.file_index].start_time != long.MinValue)
			        pts -= output_files[ost.file_index].start_time;
		        for (i = 0; i < nb; i++) 
                {
			        uint num_rects = sub.num_rects;

			        // sync_opts holds the subtitle position in encoder ticks so that
			        // check_recording_time can compare it with the file's recording time.
			        ost.sync_opts = AVUtil.av_rescale_q(pts, AVUtil.AV_TIME_BASE_Q(), enc.time_base);
			        if (check_recording_time(ost) == 0)
				        return 0;

			        // Moves the display start into pts so the encoder sees a start of 0: pts
			        // 10,000,000 with start 500 and end 3500 becomes pts 10,500,000, start 0 and
			        // end 3000.
			        sub.pts = pts;
                    sub.pts += AVUtil.av_rescale_q(sub.start_display_time, new AVRational { num = 1, den = 1000 }, AVUtil.AV_TIME_BASE_Q());
			        sub.end_display_time -= sub.start_display_time;
			        sub.start_display_time = 0;
			        // The second DVB pass hides the rects to encode a clearing packet. The count
			        // is restored right after, so the caller can still free the rects.
			        if (i == 1)
				        sub.num_rects = 0;

                    ost.frames_encoded++;

			        subtitle_out_size = AVCodecDll.avcodec_encode_subtitle(ost.enc_ctx , subtitle_out, subtitle_out_max_size, ref sub);
			        if (i == 1)
				        sub.num_rects = num_rects;
			        if (subtitle_out_size < 0) 
                    {
                        Log.E("Subtitle encoding failed!");
				        return -1;
			        }
                    AVStream stream = (AVStream)Marshal.PtrToStructure(ost.st, typeof(AVStream));
                    AVCodecDll.av_init_packet(ref pkt);
			        // The packet points into the shared subtitle_out buffer, which the next encode
			        // overwrites.
			        pkt.data = subtitle_out;
			        pkt.size = subtitle_out_size;
			        pkt.pts = AVUtil.av_rescale_q(sub.pts, AVUtil.AV_TIME_BASE_Q(), stream.time_base);
                    // A display end of 3000 ms becomes a packet duration of 3000 in a 1/1000
                    // stream time base.
                    pkt.duration = (int)AVUtil.av_rescale_q(sub.end_display_time, new AVRational { num = 1, den = 1000 }, stream.time_base);
			        if (enc.codec_id == AVCodecID.AV_CODEC_ID_DVB_SUBTITLE) 
                    {
				        /* XXX: the pts correction is handled here. Maybe handling
				           it in the codec would be better */
				        if (i == 0)
					        pkt.pts += 90 * sub.start_display_time;
				        else
                            pkt.pts += 90 * sub.end_display_time;
			        }
                    // For DVB, the clearing packet lands at pts plus 90 times the end time in
                    // milliseconds, so 3000 ms adds 270000. dts is then set equal to pts.
                    pkt.dts = pkt.pts;
                    int ret = write_frame(s, ref pkt, ost);
                    if (ret < 0)
                        return ret;
		        }
		        return 0;
        }

        /// <summary>
        /// Handles a packet for a stream index beyond those known when the file was opened.
        /// nb_streams_warn is raised past that index so each new index is handled once, and the
        /// caller drops the packet.
        /// </summary>
        private void report_new_stream(int input_index, ref AVPacket pkt)
        {
            InputFile file = input_files[input_index];
            if (pkt.stream_index < file.nb_streams_warn)
                return;
            file.nb_streams_warn = pkt.stream_index + 1;
        }

        /// <summary>
        /// Adds an encoder metadata tag to the output stream unless one already exists. The output
        /// file's fflags and the encoder option flags are evaluated into integers; when neither has
        /// its tested bit, the versioned tag is used, otherwise the plain one, followed by the
        /// encoder name. If the context cannot find a flag option that was given, the method
        /// returns without tagging.
        /// </summary>
        private  int set_encoder_id(OutputFile of, OutputStream ost)
        {
            AVDictionaryEntry tmp;
            string codec = "";
            int cop_after_ffmpeg = 0;
            int decoder_opts = 0;
            AVStream ost_st = (AVStream)Marshal.PtrToStructure(ost.st, typeof(AVStream));
            if (AVUtil.av_dict_get(ost_st.metadata, "encoder", IntPtr.Zero, 0) != IntPtr.Zero)
                return 0;

            IntPtr e = AVUtil.av_dict_get(of.opts, "fflags", IntPtr.Zero, 0);
            if (e != IntPtr.Zero) 
            {
                IntPtr o = AVUtil.av_opt_find(ref of.ctx, "fflags", null, 0, 0);
                if (o == IntPtr.Zero)
                    return 0;

                tmp = (AVDictionaryEntry)Marshal.PtrToStructure(e, typeof(AVDictionaryEntry));
                AVUtil.av_opt_eval_flags(of.ctx,o, tmp.value, ref cop_after_ffmpeg);
            }

            e = AVUtil.av_dict_get(ost.encoder_opts, "flags", IntPtr.Zero, 0);
            if (e != IntPtr.Zero) 
            {
                IntPtr o = AVUtil.av_opt_find(ref ost.enc_ctx, "flags", null, 0, 0);
                if (o == IntPtr.Zero)
                    return 0;

                tmp = (AVDictionaryEntry)Marshal.PtrToStructure(e, typeof(AVDictionaryEntry));
                AVUtil.av_opt_eval_flags(ost.enc_ctx, o, tmp.value, ref decoder_opts);
            }

            AVCodec enc = (AVCodec)Marshal.PtrToStructure(ost.enc, typeof(AVCodec));
            if ((cop_after_ffmpeg & 0x0400) == 0 && (decoder_opts & AVUtil.AV_CODEC_FLAG_BITEXACT) == 0)
                codec = "Lavc56.13.100 ";
            else
                codec = "Lavc ";

            codec += Marshal.PtrToStringAnsi(enc.name);
            AVUtil.av_dict_set(ref ost_st.metadata, "encoder", codec, AVFormatDll.AV_DICT_DONT_OVERWRITE | AVFormatDll.AV_DICT_DONT_STRDUP_VAL);
            return 0;
        }

        private  long getutime()
        { 
            return AVUtil.av_gettime();
        }

        /// <summary>
        /// Interrupt callback for blocking native I/O. It returns 1 to abort once
        /// received_nb_signals exceeds transcode_init_done, so one signal aborts before
        /// initialization finishes and two are needed afterwards.
        /// </summary>
        private int decode_interrupt_cb(IntPtr ctx)
        {
            if (received_nb_signals <= transcode_init_done)
                return 0;
            else
                return 1;
        }

        public void term_exit_sigsafe()
        {
       
        }

        public  void term_exit()
        { 
            term_exit_sigsafe();
        }

        public void term_init()
        {
            AVFormatDll.avformat_network_deinit();
        }

        /// <summary>
        /// Releases everything the run created in this order: filter graphs, the subtitle buffer,
        /// output streams, output files, input files, input streams, then option storage, network
        /// state and the lock manager. It then settles the final task state and sends a closing
        /// progress event. Counts are reset to 0 and lists set to null as they are emptied, and
        /// exceptions are logged rather than thrown.
        /// </summary>
        public void ffmpeg_cleanup(int ret)
        {
            try
            {
                if (cmds != null)
                {
                    cmds.Clear();
                    cmds = null;
                }

                if (do_benchmark != 0)
                {
                    long maxrss = getmaxrss() / 1024;
                }

                int i, j;
                // Each graph is freed through its native pointer; its managed input and output
                // descriptions are only dropped.
                for (i = 0; i < nb_filtergraphs; i++)
                {
                    FilterGraph fg = filtergraphs[i];

                    AVFilterDll.avfilter_graph_free(ref fg.graph);
                    for (j = 0; j < fg.nb_inputs; j++)
                    {
                        fg.inputs[j].name = null;
                        fg.inputs[j] = null;
                    }

                    if (fg.inputs != null && fg.inputs.Count > 0)
                        fg.inputs.Clear();

                    fg.inputs = null;

                    for (j = 0; j < fg.nb_outputs; j++)
                    {
                        fg.outputs[j].name = null;
                        fg.outputs[j] = null;
                    }

                    if (fg.outputs != null && fg.outputs.Count > 0)
                        fg.outputs.Clear();

                    fg.outputs = null;
                    fg.graph_desc = null;
                    filtergraphs[i] = null;
                }

                if (filtergraphs != null && filtergraphs.Count > 0)
                    filtergraphs.Clear();

                filtergraphs = null;
                nb_filtergraphs = 0;

                AVUtil.av_freep(ref subtitle_out);

                /* close files */
                for (i = 0; i < nb_output_streams; i++)
                {
                    OutputStream ost = output_streams[i];
                    {
                        IntPtr f = ost.bitstream_filters;
                        // Walks the linked list of bitstream filters, reading next before closing
                        // each node because closing frees the memory that holds it.
                        while (f != IntPtr.Zero)
                        {
                            AVBitStreamFilterContext bsfc = (AVBitStreamFilterContext)Marshal.PtrToStructure(f, typeof(AVBitStreamFilterContext));
                            IntPtr next = bsfc.next;
                            AVCodecDll.av_bitstream_filter_close(f);
                            f = next;
                        }
                    }
                    ost.bitstream_filters = IntPtr.Zero;
                    AVUtil.av_frame_free(ref ost.filtered_frame);

                    AVCodecDll.av_parser_close(ost.parser);

                    ost.forced_keyframes = null;
                    AVUtil.av_expr_free(ost.forced_keyframes_pexpr);

                    ost.avfilter = null;
                    ost.logfile_prefix = null;

                    ost.audio_channels_map = null;
                    ost.audio_channels_mapped = 0;

                    // avcodec_free_context takes the pointer by reference, so ost.enc_ctx is left
                    // null.
                    AVCodecDll.avcodec_free_context(ref ost.enc_ctx);

                    output_streams[i] = null;
                }

                if (output_streams != null && output_streams.Count > 0)
                    output_streams.Clear();

                nb_output_streams = 0;

                for (i = 0; i < nb_output_files; i++)
                {
                    OutputFile of = output_files[i];
                    if (of.ctx != IntPtr.Zero)
                    {
                        AVFormatContext s = (AVFormatContext)Marshal.PtrToStructure(of.ctx, typeof(AVFormatContext));
                        if (s.oformat != IntPtr.Zero)
                        {
                            AVOutputFormat ofmt = (AVOutputFormat)Marshal.PtrToStructure(s.oformat, typeof(AVOutputFormat));
                            // The I/O context is closed only when the muxer writes to a file (no
                            // AVFMT_NOFILE) and one was opened; otherwise the output is left to
                            // the context free that follows.
                            if ((ofmt.flags & AVFormatDll.AVFMT_NOFILE) == 0 && s.pb != IntPtr.Zero)
                            {
                                AVFormatDll.avio_close(s.pb);
                                Marshal.StructureToPtr(s, of.ctx, true);
                            }
                        }

                    }
                    AVFormatDll.avformat_free_context1(of.ctx);
                    AVUtil.av_dict_free(ref of.opts);

                    output_files[i] = null;
                }

                if (output_files != null && output_files.Count > 0)
                    output_files.Clear();

                nb_output_files = 0;

                for (i = 0; i < nb_input_files; i++)
                {
                    // avformat_close_input closes the demuxer and clears the stored pointer
                    // through the reference.
                    AVFormatDll.avformat_close_input(ref input_files[i].ctx);
                    input_files[i] = null;
                }

                if (input_files != null && input_files.Count > 0)
                    input_files.Clear();

                nb_input_files = 0;

                for (i = 0; i < nb_input_streams; i++)
                {
                    InputStream ist = input_streams[i];
                    AVUtil.av_frame_free(ref ist.decoded_frame);
                    AVUtil.av_frame_free(ref ist.filter_frame);
                    AVUtil.av_dict_free(ref ist.decoder_opts);
                    AVCodecDll.avsubtitle_free(ref ist.prev_sub.subtitle);
                    AVCodecDll.avcodec_free_frame(ref ist.sub2video.frame);
                    ist.filters = null;
                    ist.hwaccel_device = null;

                    AVCodecDll.avcodec_free_context(ref ist.dec_ctx);

                    input_streams[i] = null;
                }

                if (input_streams != null && input_streams.Count > 0)
                    input_streams.Clear();

                nb_input_streams = 0;

                vstats_filename = null;

                input_streams = null;
                input_files = null;
                output_streams = null;
                output_files = null;

                CMDUtils.uninit_opts(this);

                AVFormatDll.avformat_network_deinit();

                // Passing null unregisters the lock manager.
                AVCodecDll.av_lockmgr_register(null);

                // A stopped task keeps its state; any other ends as finished, or as error when
                // no signal came and ret is nonzero.
                if (_convertState != Taskstate.TASK_STOP)
                    _convertState = Taskstate.TASK_FINISH;

                if (received_sigterm == 0 && ret != 0)
                    _convertState = Taskstate.TASK_ERROR;

                // The closing event reports the full duration as the current time, with no time
                // left; a ret of 70 suppresses it. elapsed_time counts from the first successful
                // transcode step.
                if(ret != 70 && an != null)
                    an(new Progress_EventData()
                    {
                        currentTime = duration,
                        duration = duration,
                        taskstate = _convertState,
                        remaining_time = 0,
                        elapsed_time = (long)DateTime.Now.Subtract(start_time).TotalMilliseconds,
                    }, null);

                // Reset so that the next ResourceCleanupRegister, which adds clip durations onto
                // this field, starts from 0.
                duration = 0;
                utf8FilePath = null;
                term_exit();
            }
            catch (Exception ex)
            {
                Log.E(ex);
            }
        }

        private  long getmaxrss()
        {
            return 0;
        }

        /// <summary>
        /// Runs transcode_init, then the main loop, then the end sequence: drain decoders of inputs
        /// not yet at end of file, flush encoders, write trailers, send a last report, free
        /// two-pass stats and close decoders. The per-output option dictionaries are freed after a
        /// completed run and also when initialization failed; an error from the loop or the flushes
        /// returns before that point.
        /// </summary>
        private  int transcode()
        {
            int ret = 0;
            ret = transcode_init();

            if(ret >= 0)
            {
                _convertState = Taskstate.TASK_INIT_FINISH;

                long timer_start = AVUtil.av_gettime_relative();

                _convertState = Taskstate.TASK_PROCESS;
                int n = 0;
                // Each pass checks the command, stops when no output stream can take more data,
                // and runs one step. EOF and EAGAIN from a step keep the loop going; any other
                // error ends the transcode.
                while(received_sigterm == 0)
                {
                    long curtime;
                    curtime = AVUtil.av_gettime_relative();

                    if(checkCMD() < 0)
                        break;

                    if(need_output()== 0)
                        break;

                    ret = transcode_step();
                    if (ret < 0)
                    {
                        if (ret != AVUtil.AVERROR_EOF() && ret != AVUtil.AVERROR_EAGAIN())
                        {
                            Log.E("Error while filtering.");
                            return ret;
                        }
                    }
                    else
                    {
                        // start_time is set at the first successful step, so setup time is left
                        // out of elapsed and remaining time.
                        if(start_time == DateTime.MinValue)
                            start_time = DateTime.Now;

                        // A progress report goes out on the 1st, 51st, 101st and so on successful
                        // step: n is 0 before the first step and wraps from 50 back to 0.
                        if (n++ == 0)
                            print_report(0, timer_start, curtime);

                        if (n >= 50)
                            n = 0;
                    }
                }
                int i;
                // Inputs that hit end of file were already drained in process_input. The others
                // are drained here with an empty packet (bflag false).
                for (i = 0; i < nb_input_streams; i++)
                {
                    InputStream ist = input_streams[i];

                    if (input_files[ist.file_index].eof_reached == 0 && ist.decoding_needed != 0)
                    {
                        AVPacket pkt = new AVPacket();
                        if (process_input_packet(ist, ref pkt, false) == -1)
                            return -1;
                    }
                }

                // Encoders are flushed before the trailers so that their buffered packets still
                // reach the files.
                if (flush_encoders() == -1)
                    return -1;

                term_exit();
                
                for (i = 0; i < nb_output_files; i++)
                {
                    IntPtr os = output_files[i].ctx;
                    AVFormatDll.av_write_trailer(os);
                }

                print_report(1, timer_start, AVUtil.av_gettime_relative());

                for (i = 0; i < nb_output_streams; i++)
                {
                    OutputStream ost = output_streams[i];
                    if (ost.encoding_needed != 0)
                    {
                        AVCodecContext avctx = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));
                        AVUtil.av_freep(ref avctx.stats_in);
                    }
                }

                // Decoders are closed here; their contexts themselves are freed in ffmpeg_cleanup.
                for (i = 0; i < nb_input_streams; i++)
                {
                    InputStream ist = input_streams[i];
                    if (ist.decoding_needed != 0)
                    {
                        AVCodecDll.avcodec_close(ist.dec_ctx);
                        if (ist.hwaccel_uninit != null)
                            ist.hwaccel_uninit(ist.dec_ctx);
                    }
                }

                ret = 0;
            }

            if (output_streams != null)
            {
                for (int i = 0; i < nb_output_streams; i++)
                {
                    OutputStream ost = output_streams[i];
                    if (ost != null)
                    {
                        ost.forced_kf_pts = null;
                        ost.apad = null;
                        AVUtil.av_dict_free(ref ost.encoder_opts);
                        AVUtil.av_dict_free(ref ost.swr_opts);
                        AVUtil.av_dict_free(ref ost.resample_opts);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// While paused, blocks the transcode thread by spinning until cmd changes. A stop is
        /// reported with AVERROR_EXIT, which makes the loop break, so StopConvert during a pause
        /// releases the spin and stops the run at once.
        /// </summary>
        private int checkCMD()
        {
            if ( cmd == TaskCmd.CMD_PAUSE)
                SpinWait.SpinUntil(() => cmd != TaskCmd.CMD_PAUSE); 

            if (cmd == TaskCmd.CMD_STOP)
                return (AVUtil.AVERROR_EXIT()); 
            return 0;
        }

        /// <summary>
        /// Sets TASK_STOP directly; ffmpeg_cleanup does not replace this state with TASK_FINISH.
        /// </summary>
        public void StopConvert()
        {
            cmd = TaskCmd.CMD_STOP;
            _convertState = Taskstate.TASK_STOP;
        }

        /// <summary>
        /// Only a running task pauses; pausing a paused or stopped task changes nothing.
        /// </summary>
        public void PauseConvert()
        { 
            if(cmd == TaskCmd.CMD_PROCESS)
            {
                cmd = TaskCmd.CMD_PAUSE;
                _convertState = Taskstate.TASK_PAUSE;
            }
        }

        /// <summary>
        /// Only a paused task resumes, so a stop is never undone here.
        /// </summary>
        public  void ReStartConvert()
        {
            if (cmd == TaskCmd.CMD_PAUSE)
            {
                cmd = TaskCmd.CMD_PROCESS;
                _convertState = Taskstate.TASK_PROCESS;
            }
        }

        /// <summary>
        /// Reports progress from the largest end timestamp over all output streams, converted to
        /// microseconds. An event goes out only when that value lies between 0 and duration and
        /// someone is subscribed. Once pts is above 0 the remaining time is extrapolated from
        /// elapsed time; before that, the static estimate is used.
        /// </summary>
        private void print_report(int is_last_report, long timer_start, long cur_time)
        {
            long pts = long.MinValue;
            for (int i = 0; i < nb_output_streams; i++)
            {
                OutputStream ost = output_streams[i];
                if (AVFormatDll.av_stream_get_end_pts(ost.st) != long.MinValue)
                {
                    AVStream stream = (AVStream)Marshal.PtrToStructure(ost.st, typeof(AVStream));
                    // Streams without an end pts yet are skipped. If none has one, pts stays
                    // long.MinValue, which the range test below rejects.
                    pts = CommonClass.FFMAX<long>(pts, AVUtil.av_rescale_q(AVFormatDll.av_stream_get_end_pts(ost.st),
                                      stream.time_base, AVUtil.AV_TIME_BASE_Q()));
                }
            }

            try
            {
                if (pts >= 0 && pts <= duration && an != null)
                {
                    // 20 s elapsed at pts 2,500,000 of a 10,000,000 duration is 25 percent, giving
                    // 20000 * 0.75 / 0.25 = 60000 ms remaining.
                    if (pts != 0)
                        remainning_time = calculate_convert_duration(start_time, (double)pts / (double)duration);
                    else
                        remainning_time = estimate_covert_time;

                    an(new Progress_EventData()
                    {
                        currentTime = pts,
                        duration = duration,
                        taskstate = Taskstate.TASK_PROCESS,
                        remaining_time = remainning_time,
                        elapsed_time = (long)DateTime.Now.Subtract(start_time).TotalMilliseconds,
                    }, null);
                }
            }
            catch (ArgumentOutOfRangeException aex)
            { 
                Log.E(aex);
            }
        }

        /// <summary>
        /// Extrapolates linearly: elapsed milliseconds times the remaining share divided by the
        /// finished share. A finished share of 0 or less gives -1.
        /// </summary>
        private long calculate_convert_duration(DateTime dtstart, double percent_convert)
        {
            long totoal_ms = 0;
            if (CommonClass.CompareDouble(percent_convert, 0d) <= 0)
                return -1;

            totoal_ms = (long)(DateTime.Now.Subtract(dtstart).TotalMilliseconds * ((1 - percent_convert) / percent_convert));

            return totoal_ms;
        }

        /// <summary>
        /// Rough conversion time: a per-second factor times the duration in seconds. Audio uses 35.
        /// Video starts at 200, or 5000 for libvpx and 1000 for libx265 and msmpeg4, then scales by
        /// the square root of the pixel count over 2073600. A width or height of 0 or less gives
        /// -1, and a factor that truncates to 0 becomes 2.
        /// </summary>
        public static long estimate_convert_duration(string codec_name, long duration, int width, int height, bool baudio)
        {
            int mul = 200;
            long estimate_covert_time = 0;
            if (baudio)
            {
                mul = 35;
            }
            else
            {
                if (width <= 0 || height <= 0)
                    return -1;

                if (!string.IsNullOrEmpty(codec_name))
                {
                    if (string.Compare(codec_name, "libvpx") == 0 || string.Compare(codec_name, "libx265") == 0 || string.Compare(codec_name, "msmpeg4") == 0)
                    {
                        if (string.Compare(codec_name, "libvpx") == 0)
                            mul = 5000;
                        else
                            mul = 1000;
                    }
                }

                // 1280x720 is 921600 pixels; 2073600 / 921600 = 2.25, whose square root is 1.5, so
                // 200 becomes 133 and 60 s gives 7980. 3840x2160 is 4 times 2073600, which doubles
                // the factor to 400.
                long psize = width * height;
                if (psize <= 2073600)
                {
                    mul = (int)(mul / Math.Sqrt(2073600.0 / psize));
                }
                else
                {
                    mul = (int)(mul * Math.Sqrt(psize / 2073600.0));
                }

                if (mul == 0)
                    mul = 2;
            }

            estimate_covert_time = mul * duration;
            return estimate_covert_time;
        }

        delegate int EncodeCallback(ref AVCodecContext avctxt, ref AVPacket pkt,IntPtr frame, out int gotpkt);

        /// <summary>
        /// Drains every encoding stream's encoder by sending null frames until it gives no packet,
        /// and writes what comes out. Raw video into raw-picture formats, audio encoders with
        /// frame_size 0 or 1, and any other media type send nothing. Packets of a stream whose
        /// muxer already finished are freed instead of written.
        /// </summary>
        private int flush_encoders()
        {
            int i,ret=0;
            for (i = 0; i < nb_output_streams; i++)
            {
                OutputStream ost = output_streams[i];
                AVCodecContext enc = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));
                IntPtr os = output_files[ost.file_index].ctx;
                if (os == IntPtr.Zero)
                    return 0;
                AVFormatContext s = (AVFormatContext)Marshal.PtrToStructure(os, typeof(AVFormatContext));

                bool stop_encoding = false;

                if (ost.encoding_needed == 0)
                    continue;

                if (enc.codec_type == AVMediaType.AVMEDIA_TYPE_VIDEO)
                {
                    AVOutputFormat of = (AVOutputFormat)Marshal.PtrToStructure(s.oformat, typeof(AVOutputFormat));
                    AVCodec codec = (AVCodec)Marshal.PtrToStructure(enc.codec, typeof(AVCodec));
                    if ((of.flags & AVUtil.AVFMT_RAWPICTURE) != 0
                        && (codec.id == AVCodecID.AV_CODEC_ID_RAWVIDEO))
                        continue;
                }

                if (enc.codec_type != AVMediaType.AVMEDIA_TYPE_AUDIO || enc.frame_size > 1)
                {
                    for (; ; )
                    {
                        EncodeCallback encode = null;
                        string desc = null;

                        switch (enc.codec_type)
                        {
                            case AVMediaType.AVMEDIA_TYPE_VIDEO:
                                encode = new EncodeCallback(AVCodecDll.avcodec_encode_video2);
                                desc = "Video";
                                break;
                            case AVMediaType.AVMEDIA_TYPE_AUDIO:
                                encode = new EncodeCallback(AVCodecDll.avcodec_encode_audio2);
                                desc = "Audio";
                                break;
                            default:
                                stop_encoding = true;
                                break;
                        }

                        if (encode != null)
                        {
                            AVPacket pkt = new AVPacket();
                            int got_packet =0;
                            AVCodecDll.av_init_packet(ref pkt);
                            pkt.data = IntPtr.Zero;
                            pkt.size = 0;

                            update_benchmark(null);

                            if (enc.codec_type == AVMediaType.AVMEDIA_TYPE_AUDIO)
                            { 
                                ret = AVCodecDll.avcodec_encode_audio2(ost.enc_ctx, ref pkt, IntPtr.Zero, out got_packet);
                            }
                            else if (enc.codec_type == AVMediaType.AVMEDIA_TYPE_VIDEO)
                            {
                                ret = AVCodecDll.avcodec_encode_video2(ost.enc_ctx, ref pkt, IntPtr.Zero, out got_packet);
                            }

                            // Re-read after encoding so that the rescale below uses the time base
                            // the encoder holds now.
                            enc = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));

                            update_benchmark(string.Format("flush {0} {1}.{2}",desc,ost.file_index , ost.index));

                            if (ret < 0)
                            {
                                Log.E(string.Format("{0} encoding failed.",desc));
                                return -1;
                            }

                            // No packet means the encoder is empty, which ends this stream's
                            // flush.
                            if (got_packet == 0)
                            {
                                stop_encoding = true;
                                break;
                            }
                            if ((ost.finished & OSTFinished.MUXER_FINISHED) != 0)
                            {
                                AVCodecDll.av_free_packet(ref pkt);
                                continue;
                            }
                            AVStream stream = (AVStream)Marshal.PtrToStructure(ost.st, typeof(AVStream));

                            // Encoder ticks are converted to the stream time base before muxing,
                            // so 100 at 1/25 becomes 4000 at 1/1000.
                            AVCodecDll.av_packet_rescale_ts(ref pkt, enc.time_base, stream.time_base);

                            // The size is taken before write_frame, which frees the packet.
                            long size = pkt.size;

                            if (write_frame(output_files[ost.file_index].ctx, ref pkt, ost) == -1)
                                  return -1;

                            if (enc.codec_type == AVMediaType.AVMEDIA_TYPE_VIDEO && !string.IsNullOrEmpty(vstats_filename))
                            {                            
                                do_video_stats(ost, (int)size);
                            }

                        }

                        if (stop_encoding)
                            break;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Feeds one demuxed packet (bflag true) or one end-of-input flush (bflag false) through
        /// the stream's decoder and, for stream copy, through do_streamcopy. The stream's predicted
        /// timestamps are kept in microseconds: dts and pts are the current position, next_dts and
        /// next_pts the expected next one. Returns got_output; in flush mode, 1 means a frame came
        /// out and the caller should flush again.
        /// </summary>
        private int process_input_packet(InputStream ist, ref AVPacket pkt, bool bflag)
        {
            int i;
            int ret = 0, got_output = 0;

            AVPacket avpkt = new AVPacket();
            AVCodecContext cdc = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));
            // On the first call, dts starts earlier by the reorder delay: 2 B-frames at 25 fps
            // give -2 * 1,000,000 / 25 = -80000 microseconds. A copied stream whose packet has a
            // pts adds that pts in microseconds.
            if (ist.saw_first_ts == 0)
            {
                ist.dts = ist.st.avg_frame_rate.num != 0 ? (long)(-cdc.has_b_frames *
                                1000000 / AVUtil.av_q2d(ist.st.avg_frame_rate)) : 0;
                ist.pts = 0;
                if (bflag && pkt.pts != long.MinValue && ist.decoding_needed == 0)
                {
                    ist.dts += AVUtil.av_rescale_q(pkt.pts, ist.st.time_base, AVUtil.AV_TIME_BASE_Q());
                    ist.pts = ist.dts; //unused but better to set it to a value thats not totally wrong
                }
                ist.saw_first_ts = 1;
            }

            if (ist.next_dts == long.MinValue)
                ist.next_dts = ist.dts;
            if (ist.next_pts == long.MinValue)
                ist.next_pts = ist.pts;

            // A flush runs the decode loop at least once with an empty packet, and repeating
            // forces that first pass.
            bool repeating = false;
	        if (!bflag) 
            {
                AVCodecDll.av_init_packet(ref avpkt);
		        avpkt.data = IntPtr.Zero;
		        avpkt.size = 0;
                repeating = true;
	        } 
            else 
            {
		        avpkt = pkt;
	        }

	        // A packet dts resets the prediction; for anything but decoded video, pts simply
	        // follows dts.
	        if (bflag && pkt.dts != long.MinValue) 
            {
		        ist.next_dts = ist.dts = AVUtil.av_rescale_q(pkt.dts, ist.st.time_base, AVUtil.AV_TIME_BASE_Q());
                if ((int)cdc.codec_type != (int)AVMediaType.AVMEDIA_TYPE_VIDEO || ist.decoding_needed == 0)
                    ist.next_pts = ist.pts = ist.dts;
	        }

	        // A real packet is decoded until its bytes are used up. A flush keeps going while the
	        // decoder returns frames, but the break at the end of the loop stops it after the
	        // first one.
	        while (repeating || (ist.decoding_needed != 0 && (avpkt.size > 0 || (!bflag && got_output != 0)))) 
            {
                repeating = false;
                ist.pts = ist.next_pts;
                ist.dts = ist.next_dts;

                AVCodec icdc = (AVCodec)Marshal.PtrToStructure(ist.dec, typeof(AVCodec));
		        if (avpkt.size != 0 && avpkt.size != pkt.size &&
		            (icdc.capabilities & AVUtil.AV_CODEC_CAP_SUBFRAMES) == 0)
			        ist.showed_multi_packet_warning = 1;

                switch (cdc.codec_type)
                {
                    case AVMediaType.AVMEDIA_TYPE_AUDIO:
                        ret = decode_audio(ist, ref avpkt, ref got_output);
                        break;
                    case AVMediaType.AVMEDIA_TYPE_VIDEO:
                        ret = decode_video(ist, ref avpkt, ref got_output);
                        {
                            if (ret == -1)
                            {
                                return -1; 
                            }
                            // Frame duration in microseconds: the packet's own duration if set,
                            // otherwise the codec time base times ticks, where ticks is the
                            // parser's repeat_pict + 1 or else ticks_per_frame. A 1/50 time base
                            // with 2 ticks gives 1,000,000 * 2 / 50 = 40000.
                            long duration=0;
                            if (avpkt.duration != 0)
                            {
                                duration = AVUtil.av_rescale_q(avpkt.duration, ist.st.time_base, AVUtil.AV_TIME_BASE_Q());
                            }
                            else if (cdc.time_base.num != 0 && cdc.time_base.den != 0)
                            {
                                int ticks;
                                IntPtr ip = AVFormatDll.av_stream_get_parser(ref ist.st);
                                if (ip != IntPtr.Zero)
                                {
                                    AVCodecParserContext av = (AVCodecParserContext)Marshal.PtrToStructure(ip, typeof(AVCodecParserContext));
                                    ticks = av.repeat_pict + 1;
                                }
                                else
                                {
                                    ticks = cdc.ticks_per_frame;
                                }

                                duration = 1000000L * cdc.time_base.num * ticks / cdc.time_base.den;
                            }

                            // Without a known dts or duration the next dts cannot be predicted, so
                            // it is set to unknown.
                            if (ist.dts != long.MinValue && duration!=0)
                            {
			                    ist.next_dts += duration;
                            }
			                else 
                            {
                                ist.next_dts = long.MinValue;
                            }
					        
			                if (got_output!=0) 
                            {
				                ist.next_pts += duration; //FIXME the duration is not correct in some cases
                            }
                            break;
                        }
                    case AVMediaType.AVMEDIA_TYPE_SUBTITLE:
                        ret = transcode_subtitles(ist, ref avpkt, ref got_output);
                        break;
                    default:
                        return -1;
                }

                if (ret < 0)
                    return ret;

                // Timestamps are cleared so that further frames from the same packet get predicted
                // ones.
                avpkt.dts = avpkt.pts = long.MinValue;

		        // Audio decoders report how many bytes they used; the other types are treated as
		        // having used the rest of the packet.
		        if (bflag) 
                {
                    if (cdc.codec_type != AVMediaType.AVMEDIA_TYPE_AUDIO)
                        ret = avpkt.size;

			        avpkt.data = (IntPtr)(((IntPtr)avpkt.data).ToInt64() + ret);
			        avpkt.size -= ret;
		        }

		        if (got_output != 0 && !bflag)
			        break;
            }

	        /* handle stream copy */
	        if (ist.decoding_needed == 0) {
		        // For a copied stream, the next dts comes from the stream's properties. Audio adds
		        // frame_size / sample_rate, so 1024 samples at 48000 Hz add 21333 microseconds.
		        // Video snaps to the next frame slot of framerate, so at 25 fps 40000 becomes
		        // 80000. Otherwise the packet duration or the codec ticks are used.
		        ist.dts = ist.next_dts;
		        switch (cdc.codec_type) {
			        case AVMediaType.AVMEDIA_TYPE_AUDIO:
				        ist.next_dts += ((long)1000000 * cdc.frame_size) /
					         cdc.sample_rate;
				        break;
			        case AVMediaType.AVMEDIA_TYPE_VIDEO:
				        if (ist.framerate.num!=0) 
                        {
					        AVRational time_base_q = AVUtil.AV_TIME_BASE_Q();
					        long next_dts = AVUtil.av_rescale_q(ist.next_dts, time_base_q, AVUtil.av_inv_q(ist.framerate));
					        ist.next_dts = AVUtil.av_rescale_q(next_dts + 1, AVUtil.av_inv_q(ist.framerate), time_base_q);
				        } 
                        else if (pkt.duration != 0) 
                        {
					        ist.next_dts += AVUtil.av_rescale_q(pkt.duration, ist.st.time_base, AVUtil.AV_TIME_BASE_Q());
				        } 
                        else if (cdc.time_base.num != 0) 
                        {
					        int ticks;
					        IntPtr parser = AVFormatDll.av_stream_get_parser(ref ist.st); 
					        if (parser != IntPtr.Zero) 
                            {
                                AVCodecParserContext av = (AVCodecParserContext)Marshal.PtrToStructure(parser, typeof(AVCodecParserContext));
                                ticks = av.repeat_pict + 1;
					        } else
                            {
						        ticks = cdc.ticks_per_frame;
                            }

					        ist.next_dts += (long)1000000 * cdc.time_base.num * ticks /
						        cdc.time_base.den;
				        }
				        break;
		        }
		        ist.pts = ist.dts;
		        ist.next_pts = ist.next_dts;
	        }

	        // Only real packets are copied, to each output fed by this stream that does not
	        // encode.
	        for (i = 0; bflag && i < nb_output_streams; i++) 
            {
		        OutputStream ost = output_streams[i];
		        if (check_output_constraints(ist, ost) == 0 || ost.encoding_needed != 0)
			    continue;

		        if (do_streamcopy(ist, ost, ref pkt) == -1)
			        return -1;
            }

            return got_output;
        }

        /// <summary>
        /// Writes a packet to an output stream without decoding it. Leading non-keyframes and
        /// packets before the output start are dropped unless the stream allows them. The stream is
        /// closed once the input passes the output or input recording time. Timestamps are rebased
        /// onto the output start in the output time base before write_frame.
        /// </summary>
        private  int do_streamcopy(InputStream ist, OutputStream ost, ref AVPacket pkt)
        {
            OutputFile of = output_files[ost.file_index];
            InputFile ifile = input_files[ist.file_index];
            long start_time = (of.start_time == long.MinValue) ? 0 : of.start_time;

            AVStream ostream = (AVStream)Marshal.PtrToStructure(ost.st, typeof(AVStream));

            // The start offset is computed in both time bases. 2 s at 1/1000 is 2000, so a pts of
            // 270000 at 1/90000 (3 s) becomes 3000 - 2000 = 1000.
            long ost_tb_start_time = AVUtil.av_rescale_q(start_time, AVUtil.AV_TIME_BASE_Q(), ostream.time_base);
            long ist_tb_start_time = AVUtil.av_rescale_q(start_time, AVUtil.AV_TIME_BASE_Q(), ist.st.time_base);
            AVPicture pict = new AVPicture();
            AVPacket opkt = new AVPacket();

            if ((ost.frame_number == 0) && ((pkt.flags & AVUtil.AV_PKT_FLAG_KEY)==0) && (ost.copy_initial_nonkeyframes==0))
            {
                return 0;
            }

            if (pkt.pts == long.MinValue)
            {
                if ((ost.frame_number == 0) && (ist.pts < start_time) && (ost.copy_prior_start == 0))
                {
                    return 0;
                }
            }
            else
            {
                if ((ost.frame_number == 0) && (pkt.pts < ist_tb_start_time) && (ost.copy_prior_start == 0))
                {
                    return 0;
                }
            }

            // Recording times are in microseconds and compared with ist.pts, so a 5 s limit with
            // an output start of 2 s closes the stream when the input reaches 7 s.
            if ((of.recording_time != long.MaxValue) &&
                (ist.pts >= (of.recording_time + start_time)))
            {
                close_output_stream(ost);
                return 0;
            }

            if (ifile.recording_time != long.MaxValue)
            {
                if (ifile.ctx == IntPtr.Zero)
                    return -1;
                // The input limit is measured from the demuxer's start time plus the input's own
                // start option.
                AVFormatContext fc = (AVFormatContext)Marshal.PtrToStructure(ifile.ctx, typeof(AVFormatContext));
                start_time = fc.start_time;

                if (ifile.start_time != long.MinValue)
                    start_time += ifile.start_time;

                if (ist.pts >= ifile.recording_time + start_time)
                {
                    close_output_stream(ost);
                    return 0;
                }
            }

            AVCodecContext q = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));
            // sync_opts counts copied video packets, the same counter close_output_stream uses to
            // compute the stream's end.
            if ((int)q.codec_type == (int)AVMediaType.AVMEDIA_TYPE_VIDEO)
                ost.sync_opts++;

            if (pkt.pts != AVUtil.AV_NOPTS_VALUE)
                opkt.pts = AVUtil.av_rescale_q((long)pkt.pts, ist.st.time_base, ostream.time_base) - ost_tb_start_time;
            else
                opkt.pts = AVUtil.AV_NOPTS_VALUE;

            // Without a packet dts, the stream's predicted dts (in microseconds) is used.
            if (pkt.dts == AVUtil.AV_NOPTS_VALUE)
                opkt.dts = AVUtil.av_rescale_q(ist.dts, AVUtil.AV_TIME_BASE_Q(), ostream.time_base);
            else
                opkt.dts = AVUtil.av_rescale_q(pkt.dts, ist.st.time_base, ostream.time_base);
            opkt.dts -= ost_tb_start_time;

            AVCodecContext m = (AVCodecContext)Marshal.PtrToStructure(ostream.codec, typeof(AVCodecContext));
            // Audio timestamps are recomputed with av_rescale_delta at sample precision. The
            // duration in samples comes from the packet size or the decoder frame_size, and the
            // leftover of each conversion is carried in filter_in_rescale_delta_last so
            // consecutive packets meet without rounding gaps.
            if (m.codec_type == AVMediaType.AVMEDIA_TYPE_AUDIO && pkt.dts != AVUtil.AV_NOPTS_VALUE)
            {
                int duration = AVCodecDll.av_get_audio_frame_duration(ist.dec_ctx, pkt.size);
                AVCodecContext n = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));
                if (duration == 0)
                    duration = n.frame_size;

                long NoPTS = AVUtil.av_rescale_delta(ist.st.time_base, pkt.dts,
                                   new AVRational { num = 1, den = n.sample_rate }, duration, ref ist.filter_in_rescale_delta_last,
                                   ostream.time_base) - ost_tb_start_time;
                opkt.pts = NoPTS;
                opkt.dts = NoPTS;
            }

            opkt.duration = (int)AVUtil.av_rescale_q((long)pkt.duration, ist.st.time_base, ostream.time_base);
            opkt.flags    = pkt.flags;

            // For codecs other than H.264, MPEG-1/2 video and VC-1, the output parser may rewrite
            // the packet; a rewritten buffer is wrapped in a new reference so it is freed with the
            // packet. The listed codecs reuse the input data as it is.
            if((int)q.codec_id != (int)AVCodecID.AV_CODEC_ID_H264
                && (int)q.codec_id != (int)AVCodecID.AV_CODEC_ID_MPEG1VIDEO
                && (int)q.codec_id != (int)AVCodecID.AV_CODEC_ID_MPEG2VIDEO
                && (int)q.codec_id != (int)AVCodecID.AV_CODEC_ID_VC1)
            {
                if ((AVCodecDll.av_parser_change(ost.parser, ostream.codec, ref opkt.data, ref opkt.size, pkt.data, pkt.size, pkt.flags & (int)AVUtil.AV_PKT_FLAG_KEY)) != 0)
                {
                    opkt.buf = AVUtil.av_buffer_create(opkt.data, opkt.size, new AVUtil.FreeCallback(AVUtil.av_buffer_default_free), IntPtr.Zero, 0);
                    if (opkt.buf == IntPtr.Zero)
                    {
                        Log.E("av_buffer_create failed!");
                        return -1;
                    }

                }
            }
            else
            {
                opkt.data = pkt.data;
                opkt.size = pkt.size;
            }

            AVCodecDll.av_copy_packet_side_data(ref opkt, ref pkt);

            if (of.ctx == IntPtr.Zero)
                return -1;

            // Raw-picture muxers get an AVPicture structure describing the planes instead of the
            // frame data. It is placed in an HGlobal block and the packet is marked as a keyframe.
            if ((int)m.codec_type == (int)AVMediaType.AVMEDIA_TYPE_VIDEO)
            {
                AVFormatContext os = (AVFormatContext)Marshal.PtrToStructure(of.ctx, typeof(AVFormatContext));
                if (os.oformat != IntPtr.Zero)
                {
                    AVOutputFormat of1 = (AVOutputFormat)Marshal.PtrToStructure(os.oformat, typeof(AVOutputFormat));
                    if ((of1.flags & AVUtil.AVFMT_RAWPICTURE) != 0)
                    {
                        AVCodecDll.avpicture_fill(ref pict,opkt.data,
                                               m.pix_fmt, m.width,
                                               m.height);

                        IntPtr pPicture = Marshal.AllocHGlobal(Marshal.SizeOf(pict));
                        Marshal.StructureToPtr(pict, pPicture, false);
                        opkt.size = Marshal.SizeOf(typeof(AVPicture));
                        opkt.data = Marshal.AllocHGlobal(opkt.size);
                        CommonClass.CopyMemory(opkt.data, pPicture, opkt.size);
                        Marshal.FreeHGlobal(pPicture);
                        opkt.flags |= AVUtil.AV_PKT_FLAG_KEY;
                    }
                }
            }
            return write_frame(of.ctx, ref opkt, ost);
        }

        /// <summary>
        /// Returns 1 only when three things hold. ost must be fed by this input stream, whose
        /// global index is the file's first stream index plus the stream index (3 + 1 = 4). ost
        /// must not be finished in any way. The stream must have reached the output file's start
        /// time.
        /// </summary>
        private int check_output_constraints(InputStream ist, OutputStream ost)
        {
            OutputFile of = output_files[ost.file_index];
            int ist_index = input_files[ist.file_index].ist_index + ist.st.index;
            if (ost.source_index != ist_index)
                return 0;
            if ((int)ost.finished != 0)
                return 0;
            if (of.start_time != long.MinValue && ist.pts < of.start_time)
                return 0;
            return 1;
        }

        /// <summary>
        /// Decodes one audio packet and updates the predicted timestamps. When the sample format,
        /// rate or channel layout changes, it reconfigures the filter graphs. It then picks a pts
        /// and pushes the frame into every filter input fed by this stream. Returns the decoder's
        /// result (bytes used), an error code, or -1 to abort.
        /// </summary>
        private  int decode_audio(InputStream ist, ref AVPacket pkt, ref int got_output)
        {
            int i, ret;
            int err = 0;
            bool resample_changed;
            AVRational decoded_frame_tb;

            // Both frames are allocated on first use and reused for every packet of the stream;
            // ffmpeg_cleanup frees them.
            if (ist.decoded_frame == IntPtr.Zero && ((ist.decoded_frame = AVUtil.av_frame_alloc()) == IntPtr.Zero))
                return AVUtil.AVERROR_ENOMEM();
            if (ist.filter_frame == IntPtr.Zero && (ist.filter_frame = AVUtil.av_frame_alloc()) == IntPtr.Zero)
                return AVUtil.AVERROR_ENOMEM();

            update_benchmark(null);

            ret = AVCodecDll.avcodec_decode_audio4(ist.dec_ctx, ist.decoded_frame,out got_output, ref pkt);
            AVFrame decoded_frame = (AVFrame)Marshal.PtrToStructure(ist.decoded_frame, typeof(AVFrame));

            update_benchmark(string.Format("decode_audio {0}.{1}", ist.file_index, ist.st.index));

            AVCodecContext codec = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));
            // A frame reported without a valid sample rate is treated as invalid data, because
            // every timestamp step below divides by it.
            if (ret >= 0 && codec.sample_rate <= 0)
            {
                ret = AVUtil.AVERROR_INVALIDDATA();
            }

            if (got_output != 0 || ret < 0 || pkt.size != 0)
                decode_error_stat[ret < 0 ? 1 : 0]++;

            if (got_output == 0 || ret < 0)
            {
                // An empty packet marks the end of input, so each filter input of this stream gets
                // end of stream.
                if (pkt.size == 0)
                {
                    for (i = 0; i < ist.nb_filters; i++)
                        AVFilterDll.av_buffersrc_add_ref(ist.filters[i].filter, IntPtr.Zero, 0);
                }
                if (ret == -1)
                {
                    return -2;
                }
                return ret;
            }

            ist.samples_decoded += (ulong)decoded_frame.nb_samples;
            ist.frames_decoded++;

	        /* increment next_dts to use for the case where the input stream does not
	           have timestamps or there are multiple frames in the packet */
	        ist.next_pts += ((long)1000000 * decoded_frame.nb_samples) / codec.sample_rate;

	        // 1024 samples at 44100 Hz advance both predictions by 1,000,000 * 1024 / 44100 =
	        // 23219 microseconds.
	        ist.next_dts += ((long)1000000 * decoded_frame.nb_samples) / codec.sample_rate;

            // The decoded layout is compared with what the filters were set up for. Any change
            // re-guesses the channel layout, records the new values and reconfigures each filter
            // graph that reads this stream.
            resample_changed = (ist.resample_sample_fmt != decoded_frame.format)
                            || (ist.resample_channels != codec.channels)
                            || (ist.resample_channel_layout != decoded_frame.channel_layout)
                            || (ist.resample_sample_rate != decoded_frame.sample_rate);
            if (resample_changed)
            {
                IntPtr layout1 = Marshal.AllocHGlobal(sizeof(long) * 8);
                IntPtr layout2 = Marshal.AllocHGlobal(sizeof(long) * 8);

                if (FFmpegOption.guess_input_channel_layout(ist) == 0)
                {
                    Log.E(string.Format("Unable to find default channel " +
                       "layout for Input Stream {0}.{1}",
                       ist.file_index, ist.st.index));
                    return -1;
                }

                decoded_frame.channel_layout = codec.channel_layout;

                AVUtil.av_get_channel_layout_string(layout1, sizeof(long) * 8, ist.resample_channels, ist.resample_channel_layout);

                AVUtil.av_get_channel_layout_string(layout2, sizeof(long) * 8, codec.channels, decoded_frame.channel_layout);

                AVCodecContext dec = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));

                Marshal.FreeHGlobal(layout1);
                Marshal.FreeHGlobal(layout2);

                ist.resample_sample_fmt = decoded_frame.format;
                ist.resample_sample_rate = decoded_frame.sample_rate;
                ist.resample_channel_layout = decoded_frame.channel_layout;
                ist.resample_channels = codec.channels;

                for (i = 0; i < nb_filtergraphs; i++)
                {
                    if (ist_in_filtergraph(filtergraphs[i], ist) != 0)
                    {
                        FilterGraph fg = filtergraphs[i];

                        if (FFMpegFilter.configure_filtergraph(fg, output_files, converttask, input_files, nb_input_files, input_streams, nb_input_streams) < 0)
                        {
                            Log.E("Error reinitializing filters!");
                            return -1;
                        }
                    }
                }
            }

            // The timestamp is taken, in order of preference, from the decoder's pts (which also
            // resets all the stream's predictions), the packet pts stored in the frame, the packet
            // pts, and finally the predicted dts in microseconds.
            if (decoded_frame.pts != AVUtil.AV_NOPTS_VALUE)
            {
                ist.dts = ist.next_dts = ist.pts = ist.next_pts = AVUtil.av_rescale_q(decoded_frame.pts, codec.time_base,AVUtil.AV_TIME_BASE_Q());
                decoded_frame_tb = codec.time_base;
            }
            else if (decoded_frame.pkt_pts != AVUtil.AV_NOPTS_VALUE)
            {
                decoded_frame.pts = decoded_frame.pkt_pts;
                decoded_frame_tb = ist.st.time_base;
            }
            else if (pkt.pts != AVUtil.AV_NOPTS_VALUE)
            {
                decoded_frame.pts = pkt.pts;
                decoded_frame_tb = ist.st.time_base;
            }
            else
            {
                decoded_frame.pts = ist.dts;
                decoded_frame_tb = AVUtil.AV_TIME_BASE_Q();
            }
            // Cleared so that a second frame decoded from the same packet does not reuse its pts.
            pkt.pts = long.MinValue; 

            // Converts to 1/sample_rate while keeping the sub-sample remainder in
            // filter_in_rescale_delta_last, so frame n+1 starts exactly nb_samples after frame n.
            if (decoded_frame.pts != AVUtil.AV_NOPTS_VALUE)
                decoded_frame.pts = AVUtil.av_rescale_delta(decoded_frame_tb, decoded_frame.pts,
                                         new AVRational { num = 1, den = codec.sample_rate },decoded_frame.nb_samples, 
                                         ref ist.filter_in_rescale_delta_last, new AVRational { num = 1, den = codec.sample_rate });

            // Writes the pts and layout changes back to native memory before the filters read the
            // frame.
            Marshal.StructureToPtr(decoded_frame, ist.decoded_frame, true);

            // Every filter but the last gets a new reference in filter_frame, and the last gets
            // decoded_frame itself. An EOF from a filter is ignored; any other error stops the
            // loop and is returned.
            for (i = 0; i < ist.nb_filters; i++)
            {
                if (i < ist.nb_filters - 1)
                {
                    err = AVUtil.av_frame_ref(ist.filter_frame, ist.decoded_frame);
                    if (err < 0)
                        break;
                    err = AVFilterDll.av_buffersrc_add_frame_flags(ist.filters[i].filter, ist.filter_frame, AVUtil.AV_BUFFERSRC_FLAG_PUSH);
                }
                else
                {
                    err = AVFilterDll.av_buffersrc_add_frame_flags(ist.filters[i].filter, ist.decoded_frame, AVUtil.AV_BUFFERSRC_FLAG_PUSH);
                }

                if (err == AVUtil.AVERROR_EOF())
                    err = 0; /* ignore */
                if (err < 0)
                    break;
            }
            decoded_frame.pts = long.MinValue;
            AVUtil.av_frame_unref(ist.filter_frame);
            AVUtil.av_frame_unref(ist.decoded_frame);

            if (err >= 0)
            {
                return ret;
            }
            else return err;
        }

        /// <summary>
        /// Returns 1 when any input of fg reads from ist.
        /// </summary>
        private  int ist_in_filtergraph(FilterGraph fg, InputStream ist)
        {
	        int i;
	        for (i = 0; i < fg.nb_inputs; i++)
		        if (fg.inputs[i].ist == ist)
			        return 1;
	        return 0;
        }

        /// <summary>
        /// Decodes one video packet and recovers the frame timestamp. When the size or pixel format
        /// changes, it reconfigures the filter graphs if reinit_filters allows. It then pushes the
        /// frame into every filter input fed by this stream.
        /// </summary>
        private int decode_video(InputStream ist, ref AVPacket pkt, ref int got_output)
        {
            int ret = 0, err = 0, i;
            bool resample_changed;

            if (ist.decoded_frame == IntPtr.Zero && ((ist.decoded_frame = AVUtil.av_frame_alloc()) == IntPtr.Zero))
                return AVUtil.AVERROR_ENOMEM();

            if (ist.filter_frame == IntPtr.Zero && (ist.filter_frame = AVUtil.av_frame_alloc()) == IntPtr.Zero)
                return AVUtil.AVERROR_ENOMEM();

            // The decoder gets the predicted dts converted to the stream time base, so 80000
            // microseconds at 1/90000 is 7200.
            pkt.dts = AVUtil.av_rescale_q(ist.dts, AVUtil.AV_TIME_BASE_Q(), ist.st.time_base);
            update_benchmark(null);

            ret = AVCodecDll.avcodec_decode_video2(ist.dec_ctx, ist.decoded_frame, ref got_output, ref pkt);
            update_benchmark(string.Format("decode_video {0}.{1}", ist.file_index, ist.st.index));

            AVCodecContext st_codec = (AVCodecContext)Marshal.PtrToStructure(ist.st.codec, typeof(AVCodecContext));
            AVCodecContext codec = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));

            // For H.264, a larger reorder depth found while decoding is copied to the stream's
            // codec context.
            if (st_codec.has_b_frames < codec.has_b_frames &&
                codec.codec_id == AVCodecID.AV_CODEC_ID_H264)
            {
                st_codec.has_b_frames = codec.has_b_frames;
                Marshal.StructureToPtr(st_codec, ist.st.codec, true);
            }

            if (got_output != 0 || ret < 0 || pkt.size != 0)
                decode_error_stat[ret < 0 ? 1 : 0]++;

            if (got_output == 0 || ret < 0)
            {
                if (pkt.size == 0)
                {
                    for (i = 0; i < ist.nb_filters; i++)
                        AVFilterDll.av_buffersrc_add_ref(ist.filters[i].filter, IntPtr.Zero, 0);
                }

                if (ret == -1)
                {
                    return -2;
                }

                return ret;
            }

            AVFrame decoded_frame=(AVFrame)Marshal.PtrToStructure(ist.decoded_frame, typeof(AVFrame));

            if (ist.top_field_first >= 0)
                decoded_frame.top_field_first = ist.top_field_first;

            ist.frames_decoded++;

            // A frame in the stream's hardware pixel format first goes through
            // hwaccel_retrieve_data; a failure jumps to fail.
            if (ist.hwaccel_retrieve_data != null && decoded_frame.format == (int)ist.hwaccel_pix_fmt)
            {
                err = ist.hwaccel_retrieve_data(ist.dec_ctx, ref decoded_frame);
                if (err < 0)
                    goto fail;
            }

            ist.hwaccel_retrieved_pix_fmt = (AVPixelFormat)decoded_frame.format;
            // The best-effort timestamp becomes the frame pts and, in microseconds, the stream's
            // current and next pts.
            long pts = AVUtil.av_frame_get_best_effort_timestamp(ref decoded_frame);

            if (pts != AVUtil.AV_NOPTS_VALUE)
            {
                decoded_frame.pts = pts;
                ist.next_pts = ist.pts = AVUtil.av_rescale_q(decoded_frame.pts, ist.st.time_base, AVUtil.AV_TIME_BASE_Q());
            }
            // Marks the packet as used up, which ends the decode loop in process_input_packet
            // after this frame.
            pkt.size = 0;


            if (ist.st.sample_aspect_ratio.num != 0)
                decoded_frame.sample_aspect_ratio = ist.st.sample_aspect_ratio;

            // Filters are rebuilt only when ist.reinit_filters is set; otherwise the new size is
            // recorded and the graph is kept.
            resample_changed = ist.resample_width != decoded_frame.width ||
                ist.resample_height != decoded_frame.height ||
                ist.resample_pix_fmt != decoded_frame.format;
            if (resample_changed)
            {
                ist.resample_width = decoded_frame.width;
                ist.resample_height = decoded_frame.height;
                ist.resample_pix_fmt = decoded_frame.format;

                for (i = 0; i < nb_filtergraphs; i++)
                {
                    FilterGraph fg = filtergraphs[i];
                    if (ist_in_filtergraph(fg, ist) != 0 && ist.reinit_filters != 0 &&
                        FFMpegFilter.configure_filtergraph(fg, output_files, converttask, input_files, nb_input_files, input_streams, nb_input_streams) < 0)
                    {
                        Log.E("Error reinitializing filters!");
                        return -1;
                    }
                }
            }

            IntPtr pointer = AVUtil.av_opt_ptr(AVCodecDll.avcodec_get_frame_class(), ref decoded_frame, "sample_aspect_ratio");

            AVRational sar = (AVRational)Marshal.PtrToStructure(pointer, typeof(AVRational));
            Marshal.StructureToPtr(decoded_frame, ist.decoded_frame, true);

            // Same fan-out as in decode_audio: new references for every filter but the last, which
            // gets decoded_frame. EOF is ignored; any other failure is logged and aborts with -1.
            for (i = 0; i < ist.nb_filters; i++)
            {
                if (sar.num==0)
                    sar = ist.st.sample_aspect_ratio;

                if (i < ist.nb_filters - 1)
                {
                    err = AVUtil.av_frame_ref(ist.filter_frame, ist.decoded_frame);
                    if (err < 0)
                        break;
                    ret = AVFilterDll.av_buffersrc_add_frame_flags(ist.filters[i].filter, ist.filter_frame, AVUtil.AV_BUFFERSRC_FLAG_PUSH);
                }
                else
                {
                    ret = AVFilterDll.av_buffersrc_add_frame_flags(ist.filters[i].filter, ist.decoded_frame, AVUtil.AV_BUFFERSRC_FLAG_PUSH);
                }

                if (ret == AVUtil.AVERROR_EOF())
                {
                    ret = 0; /* ignore */
                }
                else if (ret < 0)
                {
                    Log.E(string.Format("Failed to inject frame into filter network: {0}",AVUtil.av_err2str(ret)));
                    return -1;
                }
            }

        // Both frames are unreferenced after every decode that produced output, so the next call
        // starts with empty frames.
        fail:
            AVUtil.av_frame_unref(ist.filter_frame);
            AVUtil.av_frame_unref(ist.decoded_frame);
            if (err >= 0)
                return ret;
            return err;
        }

        /// <summary>
        /// One scheduling step: take the output stream that lags most, find the input it needs,
        /// read one packet from that input's file, then drain whatever the filters produced.
        /// </summary>
        private int transcode_step()
        {
            InputStream ist = null;
            int ret;

            OutputStream ost = choose_output();

            // With no stream to serve, a set unavailable flag means some inputs only had no data
            // yet: the flags are cleared, the thread sleeps 10 ms and the step returns 0.
            // Otherwise every input is exhausted and EOF is returned.
            if (ost == null)
            {
                if (got_eagain() != 0)
                {
                    reset_eagain();
                    AVUtil.av_usleep(10000);
                    return 0;
                }
                Console.WriteLine("No more inputs to read from, finishing.");
                return AVUtil.AVERROR_EOF();
            }

            // A filtered stream lets its graph choose which input to read. A null ist means the
            // graph either produced frames or marked its outputs unavailable.
            if (ost.filter != null)
            {
                if ((ret = transcode_from_filter(ost.filter.graph, ref ist)) < 0)
                    return ret;
                if (ist == null)
                    return 0;
            }
            else
            {
                // An unfiltered stream needs a source stream index.
                if (ost.source_index < 0)
                {
                    Log.E("ost.source_index Assertion failed");
                    return -1;
                }
                ist = input_streams[ost.source_index];
            }

            // An EAGAIN from a file that had no packet marks this output unavailable, so
            // choose_output passes over it until reset_eagain. EOF has already been handled inside
            // process_input.
            ret = process_input(ist.file_index);
            if (ret == AVUtil.AVERROR_EAGAIN())
            {
                if (input_files[ist.file_index].eagain != 0)
                    ost.unavailable = 1;
                return 0;
            }

            if (ret < 0)
            {
                if (ret == AVUtil.AVERROR_EOF())
                    return 0;
                return ret;
            }

            return reap_filters();
        }

        /// <summary>
        /// Pulls every frame the filter graphs already hold, without requesting new ones, and sends
        /// each to the video or audio encoder of its output; frames for finished streams are
        /// discarded. pts moves from the sink's input-link time base to the encoder's and is made
        /// relative to the output start: 180000 at 1/90000 with encoder 1/25 and start 0 gives 50.
        /// </summary>
        private  int reap_filters()
        {
            for (int i = 0; i < nb_output_streams; i++)
            {
                // long.MinValue is the same value as AV_NOPTS_VALUE, so a frame without a pts
                // still has none after float_pts is copied into it.
                long float_pts = long.MinValue;
                int ret = 0;
	         
                OutputStream ost = output_streams[i];
                OutputFile of = output_files[ost.file_index];
                if (ost.filter != null)
                {
                    if (ost.filtered_frame == IntPtr.Zero && (ost.filtered_frame = AVCodecDll.avcodec_alloc_frame()) == IntPtr.Zero)
                    {
                        return AVUtil.AVERROR_ENOMEM();
                    }

                    while (true)
                    {
                        ret = AVFilterDll.av_buffersink_get_frame_flags(ost.filter.filter, ost.filtered_frame,
                                AVUtil.AV_BUFFERSINK_FLAG_NO_REQUEST);
                        if (ret < 0)
                        {
                            break;
                        }

                        if ((int)ost.finished != 0)
                        {
                            AVUtil.av_frame_unref(ost.filtered_frame);
                            continue;
                        }

                        AVFrame filtered_frame = (AVFrame)Marshal.PtrToStructure(ost.filtered_frame, typeof(AVFrame));
                        float_pts = long.MinValue;
                        AVFilterContext ctx = (AVFilterContext)Marshal.PtrToStructure(ost.filter.filter, typeof(AVFilterContext));
                        AVFilterLink fl = (AVFilterLink)Marshal.PtrToStructure(Marshal.ReadIntPtr(ctx.inputs,0), typeof(AVFilterLink));
                        AVCodecContext enc = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));

                        if (filtered_frame.pts != AVUtil.AV_NOPTS_VALUE)
                        {
                            long start_time = (of.start_time == long.MinValue) ? 0 : of.start_time;
                            
                            filtered_frame.pts = float_pts = AVUtil.av_rescale_q(filtered_frame.pts, fl.time_base, enc.time_base)
                                - AVUtil.av_rescale_q(start_time, AVUtil.AV_TIME_BASE_Q(), enc.time_base);
                        }
                        switch ((AVMediaType)fl.type)
                        {
                            case AVMediaType.AVMEDIA_TYPE_VIDEO:
                                filtered_frame.pts = float_pts;
                                Marshal.StructureToPtr(filtered_frame, ost.filtered_frame, true);
                                // Without a forced aspect ratio, the encoder takes the frame's
                                // sample aspect ratio.
                                if (ost.frame_aspect_ratio.num == 0)
                                {
                                    enc.sample_aspect_ratio = filtered_frame.sample_aspect_ratio;
                                    Marshal.StructureToPtr(enc, ost.enc_ctx, true);
                                }
                                if (do_video_out(of.ctx, ost, ost.filtered_frame) == -1)
                                {
                                    return -1;
                                }
                                break;
                            case AVMediaType.AVMEDIA_TYPE_AUDIO:
                                filtered_frame.pts = float_pts;
                                Marshal.StructureToPtr(filtered_frame, ost.filtered_frame, true);
                                AVCodec e=(AVCodec)Marshal.PtrToStructure(enc.codec,typeof(AVCodec));
                                // Audio is encoded only if the encoder accepts parameter changes
                                // or the frame has the encoder's channel count; other frames are
                                // dropped.
                                if ((e.capabilities & AVUtil.AV_CODEC_CAP_PARAM_CHANGE) != 0 ||
                                    (enc.channels == AVUtil.av_frame_get_channels(ref filtered_frame)))
                                {
                                    if (do_audio_out(of.ctx, ost, ost.filtered_frame) == -1)
                                    {
                                         return -1;
                                    }
                                }
                                break;
                            default:
                                return -1;
                        }
                        AVUtil.av_frame_unref(ost.filtered_frame);
                    }
                }

            }
            return 0;
        }

        /// <summary>
        /// Encodes one filtered audio frame. A missing pts, or a negative audio_sync_method, stamps
        /// the frame with sync_opts, the running sample count. sync_opts then becomes pts plus
        /// nb_samples, e.g. 4410 + 1024 = 5434. A produced packet is moved to the stream time base
        /// and written.
        /// </summary>
        private  int do_audio_out(IntPtr s, OutputStream ost, IntPtr pframe)
        {
            AVPacket pkt = new AVPacket();
            int got_packet = 0;
            pkt.data = IntPtr.Zero;
            pkt.size = 0;

            if (check_recording_time(ost) == 0)
                return 0;

            AVFrame frame = (AVFrame)Marshal.PtrToStructure(pframe, typeof(AVFrame));
            if (frame.pts == AVUtil.AV_NOPTS_VALUE || audio_sync_method < 0)
            {
                frame.pts = ost.sync_opts;
                Marshal.StructureToPtr(frame, pframe, true);
            }
            ost.sync_opts = frame.pts + frame.nb_samples;

            ost.samples_encoded += (ulong)frame.nb_samples;
            ost.frames_encoded++;

            if (pkt.size == 0 && pkt.data != IntPtr.Zero)
            {
                Log.E("do_audio_out Assertion failed");
                return -1;
            }

            update_benchmark(null);
            if ((AVCodecDll.avcodec_encode_audio2(ost.enc_ctx, ref pkt, pframe, out got_packet)) < 0)
            {
                Log.E("Audio encoding failed (avcodec_encode_audio2)");
                return -1;
            }

            update_benchmark(string.Format("encode_audio {0}.{1}", ost.file_index, ost.index));

            if (got_packet != 0)
            {
                AVStream st = (AVStream)Marshal.PtrToStructure(ost.st, typeof(AVStream));
                AVCodecContext enc = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));

                AVCodecDll.av_packet_rescale_ts(ref pkt, enc.time_base, st.time_base);
                return write_frame(s, ref pkt, ost);
            }

            return 0;
        }

        /// <summary>
        /// Last stage before the muxer, used by every path. It copies encoder extradata to the
        /// stream, applies timestamp stripping and frame limits, runs the bitstream filter chain,
        /// forces dts to rise, and writes with av_interleaved_write_frame. A muxer failure sets
        /// main_return_code to 1 and marks the streams finished, and the method still returns 0.
        /// </summary>
        private  int write_frame(IntPtr s, ref AVPacket pkt, OutputStream ost)
        {
            IntPtr bsfc = ost.bitstream_filters;
            AVStream st = (AVStream)Marshal.PtrToStructure(ost.st, typeof(AVStream));
            IntPtr codec = st.codec;
            AVCodecContext codec_context = (AVCodecContext)Marshal.PtrToStructure(codec, typeof(AVCodecContext));
            AVCodecContext enc_context = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));
            // Extradata is copied once, followed by FF_INPUT_BUFFER_PADDING_SIZE zeroed bytes, and
            // only when the stream has none and the encoder has some.
            if (codec_context.extradata_size == 0 && enc_context.extradata_size != 0)
            {
                codec_context.extradata = AVUtil.av_mallocz((uint)(enc_context.extradata_size + AVUtil.FF_INPUT_BUFFER_PADDING_SIZE));
                if (codec_context.extradata != IntPtr.Zero)
                {
                    CommonClass.CopyMemory(codec_context.extradata, enc_context.extradata, enc_context.extradata_size);
                    codec_context.extradata_size = enc_context.extradata_size;
                }
                Marshal.StructureToPtr(codec_context, st.codec, true);
            }

            if ((codec_context.codec_type == AVMediaType.AVMEDIA_TYPE_VIDEO && video_sync_method == VSYNC_DROP) ||
                (codec_context.codec_type == AVMediaType.AVMEDIA_TYPE_AUDIO && audio_sync_method < 0))
                pkt.pts = pkt.dts = long.MinValue;

            // Frame limits for non-video and codec-less streams are counted here; encoded video is
            // counted in do_video_out.
            if ((codec_context.codec_type != AVMediaType.AVMEDIA_TYPE_VIDEO || codec_context.codec == IntPtr.Zero))
            {
                if (ost.frame_number >= ost.max_frames)
                {
                    AVCodecDll.av_free_packet(ref pkt);
                    return 0;
                }
                ost.frame_number++;
            }

            // Side data is split off before the filters run, so they see the plain payload.
            if (bsfc != IntPtr.Zero)
                AVCodecDll.av_packet_split_side_data(ref pkt);

            while (bsfc != IntPtr.Zero)
            {
                AVBitStreamFilterContext bsfc_contenxt = (AVBitStreamFilterContext)Marshal.PtrToStructure(bsfc, typeof(AVBitStreamFilterContext));
                AVPacket new_pkt = pkt;
                int filtered = AVCodecDll.av_bitstream_filter_filter(bsfc, ref codec_context, null, ref new_pkt.data, ref new_pkt.size,
                                                        pkt.data, pkt.size, pkt.flags & AVUtil.AV_PKT_FLAG_KEY);
                // Filtered data replaces the packet's, in a buffer of its own; the side data
                // moves with it.
                if (filtered > 0)
                {
                    pkt.side_data = IntPtr.Zero;
                    pkt.side_data_elems = 0;
                    AVCodecDll.av_free_packet(ref pkt);
                    new_pkt.buf = AVUtil.av_buffer_create(new_pkt.data, new_pkt.size, AVUtil.av_buffer_default_free, IntPtr.Zero, 0);
                    pkt = new_pkt;
                }
                bsfc = bsfc_contenxt.next;
            }

            if (s == IntPtr.Zero)
                return -1;

            AVFormatContext avfc = (AVFormatContext)Marshal.PtrToStructure(s, typeof(AVFormatContext));
            if (avfc.oformat == IntPtr.Zero)
                return -1;

            AVOutputFormat oformat = (AVOutputFormat)Marshal.PtrToStructure(avfc.oformat, typeof(AVOutputFormat));
            // For formats with timestamps, audio and video dts must rise. With last_mux_dts 100, a
            // packet at dts 100 becomes 101 (AVFMT_TS_NONSTRICT allows 100), and a pts at or above
            // dts is raised to at least that value. A dts still greater than pts afterwards makes
            // both unknown.
            if ((oformat.flags & AVUtil.AVFMT_NOTIMESTAMPS) == 0)
            {
                if (codec_context.codec_type == AVMediaType.AVMEDIA_TYPE_AUDIO || (int)codec_context.codec_type == (int)AVMediaType.AVMEDIA_TYPE_VIDEO)
                {
                    if (pkt.dts != AVUtil.AV_NOPTS_VALUE && ost.last_mux_dts != long.MinValue)
                    {
                        long max = ost.last_mux_dts + ((oformat.flags & AVUtil.AVFMT_TS_NONSTRICT) > 0 ? 0 : 1);
                        if ((long)pkt.dts < max)
                        {
                            if (pkt.pts >= pkt.dts)
                                pkt.pts = CommonClass.FFMAX<long>(pkt.pts, max);

                            pkt.dts = max;
                        }
                    }
                }

                if (pkt.dts != AVUtil.AV_NOPTS_VALUE && pkt.pts != AVUtil.AV_NOPTS_VALUE && (long)pkt.dts > (long)pkt.pts)
                {
                    pkt.pts = AVUtil.AV_NOPTS_VALUE;
                    pkt.dts = AVUtil.AV_NOPTS_VALUE;
                }
            }

            // last_mux_dts keeps the dts actually sent, which the next packet of this stream is
            // checked against.
            ost.last_mux_dts = pkt.dts;
            ost.data_size += (ulong)pkt.size;
            ost.packets_written++;

            pkt.stream_index = ost.index;

            int ret = AVFormatDll.av_interleaved_write_frame(s, ref pkt);
            if (ret < 0)
            {
                main_return_code = 1;
                // This stream is marked finished for both encoder and muxer, and every other
                // stream for the encoder only, so the loop winds down.
                close_all_output_streams(ost, OSTFinished.ENCODER_FINISHED | OSTFinished.MUXER_FINISHED, OSTFinished.ENCODER_FINISHED);
            }
            AVCodecDll.av_free_packet(ref pkt);
            return 0;
        }

        /// <summary>
        /// ORs this_stream into ost and others into every other output stream.
        /// </summary>
        private  void close_all_output_streams(OutputStream ost, OSTFinished this_stream, OSTFinished others)
        {
            for (int i = 0; i < nb_output_streams; i++)
            {
                OutputStream ost2 = output_streams[i];
                ost2.finished |= (ost == ost2) ? this_stream : others;
            }
        }

        private  void update_benchmark(string fmt)
        {
            if (do_benchmark_all != 0)
            {
                long t = getutime();
                current_time = t;
            }
        }

        /// <summary>
        /// Returns 0 and closes the stream once the encoded time reaches the output's recording
        /// time. With encoder time base 1/25, sync_opts 250 and first_pts 0 the encoded time is 10
        /// s, which meets a 10,000,000 microsecond limit.
        /// </summary>
        private  int check_recording_time(OutputStream ost)
        {
            OutputFile of = output_files[ost.file_index];
            AVCodecContext ost_enc_ctx = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));
            if (of.recording_time != long.MaxValue && (AVUtil.av_compare_ts(ost.sync_opts - ost.first_pts, ost_enc_ctx.time_base,
                                  of.recording_time, AVUtil.AV_TIME_BASE_Q())) >= 0)
            {
                close_output_stream(ost);
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Encodes one filtered video frame zero or more times, according to the sync mode. delta0
        /// is the distance in encoder ticks between the frame pts and the output clock sync_opts,
        /// plus one frame duration, and it decides how many copies go out.
        /// </summary>
        private  int do_video_out(IntPtr s, OutputStream ost, IntPtr pin_picture)
        {
            int format_videosync2 = 0;
            int ret;
            int frame_size = 0;
            AVPacket pkt = new AVPacket();
            AVStream ost_stream = (AVStream)Marshal.PtrToStructure(ost.st, typeof(AVStream));
            AVCodecContext ost_codec = (AVCodecContext)Marshal.PtrToStructure(ost_stream.codec, typeof(AVCodecContext));

            InputStream ist = null;
            if (ost.source_index >= 0)
            {
                ist = input_streams[ost.source_index];
            }

            double duration = 0,sync_ipts;
            AVCodecContext enc = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));
            // Frame duration in encoder ticks: 25 fps with a 1/25 time base gives 1. It stays 0
            // unless there is a source stream whose start time and first dts are known.
            if (ist != null && ist.st.start_time != long.MinValue && ist.st.first_dts != long.MinValue && ost.frame_rate.num != 0)
            {
                duration = 1 / (AVUtil.av_q2d(ost.frame_rate) * AVUtil.av_q2d(enc.time_base));
            }
            AVFrame in_picture = (AVFrame)Marshal.PtrToStructure(pin_picture, typeof(AVFrame));

            sync_ipts = in_picture.pts;
            double delta0 = sync_ipts - ost.sync_opts + duration;

            int sync_method = video_sync_method;
            int nb_frames = 1;

            if (s == IntPtr.Zero)
                return -1;
            AVFormatContext s_context = (AVFormatContext)Marshal.PtrToStructure(s, typeof(AVFormatContext));

            if (s_context.oformat == IntPtr.Zero)
                return -1;
            AVOutputFormat s_output = (AVOutputFormat)Marshal.PtrToStructure(s_context.oformat, typeof(AVOutputFormat));

            // Automatic mode: AVI takes VFR. Formats with variable frame rate take VFR, or
            // passthrough when they carry no timestamps. The rest take CFR, which becomes VSCFR
            // for a single-stream input without offset, or when copy_ts is set.
            if (sync_method == -1)
            {
                if (string.Compare(Marshal.PtrToStringAnsi(s_output.name), "avi") == 0)
                {
                    sync_method = VSYNC_VFR;
                }
                else
                {
                    sync_method = (s_output.flags & AVUtil.AVFMT_VARIABLE_FPS) != 0
                        ? ((s_output.flags & AVUtil.AVFMT_NOTIMESTAMPS) != 0 ? VSYNC_PASSTHROUGH : VSYNC_VFR)
                        : VSYNC_CFR;
                }

                if (ist != null && sync_method == VSYNC_CFR)
                {
                    if (input_files[ist.file_index].ctx == IntPtr.Zero)
                        return -1;
                    if (((AVFormatContext)Marshal.PtrToStructure(input_files[ist.file_index].ctx, typeof(AVFormatContext))).nb_streams == 1 &&
                        input_files[ist.file_index].input_ts_offset == 0)
                    {
                        sync_method = VSYNC_VSCFR;
                    }
                }

                if (sync_method == VSYNC_CFR && copy_ts != 0)
                {
                    sync_method = VSYNC_VSCFR;
                }
            }

            switch (sync_method)
            {
                case VSYNC_VSCFR:
                    if (ost.frame_number == 0 && delta0 - duration >= 0.5)
                    {
                        delta0 = duration;
                        ost.sync_opts = CommonClass.lrint(sync_ipts);
                    }
                    if (delta0 < -1.1)
                        nb_frames = 0;
                    else if (delta0 > 1.1)
                        nb_frames = CommonClass.lrintf(delta0);
                    break;
                // With sync_opts 10 and duration 1: pts 12 gives delta0 3 and 3 frames out (2
                // duplicates), pts 9 gives 0 and 1 frame, and pts 7 gives -2 and the frame is
                // dropped.
                case VSYNC_CFR:
                    if (delta0 < -1.1)
                        nb_frames = 0;
                    else if (delta0 > 1.1)
                        nb_frames = CommonClass.lrintf(delta0);
                    break;
                // VFR never duplicates. It drops a frame 0.6 ticks or more behind the clock and
                // moves the clock up to a frame more than 0.6 ticks ahead.
                case VSYNC_VFR:
                    if (delta0 <= -0.6)
                        nb_frames = 0;
                    else if (delta0 > 0.6)
                        ost.sync_opts = CommonClass.lrint(sync_ipts);
                    break;
                case VSYNC_DROP:
                case VSYNC_PASSTHROUGH:
                    ost.sync_opts = CommonClass.lrint(sync_ipts);
                    break;
                default:
                     Log.E("do_video_out assert failed");
                    return -1;
            }

            // The count is cut to the number of frames left before max_frames.
            nb_frames = (int)CommonClass.FFMIN<long>(nb_frames, ost.max_frames - ost.frame_number);
            if (nb_frames == 0)
            {
                nb_frames_drop++;
                return 0;
            }
            else if (nb_frames > 1)
            { 
                // With the default threshold, a frame would need more than 3,240,000 copies to be
                // dropped this way.
                if (nb_frames > dts_error_threshold * 30)
                {
                    nb_frames_drop++;
                    return 0;
                }
                nb_frames_dup += nb_frames - 1;
            }

            // Each copy is stamped with the current output clock, which then moves on by one tick.
            for (int i = 0; i < nb_frames; i++)
            {
                in_picture.pts = ost.sync_opts;

                if (check_recording_time(ost) == 0)
                    return 0;

                AVCodec codec = (AVCodec)Marshal.PtrToStructure(enc.codec, typeof(AVCodec));

                // Raw-picture formats with rawvideo receive the frame structure itself as packet
                // data, marked as a keyframe, with the field order copied from the frame.
                if ((s_output.flags & AVUtil.AVFMT_RAWPICTURE) != 0 && codec.id == AVCodecID.AV_CODEC_ID_RAWVIDEO)
                {
                    /* raw pictures are written as AVPicture structure to
                       avoid any copies. We support temporarily the older
                       method. */
                    AVFrame picture = (AVFrame)Marshal.PtrToStructure(ost_codec.coded_frame, typeof(AVFrame));
                    picture.interlaced_frame = in_picture.interlaced_frame;
                    picture.top_field_first = in_picture.top_field_first;
                    Marshal.StructureToPtr(picture, ost_codec.coded_frame, true);

                    if (picture.interlaced_frame != 0)
                    {
                        ost_codec.field_order = picture.top_field_first != 0 ? AVFieldOrder.AV_FIELD_TB : AVFieldOrder.AV_FIELD_BT;
                    }
                    else
                        ost_codec.field_order = AVFieldOrder.AV_FIELD_PROGRESSIVE;

                    pkt.size = Marshal.SizeOf(typeof(AVPicture));
                    pkt.data = Marshal.AllocHGlobal(pkt.size);
                    CommonClass.CopyMemory(pkt.data, pin_picture, pkt.size);
                
                    pkt.pts = AVUtil.av_rescale_q(in_picture.pts, enc.time_base,ost_stream.time_base);
                    pkt.flags |= AVUtil.AV_PKT_FLAG_KEY;

                    if (write_frame(s, ref pkt, ost) == -1)
                        return -1;
    
                }
                else
                {
                    int got_packet = -1;
                    format_videosync2 = 0;
			        // Interlaced encoding honors a forced top_field_first. The field order written
			        // to the stream follows the frame: TT/BB for MJPEG and TB/BT for other codecs.
			        if ((enc.flags & (AVUtil.AV_CODEC_FLAG_INTERLACED_DCT | AVUtil.AV_CODEC_FLAG_INTERLACED_ME)) != 0 && ost.top_field_first>=0)
				        in_picture.top_field_first = ost.top_field_first;
                                
                    if (in_picture.interlaced_frame != 0) 
                    {
                        if (codec.id == AVCodecID.AV_CODEC_ID_MJPEG)
                            ost_codec.field_order = in_picture.top_field_first != 0? AVFieldOrder.AV_FIELD_TT:AVFieldOrder.AV_FIELD_BB;
					    else
                            ost_codec.field_order = in_picture.top_field_first != 0 ? AVFieldOrder.AV_FIELD_TB : AVFieldOrder.AV_FIELD_BT;
				    } else
                        ost_codec.field_order = AVFieldOrder.AV_FIELD_PROGRESSIVE;

                    Marshal.StructureToPtr(ost_codec, ost_stream.codec, true);

                    in_picture.quality = enc.global_quality;
                    in_picture.pict_type = AVPictureType.AV_PICTURE_TYPE_NONE;
                    // Frame time in seconds for the t constant (pts 50 at 1/25 is 2.0), or NaN
                    // when the frame has no pts.
                    double other = (in_picture.pts != AVUtil.AV_NOPTS_VALUE)
                                    ? in_picture.pts * AVUtil.av_q2d(enc.time_base) : AVUtil.NAN;
                    if (ost.forced_kf_index < ost.forced_kf_count &&
                                   in_picture.pts >= ost.forced_kf_pts[ost.forced_kf_index])
                    {
                        ost.forced_kf_index++;
                        format_videosync2 = 1;
                    } 
                    else if (ost.forced_keyframes_pexpr != IntPtr.Zero) 
                    {
                        // When the expression is true for frame n 0 at t 0, n_forced becomes 1 and
                        // prev_forced_n and prev_forced_t both become 0. n then grows by one for
                        // every frame checked, forced or not.
                        ost.forced_keyframes_expr_const_values[4] = other;
                        double res = AVUtil.av_expr_eval(ost.forced_keyframes_pexpr, ost.forced_keyframes_expr_const_values, IntPtr.Zero);
                        if (res != 0)
                        {
                            /* force key frame */
                            format_videosync2 =1;
                            ost.forced_keyframes_expr_const_values[2] = ost.forced_keyframes_expr_const_values[0];
                            ost.forced_keyframes_expr_const_values[3] = ost.forced_keyframes_expr_const_values[4];
                            ost.forced_keyframes_expr_const_values[1] += 1;
                        }

                        ost.forced_keyframes_expr_const_values[0] += 1;
                    }

                    if (format_videosync2 != 0)
                        in_picture.pict_type = AVPictureType.AV_PICTURE_TYPE_I;

                    update_benchmark(null);
                    ost.frames_encoded++;

                    // The changed pts, picture type and quality are written to native memory
                    // because the encoder reads the frame from pin_picture.
                    Marshal.StructureToPtr(in_picture, pin_picture, true);
                    ret = AVCodecDll.avcodec_encode_video2(ost.enc_ctx, ref pkt, pin_picture, out got_packet);
                    update_benchmark(string.Format("encode_video {0}.{1}",ost.file_index,ost.index));

                    if (ret < 0)
                    {
                        Log.E("Video encoding failed.");
                        return -1;
                    }

                    if (got_packet != 0)
                    {

                        // An encoder without delay that left pts unset gets the output clock as
                        // pts.
                        if (pkt.pts == AVUtil.AV_NOPTS_VALUE && (codec.capabilities & AVUtil.AV_CODEC_CAP_DELAY) == 0)
                            pkt.pts = ost.sync_opts;

                        AVCodecDll.av_packet_rescale_ts(ref pkt, enc.time_base, ost_stream.time_base);

                        frame_size = pkt.size;

                        if (write_frame(s, ref pkt, ost) == -1)
                            return -1;
                    }
                }

				// sync_opts and frame_number move on for every copy, whether or not the encoder
				// has produced a packet yet.
				ost.sync_opts++;
				ost.frame_number++;

                if (!string.IsNullOrEmpty(vstats_filename) && frame_size != 0)
                {
                    do_video_stats(ost, frame_size);
                }
            }

            return 0;
        }

        private  void do_video_stats(OutputStream ost, int frame_size)
        {


        }

        /// <summary>
        /// Reads one packet from an input file and routes it through timestamp correction to
        /// process_input_packet. On a read error or end of file, it drains each decoded stream one
        /// frame per call, returning 0 while frames still come out. It then finishes the
        /// stream-copy and subtitle outputs of the file, sets eof_reached and returns EAGAIN.
        /// </summary>
        private int process_input(int file_index)
        {
            InputFile ifile = input_files[file_index];
            AVFormatContext ifile_ctx;
            InputStream ist;

            AVPacket pkt = new AVPacket();

            int ret, i, j;

            if (ifile.ctx == IntPtr.Zero)
                return -1;
            ifile_ctx = (AVFormatContext)(Marshal.PtrToStructure(ifile.ctx, typeof(AVFormatContext)));

            ret = get_input_packet(ifile, ref pkt);
            // No data yet; the flag lets transcode_step mark the waiting output unavailable.
            if (ret == AVUtil.AVERROR_EAGAIN())
            {
                ifile.eagain = 1;
                return ret;
            }
            if (ret < 0)
            {
                ret = AVUtil.AVERROR_EOF();

                for (i = 0; i < ifile.nb_streams; i++)
                {
                    ist = input_streams[ifile.ist_index + i];
                    if (ist.decoding_needed != 0)
                    {
                        ret = process_input_packet(ist, ref pkt, false);
                        if (ret > 0)
                            return 0;
                        if (ret == -1)
                            return -1;
                    }
                    /* mark all outputs that don't go through lavfi as finished */
                    for (j = 0; j < nb_output_streams; j++)
                    {
                        OutputStream ost = output_streams[j];
                        if (ost.source_index == ifile.ist_index + i &&
                        (ost.stream_copy != 0 || ((AVCodec)Marshal.PtrToStructure(ost.enc, typeof(AVCodec))).type == AVMediaType.AVMEDIA_TYPE_SUBTITLE))
                        {
                            finish_output_stream(ost);
                        }

                    }
                }

                ifile.eof_reached = 1;
                return AVUtil.AVERROR_EAGAIN();
            }

            // A packet arrived, so every file and output may be tried again.
            reset_eagain();

            if (ifile_ctx.nb_streams > 0)
            { 
                if (do_pkt_dump != 0)
                {
                    if (pkt.stream_index >= ifile_ctx.nb_streams)
                        goto discard_packet;

                    IntPtr[] streams = new IntPtr[ifile_ctx.nb_streams];
                    Marshal.Copy(ifile_ctx.streams, streams, 0, (int)ifile_ctx.nb_streams);

                    AVFormatDll.av_pkt_dump_log2(IntPtr.Zero, AVUtil.AV_LOG_VERBOSE, ref pkt, do_hex_dump,
                               streams[pkt.stream_index]);
                }

                // A stream that appeared after opening has no InputStream, so its packet is
                // reported and dropped.
                if (pkt.stream_index >= ifile.nb_streams)
                {
                    report_new_stream(file_index, ref pkt);
                    goto discard_packet;
                }
                ist = input_streams[ifile.ist_index + pkt.stream_index];
                ist.data_size += (ulong)pkt.size;
                ist.nb_packets++;

                if (ist.discard != 0)
                    goto discard_packet;

                // Wrap correction for timestamps narrower than 64 bits, relative to the file
                // start. With 33 wrap bits and start 0, a dts above 2^32 is taken as coming from
                // before the wrap and lowered by 2^33. wrap_correction_done returns to 0 while
                // packets still need the correction.
                if (ist.wrap_correction_done == 0 && ifile_ctx.start_time != AVUtil.AV_NOPTS_VALUE && ist.st.pts_wrap_bits < 64)
                {
                    long stime, stime2;
                    // For discontinuous formats, on the stream's first packet, the offset may move
                    // to the earliest start among non-discarded streams. A file start of 1 s with
                    // streams starting at 3 s and 4 s gives ts_offset -3,000,000.
                    if ((ist.next_dts == AVUtil.AV_NOPTS_VALUE) && (ifile.ts_offset == -ifile_ctx.start_time))
                    {
                        AVInputFormat format = (AVInputFormat)Marshal.PtrToStructure(ifile_ctx.iformat, typeof(AVInputFormat));
                        if ((format.flags & AVFormatDll.AVFMT_TS_DISCONT) != 0)
                        {
                            long new_start_time = long.MaxValue;
                            IntPtr[] ist2_ptr = new IntPtr[ifile_ctx.nb_streams];
                            Marshal.Copy(ifile_ctx.streams, ist2_ptr, 0, (int)ifile_ctx.nb_streams);
                            for (j = 0; j < ifile_ctx.nb_streams; j++)
                            {
                                AVStream ist2 = (AVStream)Marshal.PtrToStructure(ist2_ptr[j], typeof(AVStream));
                                if (ist2.discard != AVDiscard.AVDISCARD_ALL && ist2.start_time != AVUtil.AV_NOPTS_VALUE)
                                    new_start_time = CommonClass.FFMIN<long>(new_start_time, AVUtil.av_rescale_q(ist2.start_time, ist2.time_base, AVUtil.AV_TIME_BASE_Q()));
                            }
                            if (new_start_time > ifile_ctx.start_time)
                            {
                                ifile.ts_offset = -new_start_time;
                            }
                        }

                    }

                    stime = AVUtil.av_rescale_q(ifile_ctx.start_time, AVUtil.AV_TIME_BASE_Q(), ist.st.time_base);
                    stime2 = stime + (1L <<(ist.st.pts_wrap_bits));
                    ist.wrap_correction_done = 1;

                    if (stime2 > stime && pkt.dts != AVUtil.AV_NOPTS_VALUE && pkt.dts > stime + (1L << (ist.st.pts_wrap_bits - 1)))
                    {
                        pkt.dts -= (1L << ist.st.pts_wrap_bits);
                        ist.wrap_correction_done = 0;
                    }
                    if (stime2 > stime && pkt.pts != AVUtil.AV_NOPTS_VALUE && pkt.pts > stime + (1L << (ist.st.pts_wrap_bits - 1)))
                    {
                        pkt.pts -= (1L << ist.st.pts_wrap_bits);
                        ist.wrap_correction_done = 0;
                    }
                }
                // The first packet of a stream gets a copy of each stream-level side data entry
                // that the packet lacks.
                if (ist.nb_packets == 1)
                {
                    if (ist.st.nb_side_data != 0) 
                        AVCodecDll.av_packet_split_side_data(ref pkt);
                    for (i = 0; i < ist.st.nb_side_data;i++ )
                    {

                        AVPacketSideData src_sd = (AVPacketSideData)Marshal.PtrToStructure(ist.st.side_data + Marshal.SizeOf(typeof(AVPacketSideData)) * i, typeof(AVPacketSideData));

                        if (AVCodecDll.av_packet_get_side_data(ref pkt, src_sd.type, IntPtr.Zero) == IntPtr.Zero)
                        {
                            IntPtr dst_data = AVCodecDll.av_packet_new_side_data(ref pkt, src_sd.type, src_sd.size);
                            if (dst_data == IntPtr.Zero)
                            {
                                Log.E("av_packet_new_side_data failed");
                                return -1;
                            }
                            CommonClass.CopyMemory(dst_data, src_sd.data, src_sd.size);
                        }
                    }
                }
                
                // ts_offset is in microseconds and is converted to the stream time base before it
                // is added; ts_scale then multiplies both timestamps.
                if (pkt.dts != AVUtil.AV_NOPTS_VALUE)
		            pkt.dts += AVUtil.av_rescale_q(ifile.ts_offset, AVUtil.AV_TIME_BASE_Q(), ist.st.time_base);
	            if (pkt.pts != AVUtil.AV_NOPTS_VALUE)
		            pkt.pts += AVUtil.av_rescale_q(ifile.ts_offset, AVUtil.AV_TIME_BASE_Q(), ist.st.time_base);

	            if (pkt.pts != AVUtil.AV_NOPTS_VALUE)
		            pkt.pts = (long)(pkt.pts * ist.ts_scale);
                if (pkt.dts != AVUtil.AV_NOPTS_VALUE)
		            pkt.dts = (long)(pkt.dts * ist.ts_scale);

                AVCodecContext codec_context = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));

                // First packet of a stream in a discontinuous format: a jump of more than
                // dts_delta_threshold from the file's last timestamp is absorbed into ts_offset
                // (subtitles are checked only backwards). last_ts 20 s and dts 100 s give delta 80
                // s, so ts_offset drops by 80,000,000 and the packet moves back to 20 s.
                if (pkt.dts != AVUtil.AV_NOPTS_VALUE && ist.next_dts == AVUtil.AV_NOPTS_VALUE && copy_ts==0)
                {
                    AVInputFormat format = (AVInputFormat)Marshal.PtrToStructure(ifile_ctx.iformat, typeof(AVInputFormat));
                    if ((format.flags & AVFormatDll.AVFMT_TS_DISCONT) > 0 &&  ifile.last_ts != AVUtil.AV_NOPTS_VALUE)
                    {   
                        long prev = ifile.last_ts;
                        long delta = AVUtil.av_rescale_q(pkt.dts, ist.st.time_base, AVUtil.AV_TIME_BASE_Q()) - prev;
                        if (delta < (long)(-1F * dts_delta_threshold * AVUtil.AV_TIME_BASE) ||
                            (delta > (long)(1F * dts_delta_threshold * AVUtil.AV_TIME_BASE) &&
                             codec_context.codec_type != AVMediaType.AVMEDIA_TYPE_SUBTITLE))
                        {
                            ifile.ts_offset = ifile.ts_offset - delta;
                            pkt.dts -= AVUtil.av_rescale_q(delta, AVUtil.AV_TIME_BASE_Q(), ist.st.time_base);
                            if (pkt.pts != AVUtil.AV_NOPTS_VALUE)
                                pkt.pts -= AVUtil.av_rescale_q(delta, AVUtil.AV_TIME_BASE_Q(), ist.st.time_base);
                        }
                    }
                }

                // Later packets in discontinuous formats also correct a dts more than 0.1 s behind
                // the stream's current position. Other formats keep their timestamps, except that
                // a dts or pts more than dts_error_threshold seconds from the predicted dts is set
                // to unknown.
                if (pkt.dts != AVUtil.AV_NOPTS_VALUE && ist.next_dts != AVUtil.AV_NOPTS_VALUE && copy_ts == 0)
                {
                    AVInputFormat format = (AVInputFormat)Marshal.PtrToStructure(ifile_ctx.iformat, typeof(AVInputFormat));
                    long pkt_dts = AVUtil.av_rescale_q(pkt.dts, ist.st.time_base, AVUtil.AV_TIME_BASE_Q());
                    long delta = pkt_dts - ist.next_dts;
                    if ((format.flags & AVFormatDll.AVFMT_TS_DISCONT) > 0)
                    {
                        if (delta < (long)(-1F * dts_delta_threshold * AVUtil.AV_TIME_BASE) ||
                            (delta > (long)(1F * dts_delta_threshold * AVUtil.AV_TIME_BASE) &&
                             codec_context.codec_type != AVMediaType.AVMEDIA_TYPE_SUBTITLE) ||
                            pkt_dts + 100000 < CommonClass.FFMAX<long>(ist.pts, ist.dts))
                        {
                            ifile.ts_offset -= delta;
                            pkt.dts -= AVUtil.av_rescale_q(delta, AVUtil.AV_TIME_BASE_Q(), ist.st.time_base);
                            if (pkt.pts != AVUtil.AV_NOPTS_VALUE)
                                pkt.pts -= AVUtil.av_rescale_q(delta, AVUtil.AV_TIME_BASE_Q(), ist.st.time_base);
                        }
                    }
                    else
                    {
                        if ( delta < (long)(-1F * dts_error_threshold * AVUtil.AV_TIME_BASE) ||
                            (delta > (long)(1F * dts_error_threshold * AVUtil.AV_TIME_BASE) && codec_context.codec_type != AVMediaType.AVMEDIA_TYPE_SUBTITLE))
                        {
                            pkt.dts = AVUtil.AV_NOPTS_VALUE; 
                        }

                        if (pkt.pts != AVUtil.AV_NOPTS_VALUE)
                        {
                            long pkt_pts = AVUtil.av_rescale_q(pkt.pts, ist.st.time_base, AVUtil.AV_TIME_BASE_Q());
                            delta = pkt_pts - ist.next_dts;
                            if ( delta < (long)(-1F * dts_error_threshold * AVUtil.AV_TIME_BASE) ||
                                (delta > (long)(1F * dts_error_threshold * AVUtil.AV_TIME_BASE) && codec_context.codec_type != AVMediaType.AVMEDIA_TYPE_SUBTITLE))
                            {
                                pkt.pts = AVUtil.AV_NOPTS_VALUE;
                            }
                        }
                    }
                            
                }
                // last_ts records the file's latest dts in microseconds for the next stream's
                // first-packet check.
                if (pkt.dts != AVUtil.AV_NOPTS_VALUE)
                    ifile.last_ts = AVUtil.av_rescale_q(pkt.dts, ist.st.time_base, AVUtil.AV_TIME_BASE_Q());

                // Subtitle canvases of the same file are refreshed up to this packet's pts before
                // the packet is processed.
                sub2video_heartbeat(ist, pkt.pts);

                ret = process_input_packet(ist, ref pkt, true);
                if (ret == -1)
                {
                    return -1;
                }

            }
            discard_packet:
            AVCodecDll.av_free_packet(ref pkt);
            
            return 0;
        }

        /// <summary>
        /// Marks ost fully finished. With the shortest option, every stream of its output file,
        /// which start at ost_index, is finished too.
        /// </summary>
        private void finish_output_stream(OutputStream ost)
        {
            OutputFile of = output_files[ost.file_index];

            ost.finished = OSTFinished.ENCODER_FINISHED | OSTFinished.MUXER_FINISHED;
            if (of.shortest != 0)
            {
                if (of.ctx == IntPtr.Zero)
                    return;

                AVFormatContext s = (AVFormatContext)Marshal.PtrToStructure(of.ctx, typeof(AVFormatContext));

                for (int i = 0; i < (int)s.nb_streams; i++)
                {
                    output_streams[of.ost_index + i].finished = OSTFinished.ENCODER_FINISHED | OSTFinished.MUXER_FINISHED;
                }
            }
        }

        /// <summary>
        /// With rate emulation, a file is read no faster than real time. If any stream's dts (in
        /// microseconds) is ahead of the time since its start, such as 3,000,000 against 2,500,000
        /// elapsed, the read is postponed with EAGAIN.
        /// </summary>
        private int get_input_packet(InputFile f, ref AVPacket pkt)
        {
	        if (f.rate_emu != 0) 
            {
		        for (int i = 0; i < f.nb_streams; i++) 
                {
                    InputStream ist = input_streams[f.ist_index + i];
			        long now = AVUtil.av_rescale(ist.dts,  1000000, 1000000);
			        long now2 = AVUtil.av_gettime_relative() - ist.start;
			        if (now > now2)
				        return AVUtil.AVERROR_EAGAIN();
		        }
	        }
            return AVFormatDll.av_read_frame(f.ctx, ref pkt);
        }

        /// <summary>
        /// Asks the graph for a frame on its oldest output. Success reaps the frames, and EOF reaps
        /// them and closes every graph output. On EAGAIN, best_ist becomes the input whose buffer
        /// source failed the most requests, among files that are neither waiting nor at end. An
        /// input with no failed request is never chosen; if none qualifies, all graph outputs are
        /// marked unavailable.
        /// </summary>
        private int transcode_from_filter(FilterGraph graph, ref InputStream best_ist)
        {
            int i, ret;
            int nb_requests, nb_requests_max = 0;
            InputFilter ifilter;
            InputStream ist;

            best_ist = null;
            ret = AVFilterDll.avfilter_graph_request_oldest(graph.graph);
            if (ret >= 0)
                return reap_filters();

            if (ret == AVUtil.AVERROR_EOF())
            {
                ret = reap_filters();
                if (ret == -1)
                    return -1;
                for (i = 0; i < graph.nb_outputs; i++)
                {
                    OutputStream ost = graph.outputs[i].ost;
                    close_output_stream(ost);
                }
                return ret;
            }
            if (ret != AVUtil.AVERROR_EAGAIN())
                return ret;

            for (i = 0; i < graph.nb_inputs; i++)
            {
                ifilter = graph.inputs[i];
                ist = ifilter.ist;
                if (input_files[ist.file_index].eagain == 0 &&
                    (input_files[ist.file_index].eof_reached == 0))
                {
                    nb_requests = (int)AVFilterDll.av_buffersrc_get_nb_failed_requests(ifilter.filter);

                    if (nb_requests > nb_requests_max)
                    {
                        nb_requests_max = nb_requests;
                        best_ist = ist;
                    }
                }
            }

            if (best_ist == null)
            {
                for (i = 0; i < graph.nb_outputs; i++)
                    graph.outputs[i].ost.unavailable = 1;
            }

            return 0;
        }

        /// <summary>
        /// Marks the encoder side finished. With shortest, the file's recording time is cut to this
        /// stream's end: sync_opts 250 and first_pts 0 at 1/25 give 10,000,000, so
        /// check_recording_time stops the other streams at 10 s.
        /// </summary>
        private void close_output_stream(OutputStream ost)
        {
            OutputFile of = output_files[ost.file_index];
            ost.finished |= OSTFinished.ENCODER_FINISHED;
            if (of.shortest != 0)
            {
                AVCodecContext avctx = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));
                long end = AVUtil.av_rescale_q(ost.sync_opts - ost.first_pts, avctx.time_base, AVUtil.AV_TIME_BASE_Q());
                of.recording_time = CommonClass.FFMIN<long>(of.recording_time, end);
            }
        }

        /// <summary>
        /// Clears the no-data flag of every input file and the unavailable flag of every output
        /// stream.
        /// </summary>
        private void reset_eagain()
        {
            int file_index; 
            for (file_index = 0; file_index < nb_input_files; ++file_index)
                input_files[file_index].eagain = 0;

            for (file_index = 0; file_index < nb_output_streams; ++file_index)
                output_streams[file_index].unavailable = 0;
        }

        private int got_eagain()
        {
            int i;

            for (i = 0; i < nb_output_streams; i++)
                if (output_streams[i].unavailable != 0)
                    return 1;
            return 0;
        }

        /// <summary>
        /// Picks the output stream whose cur_dts, in microseconds, is smallest among those neither
        /// finished nor unavailable, so the streams advance together. On a tie the earlier stream
        /// wins; null means none is eligible.
        /// </summary>
        private OutputStream choose_output()
        {
            int i;
            long opts_min = long.MaxValue;
            OutputStream ost_min = null;

            for (i = 0; i < nb_output_streams; i++)
            {
                OutputStream ost = output_streams[i];
                AVStream s = (AVStream)Marshal.PtrToStructure(ost.st, typeof(AVStream));
                long opts = AVUtil.av_rescale_q(s.cur_dts, s.time_base, AVUtil.AV_TIME_BASE_Q());
                if (ost.unavailable==0 && (int)ost.finished == 0 &&
                    opts < opts_min)
                {
                    opts_min = opts;
                    ost_min = ost;
                }
            }

            return ost_min;
        }

        /*
         * Return non-zero iff new packets may be read.
         */
        private int need_output()
        {
            int i;

            for (i = 0; i < nb_output_streams; i++)
            {
                OutputStream ost = output_streams[i];
                OutputFile of = output_files[ost.file_index];  

                if (output_files[ost.file_index].ctx == IntPtr.Zero)
                    continue;

                AVFormatContext os = (AVFormatContext)Marshal.PtrToStructure(output_files[ost.file_index].ctx, typeof(AVFormatContext));

                // A stream counts only when its file has a context, it is not finished, the file
                // is below limit_filesize and the stream is under max_frames. A stream that has
                // reached max_frames closes every stream of its file.
                if ((int)ost.finished != 0 ||
                        (os.pb != IntPtr.Zero && (ulong)AVFormatDll.avio_tell(os.pb) >= of.limit_filesize))
                    continue;

                if (ost.frame_number >= ost.max_frames)
                {
                    for (int j = 0; j < os.nb_streams; ++j)
                        close_output_stream(output_streams[of.ost_index + j]);
                    continue;
                }

                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Sets ist only when ost has a source stream; otherwise ist keeps whatever it held.
        /// </summary>
        private bool get_input_stream(OutputStream ost, ref InputStream ist)
        {
            if (ost.source_index >= 0)
            {
                ist = input_streams[ost.source_index];
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Prepares everything before the first packet, in this order: link filter outputs to their
        /// single input stream, start the rate emulation clocks, check that outputs have streams,
        /// and configure the complex graphs. Next it computes each output's codec parameters (copy
        /// or encode, building simple graphs for encoded audio and video). Then it opens decoders,
        /// opens encoders and copies their settings to the streams, discards unused programs and
        /// writes headers. Several failures jump to dump_format, which still dumps the output
        /// formats.
        /// </summary>
        private int transcode_init()
        {
            int ret = 0, i, j, k;
            AVFormatContext os;
            InputStream ist = new InputStream();
            char[] error = new char[1024];
            int want_sdp = 1;

            /* init framework for filter and link input stream and out stream */
            for (i = 0; i < nb_filtergraphs; i++)
            {
	            FilterGraph fg = filtergraphs[i];
	            for (j = 0; j < fg.nb_outputs; j++) 
                {
		            OutputFilter ofilter = fg.outputs[j];
		            if (ofilter.ost == null || ofilter.ost.source_index >= 0)
			            continue;
		            // Only a graph with one input can tell which stream feeds it. The search from
		            // the end leaves k at -1 when no stream matches, and source_index then stays
		            // negative.
		            if (fg.nb_inputs != 1)
			            continue;
		            for (k = nb_input_streams - 1; k >= 0 ; k--)
                    { 			
			            if (fg.inputs[0].ist == input_streams[k])
				            break;
                    }
		            ofilter.ost.source_index = k;
	            }
            }

            /* init frame rate emulation */
            for (i = 0; i < nb_input_files; i++)
            {
                InputFile ifile = input_files[i];
                // The wall-clock start that get_input_packet measures rate emulation against.
                if (ifile.rate_emu != 0)
                    for (j = 0; j < ifile.nb_streams; j++)
                        input_streams[j + ifile.ist_index].start = AVUtil.av_gettime_relative();
            }

            /* output files must have at least one stream */
            for (i = 0; i < nb_output_files; i++)
            {
                if (output_files[i].ctx == IntPtr.Zero)
                    return -1;
                os = (AVFormatContext)Marshal.PtrToStructure(output_files[i].ctx, typeof(AVFormatContext));
                AVOutputFormat oformat = (AVOutputFormat)Marshal.PtrToStructure(os.oformat, typeof(AVOutputFormat));
                // A file with no streams is an error unless its format allows that; the file is
                // dumped for the log first.
                if (os.nb_streams == 0 && (oformat.flags & AVUtil.AVFMT_NOSTREAMS) == 0)
                {
                    AVFormatDll.av_dump_format(output_files[i].ctx, i, os.filename, 1);
                    return AVUtil.AVERROR(AVUtil.EINVAL);
                }
            }

            /* configure the complex filtergraphs */
            for (i = 0; i < nb_filtergraphs; i++)
            {
                if ((ret = AVFilterDll.avfilter_graph_config(filtergraphs[i].graph, IntPtr.Zero)) < 0)
                    return ret;
            }

            /* for each output stream, we compute the right encoding parameters */
            for (i = 0; i < nb_output_streams; i++)
            {
                AVCodecContext icodec = new AVCodecContext();
                bool got_input = false;

                OutputStream ost = output_streams[i];
                AVStream ostream = (AVStream)Marshal.PtrToStructure(ost.st, typeof(AVStream));
                if (output_files[ost.file_index].ctx == IntPtr.Zero)
                    return -1;
                os = (AVFormatContext)Marshal.PtrToStructure(output_files[ost.file_index].ctx, typeof(AVFormatContext));

                got_input = get_input_stream(ost, ref ist);

                if (string.IsNullOrEmpty(ost.attachment_filename))
                {
                    AVCodecContext enc_ctx = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));

                    // With a source stream, the output stream takes its disposition, and the
                    // encoder takes its bits_per_raw_sample and chroma location. Without one, a
                    // stream that is the only one of its audio or video type in the file is made
                    // default.
                    if (got_input)
                    {
                        icodec = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));
                        ostream.disposition = ist.st.disposition;

		                enc_ctx.bits_per_raw_sample= icodec.bits_per_raw_sample;
		                enc_ctx.chroma_sample_location= icodec.chroma_sample_location;

                        Marshal.StructureToPtr(enc_ctx, ost.enc_ctx, true);
                    }
                    else
                    {
                        IntPtr[] cptr = new IntPtr[os.nb_streams];
                        Marshal.Copy(os.streams, cptr, 0, (int)os.nb_streams);

                        for (j = 0; j < os.nb_streams; j++)
                        {
                            AVStream ost2 = (AVStream)Marshal.PtrToStructure(cptr[j], typeof(AVStream));
                            AVCodecContext avctx = (AVCodecContext)Marshal.PtrToStructure(ost2.codec, typeof(AVCodecContext));

                            if (cptr[j] != ost.st && avctx.codec_type == enc_ctx.codec_type)
                                break;
                        }
                            
                        if (j == os.nb_streams)
                        {
                            if (enc_ctx.codec_type == AVMediaType.AVMEDIA_TYPE_AUDIO ||
                                     (int)enc_ctx.codec_type == (int)AVMediaType.AVMEDIA_TYPE_VIDEO)
                                ostream.disposition = AVUtil.AV_DISPOSITION_DEFAULT;
                        }
                            
                    }
                    Marshal.StructureToPtr(ostream, ost.st, true);

                    if (ost.stream_copy != 0)
                    {
                        if (ist == null || ost.filter != null)
                        {
                            Log.E("parse_forced_key_frames assert failed.");
                            return -1;
                        }
                        // Extradata is copied with FF_INPUT_BUFFER_PADDING_SIZE zeroed bytes after
                        // it, and a size above int.MaxValue is refused.
                        uint extra_size = (uint)(icodec.extradata_size + AVUtil.FF_INPUT_BUFFER_PADDING_SIZE);

                        if (extra_size > int.MaxValue)
                            return AVUtil.AVERROR(AVUtil.EINVAL);

                        enc_ctx.codec_id = icodec.codec_id;
                        enc_ctx.codec_type = icodec.codec_type;

                        AVOutputFormat oavfmt = (AVOutputFormat)Marshal.PtrToStructure(os.oformat, typeof(AVOutputFormat));
			
                        // An unset tag takes the input tag in three cases: the format has no tag
                        // table, the input tag maps back to the same codec, or the format has no
                        // tag of its own for the codec.
                        if (enc_ctx.codec_tag == 0)
                        {
                            uint codec_tag = 0;

                            if (oavfmt.codec_tag == IntPtr.Zero
                                || AVFormatDll.av_codec_get_id(oavfmt.codec_tag, icodec.codec_tag) == enc_ctx.codec_id
                                || AVFormatDll.av_codec_get_tag2(oavfmt.codec_tag, icodec.codec_id, ref codec_tag) == 0)
                                enc_ctx.codec_tag = icodec.codec_tag;
                        }

                        enc_ctx.bit_rate = icodec.bit_rate;
                        enc_ctx.rc_max_rate = icodec.rc_max_rate;
                        enc_ctx.rc_buffer_size = icodec.rc_buffer_size;
                        enc_ctx.field_order = icodec.field_order;
                        enc_ctx.extradata = AVUtil.av_mallocz(extra_size);

                        if (enc_ctx.extradata == IntPtr.Zero)
                            return AVUtil.AVERROR_ENOMEM();
                        CommonClass.CopyMemory(enc_ctx.extradata, icodec.extradata, icodec.extradata_size);
                        enc_ctx.extradata_size = icodec.extradata_size;
                        enc_ctx.bits_per_coded_sample  = icodec.bits_per_coded_sample;

                        // The time base starts as the input stream's and may be refined below.
                        enc_ctx.time_base = ist.st.time_base;
                        /*
                            * Avi is a special case here because it supports variable fps but
                            * having the fps and timebase differe significantly adds quite some
                            * overhead
                            */
                        if (string.Compare(Marshal.PtrToStringAnsi(oavfmt.name), "avi") == 0)
                        {
                            // For AVI, a time base of half the frame duration is used when the
                            // stream and codec time bases are finer than 0.002 s and r_frame_rate
                            // fits them, or when copy_tb is 2: 25/1 gives 1/50 with 2 ticks per
                            // frame.
                            if (copy_tb < 0 && AVUtil.av_q2d(ist.st.r_frame_rate) >= AVUtil.av_q2d(ist.st.avg_frame_rate) &&
                                0.5 / AVUtil.av_q2d(ist.st.r_frame_rate) > AVUtil.av_q2d(ist.st.time_base) &&
                                0.5 / AVUtil.av_q2d(ist.st.r_frame_rate) > AVUtil.av_q2d(icodec.time_base) &&
                                AVUtil.av_q2d(ist.st.time_base) < 0.002 && AVUtil.av_q2d(icodec.time_base) < 0.002 ||
                                copy_tb == 2)
                            {
                                enc_ctx.time_base.num = ist.st.r_frame_rate.den;
                                enc_ctx.time_base.den = 2 * ist.st.r_frame_rate.num;
                                enc_ctx.ticks_per_frame = 2;
                            }
                            else if (copy_tb < 0 && AVUtil.av_q2d(icodec.time_base) * icodec.ticks_per_frame > 2*AVUtil.av_q2d(ist.st.time_base)
                                                && AVUtil.av_q2d(ist.st.time_base) < 0.002 || copy_tb == 0)
                            {
                                // Otherwise AVI may take the codec time base times ticks_per_frame
                                // with the denominator doubled, so 1/50 with 2 ticks gives 2/100.
                                enc_ctx.time_base = icodec.time_base;
                                enc_ctx.time_base.num *= icodec.ticks_per_frame;
                                enc_ctx.time_base.den *= 2;
                                enc_ctx.ticks_per_frame = 2;
                            }
                        }
                        else if (0 == (oavfmt.flags & AVUtil.AVFMT_VARIABLE_FPS)
                                && string.Compare(Marshal.PtrToStringAnsi(oavfmt.name), "mov") != 0 && string.Compare(Marshal.PtrToStringAnsi(oavfmt.name), "mp4") != 0 && string.Compare(Marshal.PtrToStringAnsi(oavfmt.name), "3gp") != 0
                                && string.Compare(Marshal.PtrToStringAnsi(oavfmt.name), "3g2") != 0 && string.Compare(Marshal.PtrToStringAnsi(oavfmt.name), "psp") != 0 && string.Compare(Marshal.PtrToStringAnsi(oavfmt.name), "ipod") != 0 && string.Compare(Marshal.PtrToStringAnsi(oavfmt.name), "f4v") != 0)
                        {
                            // Formats without variable frame rate, other than the listed
                            // MP4-family names, take the codec time base times ticks when that is
                            // coarser than the stream's, so 1/50 with 2 ticks becomes 2/50.
                            if (copy_tb < 0 && icodec.time_base.den != 0
                                && AVUtil.av_q2d(icodec.time_base) * icodec.ticks_per_frame > AVUtil.av_q2d(ist.st.time_base)
                                && AVUtil.av_q2d(ist.st.time_base) < 0.002 || copy_tb == 0)
                            {
                                enc_ctx.time_base = icodec.time_base;
                                enc_ctx.time_base.num *= icodec.ticks_per_frame;
                            }
                        }

                        // A tmcd track whose codec time base lies above 1/121 and below 1, such as
                        // 1/30, uses the codec time base.
                        if (enc_ctx.codec_tag == AVUtil.AV_RL32("tmcd")   && icodec.time_base.num < icodec.time_base.den && icodec.time_base.num > 0 && 121L * icodec.time_base.num > icodec.time_base.den)
                        {
                            enc_ctx.time_base = icodec.time_base;
                        }

                        // A known frame rate overrides all of the above with its inverse, and
                        // av_reduce then brings the fraction to lowest terms, so 2/50 becomes
                        // 1/25.
                        if (ist != null && ost.frame_rate.num ==0)
                        {
                            ost.frame_rate = ist.framerate;
                        }

                        if (ost.frame_rate.num != 0)
                            enc_ctx.time_base = AVUtil.av_inv_q(ost.frame_rate);

                        AVUtil.av_reduce(ref enc_ctx.time_base.num, ref enc_ctx.time_base.den,
                          enc_ctx.time_base.num, enc_ctx.time_base.den, int.MaxValue);

                        // The parser is what do_streamcopy passes to av_parser_change for this
                        // output.
                        ost.parser = AVCodecDll.av_parser_init((int)enc_ctx.codec_id);

                        switch (enc_ctx.codec_type)
                        {
                            case AVMediaType.AVMEDIA_TYPE_AUDIO:
                                if (audio_volume != 256)
                                {
                                    Log.E("-acodec copy and -vol are incompatible (frames are not decoded)");
                                    return -1;
                                }

                                enc_ctx.channel_layout = icodec.channel_layout;
                                enc_ctx.sample_rate = icodec.sample_rate;
                                enc_ctx.channels = icodec.channels;
                                enc_ctx.frame_size = icodec.frame_size;
                                enc_ctx.audio_service_type = icodec.audio_service_type;
                                enc_ctx.block_align = icodec.block_align;
                                enc_ctx.initial_padding = icodec.delay;
                                // MP3 block_align values of 1, 1152 or 576, and any AC3
                                // block_align, are cleared.
                                if ((enc_ctx.block_align == 1 || enc_ctx.block_align == 1152 || enc_ctx.block_align == 576) && (int)enc_ctx.codec_id == (int)AVCodecID.AV_CODEC_ID_MP3)
                                    enc_ctx.block_align = 0;
                                if ((int)enc_ctx.codec_id == (int)AVCodecID.AV_CODEC_ID_AC3)
                                    enc_ctx.block_align = 0;
                                break;
                            case AVMediaType.AVMEDIA_TYPE_VIDEO:
                                enc_ctx.pix_fmt = icodec.pix_fmt;
                                enc_ctx.width = icodec.width;
                                enc_ctx.height = icodec.height;
                                enc_ctx.has_b_frames = icodec.has_b_frames;
                                // Sample aspect ratio comes first from a forced display aspect
                                // times height over width, then from the stream, then from the
                                // codec. 16/9 at 1440x1080 gives 16*1080/(9*1440) = 4/3.
                                AVRational sar;
                                {
                                    if (ost.frame_aspect_ratio.num != 0)
                                        sar = AVUtil.av_mul_q(ost.frame_aspect_ratio, new AVRational { num = enc_ctx.height, den = enc_ctx.width });
                                    else if (ist.st.sample_aspect_ratio.num != 0)
                                        sar = ist.st.sample_aspect_ratio;
                                    else
                                        sar = icodec.sample_aspect_ratio;

                                    AVStream ost_tmp = (AVStream)Marshal.PtrToStructure(ost.st, typeof(AVStream));
                                    ost_tmp.sample_aspect_ratio = enc_ctx.sample_aspect_ratio = sar;
                                    ost_tmp.avg_frame_rate = ist.st.avg_frame_rate;

                                    Marshal.StructureToPtr(ost_tmp, ost.st, true);
                                }
                                break;
                            case AVMediaType.AVMEDIA_TYPE_SUBTITLE:
                                enc_ctx.width = icodec.width;
                                enc_ctx.height = icodec.height;
                                break;
                            case AVMediaType.AVMEDIA_TYPE_DATA:
                            case AVMediaType.AVMEDIA_TYPE_ATTACHMENT:
                                break;
                            default:
                                System.Windows.Forms.Application.Exit();
                                break;                      
                        }
                    }
                    else
                    {
                        IntPtr codec = IntPtr.Zero;
                        // The encoder is looked up once per stream, and benc records that it is
                        // set.
                        if (!ost.benc)
                        {
                            codec = AVCodecDll.avcodec_find_encoder(enc_ctx.codec_id);
                            if (codec == IntPtr.Zero)
                            {
                                ret = AVUtil.AVERROR(AVUtil.EINVAL);
                                goto dump_format;
                            }

                            ost.enc = codec;
                            ost.benc = true;
                        }

                        // Encoding makes the source stream decoded; |= keeps any decoding bits
                        // already set.
                        if (got_input)
                        {
                            ist.decoding_needed |= 1;
                        }
                        ost.encoding_needed = 1;
                        
                        // Encoded audio and video without a complex graph get a simple graph,
                        // configured right away; its sink later feeds reap_filters.
                        if (ost.filter == null)
                        {
                            AVCodecContext icias = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));
                            if ((int)icias.codec_type == (int)AVMediaType.AVMEDIA_TYPE_VIDEO ||
                                    icias.codec_type == AVMediaType.AVMEDIA_TYPE_AUDIO)
                            {
                                FilterGraph _filtergraphs;
                                if (filtergraphs == null)
                                {
                                    filtergraphs = new List<FilterGraph>();
                                }
                                if (FFMpegFilter.init_simple_filtergraph(ist, ost, out  _filtergraphs,ref nb_filtergraphs, filtergraphs) == -1)
                                    return -1;

                                if (FFMpegFilter.configure_filtergraph(_filtergraphs, output_files, converttask, input_files, nb_input_files, input_streams, nb_input_streams) != 0)
                                {
                                    Log.E("Error opening filters!");
                                    return -1;
                                }
                            }
                        }

                        // Re-read so the settings below start from the native context as it is
                        // now.
                        enc_ctx = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx,typeof(AVCodecContext));

                        if ((int)enc_ctx.codec_type == (int)AVMediaType.AVMEDIA_TYPE_VIDEO)
                        {
                            // The frame rate falls back from the filter sink's rate to the input
                            // framerate, then r_frame_rate, then 25/1. An encoder with a
                            // supported-rate list snaps to the nearest entry unless force_fps is
                            // set, and MPEG-4 keeps numerator and denominator within 65535.
                            if (ost.filter != null && ost.frame_rate.num == 0)
                                ost.frame_rate = AVFilterDll.av_buffersink_get_frame_rate(ost.filter.filter);

                            if (got_input && ost.frame_rate.num == 0)
                                ost.frame_rate = ist.framerate;

                            if (got_input && ost.frame_rate.num == 0)
                                ost.frame_rate = ist.st.r_frame_rate;
                            if (got_input && ost.frame_rate.num == 0)
                            {
                                ost.frame_rate.den = 1;
                                ost.frame_rate.num = 25;
                            }
			
                            if (ost.enc != IntPtr.Zero)
                            {
                                AVCodec cdc = (AVCodec)Marshal.PtrToStructure(ost.enc, typeof(AVCodec));
                                if (cdc.supported_framerates != IntPtr.Zero && ost.force_fps == 0)
                                {
                                    int idx = AVUtil.av_find_nearest_q_idx(ost.frame_rate,cdc.supported_framerates);
                                    ost.frame_rate = (AVRational)Marshal.PtrToStructure((IntPtr)(cdc.supported_framerates.ToInt64() + idx * Marshal.SizeOf(typeof(AVRational))), typeof(AVRational));
                                }
                            }

                            if (enc_ctx.codec_id == AVCodecID.AV_CODEC_ID_MPEG4)
                            {
                                AVUtil.av_reduce(ref ost.frame_rate.num, ref ost.frame_rate.den, ost.frame_rate.num, ost.frame_rate.den, 65535);
                            }
                        }

                        switch (enc_ctx.codec_type)
                        {
                            case AVMediaType.AVMEDIA_TYPE_AUDIO:
                                {
                                    // Audio parameters come from the sink's input link, and the
                                    // time base is one sample, so 48000 Hz gives 1/48000.
                                    AVFilterContext filter = (AVFilterContext)Marshal.PtrToStructure(ost.filter.filter, typeof(AVFilterContext));
                                    IntPtr filter_in_ptr = Marshal.ReadIntPtr(filter.inputs);
                                    AVFilterLink avfl = (AVFilterLink)Marshal.PtrToStructure(filter_in_ptr, typeof(AVFilterLink));

                                    enc_ctx.sample_fmt = (AVSampleFormat)avfl.format;
                                    enc_ctx.sample_rate = avfl.sample_rate;
                                    enc_ctx.channel_layout = avfl.channel_layout;
                                    enc_ctx.channels = AVFilterDll.avfilter_link_get_channels(ref avfl);
                                    enc_ctx.time_base = new AVRational { num = 1, den = enc_ctx.sample_rate };
                                }
                                break;
                            case AVMediaType.AVMEDIA_TYPE_VIDEO:
                            {
                                // The video time base is the inverse frame rate (25/1 gives 1/25),
                                // taken from the sink link when that is zero. Forced keyframe
                                // times are then converted into it, so 2,000,000 microseconds
                                // becomes 50.
                                enc_ctx.time_base = AVUtil.av_inv_q(ost.frame_rate);
                                IntPtr filter_in_ptr = IntPtr.Zero;
                                AVFilterLink filter_in = new AVFilterLink();

                                if (ost.filter != null)
                                {
                                    if (enc_ctx.time_base.num == 0 || enc_ctx.time_base.den == 0)
                                    {
                                        AVFilterContext filter = (AVFilterContext)Marshal.PtrToStructure(ost.filter.filter, typeof(AVFilterContext));
                                        filter_in_ptr = Marshal.ReadIntPtr(filter.inputs);
                                        filter_in = (AVFilterLink)Marshal.PtrToStructure(filter_in_ptr, typeof(AVFilterLink));
                                        enc_ctx.time_base = filter_in.time_base;
                                    }
                                }

                                for (j = 0; j < ost.forced_kf_count; j++)
                                    ost.forced_kf_pts[j] = AVUtil.av_rescale_q(ost.forced_kf_pts[j], AVUtil.AV_TIME_BASE_Q(), enc_ctx.time_base);

                                if (filter_in_ptr == IntPtr.Zero)
                                {
                                    AVFilterContext filter = (AVFilterContext)Marshal.PtrToStructure(ost.filter.filter, typeof(AVFilterContext));
                                    filter_in_ptr = Marshal.ReadIntPtr(filter.inputs);
                                    filter_in = (AVFilterLink)Marshal.PtrToStructure(filter_in_ptr, typeof(AVFilterLink));
                                }

                                // Size, aspect ratio and pixel format follow the sink's input
                                // link, so the encoder matches what the filters put out.
                                enc_ctx.width = filter_in.w;
                                enc_ctx.height = filter_in.h;

                                AVRational ar;
                                if (ost.frame_aspect_ratio.num == 0)
                                    ar = filter_in.sample_aspect_ratio;
                                else
                                    ar = AVUtil.av_mul_q(ost.frame_aspect_ratio, new AVRational { num = enc_ctx.height, den = enc_ctx.width });

                                ostream.sample_aspect_ratio = ar;
                                enc_ctx.sample_aspect_ratio = ar;
                                enc_ctx.pix_fmt = (AVPixelFormat)filter_in.format;
                                ostream.avg_frame_rate = ost.frame_rate;

                                // bits_per_raw_sample from the input is kept only when the picture
                                // passes through unchanged; otherwise the option value is used.
                                if (!got_input
                                    || enc_ctx.width != icodec.width || enc_ctx.height != icodec.height || enc_ctx.pix_fmt != icodec.pix_fmt)
                                {
                                    enc_ctx.bits_per_raw_sample = frame_bits_per_raw_sample;
                                }

                                // force_key_frames text starting with expr: is parsed as an
                                // expression with the counters reset and the previous values set
                                // to NaN; any other text is a list of times.
                                if (!string.IsNullOrEmpty(ost.forced_keyframes))
                                {
                                    if (string.Compare(ost.forced_keyframes, 0, "expr:", 0, 5) == 0)
                                    {
                                        ret = AVUtil.av_expr_parse(ref ost.forced_keyframes_pexpr, ost.forced_keyframes.Substring(5), forced_keyframes_const_names, null, null, null, null, 0, IntPtr.Zero);
                                        if (ret < 0)
                                        {
                                            Log.E(string.Format("Invalid force_key_frames expression '{0}'", ost.forced_keyframes.Substring(5)));
                                            return ret;
                                        }
                                        ost.forced_keyframes_expr_const_values[0] = 0;
                                        ost.forced_keyframes_expr_const_values[1] = 0;
                                        ost.forced_keyframes_expr_const_values[2] = AVUtil.NAN;
                                        ost.forced_keyframes_expr_const_values[3] = AVUtil.NAN;
                                    }
                                    else
                                    {
                                        if (parse_forced_key_frames(ost.forced_keyframes, ost, ref enc_ctx) == -1)
                                            return -1;
                                    }
                                }
                            }
                            break;
                            case AVMediaType.AVMEDIA_TYPE_SUBTITLE:
                            {
                                // Subtitles use milliseconds as their time base and take the
                                // source codec's size when none is set.
                                enc_ctx.time_base = new AVRational { num = 1, den = 1000 };
                                if (enc_ctx.width == 0)
                                {
                                    AVCodecContext avctx=(AVCodecContext)Marshal.PtrToStructure(input_streams[ost.source_index].st.codec,typeof(AVCodecContext));
                                    enc_ctx.width = avctx.width;
                                    enc_ctx.height = avctx.height;
                                }
                            }
                            break;
                            default:
                                return -1;
                        }
                    }

                    // Changes made to these three managed copies since they were read reach native
                    // memory only here.
                    Marshal.StructureToPtr(enc_ctx, ost.enc_ctx, true);
                    Marshal.StructureToPtr(os,output_files[ost.file_index].ctx, true);
                    Marshal.StructureToPtr(ostream, ost.st, true);
                }
            }

            // The decoders are opened before the encoders: FFmpeg 5.1 gives a decoder its
            // subtitle header only when it opens, and the encoders below copy that header.
            /* init input streams */
            for (i = 0; i < nb_input_streams; i++)
            {
                // A decoder that fails to open closes all encoders and jumps to dump_format, which
                // returns the error.
                ret = init_input_stream(i, error, error.Length);
                if (ret < 0)
                {
                    for (i = 0; i < nb_output_streams; i++)
                    {
                        OutputStream ost = output_streams[i];
                        AVCodecDll.avcodec_close(ost.enc_ctx);
                    }
                    goto dump_format;
                }
            }

            for (i = 0; i < nb_output_streams; i++)
            {
                OutputStream ost = output_streams[i];
                   
                AVCodecContext avctx = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));
                if (ost.encoding_needed != 0)
                {
                    AVCodecContext dec=new AVCodecContext();
                    bool got_input;
                    if (got_input=get_input_stream(ost, ref ist))
                    {
                        dec = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));
                    }

                    // The decoder's subtitle header is copied with one extra zeroed byte after it.
                    if (got_input && dec.subtitle_header != IntPtr.Zero)
                    {   
                       avctx.subtitle_header = AVUtil.av_mallocz((uint)(dec.subtitle_header_size + 1));
                       if (avctx.subtitle_header == IntPtr.Zero)
                       {
                            ret = AVUtil.AVERROR_ENOMEM();
                            goto dump_format;
                       }

                       CommonClass.CopyMemory(avctx.subtitle_header, dec.subtitle_header, dec.subtitle_header_size);
                       avctx.subtitle_header_size = dec.subtitle_header_size;
                       Marshal.StructureToPtr(avctx, ost.enc_ctx, true);
                    }

                    // threads defaults to auto unless set, and side_data_only_packets is always
                    // set to 1.
                    if (AVUtil.av_dict_get(ost.encoder_opts, "threads", IntPtr.Zero, 0) == IntPtr.Zero)
                    {
                         AVUtil.av_dict_set(ref ost.encoder_opts, "threads", "auto", 0);
                    }
                    AVUtil.av_dict_set(ref ost.encoder_opts, "side_data_only_packets", "1", 0);
                    
                    if ((ret = CommonClass.Lock_Avcodec_Open(ost.enc_ctx, ost.enc, ref ost.encoder_opts)) < 0)
                    {
                        if (ret == CommonClass.AVERROR_EXPERIMENTAL)
                            abort_codec_experimental(ost.enc, 1);

                        Log.E(string.Format("Error while opening encoder for output stream {0}:{1} - maybe incorrect parameters such as bit_rate, rate, width or height",ost.file_index ,ost.index));
                        goto dump_format;
                    }
                    else
                    {
                        avctx = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));
                        AVCodec enc=(AVCodec)Marshal.PtrToStructure(ost.enc,typeof(AVCodec));
                        // An audio encoder without variable frame size makes the sink deliver
                        // frames of exactly frame_size samples.
                        if (enc.type == AVMediaType.AVMEDIA_TYPE_AUDIO && ((enc.capabilities & AVUtil.AV_CODEC_CAP_VARIABLE_FRAME_SIZE) == 0))
                            AVFilterDll.av_buffersink_set_frame_size(ost.filter.filter, (uint)avctx.frame_size);
                    }

                    if (FFmpegOption.assert_avoptions(ost.encoder_opts) == -1)
                        return -1;
                }
                else if (AVUtil.av_opt_set_dict(ost.enc_ctx, ref ost.encoder_opts) < 0)
                {
                    Log.E("Error setting up codec context options.");
                    return -1;
                }


                // Copy outputs only apply their options to the context. Every output then copies
                // its encoder context into the stream's codec context, points it at the encoder,
                // and takes the encoder time base, reduced by adding 0/1 so that 2/50 becomes
                // 1/25.
                AVStream st = (AVStream)Marshal.PtrToStructure(ost.st, typeof(AVStream));
                ret = AVCodecDll.avcodec_copy_context(st.codec, ost.enc_ctx);
                if (ret < 0)
                {
                    Log.E("Error initializing the output stream codec context.");
                    return -1;
                }
                {
                    AVCodecContext tmp_ctx = (AVCodecContext)Marshal.PtrToStructure(st.codec, typeof(AVCodecContext));
                    tmp_ctx.codec = avctx.codec;
                    Marshal.StructureToPtr(tmp_ctx, st.codec, true);
                }
                st.time_base = AVUtil.av_add_q(avctx.time_base, new AVRational { num = 0, den = 1 });
                Marshal.StructureToPtr(st, ost.st, true);
            }

            /* discard unused programs */
            for (i = 0; i < nb_input_files; i++)
            {
                // A program is discarded entirely unless at least one of its streams is in use
                // (discard 0).
                InputFile ifile = input_files[i];
                if (ifile.ctx == IntPtr.Zero)
                    return -1;
                AVFormatContext ifi = (AVFormatContext)Marshal.PtrToStructure(ifile.ctx, typeof(AVFormatContext));
                if (ifi.nb_programs > 0)
                {
                    IntPtr[] programs = new IntPtr[ifi.nb_programs];
                    Marshal.Copy(ifi.programs, programs, 0, (int)ifi.nb_programs);
                    for ( j = 0; j < ifi.nb_programs; j++)
                    {
                        AVProgram p = (AVProgram)Marshal.PtrToStructure(programs[j], typeof(AVProgram));
                        AVDiscard discard  = AVDiscard.AVDISCARD_ALL;
                        if (p.nb_stream_indexes > 0)
                        {
                            int[] stream_index = new int[p.nb_stream_indexes];
                            Marshal.Copy(p.stream_index, stream_index, 0, (int)p.nb_stream_indexes);
                            for (k = 0; k < p.nb_stream_indexes; k++)
                            {
                                if (input_streams[ifile.ist_index + stream_index[k]].discard == 0)
                                {
                                    discard = AVDiscard.AVDISCARD_DEFAULT;
                                    break;
                                }
                            }
                        }
                        p.discard = discard;
                        Marshal.StructureToPtr(p, programs[j], true);
                    }
                }
            }

            /* open files and write file headers */
            for ( i = 0; i < nb_output_files; i++)
            {
                // Each output gets the interrupt callback before its header is written. A header
                // failure stops the loop with EINVAL, and the dump below still runs.
                OutputFile of = output_files[i];
                if (of.ctx == IntPtr.Zero)
                    return -1;
                os = (AVFormatContext)Marshal.PtrToStructure(of.ctx, typeof(AVFormatContext));

                os.interrupt_callback = int_cb;
                Marshal.StructureToPtr(os, output_files[i].ctx, true);

                if ((ret = AVFormatDll.avformat_write_header(output_files[i].ctx, ref of.opts)) < 0)
                {
                    Log.E(string.Format("Could not write header for output file{0} {1}", i, AVUtil.av_err2str(ret)));
                    ret = AVUtil.AVERROR(AVUtil.EINVAL);
                    break;
                }

                if (FFmpegOption.assert_avoptions(output_files[i].opts) == -1)
                    return -1;

                {
                    AVOutputFormat oavfmt = (AVOutputFormat)Marshal.PtrToStructure(os.oformat, typeof(AVOutputFormat));
                    if (string.Compare("rtp", Marshal.PtrToStringAnsi(oavfmt.name)) != 0)
                       want_sdp = 0;
                }

            }

        dump_format:
            /* dump the file output parameters */
            for (i = 0; i < nb_output_files; i++)
            {
                if (output_files[i].ctx == IntPtr.Zero)
                    return -1;
                os = (AVFormatContext)Marshal.PtrToStructure(output_files[i].ctx, typeof(AVFormatContext));
                AVFormatDll.av_dump_format(output_files[i].ctx, i, os.filename, 1);
            }

            if (ret != 0)
                return ret;

            // Set only after every step has succeeded.
            transcode_init_done = 1;

            return 0;
        }

        /// <summary>
        /// Opens the decoder of a stream that needs decoding, with refcounted frames, compute_edt
        /// for DVB subtitles feeding an output, and threads auto unless set. Every stream, decoded
        /// or not, then gets unknown next_pts and next_dts, so process_input_packet starts its
        /// predictions from the first packet.
        /// </summary>
        private int init_input_stream(int ist_index, char[] error, int error_len)
        { 
            int ret;
            InputStream ist = input_streams[ist_index];
            if (ist.decoding_needed!=0)
            {
                AVCodecContext cdc = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));
                if (ist.dec == IntPtr.Zero)
                {
                    Log.E(string.Format("Decoder (codec {0}) not found for input stream. ", Marshal.PtrToStringAnsi(AVCodecDll.avcodec_get_name(cdc.codec_id))));
                    return AVUtil.AVERROR(AVUtil.EINVAL);
                }

                AVUtil.av_opt_set_int(ist.dec_ctx, "refcounted_frames", 1, 0);
                if (cdc.codec_id == AVCodecID.AV_CODEC_ID_DVB_SUBTITLE && ((ist.decoding_needed & AVFormatDll.DECODING_FOR_OST) != 0))
                        AVUtil.av_dict_set(ref ist.decoder_opts, "compute_edt", "1", AVFormatDll.AV_DICT_DONT_OVERWRITE);

                if (AVUtil.av_dict_get(ist.decoder_opts, "threads", IntPtr.Zero, 0) == IntPtr.Zero)
                    AVUtil.av_dict_set(ref ist.decoder_opts, "threads", "auto", 0);

                if ((ret = CommonClass.Lock_Avcodec_Open(ist.dec_ctx, ist.dec, ref ist.decoder_opts)) < 0)
                {
                    if (ret == CommonClass.AVERROR_EXPERIMENTAL)
                        abort_codec_experimental(ist.dec, 0);

                    Log.E(string.Format("Error while opening decoder for input stream #{0}:{1} : {2}",ist.file_index, ist.st.index, AVUtil.av_err2str(ret)));
                    return ret;
                }

                if (FFmpegOption.assert_avoptions(ist.decoder_opts) == -1)
                    return -1;
            }

            ist.next_pts = AVUtil.AV_NOPTS_VALUE;
            ist.next_dts = AVUtil.AV_NOPTS_VALUE;

            return 0;
        }

        /// <summary>
        /// Pixel format negotiation callback; s.opaque holds the input stream index. The first
        /// format without the HWACCEL flag is accepted. A hardware format is tried with its hwaccel
        /// when no hwaccel or that same one is active and the stream asked for auto or for it;
        /// success records it as active. Returns -1 when a hwaccel the stream forced cannot be
        /// initialized.
        /// </summary>
        private int get_format(ref AVCodecContext s, ref AVPixelFormat pix_fmts, out AVPixelFormat p)
        {
            int nIndex = s.opaque.ToInt32();
            InputStream ist = input_streams[nIndex];
            p = pix_fmts;

            while (p != AVPixelFormat.AV_PIX_FMT_NONE)
            {
                IntPtr desc_ptr = AVUtil.av_pix_fmt_desc_get(p);
                if (desc_ptr != IntPtr.Zero)
                {
                    AVPixFmtDescriptor desc = (AVPixFmtDescriptor)Marshal.PtrToStructure(desc_ptr, typeof(AVPixFmtDescriptor));
                    if (0 == (desc.flags & AVUtil.AV_PIX_FMT_FLAG_HWACCEL))
                        break;

                    HWAccel pHWaccel;
                    int hwaccel_index;
                    get_hwaccel(p, out hwaccel_index);
                    if (hwaccel_index >= 0)
                    {
                        pHWaccel = FFmpegOption.hwaccels[hwaccel_index];
                        if ((int)ist.active_hwaccel_id == 0 || ist.active_hwaccel_id == pHWaccel.id)
                        {
                            if (ist.hwaccel_id == HWAccelID.HWACCEL_AUTO || ist.hwaccel_id == pHWaccel.id)
                            {
                                int reason = pHWaccel.init(ref s);
                                if (reason < 0)
                                {
                                    if (ist.hwaccel_id == pHWaccel.id)
                                    {
                                        Log.E(string.Format("{0} hwaccel requested for input stream {1}:{2}, but cannot be initialized.",
                                            pHWaccel.name, ist.file_index, ist.st.index));
                                        return -1;
                                    }
                                }
                                else
                                {
                                    ist.active_hwaccel_id = pHWaccel.id;
                                    ist.hwaccel_pix_fmt = p;
                                    break;
                                }
                            }
                        }
                    }
                }
                p = (AVPixelFormat)((int)p + 1);
            }
            return 0;
        }

        /// <summary>
        /// Buffer allocation callback: frames in the stream's hardware format use its hwaccel
        /// allocator, and all others the default one.
        /// </summary>
        private int get_buffer(ref AVCodecContext s, ref AVFrame frame, int flags)
        {
            int nIndex = s.opaque.ToInt32();

	        InputStream ist = input_streams[nIndex];

            if (ist.hwaccel_get_buffer!=null && frame.format == (int)ist.hwaccel_pix_fmt)
            {
                return ist.hwaccel_get_buffer(ref s, ref frame, flags);
            }
            return AVCodecDll.avcodec_default_get_buffer2(ref s, ref frame, flags);
        }

        /// <summary>
        /// Scans the hwaccel table up to the first entry without a name. index ends as the last
        /// entry with that pixel format, or -1 if there is none.
        /// </summary>
        private void get_hwaccel(AVPixelFormat pix_fmt, out int index)
        {
            index = -1;
            for (int i = 0; FFmpegOption.hwaccels[i].name != null; i++)
            {
                if (FFmpegOption.hwaccels[i].pix_fmt == pix_fmt)
                    index = i;
            }
        }

        /// <summary>
        /// Called when opening a codec returns AVERROR_EXPERIMENTAL; it only logs and returns -1.
        /// </summary>
        private int abort_codec_experimental(IntPtr c, int encoder)
        {
            Log.E("abort_codec_experimental");
            return -1;
        }

        /// <summary>
        /// Turns a comma-separated list of times into ost.forced_kf_pts in the encoder time base.
        /// The comma count plus one sets the array size, and each entry is parsed as microseconds
        /// and rescaled, so 5,000,000 at 1/25 becomes 125.
        /// </summary>
        private int parse_forced_key_frames(string kf, OutputStream ost, ref AVCodecContext avctx)
        {
            string next,p;
            int n = 1,i,size,index = 0;
            long t = 0;
            p = kf;
            //找','的数目
            for (i = 0; i < p.Length; i++)
		        if (p[i] == ',')
			        n++;

           size = n;
           long[] pts = new long[size];
	        if (null == pts) 
            {
                Log.E("Could not allocate forced key frames array.");
		        return -1;
	        }
            p=kf;
            for (i = 0; i < n; i++) 
            {
                // Splits at the first comma; the rest is handled on the next pass.
                int comma = p.IndexOf(',');
                next = null;
		        if (comma >= 0) 
                {
                    next = p.Substring(comma + 1);
                    p = p.Substring(0, comma);
                }
		        if (string.Compare(p, 0, "chapters", 0, 8) != 0) 
                {
                    if (CMDUtils.parse_time_or_die("force_key_frames", p, 1, out t, this) == -1)
                        return -1;
			        pts[index++] = AVUtil.av_rescale_q(t, AVUtil.AV_TIME_BASE_Q(), avctx.time_base);
		        }
                p = next;
	        }

            // Every entry must have produced a time.
            if (index != size) {
                Log.E("parse_forced_key_frames assert failed.");
		        return -1;
	        }
            ost.forced_kf_count = size;
	        ost.forced_kf_pts = pts;
            return 0;
        }
    }
}
