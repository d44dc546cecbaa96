/*
 * Runs the demux side of the player. read_thread opens the input named in the shared VideoState
 * g_is and picks one audio, video and subtitle stream. It opens their decoders through
 * stream_component_open, which starts each packet queue and the video and subtitle decoding
 * threads. It then loops, reading packets into those queues while handling pause changes, seek
 * requests from stream_seek, attached pictures, queue limits, end of input and looping. The
 * continue_read_thread condition lets other code cut short its timed waits. When an abort is
 * requested, each opened stream is closed through stream_component_close and the format context is
 * released.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Zenvitor.Infrastructure.Utility;

namespace Zenvitor.Media.FFMpeg
{
    public partial class VideoPlayClass : BaseClass
    {
        // Holds the interrupt callback delegate so it stays reachable while native code uses it.
        private object interrupt_cb_holder;

        //thread
        private int read_thread(Object arg)
        {
            // The thread works on the shared state g_is; the arg parameter is not read.
            VideoState is1 = g_is;
            int err,i, ret;
            // One slot per media type, indexed by AVMediaType; -1 means no stream was chosen for
            // that type.
            int[] st_index = new int[(int)AVMediaType.AVMEDIA_TYPE_NB];
            AVPacket pkt = new AVPacket();

            // eof records that end of input has already been marked in the queues, so the empty
            // packets are queued once per end; a successful read or a seek clears it.
            int eof = 0;
            bool pkt_in_play_range = false;
            IntPtr[] opts;
            uint orig_nb_streams;

            // This mutex is local, so only the timed waits below lock it; it just pairs with
            // continue_read_thread so a signal can end a 10 ms wait early.
            IntPtr errStruct = SDL.SDL_CreateMutex();
            Int64 pkt_ts;
            for (int x = 0; x < (int)AVMediaType.AVMEDIA_TYPE_NB; x++)
                st_index[x] = -1;
            if (is1 == null)
            {
                Log.E("read_thread is1 null");
                this.do_exit(null, -1);
                return -1;
            }
            // Both current and last indices start at -1; the close block at the end and
            // stream_component_close rely on -1 meaning not opened.
            is1.last_video_stream = is1.video_stream = -1;
            is1.last_audio_stream = is1.audio_stream = -1;
            is1.last_subtitle_stream = is1.subtitle_stream = -1;

            ///<remarks>
            ///init a avformat_context
            ///</remarks>
            try
            {
                is1.ic = AVFormatDll.avformat_alloc_context();
                // The native struct is copied out, given the interrupt delegate and copied back;
                // the delegate is also stored in interrupt_cb_holder so the garbage collector
                // keeps it alive while native code may call it.
                AVFormatContext ic = (AVFormatContext)Marshal.PtrToStructure(is1.ic, typeof(AVFormatContext));
                ic.interrupt_callback.callback = this.decode_interrupt_cb;
                this.interrupt_cb_holder = ic.interrupt_callback.callback;
                ic.interrupt_callback.opaque = IntPtr.Zero;
                Marshal.StructureToPtr(ic, is1.ic, true);
                byte[] filename = Encoding.UTF8.GetBytes(is1.filename);
                // do ... while(false) gives one exit path: each failure sets ret and breaks to the
                // cleanup block after the loop.
                do
                {
                    // The call may replace the pointer in is1.ic through the ref; on success
                    // is1.ic holds the opened context.
                    err = AVFormatDll.avformat_open_input(ref is1.ic, filename, is1.iformat, ref this.format_opts);
                    if (err < 0)
                    {
                        Log.E(String.Format("{0} error:{1}", is1.filename, AVUtil.av_err2str(err)));
                        ret = -1;
                        break;
                    }
                    // Entries still left in format_opts after opening were not consumed by the
                    // demuxer, so they are treated as unknown options and setup stops.
                    if (AVUtil.av_dict_get(this.format_opts, "", IntPtr.Zero, AVUtil.AV_DICT_IGNORE_SUFFIX) != IntPtr.Zero)
                    {
                        Log.E("Option not found.");
                        ret = AVUtil.AVERROR_OPTION_NOT_FOUND();
                        break;
                    }
                    // Managed struct copies go stale after native calls, so the context is read
                    // again from is1.ic before each use, and edits reach native code only through
                    // StructureToPtr.
                    ic = (AVFormatContext)Marshal.PtrToStructure(is1.ic, typeof(AVFormatContext));
                    if (this.genpts != 0)
                    {
                        ic.flags |= AVFormat.AVFMT_FLAG_GENPTS;
                        Marshal.StructureToPtr(ic, is1.ic, true);
                    }


                    AVFormatDll.av_format_inject_global_side_data(is1.ic);
                    opts = FFmpegOption.setup_find_stream_info_opts(
                            ref ic, this.codec_opts);
                    // The stream count is taken before probing because stream info probing can add
                    // streams; only the dictionaries built beforehand are freed.
                    orig_nb_streams = ic.nb_streams;
                    err = CommonClass.Lock_Avformat_Find_Stream_Info(is1.ic, opts);
                    for (i = 0; i < orig_nb_streams; i++)
                        AVUtil.av_dict_free(ref opts[i]);
                    opts = null;
                    if (err < 0)
                    {
                        Log.E(String.Format("{0} error:{1}", is1.filename, AVUtil.av_err2str(err)));
                        ret = -1;
                        break;
                    }
                    ic = (AVFormatContext)Marshal.PtrToStructure(is1.ic, typeof(AVFormatContext));
                    // eof_reached on the I/O context is cleared after probing so the read loop
                    // starts without a stale end-of-file flag.
                    if (ic.pb != IntPtr.Zero)
                    {
                        AVIOContext pb = (AVIOContext)Marshal.PtrToStructure(ic.pb, typeof(AVIOContext));
                        pb.eof_reached = 0;
                        Marshal.StructureToPtr(pb, ic.pb, true);
                    }
                    AVInputFormat iformat = (AVInputFormat)Marshal.PtrToStructure(ic.iformat, typeof(AVInputFormat));
                    // A negative seek_by_bytes means automatic: byte seeking is chosen for formats
                    // flagged with timestamp discontinuities, except ogg.
                    if (this.seek_by_bytes < 0)
                    {
                        this.seek_by_bytes = ((iformat.flags & AVFormat.AVFMT_TS_DISCONT) != 0 &&
                                !String.Equals("ogg", Marshal.PtrToStringAnsi(iformat.name))) ? 1 : 0;
                    }
                    // Formats with discontinuous timestamps cap frame duration at
                    // AV_NOSYNC_THRESHOLD; all others use a fixed 3600.0.
                    is1.max_frame_duration = (iformat.flags & AVFormat.AVFMT_TS_DISCONT) != 0 ? AV_NOSYNC_THRESHOLD : 3600.0;
                    // Int64.MinValue marks an unset time. start_time is in microseconds and the
                    // container start is added: start_time 5,000,000 with ic.start_time 1,400,000
                    // seeks to 6,400,000.
                    if (this.start_time != Int64.MinValue)
                    {
                        Int64 timestamp;
                        timestamp = this.start_time;
                        if (ic.start_time != Int64.MinValue)
                            timestamp += ic.start_time;
                        ret = AVFormatDll.avformat_seek_file(is1.ic, -1, Int64.MinValue, timestamp, Int64.MaxValue, 0);
                        ic = (AVFormatContext)Marshal.PtrToStructure(is1.ic, typeof(AVFormatContext));
                    }
                    is1.realtime = this.is_realtime(ref ic);
                    // Every stream is first marked AVDISCARD_ALL; stream_component_open sets only
                    // the opened streams back to AVDISCARD_DEFAULT, so the demuxer drops the
                    // others.
                    IntPtr[] format_streams = new IntPtr[ic.nb_streams];
                    if (ic.nb_streams > 0)
                        Marshal.Copy(ic.streams, format_streams, 0, (int)ic.nb_streams);
                    for (i = 0; i < ic.nb_streams; i++)
                    {
                        AVStream st = (AVStream)Marshal.PtrToStructure(format_streams[i], typeof(AVStream));
                        st.discard = AVDiscard.AVDISCARD_ALL;
                        Marshal.StructureToPtr(st, format_streams[i], true);
                    }
                    // Video is chosen first so it can be passed as the related stream for audio;
                    // subtitles then relate to audio, or to video when no audio was found.
                    if (this.video_disable == 0)
                        st_index[(int)AVMediaType.AVMEDIA_TYPE_VIDEO] =
                            AVFormatDll.av_find_best_stream(is1.ic, AVMediaType.AVMEDIA_TYPE_VIDEO,
                                                 this.wanted_stream[(int)AVMediaType.AVMEDIA_TYPE_VIDEO], -1, IntPtr.Zero, 0);
                    if (this.audio_disable == 0)
                    {
                        // A stream index preset on playtask takes priority over automatic
                        // selection for audio and for subtitles.
                        if (playtask.audio_stream != -1)
                        {
                            st_index[(int)AVMediaType.AVMEDIA_TYPE_AUDIO] = playtask.audio_stream;
                        }
                        else
                        {
                            st_index[(int)AVMediaType.AVMEDIA_TYPE_AUDIO] =
                                AVFormatDll.av_find_best_stream(is1.ic, AVMediaType.AVMEDIA_TYPE_AUDIO,
                                                     this.wanted_stream[(int)AVMediaType.AVMEDIA_TYPE_AUDIO],
                                                     st_index[(int)AVMediaType.AVMEDIA_TYPE_VIDEO],
                                                     IntPtr.Zero, 0);
                        }
                    }
                    // Subtitles are selected only when video is enabled as well.
                    if (this.video_disable == 0 && this.subtitle_disable == 0)
                    {
                        if (playtask.subtitle_stream != -1)
                        {
                            st_index[(int)AVMediaType.AVMEDIA_TYPE_SUBTITLE] = playtask.subtitle_stream;
                        }
                        else
                        {
                            st_index[(int)AVMediaType.AVMEDIA_TYPE_SUBTITLE] =
                                AVFormatDll.av_find_best_stream(is1.ic, AVMediaType.AVMEDIA_TYPE_SUBTITLE,
                                                     this.wanted_stream[(int)AVMediaType.AVMEDIA_TYPE_SUBTITLE],
                                                     (st_index[(int)AVMediaType.AVMEDIA_TYPE_AUDIO] >= 0 ?
                                                      st_index[(int)AVMediaType.AVMEDIA_TYPE_AUDIO] :
                                                      st_index[(int)AVMediaType.AVMEDIA_TYPE_VIDEO]),
                                                     IntPtr.Zero, 0);
                        }
                    }
                    if (this.show_status != 0)
                        AVFormatDll.av_dump_format(is1.ic, 0, is1.filename, 0);
                    is1.show_mode = this.show_mode;
                    // The default window size comes from the video codec's width and height and
                    // the guessed sample aspect ratio, and is left alone while width is 0.
                    if (st_index[(int)AVMediaType.AVMEDIA_TYPE_VIDEO] >= 0)
                    {
                        AVRational sar = AVFormatDll.av_guess_sample_aspect_ratio(is1.ic, format_streams[st_index[(int)AVMediaType.AVMEDIA_TYPE_VIDEO]], IntPtr.Zero);
                        AVStream st = (AVStream)Marshal.PtrToStructure(format_streams[st_index[(int)AVMediaType.AVMEDIA_TYPE_VIDEO]], typeof(AVStream));
                        AVCodecContext avctx = (AVCodecContext)Marshal.PtrToStructure(st.codec, typeof(AVCodecContext));
                        if (avctx.width != 0)
                            this.set_default_window_size(avctx.width, avctx.height, sar);
                    }
                    // Audio is opened before video; ret is reset to -1 afterwards, so the
                    // show-mode choice below depends only on the video open.
                    if (st_index[(int)AVMediaType.AVMEDIA_TYPE_AUDIO] >= 0)
                    {
                        ret = this.stream_component_open(is1, st_index[(int)AVMediaType.AVMEDIA_TYPE_AUDIO]);
                    }
                    ret = -1;
                    // A failed video open ends setup, while a failed audio or subtitle open does
                    // not stop it here.
                    if (st_index[(int)AVMediaType.AVMEDIA_TYPE_VIDEO] >= 0)
                    {
                        ret = this.stream_component_open(is1, st_index[(int)AVMediaType.AVMEDIA_TYPE_VIDEO]);
                        if (ret < 0)
                            break;
                    }
                    // With no show mode set, video mode is used when video opened and RDFT mode
                    // otherwise.
                    if (is1.show_mode == ShowMode.SHOW_MODE_NONE)
                        is1.show_mode = ret >= 0 ? ShowMode.SHOW_MODE_VIDEO : ShowMode.SHOW_MODE_RDFT;
                    if (st_index[(int)AVMediaType.AVMEDIA_TYPE_SUBTITLE] >= 0)
                    {
                        stream_component_open(is1, st_index[(int)AVMediaType.AVMEDIA_TYPE_SUBTITLE]);
                    }
                    // audio_stream and video_stream stay -1 unless stream_component_open got far
                    // enough to store them, so this stops when neither stream is usable.
                    if (is1.video_stream < 0 && is1.audio_stream < 0)
                    {
                        Log.E(String.Format("Failed to open file '{0}' or configure filtergraph", is1.filename));
                        ret = -1;
                        break;
                    }
                    // A negative infinite_buffer means automatic: real-time inputs switch to
                    // unlimited buffering, which skips the queue-full wait in the loop.
                    if (this.infinite_buffer < 0 && is1.realtime != 0)
                        this.infinite_buffer = 1;
                    if (this.quit)
                        break;
                    // With bpause_afterinit the player reports Initialized and starts paused; the
                    // read loop passes the pause to the demuxer when paused and last_paused
                    // differ.
                    if (this.bpause_afterinit)
                    {
                        this._playState = PlayState.Initialized;
                        is1.paused = 1;
                    }
                    else
                    {
                        this._playState = PlayState.Playing;
                    }
                    // ic.duration is in microseconds, so 90,000,000 is reported as 90.0 seconds.
                    if (this.VideoPlayProgressEvent != null && playtask != null && playtask.duration > 0)
                        this.VideoPlayProgressEvent.Invoke(new Progress_EventData() { currentTime = 0.0, duration = ((Double)(ic.duration) / 1000000.0), taskstate = Taskstate.TASK_INIT_FINISH }, null);
                    // A break inside the read loop cannot leave the outer do block, so this flag
                    // carries an attachment failure out.
                    bool attach_failed = false;
                    while (true)
                    {
                        if (is1.abort_request != 0)
                            break;
                        // Pause changes go to the demuxer only when the value changes, giving one
                        // av_read_pause or av_read_play call per toggle.
                        if (is1.paused != is1.last_paused)
                        {
                            is1.last_paused = is1.paused;
                            if (is1.paused != 0)
                                is1.read_pause_return = AVFormatDll.av_read_pause(is1.ic);
                            else
                                AVFormatDll.av_read_play(is1.ic);
                        }
                        // While paused on rtsp, or on an mmsh: input with an I/O context, no
                        // packets are read; the loop just sleeps and rechecks.
                        if (is1.paused != 0 &&
                                (string.Compare(Marshal.PtrToStringAnsi(iformat.name), "rtsp") == 0 ||
                                 (ic.pb != IntPtr.Zero && string.Compare(this.input_filename, 0, "mmsh:", 0, 5) == 0)))
                        {
                            /* wait 10 ms to avoid trying to get another packet */
                            SDL.SDL_Delay(10);
                            continue;
                        }
                        // A pending seek is served before reading, so the next packet read comes
                        // from the new position.
                        if (is1.seek_req != 0)
                        {
                            Int64 seek_target = is1.seek_pos;
                            // seek_rel bounds how far the seek may land from the target: forward
                            // from target-rel+2, backward up to target-rel-2. Example: target
                            // 30,000,000 with rel 10,000,000 gives min 20,000,002 and max
                            // Int64.MaxValue.
                            Int64 seek_min = is1.seek_rel > 0 ? seek_target - is1.seek_rel + 2 : Int64.MinValue;
                            Int64 seek_max = is1.seek_rel < 0 ? seek_target - is1.seek_rel - 2 : Int64.MaxValue;
                            ret = AVFormatDll.avformat_seek_file(is1.ic, -1, seek_min, seek_target, seek_max, is1.seek_flags);
                            if (ret >= 0)
                            {
                                // After a successful seek each open queue is emptied and flush_pkt
                                // is queued behind it, so queued data from before the seek is not
                                // played.
                                if (is1.audio_stream >= 0)
                                {
                                    this.packet_queue_flush(ref is1.audioq);
                                    this.packet_queue_put(ref is1.audioq, ref this.flush_pkt);
                                }
                                if (is1.subtitle_stream >= 0)
                                {
                                    this.packet_queue_flush(ref is1.subtitleq);
                                    this.packet_queue_put(ref is1.subtitleq, ref this.flush_pkt);
                                }
                                if (is1.video_stream >= 0)
                                {
                                    this.packet_queue_flush(ref is1.videoq);
                                    this.packet_queue_put(ref is1.videoq, ref this.flush_pkt);
                                }
                                // The external clock is set to the target in seconds, such as
                                // 30,000,000 giving 30.0, or to NaN for byte seeks, whose target
                                // is not a time.
                                if ((is1.seek_flags & AVFormat.AVSEEK_FLAG_BYTE) != 0)
                                {
                                    this.set_clock(ref is1.extclk, Double.NaN, 0);
                                }
                                else
                                {
                                    this.set_clock(ref is1.extclk, seek_target / 1000000.0, 0);
                                }
                            }
                            // The request is cleared even when the seek failed, so a failed seek
                            // is dropped, not retried; attachments are queued again after every
                            // seek.
                            is1.seek_req = 0;
                            is1.queue_attachments_req = 1;
                            eof = 0;
                            if (is1.paused != 0)
                                this.step_to_next_frame(is1);
                        }
                        // For a video stream that is an attached picture, the picture is copied
                        // from attached_pic into the video queue with an empty packet after it,
                        // because packets read for that stream are not queued below.
                        if (is1.queue_attachments_req != 0)
                        {
                            if (is1.video_alloc &&
                                    (is1.video_st.disposition & AVFormat.AV_DISPOSITION_ATTACHED_PIC) != 0)
                            {
                                AVPacket copy = new AVPacket();
                                if ((ret = AVCodecDll.av_copy_packet(ref copy, ref is1.video_st.attached_pic)) < 0)
                                {
                                    attach_failed = true;
                                    break;
                                }
                                this.packet_queue_put(ref is1.videoq, ref copy);
                                this.packet_queue_put_nullpacket(ref is1.videoq, is1.video_stream);
                            }
                            is1.queue_attachments_req = 0;
                        }
                        /* if the queue are full, no need to read more */
                        if (this.infinite_buffer < 1)
                        {

                            // Reading waits up to 10 ms, or until continue_read_thread is
                            // signalled, when total queued bytes exceed MAX_QUEUE_SIZE or every
                            // stream is satisfied: more than 5 packets, not open, or aborted, with
                            // an attached-picture video also counting as satisfied.
                            if (is1.audioq.size + is1.videoq.size + is1.subtitleq.size > this.MAX_QUEUE_SIZE
                                || ((is1.audioq.nb_packets > 5 || is1.audio_stream < 0 || is1.audioq.abort_request != 0)
                                    && (is1.videoq.nb_packets > 5 || is1.video_stream < 0 || is1.videoq.abort_request != 0 ||
                                        (is1.video_st.disposition & AVFormat.AV_DISPOSITION_ATTACHED_PIC) != 0)
                                    && (is1.subtitleq.nb_packets > 5 || is1.subtitle_stream < 0 || is1.subtitleq.abort_request != 0)))
                            {
                                SDL.SDL_LockMutex(errStruct);
                                SDL.SDL_CondWaitTimeout(is1.continue_read_thread, errStruct, 10);
                                SDL.SDL_UnlockMutex(errStruct);
                                continue;
                            }
                        }
                        
                        // Playback counts as finished when not paused, audio has reached the
                        // current queue serial, no pictures are left and all three queues are
                        // empty.
                        if (is1.paused == 0 &&
                                (!is1.audio_alloc || is1.audio_finished == is1.audioq.serial.Serial) &&
                                (!is1.video_alloc || 0 == pictq_nb_remaining(is1)) &&
                                (is1.audioq.size + is1.videoq.size + is1.subtitleq.size) == 0)
                        {
                            // loop 1 plays once, 0 restarts without end, and any other count is
                            // decremented at each end. Example: loop 3 restarts at 2, then at 1,
                            // then stops.
                            if (this.loop != 1)
                            {
                                if (this.loop == 0 || ((this.loop = this.loop - 1)) != 0)
                                {
                                    stream_seek(is1, this.start_time != Int64.MinValue ? this.start_time : 0, 0, 0);
                                }
                            }
                        }
                        ret = AVFormatDll.av_read_frame(is1.ic, ref pkt);
                        if (ret < 0)
                        {
                            ic = (AVFormatContext)Marshal.PtrToStructure(is1.ic, typeof(AVFormatContext));
                            
                            // At end of input each open stream gets one empty packet to mark the
                            // end; the thread keeps polling instead of exiting, so a later seek
                            // can resume reading.
                            if (ret == AVUtil.AVERROR_EOF() || AVFormatDll.avio_feof(ic.pb) != 0)
                            {
                                if (eof == 0)
                                {
                                    if (is1.video_stream >= 0)
                                        this.packet_queue_put_nullpacket(ref is1.videoq, is1.video_stream);
                                    if (is1.audio_stream >= 0)
                                        this.packet_queue_put_nullpacket(ref is1.audioq, is1.audio_stream);
                                    if (is1.subtitle_stream >= 0)
                                        this.packet_queue_put_nullpacket(ref is1.subtitleq, is1.subtitle_stream);
                                    eof = 1;
                                }
                            }
                            // Only an error on the I/O context ends the read loop; other read
                            // failures wait 10 ms and retry.
                            if (ic.pb != IntPtr.Zero && ((AVIOContext)Marshal.PtrToStructure(ic.pb, typeof(AVIOContext))).error != 0)
                                break;
                            SDL.SDL_LockMutex(errStruct);
                            SDL.SDL_CondWaitTimeout(is1.continue_read_thread, errStruct, 10);
                            SDL.SDL_UnlockMutex(errStruct);
                            continue;
                        }
                        eof = 0;
                        if (pkt.stream_index == is1.audio_stream)
                        {
                            // The packet time is pts, or dts when pts is unset.
                            pkt_ts = pkt.pts == Int64.MinValue ? pkt.dts : pkt.pts;
                            // The packet's time from stream start, minus start_time, must not
                            // exceed duration. Example: pts 900,000 with time base 1/90000 and
                            // stream start 0 is 10.0 s, in range for a duration of 10,000,000 and
                            // no start_time.
                            pkt_in_play_range = this.duration == Int64.MinValue ||
                                    (pkt_ts -
                                        (is1.audio_st.start_time != Int64.MinValue ? is1.audio_st.start_time : 0)) *
                                        AVUtil.av_q2d(is1.audio_st.time_base) -
                                (double)(this.start_time != Int64.MinValue ? this.start_time : 0) / 1000000 <=
                                ((Double)(this.duration) / 1000000.0);
                            if (pkt_in_play_range)
                                this.packet_queue_put(ref is1.audioq, ref pkt);
                        }
                        else if (pkt.stream_index == is1.video_stream)
                        {
                            pkt_ts = pkt.pts == Int64.MinValue ? pkt.dts : pkt.pts;
                            pkt_in_play_range = this.duration == Int64.MinValue ||
                                    (pkt_ts -
                                        (is1.video_st.start_time != Int64.MinValue ? is1.video_st.start_time : 0)) *
                                        AVUtil.av_q2d(is1.video_st.time_base) -
                                (double)(this.start_time != Int64.MinValue ? this.start_time : 0) / 1000000 <=
                                ((Double)(this.duration) / 1000000.0);
                            // Packets read for an attached-picture stream are not queued, since
                            // the picture itself comes from attached_pic.
                            if (pkt_in_play_range && (is1.video_st.disposition & AVFormat.AV_DISPOSITION_ATTACHED_PIC) == 0)
                            {
                                this.packet_queue_put(ref is1.videoq, ref pkt);
                            }
                        }
                        else if (pkt.stream_index == is1.subtitle_stream)
                        {
                            pkt_ts = pkt.pts == Int64.MinValue ? pkt.dts : pkt.pts;
                            pkt_in_play_range = this.duration == Int64.MinValue ||
                                    (pkt_ts -
                                        (is1.subtitle_st.start_time != Int64.MinValue ? is1.subtitle_st.start_time : 0)) *
                                        AVUtil.av_q2d(is1.subtitle_st.time_base) -
                                (double)(this.start_time != Int64.MinValue ? this.start_time : 0) / 1000000 <=
                                ((Double)(this.duration) / 1000000.0);
                            if (pkt_in_play_range)
                            {
                                this.packet_queue_put(ref is1.subtitleq, ref pkt);
                            }
                        }
                        else
                        {
                            // Packets of streams that were not opened are freed at once.
                            AVCodecDll.av_free_packet(ref pkt);
                        }
                        // Packets outside the play range are freed here; packets handed to a queue
                        // are not freed by this thread.
                        if (!pkt_in_play_range)
                        {
                            AVCodecDll.av_free_packet(ref pkt);
                        }
                    }
                    if (attach_failed)
                        break;
                    // After the read loop exits through an abort or an I/O error, the thread waits
                    // in 100 ms steps until abort_request is set before tearing down.
                    while (is1.abort_request == 0)
                        SDL.SDL_Delay(100);
                    ret = 0;
                } while (false);

                /* close each stream */
                try
                {
                    // Each stream is closed only if its index shows it open, then the format
                    // context is closed last because the streams belong to it.
                    if (is1.audio_stream >= 0)
                        this.stream_component_close(is1, AVMediaType.AVMEDIA_TYPE_AUDIO);
                    if (is1.video_stream >= 0)
                        this.stream_component_close(is1, AVMediaType.AVMEDIA_TYPE_VIDEO);
                    if (is1.subtitle_stream >= 0)
                        this.stream_component_close(is1, AVMediaType.AVMEDIA_TYPE_SUBTITLE);
                    if (is1.ic != IntPtr.Zero)
                        AVFormatDll.avformat_close_input(ref is1.ic);
                    // On a failed setup the progress event is still raised from the last context
                    // copy, and do_exit is called.
                    if (ret < 0)
                    {
                        if (this.VideoPlayProgressEvent != null && playtask != null)
                        {
                            if (playtask.duration > 0)
                                this.VideoPlayProgressEvent.Invoke(new Progress_EventData() { currentTime = 0.0, duration = ((Double)(ic.duration) / 1000000.0), taskstate = Taskstate.TASK_INIT_FINISH }, null);
                        }
                        this.do_exit(is1, -1);
                    }
                }
                catch (Exception e)
                {
                    Log.E(e);
                }
            }
            catch (Exception e)
            {
                // Any exception during setup or reading ends playback through do_exit.
                Log.E(e);
                this.do_exit(is1, -1);
            }
            // The thread reports 0 in all cases that reach this point; failures are reported
            // through do_exit and the log.
            return 0;
        }

        /// <summary>
        /// Asks calculate_display_rect for a rectangle fitting within width int.MaxValue and the
        /// picture's own height, for a width x height picture with the given sar, and stores its
        /// size as the default window size.
        /// </summary>
        void set_default_window_size(int width, int height, AVRational sar)
        {
            SDL.SDL_Rect rect = new SDL.SDL_Rect();
            this.calculate_display_rect(ref rect, 0, 0, int.MaxValue, height, width, height, sar);
            this.default_width = rect.w;
            this.default_height = rect.h;
        }

        /// <summary>
        /// Counts queued pictures not yet shown; the read loop uses 0 here as one sign that
        /// playback has finished.
        /// </summary>
        int pictq_nb_remaining(VideoState is1)
        {
            return is1.pictq_size - is1.pictq_rindex_shown;
        }

        //check the av format
        int is_realtime(ref AVFormatContext s)
        {
            // The rtp, rtsp and sdp demuxers count as real-time, and so do inputs with an I/O
            // context whose name starts with rtp: or udp:; the result goes to is1.realtime.
            AVInputFormat iformat = (AVInputFormat)Marshal.PtrToStructure(s.iformat, typeof(AVInputFormat));
            string format_name = Marshal.PtrToStringAnsi(iformat.name);
            if (string.Compare(format_name, "rtp") == 0 || string.Compare(format_name, "rtsp") == 0 || string.Compare(format_name, "sdp") == 0)
                return 1;
            // s.filename is a fixed byte buffer, so the decoded string may keep trailing zero
            // characters; the 4-character prefix compares are not affected.
            string filename_str = System.Text.Encoding.Default.GetString(s.filename);
            if (s.pb != IntPtr.Zero && (string.Compare(filename_str, 0, "rtp:", 0, 4) == 0 || string.Compare(filename_str, 0, "udp:", 0, 4) == 0))
                return 1;
            return 0;
        }

        /// <summary>
        /// Opens the decoder for one stream, lets the demuxer deliver its packets and starts what
        /// consumes them: the audio device for audio, a decoding thread for video or subtitles. It
        /// returns 0 on success and a negative value on failure.
        /// </summary>
        int stream_component_open(VideoState is1, int stream_index)
        {
            if (is1.ic == IntPtr.Zero)
                return -1;
            AVFormatContext ic = (AVFormatContext)Marshal.PtrToStructure(is1.ic, typeof(AVFormatContext));
            // Indices outside 0..nb_streams-1 are rejected before the streams array is read.
            if (stream_index < 0 || stream_index >= ic.nb_streams)
                return -1;
            AVCodecContext avctx;
            String forced_codec_name = null;
            IntPtr opts;
            int sample_rate, ret = 0;
            int lowres = this.lowres;
            IntPtr[] formats_streams = new IntPtr[ic.nb_streams];
            if (ic.nb_streams > 0)
                Marshal.Copy(ic.streams, formats_streams, 0, (int)ic.nb_streams);
            else
            {
                Log.E("No Stream");
                return -1;
            }

            AVStream st = (AVStream)Marshal.PtrToStructure(formats_streams[stream_index], typeof(AVStream));
            avctx = (AVCodecContext)Marshal.PtrToStructure(st.codec, typeof(AVCodecContext));
            // The decoder is first found from the stream's codec id; a codec name set for that
            // media type replaces it below.
            IntPtr codec_ref = AVCodecDll.avcodec_find_decoder(avctx.codec_id);
            if (codec_ref == IntPtr.Zero)
            {
                Log.E("error on finding decoder by codec_id.");
                return -1;
            }
            // last_*_stream records the attempted index even if the open later fails.
            AVMediaType type = (AVMediaType)avctx.codec_type;
            switch (type)
            {
                case AVMediaType.AVMEDIA_TYPE_AUDIO:
                    is1.last_audio_stream = stream_index;
                    forced_codec_name = this.audio_codec_name;
                    break;
                case AVMediaType.AVMEDIA_TYPE_SUBTITLE:
                    is1.last_subtitle_stream = stream_index;
                    forced_codec_name = this.subtitle_codec_name;
                    break;
                case AVMediaType.AVMEDIA_TYPE_VIDEO:
                    is1.last_video_stream = stream_index;
                    forced_codec_name = this.video_codec_name;
                    break;
            }
            if (!String.IsNullOrEmpty(forced_codec_name))
                codec_ref = AVCodecDll.avcodec_find_decoder_by_name(forced_codec_name);
            if (codec_ref == IntPtr.Zero)
            {
                Log.E("error on finding decoder by codec_name.");
                return -1;
            }
            AVCodec codec_struct = (AVCodec)Marshal.PtrToStructure(codec_ref, typeof(AVCodec));
            avctx.codec_id = codec_struct.id;
            avctx.workaround_bugs = this.workaround_bugs;
            // The requested lowres is clamped to what the decoder supports. Example: 3 requested
            // with a decoder maximum of 1 gives 1.
            int lowres_max = AVCodecDll.av_codec_get_max_lowres(ref codec_struct);
            if (lowres > lowres_max)
            {
                lowres = lowres_max;
            }
            AVCodecDll.av_codec_set_lowres(ref avctx, lowres);
            if (lowres != 0)
                avctx.flags |= AVCodec.CODEC_FLAG_EMU_EDGE;
            if (this.fast != 0)
                avctx.flags2 |= AVCodecDll.AV_CODEC_FLAG2_FAST;//fast
            if ((codec_struct.capabilities & AVCodec.CODEC_CAP_DR1) != 0)
            {
                avctx.flags |= AVCodec.CODEC_FLAG_EMU_EDGE;
            }
            // Per-stream codec options are filtered from codec_opts; threads defaults to auto
            // unless given, and lowres is passed as an option too.
            opts = CMDUtils.filter_codec_opts(this.codec_opts, avctx.codec_id, ref ic, formats_streams[stream_index], codec_ref);
            if (AVUtil.av_dict_get(opts, "threads", IntPtr.Zero, 0) == IntPtr.Zero)
                AVUtil.av_dict_set(ref opts, "threads", "auto", 0);
            if (lowres != 0)
                AVUtil.av_dict_set_int(ref opts, "lowres", lowres, 0);
            // Audio and video decoders are asked for reference-counted frames.
            if (avctx.codec_type == AVMediaType.AVMEDIA_TYPE_VIDEO || avctx.codec_type == AVMediaType.AVMEDIA_TYPE_AUDIO)
                AVUtil.av_dict_set(ref opts, "refcounted_frames", "1", 0);
            // The edited context must be written back before opening, since the native open reads
            // it from st.codec; it is read again afterwards to see what the open filled in.
            Marshal.StructureToPtr(avctx, st.codec, true);
            if (CommonClass.Lock_Avcodec_Open(st.codec, codec_ref, ref opts) < 0)
            {
                Log.E("error on open codec");
                return -1;
            }
            avctx = (AVCodecContext)Marshal.PtrToStructure(st.codec, typeof(AVCodecContext));
            // Options left in the dictionary after opening were not used by the decoder, so they
            // fail the open.
            if (AVUtil.av_dict_get(opts, "", IntPtr.Zero, AVUtil.AV_DICT_IGNORE_SUFFIX) != IntPtr.Zero)
            {
                Log.E("Option not found.");
                return AVUtil.AVERROR_OPTION_NOT_FOUND();
            }
            // Switching discard back to default makes the demuxer deliver this stream's packets to
            // the read loop.
            st.discard = AVDiscard.AVDISCARD_DEFAULT;
            Marshal.StructureToPtr(st, formats_streams[stream_index], true);
            switch ((int)avctx.codec_type)
            {
                case (int)AVMediaType.AVMEDIA_TYPE_AUDIO:
                    // The audio filter source takes the decoder's rate, channels, layout and
                    // sample format before configure_audio_filters builds the graph.
                    is1.audio_filter_src.freq = avctx.sample_rate;
                    is1.audio_filter_src.channels = avctx.channels;
                    is1.audio_filter_src.channel_layout = (int)this.get_valid_channel_layout(avctx.channel_layout, avctx.channels);
                    is1.audio_filter_src.fmt = avctx.sample_fmt;
                    if ((ret = configure_audio_filters(is1, this.afilters, 0)) < 0)
                        return ret;
                    AVFilterContext sink = (AVFilterContext)Marshal.PtrToStructure(is1.out_audio_filter, typeof(AVFilterContext));
                    IntPtr inputsPtr = Marshal.ReadIntPtr(sink.inputs, 0);
                    AVFilterLink link = (AVFilterLink)Marshal.PtrToStructure(inputsPtr, typeof(AVFilterLink));
                    sample_rate = avctx.sample_rate;
                    // On success audio_open returns the hardware buffer size in bytes, kept in
                    // audio_hw_buf_size.
                    ret = audio_open(is1, avctx.channel_layout, avctx.channels, sample_rate, ref is1.audio_tgt);
                    if (ret < 0)
                        return -1;
                    is1.audio_hw_buf_size = ret;
                    is1.audio_src = is1.audio_tgt;
                    is1.audio_buf_size = 0;
                    is1.audio_buf_index = 0;
                    // The averaging coefficient is 0.01 to the power 1/20, about 0.794, so a
                    // difference's weight drops to 1% after 20 updates.
                    is1.audio_diff_avg_coef = Math.Exp(Math.Log(0.01) / 20);
                    is1.audio_diff_avg_count = 0;
                    // The threshold is the hardware buffer in seconds. Example: 8,192 bytes at
                    // 176,400 bytes per second is about 0.046 s.
                    is1.audio_diff_threshold = (double)(is1.audio_hw_buf_size) / (double)(is1.audio_tgt.bytes_per_sec);
                    is1.audio_pkt = new AVPacket();
                    is1.audio_pkt_temp = new AVPacket();
                    is1.audio_pkt_temp.stream_index = -1;
                    // audio_stream is set only after every earlier step succeeded, so it stays -1
                    // on failure and the read thread skips audio.
                    is1.audio_stream = stream_index;
                    is1.audio_st = st;
                    is1.audio_codectxt = st.codec;
                    is1.audio_alloc = true;
                    // The queue is started before audio is unpaused so the audio side finds a
                    // running queue.
                    this.packet_queue_start(ref is1.audioq);
                    SDL.SDL_PauseAudio(0);
                    break;
                case (int)AVMediaType.AVMEDIA_TYPE_VIDEO:
                    is1.video_stream = stream_index;
                    is1.video_codectxt = st.codec;
                    is1.video_st = st;
                    is1.video_alloc = true;
                    this.packet_queue_start(ref is1.videoq);
                    // The video decoding thread is started after its queue; queue_attachments_req
                    // then makes the read loop queue any attached picture.
                    is1.video_tid = SDL.SDL_CreateThread(this.video_thread, "video_thread", null);
                    if (is1.video_tid == IntPtr.Zero)
                    {
                        Log.E("error on create video_thread");
                        return -1;
                    }
                    is1.queue_attachments_req = 1;
                    break;
                case (int)AVMediaType.AVMEDIA_TYPE_SUBTITLE:
                    is1.subtitle_stream = stream_index;
                    is1.subtitle_st = st;
                    is1.subtitle_codectxt = st.codec;
                    is1.subtitle_alloc = true;
                    this.packet_queue_start(ref is1.subtitleq);
                    // The subtitle decoding thread is started after its queue is running.
                    is1.subtitle_tid = SDL.SDL_CreateThread(this.subtitle_thread, "subtitle_thread", null);
                    if (is1.subtitle_tid == IntPtr.Zero)
                    {
                        Log.E("error on create subtitle_thread");
                        return -1;
                    }
                    break;
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Posts a seek for read_thread: pos is a time or a byte offset, rel the intended
        /// displacement. A new request is ignored while one is still pending, and the signal cuts
        /// short any timed wait in the read loop.
        /// </summary>
        void stream_seek(VideoState is1, Int64 pos, long rel, int seek_by_bytes)
        {
            if (is1.seek_req == 0)
            {
                is1.seek_pos = pos;
                is1.seek_rel = rel;
                // The byte flag is cleared first so a time seek never inherits it from an earlier
                // byte seek.
                is1.seek_flags &= ~AVFormat.AVSEEK_FLAG_BYTE;
                if (seek_by_bytes != 0)
                {
                    is1.seek_flags |= AVFormat.AVSEEK_FLAG_BYTE;
                }
                is1.seek_req = 1;
                SDL.SDL_CondSignal(is1.continue_read_thread);
            }
        }

        /// <summary>
        /// Tears down one stream type. Each queue is aborted first and the decoder thread woken and
        /// waited for, so no thread still uses the queue or codec when they are flushed and closed.
        /// </summary>
        void stream_component_close(VideoState is1, AVMediaType codec_type)
        {
            try
            {
                AVMediaType type = (AVMediaType)codec_type;
                switch (type)
                {
                    case AVMediaType.AVMEDIA_TYPE_AUDIO:
                        this.packet_queue_abort(ref is1.audioq);
                        // The audio device is closed before the buffers, resampler, frame, RDFT
                        // data and filter graph it may read from are freed.
                        SDL.SDL_CloseAudio();
                        this.packet_queue_flush(ref is1.audioq);
                        AVCodecDll.av_free_packet(ref is1.audio_pkt);

                        SWResample.swr_free(ref is1.swr_ctx);

                        // Both buffer pointers and the size are cleared along with freeing
                        // audio_buf1, so no stale pointer to the freed memory remains in the
                        // state.
                        Marshal.FreeHGlobal(is1.audio_buf1);
                        is1.audio_buf1 = IntPtr.Zero;
                        is1.audio_buf1_size = 0;
                        is1.audio_buf = IntPtr.Zero;
                        AVCodecDll.avcodec_free_frame(ref is1.frame);
                        if (is1.rdft != IntPtr.Zero)
                        {
                            AVCodecDll.av_rdft_end(is1.rdft);
                            AVUtil.av_freep(ref is1.rdft_data);
                            is1.rdft = IntPtr.Zero;
                            is1.rdft_bits = 0;
                        }
                        AVFilterDll.avfilter_graph_free(ref is1.agraph);
                        is1.audio_st.discard = AVDiscard.AVDISCARD_ALL;
                        AVCodecDll.avcodec_close(is1.audio_codectxt);

                        // audio_stream -1 marks the stream closed for the read thread and for
                        // later calls.
                        is1.audio_alloc = false;
                        is1.audio_stream = -1;
                        break;
                    case AVMediaType.AVMEDIA_TYPE_VIDEO:
                        this.packet_queue_abort(ref is1.videoq);
                        // Signals pictq_cond under its mutex to wake the video thread if it is
                        // waiting there, so SDL_WaitThread can return.
                        SDL.SDL_LockMutex(is1.pictq_mutex);
                        SDL.SDL_CondSignal(is1.pictq_cond);
                        SDL.SDL_UnlockMutex(is1.pictq_mutex);

                        SDL.SDL_WaitThread(is1.video_tid, IntPtr.Zero);
                        this.packet_queue_flush(ref is1.videoq);
                        is1.video_st.discard = AVDiscard.AVDISCARD_ALL;
                        AVCodecDll.avcodec_close(is1.video_codectxt);

                        is1.video_alloc = false;
                        is1.video_stream = -1;
                        break;
                    case AVMediaType.AVMEDIA_TYPE_SUBTITLE:
                        this.packet_queue_abort(ref is1.subtitleq);

                        // Signals subpq_cond under its mutex to wake the subtitle thread if it is
                        // waiting there, before waiting for it to exit.
                        SDL.SDL_LockMutex(is1.subpq_mutex);
                        SDL.SDL_CondSignal(is1.subpq_cond);
                        SDL.SDL_UnlockMutex(is1.subpq_mutex);

                        SDL.SDL_WaitThread(is1.subtitle_tid, IntPtr.Zero);

                        this.packet_queue_flush(ref is1.subtitleq);

                        is1.subtitle_st.discard = AVDiscard.AVDISCARD_ALL;
                        AVCodecDll.avcodec_close(is1.subtitle_codectxt);

                        is1.subtitle_alloc = false;
                        is1.subtitle_stream = -1;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Log.E(e);
            }
        }
    }
}
