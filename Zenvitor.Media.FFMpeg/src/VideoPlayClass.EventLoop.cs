/*
 * Runs the player's SDL event loop and the playback machinery it drives. The public controls
 * (Play, Pause, Seek_Bar, play_resize, forward_backward_video, set_parameters and the like) mostly
 * do not act at once. Instead they store a value in a shared field such as incr, seek_bar_pos or
 * temptask and push an SDL event, which event_loop later takes in through refresh_loop_wait_event
 * and dispatches to the pause, step, seek, resize or parameter code. Timing rests on Clock values,
 * each kept as a pts plus a drift against av_gettime_relative. Each clock also has a serial, and
 * every flush packet put into a PacketQueue raises that queue's serial, so a clock set before the
 * flush reads as NaN. The packet queues are linked lists guarded by SDL mutexes and condition
 * variables, and packet_queue_start must run before puts succeed. The option handlers at the end
 * parse command-line style arguments into player fields.
 */
namespace Zenvitor.Media.FFMpeg
{
    using Zenvitor.Infrastructure.Utility;
    using System;
    using System.Globalization;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Remoting;
    using System.Threading;
    using System.Windows.Forms;

    public partial class VideoPlayClass : BaseClass
    {
        /// <summary>
        /// 事件循环
        /// </summary>
        private void event_loop(VideoState cur_stream)
        {
            // Keeps the object that was actually locked, so the finally block releases that same
            // object.
            object o = null;
            SDL.SDL_Event sdl_event = new SDL.SDL_Event();
            while (true)
            {
                // Checked before each event is taken. When playback is ending, every pending event
                // type is flushed so that commands already pushed are dropped rather than left in
                // SDL's queue.
                if (this.exit_remark == 1 || cur_stream.abort_request != 0)
                {
                    SDL.SDL_FlushEvents(SDL.SDL_EventType.SDL_FIRSTEVENT, SDL.SDL_EventType.SDL_LASTEVENT);
                    return;
                }
                // Fills sdl_event by reference. The two switches below then dispatch it.
                refresh_loop_wait_event(cur_stream, ref sdl_event);


                double pos;
                AVFormatContext ic;
                long size;
                long ts;
                bool lockTaken;
                // Handles SDL's own key and window events. Every branch that acts on an event ends
                // with continue. Only window EXPOSED and MOVED break out and reach the second
                // switch, whose default then skips them.
                switch (sdl_event.type)
                {
                    case SDL.SDL_EventType.SDL_KEYDOWN:
                        {
                            // When exit_on_keydown is set, any key ends playback through do_exit
                            // before the key is even looked at.
                            if (this.exit_on_keydown != 0)
                            {
                                do_exit(cur_stream, 0);

                                continue;
                            }
                            switch (sdl_event.key.keysym.sym)
                            {
                                // Pause() reaches this case through play_pause, which puts the
                                // wanted pause flag (1 to pause, 0 to resume) in keysym.unicode.
                                // That value is passed straight on to toggle_pause as bpause.
                                case SDL.SDL_Keycode.SDLK_p:
                                case SDL.SDL_Keycode.SDLK_SPACE:
                                    {
                                        // 暂停/继续
                                        toggle_pause(
                                            cur_stream,
                                            sdl_event.key.keysym.unicode);

                                        continue;
                                    }
                                // Resumes the stream if it is paused, then sets is1.step to 1.
                                case SDL.SDL_Keycode.SDLK_s:
                                    {
                                        // 单步执行
                                        step_to_next_frame(cur_stream);

                                        continue;
                                    }
                                case SDL.SDL_Keycode.SDLK_f:
                                    {
                                        // 全屏/还原
                                        this.toggle_full_screen(cur_stream);
                                        // Marks the stream for a refresh after toggle_full_screen
                                        // has copied in the picture box's current size.
                                        cur_stream.force_refresh = 1;
                                        continue;

                                    }
                                // Both arrows run the same code. The direction comes only from the
                                // sign of incr, which forward_backward_video stores just before it
                                // pushes the key.
                                case SDL.SDL_Keycode.SDLK_RIGHT:
                                case SDL.SDL_Keycode.SDLK_LEFT:
                                    {
                                        // With no open format context there is nothing to seek in,
                                        // so the key is ignored.
                                        if (cur_stream.ic == IntPtr.Zero)
                                        {
                                            continue;
                                        }
                                        ic = (AVFormatContext)Marshal.PtrToStructure(cur_stream.ic, typeof(AVFormatContext));
                                        // Byte-mode seeking starts from the best byte offset
                                        // known. It tries the current video position first, then
                                        // the last audio packet's position. Failing both, it asks
                                        // the I/O context for its current offset, since avio_seek
                                        // with offset 0 and whence 1 only reports the position.
                                        if (seek_by_bytes != 0)
                                        {
                                            if (cur_stream.video_stream >= 0 && cur_stream.video_current_pos >= 0)
                                            {
                                                pos = (double)cur_stream.video_current_pos;
                                            }
                                            else if (cur_stream.audio_stream >= 0 && cur_stream.audio_pkt.pos >= 0)
                                            {
                                                pos = cur_stream.audio_pkt.pos;
                                            }
                                            else
                                            {
                                                pos = AVFormatDll.avio_seek(ic.pb, 0, 1);
                                            }
                                            // Turns incr from seconds into bytes, using bit_rate/8
                                            // bytes per second or a fixed 180000.0 when the bit
                                            // rate is unknown. For example, incr 10 at 800000
                                            // bit/s becomes 1,000,000 bytes added to pos. incr
                                            // itself is overwritten here and stays in bytes until
                                            // forward_backward_video sets it again.
                                            if (ic.bit_rate == 0)
                                            {
                                                this.incr *= 180000.0;
                                            }
                                            else
                                            {
                                                this.incr = this.incr * ((double)ic.bit_rate / 8);
                                            }
                                            pos = pos + this.incr;

                                            // 改变进度条
                                            stream_seek(
                                                cur_stream,
                                                (long)pos,
                                                (long)this.incr,
                                                1);

                                            continue;
                                        }
                                        else
                                        {
                                            // Time-mode seeking works in seconds from the master
                                            // clock. If that clock is NaN, for example after a
                                            // flush changed the queue serial, it falls back to the
                                            // last seek target, which is held in microseconds.
                                            pos = this.get_master_clock(cur_stream);
                                            if (double.IsNaN(pos))
                                            {
                                                pos = (double)cur_stream.seek_pos / 1000000;
                                            }
                                            pos = pos + this.incr;
                                            // long.MinValue marks a start_time that is not set.
                                            // Otherwise the target is kept at or after the file's
                                            // start. For example, start_time 0, clock 3 s and incr
                                            // -10 give -7, which is clamped to 0.
                                            if (ic.start_time != long.MinValue && pos < (double)ic.start_time / 1000000)
                                            {
                                                pos = (double)ic.start_time / 1000000;
                                            }
                                            // Converts to microseconds for stream_seek. The
                                            // example above passes target 0 and relative step
                                            // -10,000,000.
                                            stream_seek(cur_stream, (long)(pos * 1000000), (long)(this.incr * 1000000), 0);

                                            continue;
                                        }
                                    }
                                default:
                                    continue;
                            }
                        }
                    case SDL.SDL_EventType.SDL_WINDOWEVENT:
                        {
                            switch (sdl_event.window.windowEvent)
                            {
                                case SDL.SDL_WindowEventID.SDL_WINDOWEVENT_EXPOSED:
                                case SDL.SDL_WindowEventID.SDL_WINDOWEVENT_MOVED:
                                    break;
                                // Comes either from SDL or from play_resize, which puts the new
                                // width in data1 and the height in data2.
                                case SDL.SDL_WindowEventID.SDL_WINDOWEVENT_RESIZED:
                                    {
                                        // 改变大小
                                        if (this.sdlscreen == IntPtr.Zero)
                                        {
                                            continue;
                                        }
                                        // Updates the player's screen size and the stream's
                                        // display size together, so both hold the same dimensions.
                                        this.screen_width = cur_stream.width = sdl_event.window.data1;
                                        this.screen_height = cur_stream.height = sdl_event.window.data2;
                                        // A window made from a picture box hears of no resize by itself
                                        // under X11: SDL makes its surface again at the new size.
                                        SDL.SDL_SetWindowSize(this.sdlscreen, sdl_event.window.data1, sdl_event.window.data2);
                                        cur_stream.force_refresh = 1;
                                        continue;
                                    }
                                default:
                                    continue;
                            }
                            break;
                        }
                }
                // Handles the player's own event types. Anything else reaching this point is
                // skipped by default.
                switch (sdl_event.type)
                {
                    // Allocates the picture on this thread, then releases the data1 block that
                    // came with the event using av_free.
                    case FF_ALLOC_EVENT:
                        {
                            alloc_picture(cur_stream);
                            AVUtil.av_free(sdl_event.user.data1);
                            break;
                        }
                    // Does nothing here. The loop goes back to the top, where exit_remark and
                    // abort_request decide whether to return.
                    case FF_QUIT_EVENT:
                        {
                            break;
                        }
                    // seek_bar_pos is the fraction stored by Seek_Bar. Only the value present when
                    // this event is handled is used, so several quick calls seek once to the last
                    // value.
                    case FF_SEEK_BAR_EVENT:
                        {
                            // 移动进度条

                            if (cursor_hidden != 0)
                            {
                                SDL.SDL_ShowCursor(1);
                                cursor_hidden = 0;
                            }
                            if (cur_stream.ic == IntPtr.Zero)
                            {
                                continue;
                            }
                            ic = (AVFormatContext)Marshal.PtrToStructure(cur_stream.ic, typeof(AVFormatContext));
                            cursor_last_shown = AVUtil.av_gettime_relative();
                            // Seeks by bytes when byte seeking is on or the duration is unknown
                            // (zero or less). For example, a 50,000,000-byte file at fraction 0.3
                            // seeks to byte 15,000,000.
                            if (seek_by_bytes != 0 || ic.duration <= 0)
                            {
                                size = AVFormatDll.avio_size(ic.pb);
                                stream_seek(cur_stream, (long)((double)size * this.seek_bar_pos), 0, 1);
                            }
                            else
                            {
                                // Seeks by time. The target is the fraction times the duration in
                                // AV_TIME_BASE (microsecond) units, offset by start_time when that
                                // is set. For example, a duration of 120,000,000 at fraction 0.25
                                // gives 30,000,000.
                                ts = ic.duration / 1000000;
                                pos = this.seek_bar_pos;
                                ts = (long)(pos * ic.duration);
                                if (ic.start_time != long.MinValue)
                                {
                                    ts = ts + ic.start_time;
                                }
                                stream_seek(cur_stream, ts, 0, 0);
                            }
                            finish = false;
                            break;
                        }
                    // set_parameters stores temptask and then pushes this event, so the copy into
                    // playtask happens on this loop's thread under lockobj. playtask is created on
                    // first use.
                    case FFPLAY_SET_PARAMETERS:
                        {
                            // 改变参数

                            lockTaken = false;
                            try
                            {
                                Monitor.Enter(o = lockobj, ref lockTaken);
                                if (playtask == null)
                                {
                                    playtask = new ConvertTask();
                                }
                                if (temptask != null)
                                {
                                    CommonClass.CopyValue(this.temptask, this.playtask);

                                    // A nonzero audio delay forces the global stream to sync to
                                    // the audio clock.
                                    if (temptask.adelay != 0 && g_is != null && g_is.av_sync_type != AV_SYNC.AV_SYNC_AUDIO_MASTER)
                                        g_is.av_sync_type = AV_SYNC.AV_SYNC_AUDIO_MASTER;

                                    // Flags playtask so whatever reads it knows the copied values
                                    // are new.
                                    playtask.change = true;

                                }
                            }
                            finally
                            {
                                if (lockTaken)
                                {
                                    Monitor.Exit(o);
                                }
                            }
                            break;
                        }
                    // Mouse, quit and other SDL events not listed above are ignored.
                    default:
                        {
                            continue;
                        }
                }
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////////
        //播放，暂停，停止状态
        public void stream_toggle_pause(VideoState is1, uint bpause)
        {
            // Runs whenever the stream is currently paused, whatever bpause asks for. It pushes
            // frame_timer forward by now minus the video clock's last update, because pts_drift -
            // pts equals -last_updated. For example, a clock last updated at wall time 10.0 and
            // resumed at 13.5 adds 3.5 to frame_timer.
            if (is1.paused != 0)
            {
                is1.frame_timer = is1.frame_timer + (AVUtil.av_gettime_relative() / (double)1000000 + is1.vidclk.pts_drift - is1.vidclk.pts);
                // Unless read_pause_return holds -38, this clears the video clock's paused flag.
                // set_clock then re-bases the clock at its current reading.
                if (is1.read_pause_return != -38)
                {
                    is1.vidclk.paused = 0;
                }
                set_clock(ref is1.vidclk, get_clock(ref is1.vidclk), is1.vidclk.serial.Serial);
            }
            // The external clock is re-based at its current reading before its paused flag
            // changes, so it continues from the same value whether it freezes or runs on.
            set_clock(ref is1.extclk, get_clock(ref is1.extclk), is1.extclk.serial.Serial);
            is1.extclk.paused = (int)bpause;
            // The stream and all three clocks end up with the same pause flag.
            is1.paused = is1.audclk.paused = is1.vidclk.paused = (int)bpause;
        }

        /// <summary>
        /// Runs under CommonClass.pic_lock. It flips is_full_screen, copies the picture box's
        /// current size into both the stream and the screen size fields, and calls
        /// SDL_SetWindowFullscreen with the MAXIMIZED window flag when a window exists.
        /// </summary>
        public void toggle_full_screen(VideoState is1)
        {
            int height;
            int width;
            bool lockTaken = false;
            object o = null;
            try
            {
                Monitor.Enter(o = CommonClass.pic_lock, ref lockTaken);
                this.is_full_screen = !this.is_full_screen;

                height = this.picBox.Height;
                width = this.picBox.Width;
                is1.height = height;
                is1.width = width;
                this.screen_width = width;
                this.screen_height = height;
                if (sdlscreen != IntPtr.Zero)
                {
                    SDL.SDL_SetWindowFullscreen(sdlscreen, (uint)SDL.SDL_WindowFlags.SDL_WINDOW_MAXIMIZED);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(o);
                }
            }
        }

        /// <summary>
        /// Clearing step after the pause change cancels any pending single-frame step.
        /// </summary>
        public void toggle_pause(VideoState is1, uint bpause)
        {
            stream_toggle_pause(is1, bpause);
            is1.step = 0;
        }

        /// <summary>
        /// Same as toggle_pause with bpause 0. It always resumes and cancels any pending step.
        /// </summary>
        public void toggle_unpause(VideoState is1)
        {
            stream_toggle_pause(is1, 0);
            is1.step = 0;
        }
        /// <summary>
        /// A paused stream is resumed first, and then step is set to 1.
        /// </summary>
        private void step_to_next_frame(VideoState is1)
        {
            if (is1.paused != 0)
            {
                stream_toggle_pause(is1, 0);
            }
            is1.step = 1;
        }

        /// <summary>
        /// Switches to the next usable stream of codec_type after the last one used, wrapping
        /// around at the end. For audio and subtitles it stays inside the program that holds the
        /// current video stream. If it comes back to the starting stream, nothing changes.
        /// Otherwise the current component of that type is closed and the new stream index is
        /// opened.
        /// </summary>
        private void stream_cycle_channel(VideoState is1, AVMediaType codec_type)
        {
            int video_stream;
            int num;
            int num1;
            IntPtr program = IntPtr.Zero;
            AVProgram aVProgram = new AVProgram();
            AVFormatContext aVFormatContext = (AVFormatContext)Marshal.PtrToStructure(is1.ic, typeof(AVFormatContext));
            uint uint32 = aVFormatContext.nb_streams;

            // nb_streams is unsigned, so this returns only when there are no streams at all.
            if (aVFormatContext.nb_streams <= 0)
            {

                return;
            }
            if (codec_type == AVMediaType.AVMEDIA_TYPE_VIDEO)
            {
                video_stream = is1.last_video_stream;

            }
            else if (codec_type == AVMediaType.AVMEDIA_TYPE_AUDIO)
            {
                video_stream = is1.last_audio_stream;

            }
            else
            {
                video_stream = is1.last_subtitle_stream;

            }
            num = video_stream;
            // Limits the search to the video stream's program. video_stream becomes the starting
            // stream's position in the program's index list, or -1 if it is absent, and uint32
            // becomes the program's stream count. For example, with a list [0,2,5] and last audio
            // stream 2, the start is position 1 and the next candidate is stream 5.
            if (codec_type != AVMediaType.AVMEDIA_TYPE_VIDEO && is1.video_stream != -1)
            {
                program = AVFormatDll.av_find_program_from_stream(is1.ic, IntPtr.Zero, is1.video_stream);
                if (program != IntPtr.Zero)
                {
                    aVProgram = (AVProgram)Marshal.PtrToStructure(program, typeof(AVProgram));
                    uint32 = aVProgram.nb_stream_indexes;
                    video_stream = 0;
                    while ((long)video_stream < (long)uint32)
                    {
                        // stream_index is an array of 4-byte integers, so entry i is read at
                        // offset i*4.
                        if (Marshal.ReadInt32(aVProgram.stream_index, video_stream * 4) == num)
                        {
                            break;
                        }
                        video_stream = video_stream + 1;
                    }
                    if ((long)video_stream == (long)uint32)
                    {
                        video_stream = -1;
                    }
                    num = video_stream;
                }
            }
            IntPtr[] intPtrArray = new IntPtr[aVFormatContext.nb_streams];
            Marshal.Copy(aVFormatContext.streams, intPtrArray, 0, (int)aVFormatContext.nb_streams);
            // Steps through positions one at a time. When it reaches the count, subtitles turn off
            // (-1). Other types return if no starting position was found, or else wrap to 0.
            do
            {
                num = num + 1;
                if ((long)num >= (long)uint32)
                {
                    if (codec_type == AVMediaType.AVMEDIA_TYPE_SUBTITLE)
                    {
                        num = num1 = -1;
                        is1.last_subtitle_stream = -1;
                        break;
                    }
                    else if (video_stream == -1)
                    {
                        return;
                    }
                    else
                    {
                        num = 0;
                    }
                }
                // Getting back to the starting position means no other stream qualified, so the
                // current stream stays.
                if (num == video_stream)
                {
                    return;
                }
                // Maps a position in the program's list to a real stream index. Without a program,
                // the position already is the index.
                num1 = num;
                if (program != IntPtr.Zero)
                {
                    num1 = Marshal.ReadInt32(aVProgram.stream_index, num * 4);
                }
                AVStream aVStream = (AVStream)Marshal.PtrToStructure(intPtrArray[num1], typeof(AVStream));
                AVCodecContext aVCodecContext = (AVCodecContext)Marshal.PtrToStructure(aVStream.codec, typeof(AVCodecContext));
                if (aVCodecContext.codec_type != codec_type)
                {
                    continue;
                }
                switch (codec_type)
                {
                    case AVMediaType.AVMEDIA_TYPE_VIDEO:
                    case AVMediaType.AVMEDIA_TYPE_SUBTITLE:
                        {
                            break;
                        }
                    // An audio stream is accepted only if both its sample rate and its channel
                    // count are nonzero.
                    case AVMediaType.AVMEDIA_TYPE_AUDIO:
                        {
                            if (aVCodecContext.sample_rate != 0 && aVCodecContext.channels != 0)
                            {

                                break;
                            }
                            continue;
                        }
                    default:
                        {
                            continue;
                        }
                }
                break;
            }
            while (true);
            // For subtitles, num1 may be -1 here, after last_subtitle_stream was cleared on
            // wrap-around.
            stream_component_close(is1, codec_type);
            stream_component_open(is1, num1);
        }

        /// <summary>
        /// Cycles show_mode through its three values. Mode 0 is taken only when video is allocated,
        /// and the other two only when audio is allocated. Stopping when it comes back to the
        /// current mode means no mode change is possible. For example, mode 0 with audio allocated
        /// moves to 1. On a change, the display rectangle is filled with the black draw color set
        /// first.
        /// </summary>
        private void toggle_audio_display(VideoState is1)
        {
            SDL.SDL_SetRenderDrawColor(sdlRender, 0, 0, 0, 255);
            ShowMode showMode = is1.show_mode;
            do
            {
                showMode = (ShowMode)(((int)showMode + 1) % 3);
                if (showMode == is1.show_mode)
                {
                    break;
                }
                else if (showMode == 0)
                {
                    if (is1.video_alloc)
                    {
                        break;
                    }
                }
                else if (is1.audio_alloc)
                {
                    break;
                }
            }
            while (true);
            if (is1.show_mode != showMode)
            {
                fill_rectangle(is1.xleft, is1.ytop, is1.width, is1.height, 1);
                is1.force_refresh = 1;
                is1.show_mode = showMode;
            }
        }

        private void seek_chapter(VideoState is1, int incr)
        {
            // Current position in microseconds from the master clock, compared below against each
            // chapter's start in that chapter's own time base.
            long num = (long)(this.get_master_clock(is1) * 1000000);
            int num1;
            AVFormatContext aVFormatContext = (AVFormatContext)Marshal.PtrToStructure(is1.ic, typeof(AVFormatContext));
            if (aVFormatContext.nb_chapters == 0)
            {

                return;
            }
            IntPtr[] intPtrArray = new IntPtr[aVFormatContext.nb_chapters];
            if (aVFormatContext.nb_chapters > 0)
            {
                Marshal.Copy(aVFormatContext.chapters, intPtrArray, 0, (int)aVFormatContext.nb_chapters);
            }
            int num2 = 0;
            // Finds the first chapter that starts after the current time and steps back one,
            // giving the chapter now playing. For example, with chapters at 0, 60 and 120 s and a
            // clock at 75 s, the loop stops at index 2 and leaves index 1.
            while ((long)num2 < (long)aVFormatContext.nb_chapters)
            {
                AVChapter aVChapter = (AVChapter)Marshal.PtrToStructure(intPtrArray[num2], typeof(AVChapter));
                if (AVUtil.av_compare_ts(num, AVUtil.AV_TIME_BASE_Q(), aVChapter.start, aVChapter.time_base) < 0)
                {
                    num2--;
                    break;
                }
                else
                {
                    num2 = num2 + 1;
                }
            }

            // Moves by incr chapters, never below the first. For example, index 1 with incr +1
            // seeks to the 120 s chapter, converted to microseconds. A result at or past the
            // chapter count seeks nowhere.
            num1 = num2 + incr;
            num1 = CommonClass.FFMAX(num1, 0);
            if (num1 >= aVFormatContext.nb_chapters)

            {
                return;
            }

            AVChapter aVChapter1 = (AVChapter)Marshal.PtrToStructure(intPtrArray[num1], typeof(AVChapter));
            this.stream_seek(is1, AVUtil.av_rescale_q(aVChapter1.start, aVChapter1.time_base, AVUtil.AV_TIME_BASE_Q()), 0, 0);
        }

        /// <summary>
        /// A fresh serial set to -1 will not match the queue's serial, so get_clock returns NaN
        /// until the clock is set with a current serial.
        /// </summary>
        private void init_clock(ref Clock c, SerialClass queue_serial)
        {
            c.speed = 1;
            c.paused = 0;
            c.queue_serial = queue_serial;
            c.serial = new SerialClass();
            set_clock(ref c, double.NaN, -1);
        }

        /// <summary>
        /// Stamps the clock with the current relative time in seconds.
        /// </summary>
        private void set_clock(ref Clock c, double pts, int serial)
        {
            double num = (double)AVUtil.av_gettime_relative() / 1000000;
            set_clock_at(ref c, pts, serial, num);
        }

        /// <summary>
        /// Stores pts as an offset from wall time, so a later reading is drift plus now. For
        /// example, pts 5.0 set at time 100.0 gives a drift of -95, which reads 7.0 at time 102.0.
        /// </summary>
        private void set_clock_at(ref Clock c, double pts, int serial, double time)
        {
            c.pts = pts;
            c.last_updated = time;
            c.pts_drift = c.pts - time;
            c.serial.Serial = serial;
        }

        /// <summary>
        /// Copies the slave clock into c only when the slave has a value and c is either NaN or
        /// more than AV_NOSYNC_THRESHOLD seconds away from it.
        /// </summary>
        private void sync_clock_to_slave(ref Clock c, ref Clock slave)
        {
            double clock = get_clock(ref c);
            double num = get_clock(ref slave);
            if (!double.IsNaN(num))
            {
                if (double.IsNaN(clock) || Math.Abs(clock - num) > AV_NOSYNC_THRESHOLD)
                {
                    set_clock(ref c, num, slave.serial.Serial);
                }
            }
        }

        /// <summary>
        /// Returns NaN when the queue has been flushed since the clock was set, and the frozen pts
        /// while paused. Otherwise it returns the drift plus now, corrected for speed. For example,
        /// pts 5 set at 100 with speed 0.9 reads -95 + 110 - 10*0.1 = 14.0 at time 110.
        /// </summary>
        private double get_clock(ref Clock c)
        {
            if (c.queue_serial.Serial != c.serial.Serial)
            {
                return double.NaN;
            }
            else if (c.paused != 0)
            {
                return c.pts;
            }
            else
            {
                double num = (double)AVUtil.av_gettime_relative() / 1000000;
                return c.pts_drift + num - (num - c.last_updated) * (1 - c.speed);
            }
        }

        /// <summary>
        /// Reads whichever clock get_master_sync_type picks. The result can be NaN.
        /// </summary>
        private double get_master_clock(VideoState is1)
        {
            double clock;
            switch (get_master_sync_type(is1))
            {
                case AV_SYNC.AV_SYNC_VIDEO_MASTER:
                    {
                        clock = get_clock(ref is1.vidclk);
                        break;
                    }
                case AV_SYNC.AV_SYNC_AUDIO_MASTER:
                    {
                        clock = get_clock(ref is1.audclk);
                        break;
                    }
                default:
                    {
                        clock = get_clock(ref is1.extclk);
                        break;
                    }
            }
            return clock;
        }

        /// <summary>
        /// An empty audio queue always gives video master. A video-master request falls back to
        /// audio when no video is allocated. An audio-master request falls back to the external
        /// clock when no audio is allocated. Any other setting uses the external clock.
        /// </summary>
        private AV_SYNC get_master_sync_type(VideoState is1)
        {
            AV_SYNC aV_SYNC;
            if (is1.audioq.nb_packets == 0)
            {
                return AV_SYNC.AV_SYNC_VIDEO_MASTER;
            }
            else if (is1.av_sync_type == AV_SYNC.AV_SYNC_VIDEO_MASTER)
            {
                aV_SYNC = !is1.video_alloc ? AV_SYNC.AV_SYNC_AUDIO_MASTER : AV_SYNC.AV_SYNC_VIDEO_MASTER;
                return aV_SYNC;
            }
            else if (is1.av_sync_type == AV_SYNC.AV_SYNC_AUDIO_MASTER)
            {
                aV_SYNC = !is1.audio_alloc ? AV_SYNC.AV_SYNC_EXTERNAL_CLOCK : AV_SYNC.AV_SYNC_AUDIO_MASTER;
                return aV_SYNC;
            }
            else
            {
                return AV_SYNC.AV_SYNC_EXTERNAL_CLOCK;
            }
        }

        private void check_external_clock_speed(VideoState is1)
        {
            // If any active queue holds 2 packets or fewer, the external clock slows by 0.001,
            // down to a floor of 0.9. If every active queue holds more than 10, it speeds up by
            // 0.001, up to a ceiling of 1.01.
            if (is1.video_stream >= 0 && is1.videoq.nb_packets <= 2 || is1.audio_stream >= 0 && is1.audioq.nb_packets <= 2)
            {
                this.set_clock_speed(ref is1.extclk, CommonClass.FFMAX(0.9, is1.extclk.speed - 0.001));
                return;
            }
            if (is1.video_stream < 0 || is1.videoq.nb_packets > 10)
            {
                if (is1.audio_stream < 0 || is1.audioq.nb_packets > 10)
                {
                    set_clock_speed(ref is1.extclk, CommonClass.FFMIN(1.01, is1.extclk.speed + 0.001));
                    return;
                }
            }
            // Otherwise the speed moves 0.001 back toward 1, since (1-speed)/|1-speed| is just the
            // sign. For example, 0.95 becomes 0.951.
            double speed = is1.extclk.speed;
            if (speed != 1)
            {
                set_clock_speed(ref is1.extclk, speed + 0.001 * (1 - speed) / Math.Abs(1 - speed));
            }
        }

        /// <summary>
        /// Re-basing before the speed changes makes the time already elapsed count at the old
        /// speed, so the clock does not jump.
        /// </summary>
        private void set_clock_speed(ref Clock c, double speed)
        {
            set_clock(ref c, get_clock(ref c), c.serial.Serial);
            c.speed = speed;
        }

        /// <summary>
        /// Packets other than flush_pkt are duplicated with av_dup_packet before queueing, and a
        /// failed insert frees that copy. flush_pkt is recognised with Equals and is queued as it
        /// is.
        /// </summary>
        private int packet_queue_put(ref PacketQueue q, ref AVPacket pkt)
        {
            int num;
            if (!pkt.Equals(flush_pkt))
            {
                if (AVCodecDll.av_dup_packet(ref pkt) < 0)
                {

                    return -1;
                }

            }
            SDL.SDL_LockMutex(q.mutex);
            num = packet_queue_put_private(ref q, ref pkt);
            SDL.SDL_UnlockMutex(q.mutex);
            if (!pkt.Equals(flush_pkt) && num < 0)
            {
                AVCodecDll.av_free_packet(ref pkt);
            }
            return num;
        }

        /// <summary>
        /// Queues an empty packet (null data, size 0) tagged with stream_index.
        /// </summary>
        private int packet_queue_put_nullpacket(ref PacketQueue q, int stream_index)
        {
            AVPacket aVPacket = new AVPacket();
            AVCodecDll.av_init_packet(ref aVPacket);
            aVPacket.data = IntPtr.Zero;
            aVPacket.size = 0;
            aVPacket.stream_index = stream_index;
            return packet_queue_put(ref q, ref aVPacket);
        }

        /// <summary>
        /// abort_request starts at 1, so every put fails until packet_queue_start clears it.
        /// </summary>
        private void packet_queue_init(out PacketQueue q)
        {
            q = default(PacketQueue);
            q.mutex = SDL.SDL_CreateMutex();
            q.cond = SDL.SDL_CreateCond();
            q.abort_request = 1;
            q.serial = new SerialClass();
        }

        /// <summary>
        /// Under the queue mutex, frees each queued packet and resets the list, count and size to
        /// empty.
        /// </summary>
        private void packet_queue_flush(ref PacketQueue q)
        {
            MyAVPacketList myAVPacketList;
            try
            {
                SDL.SDL_LockMutex(q.mutex);
                for (myAVPacketList = q.first_pkt; myAVPacketList != null; myAVPacketList = myAVPacketList)
                {
                    MyAVPacketList myAVPacketList1 = myAVPacketList.next;
                    AVCodecDll.av_free_packet(ref myAVPacketList.pkt);
                    myAVPacketList = null;
                    myAVPacketList = myAVPacketList1;

                }
                q.last_pkt = null;
                q.first_pkt = null;
                q.nb_packets = 0;

                q.size = 0;
                SDL.SDL_UnlockMutex(q.mutex);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Flushes first, then destroys the mutex and condition variable. The queue cannot be
        /// locked again afterwards.
        /// </summary>
        private void packet_queue_destroy(ref PacketQueue q)
        {
            packet_queue_flush(ref q);
            SDL.SDL_DestroyMutex(q.mutex);
            SDL.SDL_DestroyCond(q.cond);
        }

        /// <summary>
        /// Signals the condition so a reader waiting in packet_queue_get wakes, sees the abort and
        /// returns -1.
        /// </summary>
        private void packet_queue_abort(ref PacketQueue q)
        {
            SDL.SDL_LockMutex(q.mutex);
            q.abort_request = 1;
            SDL.SDL_CondSignal(q.cond);
            SDL.SDL_UnlockMutex(q.mutex);
        }

        /// <summary>
        /// Clears the abort flag and queues flush_pkt, which raises the queue serial so readers can
        /// tell packets after the start from earlier ones.
        /// </summary>
        private void packet_queue_start(ref PacketQueue q)
        {
            SDL.SDL_LockMutex(q.mutex);
            q.abort_request = 0;
            packet_queue_put_private(ref q, ref flush_pkt);
            SDL.SDL_UnlockMutex(q.mutex);
        }

        /// <summary>
        /// Callers must hold q.mutex. It returns -1 once the queue is aborted.
        /// </summary>
        private int packet_queue_put_private(ref PacketQueue q, ref AVPacket pkt)
        {
            if (q.abort_request != 0)
            {
                return -1;
            }
            else
            {
                MyAVPacketList myAVPacketList = new MyAVPacketList();
                if (myAVPacketList == null)
                {
                    Log.E("error on create AVPacketList");
                    return -1;
                }
                else
                {
                    myAVPacketList.pkt = pkt;
                    myAVPacketList.next = null;
                    // The serial is raised before the entry is stamped, so the flush entry carries
                    // the new serial. For example, serial 3 gives the flush packet 4, and later
                    // packets also get 4.
                    if (pkt.Equals(flush_pkt))
                    {
                        q.serial.Serial = q.serial.Serial + 1;
                    }
                    myAVPacketList.serial = q.serial.Serial;

                    if (q.last_pkt == null)
                    {
                        q.first_pkt = myAVPacketList;
                    }
                    else
                    {
                        q.last_pkt.next = myAVPacketList;
                    }
                    q.last_pkt = myAVPacketList;
                    q.nb_packets = q.nb_packets + 1;
                    // Each entry counts its packet size plus a fixed 4, and packet_queue_get
                    // subtracts the same amount.
                    q.size = q.size + (myAVPacketList.pkt.size + 4);
                    SDL.SDL_CondSignal(q.cond);
                    return 0;
                }

            }
        }

        /// <summary>
        /// Returns 1 with the oldest packet, 0 if the queue is empty and block is 0, or -1 once
        /// aborted. A blocking call waits on the condition in 10 ms slices and rechecks abort each
        /// time. serial, if given, receives the packet's serial.
        /// </summary>
        private int packet_queue_get(ref PacketQueue q, ref AVPacket pkt, int block, SerialClass serial)
        {
            int flag;
            SDL.SDL_LockMutex(q.mutex);
            while (true)
            {
                if (q.abort_request != 0)
                {
                    flag = -1;
                    break;
                }
                else
                {
                    MyAVPacketList myAVPacketList = q.first_pkt;
                    if (myAVPacketList != null)
                    {
                        q.first_pkt = myAVPacketList.next;
                        if (q.first_pkt == null)
                        {
                            q.last_pkt = null;
                        }
                        q.nb_packets = q.nb_packets - 1;
                        q.size = q.size - (myAVPacketList.pkt.size + 4);
                        pkt = myAVPacketList.pkt;
                        if (serial != null)
                        {
                            serial.Serial = myAVPacketList.serial;
                        }
                        myAVPacketList = null;
                        flag = 1;
                        break;
                    }
                    else
                    {
                        if (block == 0)
                        {
                            flag = 0;
                            break;
                        }
                        SDL.SDL_CondWaitTimeout(q.cond, q.mutex, 10);

                    }
                }
            }
            SDL.SDL_UnlockMutex(q.mutex);
            return flag;
        }

        /// <summary>
        /// 播放
        /// </summary>
        /// <returns></returns>
        public int Play()
        {
            // From Paused or Stopped it calls toggle_pause directly rather than pushing an event.
            // From Initialized it only clears paused. Either way the state becomes Playing and it
            // returns 0.
            if (g_is != null)
            {
                if (_playState == PlayState.Initialized || _playState == PlayState.Paused || _playState == PlayState.Stopped)
                {
                    if (_playState != PlayState.Initialized && _playState != PlayState.Initializing)
                    {
                        toggle_pause(g_is, 0);
                    }
                    else
                    { g_is.paused = 0; }

                    _playState = PlayState.Playing;

                    return 0;
                }
            }
            // Returns -1 when the state is 0, PlayFailed or Initializing, and 0 otherwise, for
            // example when already Playing or when there is no g_is.
            if (_playState == 0 || _playState == PlayState.PlayFailed || _playState == PlayState.Initializing)
            {

                return -1;
            }

            return 0;
        }
        /// <summary>
        /// 暂停
        /// </summary>
        /// <returns></returns>
        public int Pause()
        {
            // Only a Playing player is paused. The state becomes Paused at once, although the
            // pause itself is applied later when the loop handles the pushed event.
            if (_playState == PlayState.Playing)
            {
                play_pause(1);
                _playState = PlayState.Paused;

                return 0;
            }
            else if (_playState == 0 || _playState == PlayState.PlayFailed || _playState == PlayState.Stopped)
            {

                return -1;
            }


            return 0;
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            // Pause only queues an event, while Quit calls do_exit at once.
            Pause();
            Quit();
        }

        /// <summary>
        /// 改变转换参数
        /// </summary>
        public bool set_parameters(ConvertTask task)
        {
            // Nothing is stored or pushed before SDL is initialised, and the return value reports
            // whether the request was queued. temptask is set before the push so the loop finds it
            // when it handles the event.
            if (sdl_init_done)
            {
                SDL.SDL_Event sdlevent=new SDL.SDL_Event();
                sdlevent.type = FFPLAY_SET_PARAMETERS;
                temptask = task;
                SDL.SDL_PushEvent(ref sdlevent);
            }

            return sdl_init_done;
        }

        /// <summary>
        /// Reads the last task given to set_parameters, not the copy in playtask, and returns 0.0
        /// when none was given.
        /// </summary>
        public double GetCurrentAspect() {
            if (temptask != null)
            {
                return temptask.in_aspect_ratio;
            }
            else
            {
                return 0.0;
            }
        
        }

        /// <summary>
        /// 暂停/继续
        /// </summary>
        /// <param name="bpause"></param>
        public void play_pause(uint bpause)
        {
            // Pretends to press 'p', with bpause carried in keysym.unicode.
            SDL.SDL_Event sdl_event = new SDL.SDL_Event();
            sdl_event.type = SDL.SDL_EventType.SDL_KEYDOWN;
            sdl_event.key.keysym.sym = SDL.SDL_Keycode.SDLK_p;
            sdl_event.key.keysym.unicode = bpause;
            SDL.SDL_PushEvent(ref sdl_event);
        }

        /// <summary>
        /// 结束
        /// </summary>
        public void Quit()
        {
            do_exit(g_is, 0);
        }

        /// <summary>
        /// 进度条
        /// </summary>
        /// <param name="pos"></param>
        public void Seek_Bar(double pos)
        {
            // pos is the fraction of the duration (or of the file size in byte mode) that the loop
            // seeks to.
            SDL.SDL_Event sdl_event= new SDL.SDL_Event();
            sdl_event.type = FF_SEEK_BAR_EVENT;
            this.seek_bar_pos = pos;
            SDL.SDL_PushEvent(ref sdl_event);
        }

        /// <summary>
        /// 设置全屏/非全屏状态
        /// </summary>
        public void play_fullcreen()
        {
            // Pretends to press 'f', so the full-screen toggle runs on the loop thread.
            SDL.SDL_Event sdl_event = new SDL.SDL_Event();
            sdl_event.type = SDL.SDL_EventType.SDL_KEYDOWN;
            sdl_event.key.keysym.sym = SDL.SDL_Keycode.SDLK_f;
            SDL.SDL_PushEvent(ref sdl_event);

        }

        /// <summary>
        /// Builds a resize window event that the loop handles exactly like one from SDL.
        /// </summary>
        public void play_resize(int width, int height)
        {
            SDL.SDL_Event sdl_event = new SDL.SDL_Event();
            sdl_event.type = SDL.SDL_EventType.SDL_WINDOWEVENT;
            sdl_event.window.windowEvent = SDL.SDL_WindowEventID.SDL_WINDOWEVENT_RESIZED;
            sdl_event.window.data1 = width;
            sdl_event.window.data2 = height;

            SDL.SDL_PushEvent(ref sdl_event);
        }

        public void audio_volume(int pos)
        {
            int num= ((int)(pos / 100.0 * 128));

            if (num < 0)
            {
                num = 0;
            }
            else if (num > 128)
            {
                num = 128;
            }

            // Maps a 0–100 value onto 0–128. For example, 50 gives 64 and 100 gives 128.
            volume_bar_pos = (int)(pos / 100.0 * 128);
        }

        public void forward_backward_video(int duration)
        {
            SDL.SDL_Event sdl_event = new SDL.SDL_Event();

            sdl_event.type = SDL.SDL_EventType.SDL_KEYDOWN;

            // A positive duration seeks forward. Zero or a negative value uses the left arrow, and
            // incr holds the signed step in seconds.
            if (duration > 0)
            {
                sdl_event.key.keysym.sym = SDL.SDL_Keycode.SDLK_RIGHT;
            }

            else
            {
                sdl_event.key.keysym.sym = SDL.SDL_Keycode.SDLK_LEFT;
            }
            this.incr = duration;
            SDL.SDL_PushEvent(ref sdl_event);
        }

        public void step_to_next_frame()
        {
            // Pretends to press 's', so a one-frame step runs on the loop thread.
            SDL.SDL_Event sdl_event = new SDL.SDL_Event();
            sdl_event.type = SDL.SDL_EventType.SDL_KEYDOWN;
            sdl_event.key.keysym.sym = SDL.SDL_Keycode.SDLK_s;
            SDL.SDL_PushEvent(ref sdl_event);
        }

        #region 参数转换处理

        private int opt_input_file(OptionsContext optctx, string filename)
        {
            // Only one input file is accepted. A second name is logged and rejected.
            if (!string.IsNullOrEmpty(this.input_filename))
            {
                Infrastructure.Utility.Log.E("Argument '" + filename + "' provided as input filename, but '" + this.input_filename + "' was already specified.");
                return -1;
            }
            else
            {
                // "-" is turned into the "pipe:" input name.
                if (string.Compare(filename, "-") == 0)
                {
                    filename = "pipe:";
                }
                this.input_filename = filename;
                return 0;
            }
        }

        private int opt_frame_size(OptionsContext optctx, string opt, string arg, BaseClass obj)
        {
            // Passes the argument on as the video_size option.
            return FFmpegOption.opt_default(null, "video_size", arg, this);
        }

        private int opt_width(OptionsContext optctx, string opt, string arg, BaseClass obj)
        {
            var dbl = 0.0;
            // Accepts a number from 1 to int.MaxValue as the screen width.
            if (CMDUtils.parse_number_or_die(opt, arg, 1024, 1, int.MaxValue, out dbl) == -1)
            {
                return -1;
            }
            else
            {
                this.screen_width = (int)dbl;
                return 0;
            }
        }

        private int opt_height(OptionsContext optctx, string opt, string arg, BaseClass obj)
        {
            var dbl = 0.0;
            // Accepts a number from 1 to int.MaxValue as the screen height.
            if (CMDUtils.parse_number_or_die(opt, arg, 1024, 1, int.MaxValue, out dbl) == -1)
            {
                return -1;
            }
            else
            {
                this.screen_height = (int)dbl;
                return 0;
            }
        }

        private int opt_format(OptionsContext optctx, string opt, string arg, BaseClass obj)
        {
            // Looks up the input format by name. An unknown name is logged and returns -22.
            this.file_iformat = AVFormatDll.av_find_input_format(arg);
            if (this.file_iformat == IntPtr.Zero)
            {
                Infrastructure.Utility.Log.E("Unknown input format: " + arg);
                return -22;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Sets the stream number wanted for type, read as an OPT_INT field is.
        /// </summary>
        private int opt_wanted_stream(AVMediaType type, string opt, string arg)
        {
            double num;
            if (CMDUtils.parse_number_or_die(opt, arg, OptionDef.OPT_INT, int.MinValue, int.MaxValue, out num) < 0)
                return -1;
            // wanted_stream is indexed by the media type's numeric value.
            wanted_stream[(int)type] = (int)num;
            return 0;
        }

        private int opt_frame_pix_fmt(OptionsContext optctx, string opt, string arg, BaseClass obj)
        {
            // Passes the argument on as the pixel_format option.
            return FFmpegOption.opt_default(null, "pixel_format", arg, this);
        }

        private int opt_default(OptionsContext optctx, string opt, string arg, BaseClass obj)
        {

            // Forwards any other option name and value to FFmpegOption.opt_default unchanged.
            return FFmpegOption.opt_default(null, opt, arg, this);
        }

        private int opt_sync(OptionsContext optctx, string opt, string arg, BaseClass obj)
        {
            // Accepts only the exact strings audio, video and ext. Anything else is logged and
            // returns -1.
            if (string.Compare(arg, "audio") == 0)
            {
                av_sync_type = AV_SYNC.AV_SYNC_AUDIO_MASTER;
            }
            else if (string.Compare(arg, "video") == 0)
            {
                av_sync_type = AV_SYNC.AV_SYNC_VIDEO_MASTER;
            }
            else if (string.Compare(arg, "ext") == 0)
            {
                av_sync_type = AV_SYNC.AV_SYNC_EXTERNAL_CLOCK;
            }
            else
            {
                Log.E(string.Format("Unknown value for {0}: {1}", opt, arg));
                return -1;
            }

            return 0;
        }

        private int opt_seek(OptionsContext optctx, string opt, string arg, BaseClass obj)
        {

            var min = long.MinValue;
            // The text of long.MinValue sets the not-set marker directly. Otherwise the argument
            // is parsed as a time, and start_time is reset to 0 if parsing fails.
            if (string.Compare(arg, min.ToString(CultureInfo.InvariantCulture)) == 0)
            {
                start_time = long.MinValue;
                return 0;
            }
            if (CMDUtils.parse_time_or_die(opt, arg, 1, out start_time, null) == -1)
            {
                start_time = 0;
                return -1;
            }

            return 0;
        }

        private int opt_duration(OptionsContext optctx, string opt, string arg, BaseClass obj)
        {
            var min = long.MinValue;
            // Same handling as opt_seek, applied to duration.
            if (string.Compare(arg, min.ToString(CultureInfo.InvariantCulture)) == 0)
            {
                duration = long.MinValue;
                return 0;
            }
            if (CMDUtils.parse_time_or_die(opt, arg, 1, out duration, null) == -1)
            {
                duration = 0;
                return -1;
            }

            return 0;
        }

        #endregion
    }

}
