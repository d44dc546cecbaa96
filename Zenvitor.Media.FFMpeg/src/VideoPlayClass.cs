/*
 * Plays a media file into a WinForms PictureBox through native FFmpeg and SDL bindings. Open
 * schedules VideoPlay on a background task and returns at once, while the public VideoPlay
 * overload runs on the caller's thread. Either way, init_source builds a command line from the
 * ConvertTask and parses it through the option table into this object's fields. It then registers
 * the codec lock manager, prepares the flush packet, calls stream_open to create the queues,
 * clocks and read thread, and blocks in event_loop. The process-wide CommonClass.bplay flag turns
 * away a second playback while it is set, and most state is held in instance fields that
 * reset_values restores to defaults.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using Zenvitor.Infrastructure.Utility;
using System.Drawing;

namespace Zenvitor.Media.FFMpeg
{
    public partial class VideoPlayClass : BaseClass
    {
        #region dlg

        /// <summary>
        /// If BaseClass declares an event of this name, the new modifier hides it, so a subscriber
        /// holding a BaseClass-typed reference attaches to the base event and not to this one.
        /// </summary>
        public new event VideoConvertProgressEventHandler VideoPlayProgressEvent;

        public new event EventHandler PlayerCloseEvent;

        public event VideoConvertErrorEventHandler VideoConvertErrorEvent;

        /// <summary>
        /// Backing field for sdl_init_done; reset_values clears this field directly rather than
        /// going through the private setter.
        /// </summary>
        bool _sdl_init_done = false;

        /// <summary>
        /// Becomes true in init_source only after stream_open has created the read thread,
        /// immediately before the blocking event loop starts.
        /// </summary>
        public bool sdl_init_done
        {
            get { return _sdl_init_done; }
            private set { _sdl_init_done = value; }
        }
        /// <summary>
        /// Open sets this to Initializing, or to PlayFailed when CheckInputMedia rejects the file;
        /// reset_values puts it back to UnInitialize.
        /// </summary>
        PlayState _playState = PlayState.UnInitialize;

        public PlayState PPlayState
        {
            get { return _playState; }
            private set { _playState = value; }
        }
        #endregion

        #region field

        public const int CONFIG_AVFILTER = 1;

        /// <summary>
        /// Not a const because it is assigned at run time: both reset_values and init_source store
        /// 50 * 1024 * 1024 = 52,428,800 bytes.
        /// </summary>
        public int MAX_QUEUE_SIZE;
        /// <summary>
        /// 10 * 1024 * 1024 = 10,485,760; init_source compares it with both task.bitrate and
        /// task.in_vbitrate.
        /// </summary>
        public const int MAX_BIT_RATE = 10 * 1024 * 1024;
        public const int MIN_FRAMES = 5;

        /* SDL audio buffer size, in samples. Should be small to have precise
           A/V sync as SDL does not have hardware buffer fullness info. */
        public const int SDL_AUDIO_MIN_BUFFER_SIZE = 512;
        /* limits how often the audio callback may be called per second */
        public const int SDL_AUDIO_MAX_CALLBACKS_PER_SEC = 30;

        /* no AV sync correction is done if below the minimum AV sync threshold */
        public const double AV_SYNC_THRESHOLD_MIN = 0.04;
        /* AV sync correction is done if above the maximum AV sync threshold */
        public const double AV_SYNC_THRESHOLD_MAX = 0.1;
        /* If a frame duration is longer than this, it will not be duplicated to compensate AV sync */
        public const double AV_SYNC_FRAMEDUP_THRESHOLD = 0.1;
        /* no AV correction is done if too big error */
        public const double AV_NOSYNC_THRESHOLD = 10.0;

        /* maximum audio speed change to get correct sync */
        public const int SAMPLE_CORRECTION_PERCENT_MAX = 10;

        /* external clock speed adjustment limits */
        public const double EXTERNAL_CLOCK_SPEED_MIN = 0.9;
        /// <summary>
        /// With a step of 0.001 starting from speed 1.0, the speed reaches this maximum after 10
        /// steps, or the 0.9 minimum after 100 steps.
        /// </summary>
        public const double EXTERNAL_CLOCK_SPEED_MAX = 1.01;
        public const double EXTERNAL_CLOCK_SPEED_STEP = 0.001;

        /* we use about AUDIO_DIFF_AVG_NB A-V differences to make the average */
        public const int AUDIO_DIFF_AVG_NB = 20;

        /* polls for possible required screen refresh at least this often, should be less than 1/fps */
        public const double REFRESH_RATE = 0.01;

        /// <summary>
        /// 8 * 65536 = 524,288 entries.
        /// </summary>
        public const int SAMPLE_ARRAY_SIZE = 8 * 65536;

        /* maximum duration of the cursor to be hidden when fullscreen */
        public const int CURSOR_HIDE_DELAY = 1000000;

        public const int VIDEO_PICTURE_QUEUE_SIZE = 3;
        public const int SUBPICTURE_QUEUE_SIZE = 6;

        /// <summary>
        /// The custom event types are offsets +0, +2, +3 and +4 from SDL_USEREVENT, so they stay
        /// distinct from one another and from SDL's own event types.
        /// </summary>
        public const SDL.SDL_EventType FF_ALLOC_EVENT = SDL.SDL_EventType.SDL_USEREVENT;
        public const SDL.SDL_EventType FF_QUIT_EVENT = ((SDL.SDL_EventType)(SDL.SDL_EventType.SDL_USEREVENT + 2));
        public const SDL.SDL_EventType FF_SEEK_BAR_EVENT = ((SDL.SDL_EventType)(SDL.SDL_EventType.SDL_USEREVENT + 3));
        public const SDL.SDL_EventType FFPLAY_SET_PARAMETERS = ((SDL.SDL_EventType)(SDL.SDL_EventType.SDL_USEREVENT + 4));

        const int BPP = 1;

        long sws_flags;

        double seek_bar_pos = 0;

        /* options specified by the user */
        int volume_bar_pos = 0;

        public int exit_remark;
        public IntPtr file_iformat = IntPtr.Zero;
        public string input_filename = null;
        string window_title = null;
        int fs_screen_width = 0;
        int fs_screen_height = 0;
        int default_width = 640;
        int default_height = 480;
        int screen_width = 0;
        int screen_height = 0;
        public int video_disable = 0;
        public int audio_disable = 0;
        public int subtitle_disable = 0;
        /// <summary>
        /// Five entries. reset_values builds a new array with the same values, so any change to
        /// these defaults must be made in both places.
        /// </summary>
        int[] wanted_stream = { -1, -1, 0, -1, 0 };
        /// <summary>
        /// Per its option help text: 0 = off, 1 = on, -1 = auto.
        /// </summary>
        int seek_by_bytes = -1;
        /// <summary>
        /// A nonzero value makes init_source set video_disable to 1 after option parsing.
        /// </summary>
        public int display_disable = 0;
        int show_status = 1;
        /// <summary>
        /// init_source switches this to video master when the task has no audio stream, and
        /// stream_open copies it into the VideoState.
        /// </summary>
        public AV_SYNC av_sync_type = AV_SYNC.AV_SYNC_AUDIO_MASTER;
        /// <summary>
        /// Int64.MinValue means no value is set; the -ss and -t options go to the opt_seek and
        /// opt_duration handlers rather than writing these fields by name.
        /// </summary>
        public long start_time = Int64.MinValue;
        long duration = Int64.MinValue;
        int workaround_bugs = 1;
        int fast = 0;
        int genpts = 0;
        /// <summary>
        /// 1->1/2 resolution
        /// 2->1/4 resolution
        /// </summary>
        int lowres = 0;
        /// <summary>
        /// Per its option help text: 0 = off, 1 = on, -1 = auto.
        /// </summary>
        int decoder_reorder_pts = -1;
        int autoexit = 0;
        public int exit_on_keydown;
        int exit_on_mousedown = 0;
        public int loop = 1;
        int framedrop = -1;
        ShowMode show_mode = ShowMode.SHOW_MODE_NONE;
        public int infinite_buffer = -1;
        string audio_codec_name = null;
        string subtitle_codec_name = null;
        string video_codec_name = null;
        double rdftspeed = 0.02;
        long cursor_last_shown = 0;
        int cursor_hidden = 0;
        List<string> vfilters_list = null;
        int nb_vfilters = 0;
        public string afilters = "";
        int autorotate = 0;
        public bool is_full_screen = false;

        /// <summary>
        /// 第一帧为音频时记录时钟
        /// </summary>
        public long audio_callback_time = 0;

        /// <summary>
        /// Set up in init_source with av_init_packet, and its data pointer is given a fresh
        /// av_malloc block of Marshal.SizeOf(flush_pkt) bytes.
        /// </summary>
        AVPacket flush_pkt;
        /// <summary>
        /// Write target for the "i" option, so that the flag has a field to set.
        /// </summary>
        int dummy = 0;

        /// <summary>
        /// Assigned the new VideoState just before stream_open runs; decode_interrupt_cb reads its
        /// abort flag from here and ignores its own context argument.
        /// </summary>
        VideoState g_is = null;
        PictureBox picBox = null;

        /// <summary>
        /// Both delegates are stored in fields so they stay reachable by the garbage collector
        /// while native code holds pointers to them.
        /// </summary>
        SDL.SDL_AudioCallback audiocallback = null;
        AVCodecDll.CBCallback lockcallback = null;

        IntPtr sdlscreen = IntPtr.Zero;
        IntPtr sdlRender = IntPtr.Zero;

        /// <summary>
        /// Created once and reused on later calls; init_source fills it from the caller's task
        /// through CommonClass.CopyValue and then clears its change flag.
        /// </summary>
        ConvertTask playtask = null;
        /// <summary>
        /// 由于调用play时的task全局变量没同步
        /// 所以用个临时task保留当前的input的task
        /// </summary>
        ConvertTask temptask = null;
        string error = null;
        string utf8FilePath = null;
        /// <summary>
        /// reset_values replaces this with a new object, so a thread still holding the old instance
        /// would no longer be synchronized with threads that take the new one.
        /// </summary>
        object lockobj = new object();
        int do_deinterlace = 0;

        object sub_lock=new object();

        bool berror = false;

        bool bplaysuccess = false;

        /// <summary>
        /// The resolution, clip and aspect fields are loaded from playtask in init_source before
        /// option parsing.
        /// </summary>
        int out_reso_h;

        int out_reso_w;

        int reso_h;

        int reso_w;

        Rectangle clip_rect;

        string aspect_ratio;

        /// <summary>
        /// Set from Open's last argument.
        /// </summary>
        bool bpause_after_finish = false;

        /// <summary>
        /// Set only when input_filename falls back to task.in_file and its extension matches
        /// ".avs", ignoring case.
        /// </summary>
        bool bavs = false;

        /// <summary>
        /// Set by the VideoPlay overloads: the public overload always sets it to false, and the
        /// private one takes the value Open computes as !bplay_after_init.
        /// </summary>
        bool bpause_afterinit = false;

        public bool bass = false;

        double last_time;

        int timer;

        bool quit;

        bool bquit;

        bool finish;

        bool play_image;

        int over_subtitle;

        double incr;

        AVSampleFormat[] sample_fmts;

        AVPixelFormat[] pix_fmts;

        OptionDef[] options;

        #endregion

        #region function

        /// <summary>
        /// When the native DLLs or SDL are not initialized, the constructor only logs and still
        /// builds the object; VideoPlay repeats the check and returns -1 in that case.
        /// </summary>
        public VideoPlayClass()
        {
            if (!CommonClass.InitDllDone || !CommonClass.bInitSDL)
            {
                Log.E("Dlls don't init");
            }
            reset_values();
        }

        /// <summary>
        /// Restores the option and state fields to their declared initial values and creates new
        /// lock objects; options becomes null, so InitOptions rebuilds the table on its next call.
        /// </summary>
        void reset_values()
        {
            MAX_QUEUE_SIZE = 50 * 1024 * 1024;
            seek_bar_pos = 0;
            /* options specified by the user */
            volume_bar_pos = 0;
            exit_remark = 0;
            file_iformat = IntPtr.Zero;
            input_filename = null;
            fs_screen_width = 0;
            fs_screen_height = 0;
            default_width = 640;
            default_height = 480;
            screen_width = 0;
            screen_height = 0;
            video_disable = 0;
            audio_disable = 0;
            subtitle_disable = 0;
            // A new array is assigned here, so any reference to the previous array will not see
            // later writes.
            wanted_stream = new int[] { -1, -1, 0, -1, 0 };
            seek_by_bytes = -1;
            display_disable = 0;
            show_status = 1;
            av_sync_type = AV_SYNC.AV_SYNC_AUDIO_MASTER;
            start_time = Int64.MinValue;
            duration = Int64.MinValue;
            workaround_bugs = 1;
            fast = 0;
            genpts = 0;
            /// <summary>
            /// 1->1/2 resolution
            /// 2->1/4 resolution
            /// </summary>
            lowres = 0;
            decoder_reorder_pts = -1;
            autoexit = 0;
            exit_on_keydown = 0;
            exit_on_mousedown = 0;
            loop = 1;
            framedrop = -1;
            show_mode = ShowMode.SHOW_MODE_NONE;
            infinite_buffer = -1;
            audio_codec_name = null;
            subtitle_codec_name = null;
            video_codec_name = null;
            rdftspeed = 0.02;
            cursor_last_shown = 0;
            cursor_hidden = 0;
            vfilters_list = null;
            nb_vfilters = 0;
            afilters = "";
            is_full_screen = false;
            audio_callback_time = 0;
            dummy = 0;
            g_is = null;
            picBox = null;
            audiocallback = null;
            lockcallback = null;
            sdlscreen = IntPtr.Zero;
            sdlRender = IntPtr.Zero;
            playtask = null;
            temptask = null;
            error = null;
            lockobj = new object();
            utf8FilePath = null;
            do_deinterlace = 0;
            _sdl_init_done = false;
            berror = false;
            bplaysuccess = false;
            _playState = PlayState.UnInitialize;
            out_reso_h = 0;
            out_reso_w = 0;
            reso_h = 0;
            reso_w = 0;
            aspect_ratio = null;
            bpause_after_finish = false;
            bavs = false;
            bpause_afterinit = false;
            bass = false;
            last_time = 0;
            timer = 0;
            quit = false;
            bquit = false;
            finish = false;
            play_image = false;
            over_subtitle = 0;
            incr = 0;
            // Both lists end with a NONE entry; the first pixel format is the enum value 0.
            sample_fmts = new AVSampleFormat[2] { AVSampleFormat.AV_SAMPLE_FMT_S16, AVSampleFormat.AV_SAMPLE_FMT_NONE };
            pix_fmts = new AVPixelFormat[2] { 0, AVPixelFormat.AV_PIX_FMT_NONE };
            options = null;

            sub_lock =new object();
        }

        /// <summary>
        /// Only this overload validates the input file first. A return of 0 means playback was
        /// scheduled, not that it succeeded; the outcome shows later through the play state, logs
        /// and error fields.
        /// </summary>
        public int Open(PictureBox pic, string video_path, bool bplay_after_init = true, bool bpause_after_finish = false)
        {

            ConvertTask task = new ConvertTask()
            {
                in_file = video_path
            };

            int status = CommonClass.CheckInputMedia(task, true);
            if (status < 0)
            {
                this._playState = PlayState.PlayFailed;
                return -1;
            }

            this._playState = PlayState.Initializing;
            this.bpause_after_finish = bpause_after_finish;
            // The lambda captures pic, task and the inverted play flag; the task's return value is
            // never awaited here, so init_source's result does not reach the caller.
            var result = System.Threading.Tasks.Task.Factory.StartNew(() => { return VideoPlay(pic, task, !bplay_after_init); });
            return 0;
        }

        /// <summary>
        /// Unlike the path overload, this one skips CheckInputMedia and goes straight to
        /// Initializing.
        /// </summary>
        public int Open(PictureBox pic, ConvertTask task, bool bplay_after_init = true, bool bpause_after_finish = false)
        {

            this._playState = PlayState.Initializing;
            this.bpause_after_finish = bpause_after_finish;
            var result = System.Threading.Tasks.Task.Factory.StartNew(() => { return VideoPlay(pic, task, !bplay_after_init); });
            return 0;
        }

        /// <summary>
        /// Runs synchronously: init_source blocks in event_loop, so this call returns only when
        /// playback ends or fails early.
        /// </summary>
        public int VideoPlay(PictureBox pic, ConvertTask task)
        {


            if (!CommonClass.InitDllDone || !CommonClass.bInitSDL)
            {
                Log.E("Dlls don't init");
                return -1;
            }

            // Single-player guard: while CommonClass.bplay is set, a second call returns -1
            // without touching any state; the flag is set right after the check.
            if (CommonClass.bplay)
            {
                return -1;
            }
            CommonClass.bplay = true;
            Console.WriteLine("play 开始");
            bplaysuccess = true;
            bpause_afterinit = false;
            return init_source(pic, task);
        }

        /// <summary>
        /// Same as the public overload, but it takes the pause-after-init choice as a parameter and
        /// writes no console message.
        /// </summary>
        int VideoPlay(PictureBox pic, ConvertTask task, bool bpause_afterinit)
        {


            if (!CommonClass.InitDllDone || !CommonClass.bInitSDL)
            {
                Log.E("Dlls don't init");
                return -1;
            }


            if (CommonClass.bplay)
            {
                return -1;
            }
            CommonClass.bplay = true;
            bplaysuccess = true;
            this.bpause_afterinit = bpause_afterinit;
            return init_source(pic, task);
        }

        /// <summary>
        /// Returns -1 on any early failure, after calling do_exit, and 0 both when the event loop
        /// finishes and when an exception is caught and logged.
        /// </summary>
        int init_source(PictureBox pic, ConvertTask task)
        {

            // Fonts are loaded when an external subtitle file exists or the selected subtitle
            // stream is not image-based.
            if ((task.sub_info != null && System.IO.File.Exists(task.sub_info.subtitles_path)) || !SubtitleInfo.ISImageSubtitle(task.subtitle_stream, task.subList))
            {
                CommonClass.InitFonts();
            }

            if (pic == null || task == null || !System.IO.File.Exists(task.in_file))
            {
                do_exit(null, -1);
                return -1;
            }
            audiocallback = new SDL.SDL_AudioCallback(sdl_audio_callback);
            lockcallback = new AVCodecDll.CBCallback(CommonClass.LockMgr);

            // When either bitrate exceeds 10,485,760, the queue limit is set to 52,428,800 bytes.
            if (task.bitrate > MAX_BIT_RATE || task.in_vbitrate > MAX_BIT_RATE)
                MAX_QUEUE_SIZE = 50 * 1024 * 1024;

            picBox = pic;

            exit_remark = 0;
            last_time = 0;

            VideoState vstate = new VideoState();
            InitOptions();
            try
            {


                CMDUtils.init_opts(this);

                var cmdargv = task.GetPlayCmdargv();
                if (cmdargv == null)
                {
                    error = "subtitle error!";
                    Log.E("error GetPlayCmdargv");
                    do_exit(null, -1);
                    return -1;
                }

                // With no audio stream selected there is no audio clock to follow, so video
                // becomes the master clock.
                if (task.audio_stream < 0)
                {
                    this.av_sync_type = AV_SYNC.AV_SYNC_VIDEO_MASTER;
                }

                if (task.sub_info != null && !string.IsNullOrEmpty(task.sub_info.sub_temp_path))
                {
                    // Removes escaping from the path: "C\:\\tmp\\a.ass" first becomes
                    // "C\:\tmp\a.ass" through the double-backslash replacement, then
                    // "C:\tmp\a.ass" through the escaped-colon replacement.
                    utf8FilePath = task.sub_info.sub_temp_path.Replace(@"\\", @"\").Replace(@"\:", @":");//内嵌字幕时修改$input
                }

                if (playtask == null)
                {
                    playtask = new ConvertTask();
                }
                temptask = task;
                CommonClass.CopyValue(task, playtask);
                playtask.change = false;

                /* parse options */
                out_reso_h = playtask.out_reso_h;
                out_reso_w = playtask.out_reso_w;
                reso_w = playtask.in_reso_w;
                reso_h = playtask.in_reso_h;
                clip_rect = playtask.clip_rect;
                aspect_ratio=playtask.aspect_ratio;

                // The options table ends with a null entry; opt_input_file receives the non-option
                // arguments.
                if (CMDUtils.parse_options(null, cmdargv.Count, cmdargv, options, opt_input_file, this) == -1)
                {
                    do_exit(vstate, -1);
                    return -1;
                }

                // When parsing has not set input_filename, it falls back to task.in_file; only on
                // this path is the ".avs" extension checked.
                if (string.IsNullOrEmpty(input_filename))
                {
                    input_filename = task.in_file;
                    if (string.Compare(System.IO.Path.GetExtension(input_filename), ".avs", true) == 0)
                    {
                        bavs = true;
                    }
                }

                if (display_disable != 0)
                {
                    video_disable = 1;
                }
                // Forced on after parsing, so it overrides any -autoexit value from the command
                // line.
                autoexit = 1;


                // The lock manager is registered before any stream is opened; on failure, playback
                // stops before the read thread exists.
                if ((AVCodecDll.av_lockmgr_register(lockcallback)) < 0)
                {
                    do_exit(vstate, -1);
                    return -1;
                }

                /* init AVCodec */
                AVCodecDll.av_init_packet(ref flush_pkt);
                flush_pkt.data = AVUtil.av_malloc((uint)Marshal.SizeOf(flush_pkt));

                g_is = vstate;

                /* open input file */
                int bRes = stream_open(input_filename, this.file_iformat, vstate);

                if (bRes < 0 || vstate == null)
                {
                    error = "open video error!";
                    Log.E("init VideoState failed");
                    do_exit(vstate, bRes);
                    return -1;
                }

                // Reached only after stream_open has created the read thread; event_loop then
                // holds this thread until playback ends.
                sdl_init_done = true;
                /* event loop */
                event_loop(vstate);
            }
            catch (Exception ex)
            {
                do_exit(vstate, -1);
                Log.E(ex);
            }
            return 0;
        }


        /// <summary>
        /// Reads the abort flag from g_is rather than from ctx, so it only reflects the VideoState
        /// most recently set by init_source.
        /// </summary>
        int decode_interrupt_cb(IntPtr ctx)
        {
            VideoState pis = g_is;
            return pis.abort_request;
        }


        /// <summary>
        /// Sets up the VideoState in dependency order: mutex and condition pairs, the three packet
        /// queues, the clocks tied to the queue serials, and finally the read thread. It returns -1
        /// if is1 is null or the thread cannot be created.
        /// </summary>
        public int stream_open(string filename, IntPtr iformat, VideoState is1)
        {

            if (is1 == null)
            {
                do_exit(is1, -1);
                Log.E("stream_open is1=null error");
                return -1;
            }
            is1.filename = filename;
            is1.iformat = iformat;
            is1.ytop = 0;
            is1.xleft = 0;
            /* start video display */
            is1.pictq_mutex = SDL.SDL_CreateMutex();
            is1.pictq_cond = SDL.SDL_CreateCond();

            is1.subpq_mutex = SDL.SDL_CreateMutex();
            is1.subpq_cond = SDL.SDL_CreateCond();

            packet_queue_init(out is1.videoq);
            packet_queue_init(out is1.audioq);
            packet_queue_init(out is1.subtitleq);

            is1.continue_read_thread = SDL.SDL_CreateCond();

            init_clock(ref is1.vidclk, is1.videoq.serial);
            init_clock(ref is1.audclk, is1.audioq.serial);
            // The assignment inside the call stores a new SerialClass in extclk.serial and passes
            // that same object, so the external clock's serial is not tied to any packet queue.
            init_clock(ref is1.extclk, is1.extclk.serial = new SerialClass());
            // -1 marks that no audio serial has been seen yet.
            is1.audio_clock_serial = -1;
            is1.audio_last_serial = -1;
            is1.av_sync_type = av_sync_type;
           
            // The thread receives null as its user data; g_is is already assigned before
            // stream_open is called.
            is1.read_tid = SDL.SDL_CreateThread(new SDL.SDL_ThreadFunction2(read_thread), "read_thread", (object)null);
            if (is1.read_tid == System.IntPtr.Zero)
            {
                Log.E("error on create read_thread");
                return -1;
            }
            return 0;
        }


        /// <summary>
        /// Builds the option table only once; later calls keep the existing array until
        /// reset_values sets it back to null.
        /// </summary>
        public void InitOptions()
        {
            if (options == null)
            {
                // Each entry either calls a handler through func_arg or names a field through off
                // using nameof, so renaming a field keeps its entry in step. The ast, vst and sst
                // lambdas fix the media type passed to opt_wanted_stream.
                options = new OptionDef[]{
            new OptionDef{name="x",flags=OptionDef.HAS_ARG, u=new UStruct1{func_arg=opt_width}, help="force displayed width", argname="width"},
        new OptionDef{name="y", flags=OptionDef.HAS_ARG,u=new UStruct1{func_arg=opt_height},  help="force displayed height", argname="height"},
            new OptionDef{name="s", flags=OptionDef.HAS_ARG | OptionDef.OPT_VIDEO, u=new UStruct1{func_arg=opt_frame_size},  help="set frame size (WxH or abbreviation)", argname="size"},
            new OptionDef{name="fs", flags=OptionDef.OPT_BOOL, u=new UStruct1{off=nameof(is_full_screen)}, help="force full screen"},
            new OptionDef{name="an", flags=OptionDef.OPT_BOOL,u=new UStruct1{off=nameof(audio_disable)},  help="disable audio"},
            new OptionDef{name="vn", flags=OptionDef.OPT_BOOL,u=new UStruct1{off=nameof(video_disable)},  help="disable video"},
            new OptionDef{name="sn", flags=OptionDef.OPT_BOOL,u=new UStruct1{off=nameof(subtitle_disable)},  help="disable subtitling"},
            new OptionDef{name="ast", flags= OptionDef.OPT_INT | OptionDef.OPT_EXPERT |OptionDef.HAS_ARG,u=new UStruct1{func_arg=(o, opt, arg, obj) => opt_wanted_stream(AVMediaType.AVMEDIA_TYPE_AUDIO, opt, arg)},  help="select desired audio stream", argname="stream_number"},
            new OptionDef{name="vst",flags=OptionDef.OPT_INT | OptionDef.OPT_EXPERT |OptionDef.HAS_ARG,u=new UStruct1{func_arg=(o, opt, arg, obj) => opt_wanted_stream(AVMediaType.AVMEDIA_TYPE_VIDEO, opt, arg)},  help="select desired video stream", argname="stream_number"},
            new OptionDef{name="sst", flags=OptionDef.OPT_INT | OptionDef.OPT_EXPERT |OptionDef.HAS_ARG,u=new UStruct1{func_arg=(o, opt, arg, obj) => opt_wanted_stream(AVMediaType.AVMEDIA_TYPE_SUBTITLE, opt, arg)},  help="select desired subtitle stream", argname="stream_number"},
            new OptionDef{name="ss", flags=OptionDef.HAS_ARG,u=new UStruct1{func_arg=opt_seek},  help="seek to a given position in seconds", argname="pos"},
            new OptionDef{name="t",flags= OptionDef.HAS_ARG,u=new UStruct1{func_arg=opt_duration},  help="play  \"duration\" seconds of audio/video", argname="duration"},
            new OptionDef{name="bytes",flags= OptionDef.OPT_INT | OptionDef.HAS_ARG ,u=new UStruct1{off=nameof(seek_by_bytes)},  help="seek by bytes 0=off 1=on -1=auto", argname="val"},
            new OptionDef{name="nodisp",flags= OptionDef.OPT_BOOL,u=new UStruct1{off=nameof(display_disable)},  help="disable graphical display"},
            new OptionDef{name="f",flags= OptionDef.HAS_ARG,u=new UStruct1{func_arg=opt_format},  help="set pixel format", argname="fmt"},
            new OptionDef{name="pix_fmt",flags= OptionDef.OPT_EXPERT |OptionDef.HAS_ARG | OptionDef.OPT_VIDEO,u=new UStruct1{func_arg=opt_frame_pix_fmt},  help="set pixel format", argname="format"},
            new OptionDef{name="stats",flags= OptionDef.OPT_BOOL | OptionDef.OPT_EXPERT,u=new UStruct1{off=nameof(show_status)},  help="show status",argname="" },
            new OptionDef{name="bug",flags= OptionDef.OPT_INT | OptionDef.HAS_ARG | OptionDef.OPT_EXPERT,u=new UStruct1{off=nameof(workaround_bugs)},  help="workaround bugs",argname="" },
            new OptionDef{name="fast",flags=OptionDef.OPT_BOOL | OptionDef.OPT_EXPERT ,u=new UStruct1{off=nameof(fast)},  help="non spec compliant optimizations",argname="" },
            new OptionDef{name="genpts",flags=OptionDef.OPT_BOOL | OptionDef.OPT_EXPERT ,u=new UStruct1{off=nameof(genpts)},  help="generate pts",argname="" },
            new OptionDef{name="drp", flags=OptionDef.OPT_INT | OptionDef.HAS_ARG | OptionDef.OPT_EXPERT,u=new UStruct1{off=nameof(decoder_reorder_pts)},  help="let decoder reorder pts 0=off 1=on -1=auto",argname="" },
            new OptionDef{name="lowres", flags=OptionDef.OPT_INT | OptionDef.HAS_ARG | OptionDef.OPT_EXPERT,u=new UStruct1{off=nameof(lowres)},  help="",argname="" },
            new OptionDef{name="sync", flags=OptionDef.HAS_ARG | OptionDef.OPT_EXPERT,u=new UStruct1{func_arg=opt_sync},  help="set audio-video sync. type (type=audio/video/ext)",argname="type" },
            new OptionDef{name="autoexit", flags=OptionDef.OPT_BOOL | OptionDef.OPT_EXPERT,u=new UStruct1{off=nameof(autoexit)},  help="exit at the end",argname="" },
            new OptionDef{name="exitonkeydown", flags=OptionDef.OPT_BOOL | OptionDef.OPT_EXPERT,u=new UStruct1{off=nameof(exit_on_keydown)},  help="exit on key down",argname="" },
            new OptionDef{name="exitonmousedown",flags= OptionDef.OPT_BOOL | OptionDef.OPT_EXPERT,u=new UStruct1{off=nameof(exit_on_mousedown)},  help="exit on mouse down",argname="" },
            new OptionDef{name="loop", flags=OptionDef.OPT_INT | OptionDef.HAS_ARG | OptionDef.OPT_EXPERT,u=new UStruct1{off=nameof(loop)},  help="set number of times the playback shall be looped", argname="loop count"},
            new OptionDef{name="framedrop",flags= OptionDef.OPT_BOOL | OptionDef.OPT_EXPERT,u=new UStruct1{off=nameof(framedrop)},  help="drop frames when cpu is too slow",argname="" },
            new OptionDef{name="infbuf",flags= OptionDef.OPT_BOOL | OptionDef.OPT_EXPERT,u=new UStruct1{off=nameof(infinite_buffer)},  help="don't limit the input buffer size (useful with realtime streams)",argname="" },
            new OptionDef{name="window_title",flags= OptionDef.OPT_STRING | OptionDef.HAS_ARG,u=new UStruct1{off=nameof(window_title)},  help="set window title",argname="window title" },
            new OptionDef{name="vf",flags= OptionDef.HAS_ARG | OptionDef.OPT_EXPERT,u=new UStruct1{func_arg=opt_add_vfilter},  help="set video filters",argname="filter_graph" },
            new OptionDef{name="af",flags= OptionDef.OPT_STRING | OptionDef.HAS_ARG,u=new UStruct1{off=nameof(afilters)},  help="set audio filters",argname="filter_graph" },
            new OptionDef{name="rdftspeed", flags=OptionDef.OPT_INT | OptionDef.HAS_ARG | OptionDef.OPT_AUDIO | OptionDef.OPT_EXPERT,u=new UStruct1{off=nameof(rdftspeed)},  help="rdft speed",argname="msecs" },
            new OptionDef{name="showmode", flags=OptionDef.HAS_ARG,u=new UStruct1{func_arg=opt_show_mode},  help="select show mode (0 = video, 1 = waves, 2 = RDFT)",argname="mode" },
            new OptionDef{name="default",flags= OptionDef.HAS_ARG | OptionDef.OPT_AUDIO | OptionDef.OPT_VIDEO | OptionDef.OPT_EXPERT,u=new UStruct1{func_arg=opt_default},  help="generic catch all option",argname="" },
            new OptionDef{name="i", flags=OptionDef.OPT_BOOL,u=new UStruct1{off=nameof(dummy)},  help="read specified file",argname="input_file"},
            new OptionDef{name="codec",flags= OptionDef.HAS_ARG,u=new UStruct1{func_arg=opt_codec},  help="force decoder",argname="decoder_name" },
            new OptionDef{name="acodec",flags= OptionDef.HAS_ARG | OptionDef.OPT_STRING | OptionDef.OPT_EXPERT,u=new UStruct1{off=nameof(audio_codec_name)},  help="force audio decoder",argname="decoder_name" },
            new OptionDef{name="scodec",flags=OptionDef.HAS_ARG | OptionDef.OPT_STRING | OptionDef.OPT_EXPERT,u=new UStruct1{off=nameof(subtitle_codec_name)},  help="force subtitle decoder",argname="decoder_name" },
            new OptionDef{name="vcodec",flags=OptionDef.HAS_ARG | OptionDef.OPT_STRING | OptionDef.OPT_EXPERT,u=new UStruct1{off=nameof(video_codec_name)},  help="force video decoder",argname="decoder_name" },
            new OptionDef{name="autorotate",flags= OptionDef.OPT_BOOL,u=new UStruct1{off=nameof(autorotate)},  help="automatically rotate video",argname="" },
            null
            };
            }
        }
        #endregion
    }
}
