/*
 * Handles the display side of an SDL-based player, pacing queued video pictures and drawing them
 * or an audio visualization. refresh_loop_wait_event waits for SDL events, and while none arrive
 * it hides an idle cursor, sleeps for remaining_time and calls video_refresh. video_refresh paces
 * the picture ring queue in is1 against frame_timer and the master clock, drops late pictures and
 * retires expired subtitles. It then draws through video_display and video_image_display and
 * raises progress events. video_audio_display, fill_border and fill_rectangle paint through the
 * shared sdlRender, and the queues are guarded by pictq_mutex, subpq_mutex, sub_lock and
 * CommonClass.pic_lock.
 */
using Zenvitor.Infrastructure.Utility;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
//播放相关功能接口
namespace Zenvitor.Media.FFMpeg
{
    //视频播放采用SDL实现
    public partial class VideoPlayClass : BaseClass
    {
        /// <summary>
        /// Blocks until SDL_PeepEvents takes an event into event1, or until is1 is null or
        /// abort_request is set. remaining_time starts at 0 so the first pass does not sleep. After
        /// each pass it is reset to REFRESH_RATE, and video_refresh may shorten it to the time
        /// until the next picture is due; a picture due in 4 ms gives 0.004, so the next sleep is
        /// 4000 µs.
        /// </summary>
        void refresh_loop_wait_event(VideoState is1, ref SDL.SDL_Event event1)
        {
            double remaining_time = 0;
            // Pumping moves pending window events into SDL's queue; SDL_GETEVENT then removes at
            // most one event of any type and returns 0 when there is none.
            SDL.SDL_PumpEvents();
            while (SDL.SDL_PeepEvents(ref event1, 1, SDL.SDL_eventaction.SDL_GETEVENT, SDL.SDL_EventType.SDL_FIRSTEVENT, SDL.SDL_EventType.SDL_LASTEVENT) == 0 && (is1 != null && is1.abort_request == 0))
            {
                // AV_TIME_BASE is one second in microseconds, so the cursor is hidden after one
                // idle second, and cursor_hidden stops SDL_ShowCursor from being called on every
                // pass.
                if ((cursor_hidden == 0) && (AVUtil.av_gettime_relative() - cursor_last_shown > AVUtil.AV_TIME_BASE))
                {
                    SDL.SDL_ShowCursor(0);
                    cursor_hidden = 1;
                }
                if (remaining_time > 0)
                {
                    // remaining_time is in seconds; av_usleep takes microseconds.
                    AVUtil.av_usleep(((ulong)(remaining_time * 1000000.0)));
                }
                remaining_time = REFRESH_RATE;
                // With SHOW_MODE_NONE the loop only sleeps and pumps events.
                if (is1.show_mode != ShowMode.SHOW_MODE_NONE && is1.abort_request == 0)
                {
                    video_refresh(IntPtr.Zero, ref remaining_time);
                }
                SDL.SDL_PumpEvents();
            }
        }

        /// <summary>
        /// Reads its state from g_is; opaque is not used. It shows a picture once its delay has
        /// elapsed, and otherwise writes into remaining_time how long the caller should wait before
        /// calling again.
        /// </summary>
        private void video_refresh(IntPtr opaque, ref double remaining_time)
        {
            VideoState is1 = g_is;
            // The external clock speed is only adjusted for realtime sources that are playing and
            // synced to the external clock.
            if ((is1.paused == 0) && (get_master_sync_type(is1) == AV_SYNC.AV_SYNC_EXTERNAL_CLOCK) && (is1.realtime != 0))
            {
                check_external_clock_speed(is1);
            }
            double time;
            // Audio visualization timing: the visualization is refreshed on force_refresh or once
            // rdftspeed seconds have passed, and remaining_time is capped to the time left. With
            // last_vis_time 10.00, rdftspeed 0.02 and time 10.005, remaining_time becomes at most
            // 0.015.
            if ((display_disable == 0) && (((int)is1.show_mode) != (int)ShowMode.SHOW_MODE_VIDEO) && (is1.audio_alloc))
            {
                time = AVUtil.av_gettime_relative() / 1000000.0;
                if ((is1.force_refresh != 0) || (is1.last_vis_time + rdftspeed < time))
                {
                    Thread.Sleep(SAMPLE_CORRECTION_PERCENT_MAX);
                    is1.last_vis_time = time;
                }

                remaining_time = CommonClass.FFMIN<double>(remaining_time, is1.last_vis_time + rdftspeed - time);
            }
            if (is1.video_alloc)
            {
                // redisplay takes the result of pictq_prev_picture on a forced refresh; while it
                // is non-zero the delay is 0 and a skipped picture is not counted as a late drop.
                // queue_empty and paused_frame record why the loop ended and decide what happens
                // after it.
                int redisplay = 0;
                bool queue_empty = false;
                bool paused_frame = false;
                if (is1.force_refresh != 0)
                {
                    redisplay = pictq_prev_picture(is1);
                }
                while (true)
                {
                    if (pictq_nb_remaining(is1) == 0)
                    {
                        queue_empty = true;
                        break;
                    }
                    // vp is the slot at pictq_rindex and lastvp is pictq_rindex_shown slots
                    // further, wrapped. With queue size 3, rindex 2 and rindex_shown 1, lastvp is
                    // slot 0.
                    VideoPicture vp = is1.pictq[is1.pictq_rindex];
                    VideoPicture lastvp = is1.pictq[((is1.pictq_rindex + is1.pictq_rindex_shown) % VIDEO_PICTURE_QUEUE_SIZE)];
                    // A serial that differs from the video packet queue's serial marks a picture
                    // decoded before a seek or flush. It is skipped, the position is reset to -1,
                    // and the loop looks at the next one.
                    if (lastvp.serial != is1.videoq.serial.Serial)
                    {
                        pictq_next_picture(is1);
                        is1.video_current_pos = -1;
                        redisplay = 0;
                    }
                    else//pkt->serial == is->videoq.serial;
                    {
                        //确认vp->serial和is->videoq.serial是一样的，然后会比较lastframe（lastvp）和frame，是否属于同一个serial
                        if ((vp.serial != lastvp.serial) && (redisplay == 0))
                        {
                            // On a serial change the delays restart from the current time instead
                            // of from a frame_timer belonging to the previous stream.
                            is1.frame_timer = AVUtil.av_gettime_relative() / 1000000.0;
                        }
                        //判断是否暂停
                        if (is1.paused != 0)
                        {
                            paused_frame = true;
                            break;
                        }
                        // last_duration is the spacing between the two pictures;
                        // compute_target_delay adjusts it for the sync clock.
                        double last_duration = vp_duration(is1, vp, lastvp);
                        double delay;
                        if (redisplay != 0)
                        {
                            delay = 0.0;
                        }
                        else
                        {
                            delay = compute_target_delay(last_duration, is1);
                        }
                        time = AVUtil.av_gettime_relative() / 1000000.0;
                        //判断系统时间是否大于is->frame_timer+delay
                        if (time < is1.frame_timer + delay && redisplay == 0)
                        {
                            //重新计算一个刷新时间，跳出循环
                            remaining_time = CommonClass.FFMIN<double>((is1.frame_timer + delay - time), remaining_time);
                            return;
                        }
                        //重新计算一下is->frame_timer
                        is1.frame_timer += delay;
                        if ((delay > 0) && (time - is1.frame_timer) > 0.1)
                        {
                            is1.frame_timer = time;
                        }
                        //判断和前一个frame的serial是否一致，是则更新一下is->frame_last_pts和is->frame_last_duration
                        SDL.SDL_LockMutex(is1.pictq_mutex);
                        if (redisplay == 0 && !double.IsNaN(lastvp.pts))
                        {
                            update_video_pts(is1, lastvp.pts, lastvp.pos, lastvp.serial);
                        }
                        SDL.SDL_UnlockMutex(is1.pictq_mutex);

                        // With at most one picture left there is no next picture to measure
                        // against, so the loop stops.
                        if (pictq_nb_remaining(is1) <= 1)
                        {
                            break;
                        }
                        //判断如果丢帧已打开且now>frametimer+duration,判断下一帧serial是否和当前一致
                        VideoPicture nextvp = is1.pictq[(is1.pictq_rindex + is1.pictq_rindex_shown + 1) % VIDEO_PICTURE_QUEUE_SIZE];
                        double duration = vp_duration(is1, lastvp, nextvp);
                        // Drops the current picture when not stepping, when dropping applies
                        // (redisplay, framedrop > 0, or framedrop non-zero while video is not the
                        // master clock), and when the next picture's time frame_timer + duration
                        // has already passed. Only drops that are not redisplays count in
                        // frame_drops_late.
                        if ((is1.step) == 0 && (redisplay != 0 || framedrop > 0 || (framedrop != 0 && get_master_sync_type(is1) != AV_SYNC.AV_SYNC_VIDEO_MASTER)) && (time > is1.frame_timer + duration))
                        {
                            if (redisplay == 0)
                            {
                                is1.frame_drops_late++;
                            }
                            pictq_next_picture(is1);
                            redisplay = 0;
                        }
                        else { break; }
                    }
                }

                // A refresh with no picture queued (a resize while paused after a seek) shows the
                // last picture again, as the resized window starts empty.
                if (queue_empty && is1.force_refresh != 0 && is1.pictq_rindex_shown != 0 && display_disable == 0)
                {
                    video_display(is1);
                }
                // When a picture remains, expired subtitles are retired first, then the picture is
                // drawn and the queue advances.
                if (!queue_empty)
                {
                    if (!paused_frame && is1.subtitle_alloc)//如果有字幕存在
                    {
                        // The head subtitle is retired when its serial is stale, when the video
                        // clock has passed its end_display_time, or when the next subtitle's start
                        // time has passed; display times are in ms. For sp.pts 12.0 and
                        // end_display_time 3000, it goes once vidclk.pts exceeds 15.0.
                        while (is1.subpq_size > 0)
                        {
                            SubPicture sp = is1.subpq[is1.subpq_rindex];
                            SubPicture sp2;
                            if (is1.subpq_size > 1)
                            {
                                sp2 = is1.subpq[((is1.subpq_rindex + 1) % SUBPICTURE_QUEUE_SIZE)];
                            }
                            else
                            {
                                sp2 = null;
                            }
                            if (sp.serial != is1.subtitleq.serial.Serial || (is1.vidclk.pts > (sp.pts + ((float)sp.sub.end_display_time / 1000))) || (sp2 != null && is1.vidclk.pts > (sp2.pts + ((float)sp2.sub.start_display_time / 1000))))

                            {
                                // The picture is freed under sub_lock. The read index then wraps
                                // to 0 at SUBPICTURE_QUEUE_SIZE, and the size drop plus the signal
                                // under subpq_mutex let a producer waiting for a free slot
                                // continue.
                                lock (sub_lock)
                                {
                                    free_subpicture(sp);
                                }
                                if (++is1.subpq_rindex == SUBPICTURE_QUEUE_SIZE)
                                    is1.subpq_rindex = 0;
                                SDL.SDL_LockMutex(is1.subpq_mutex);
                                is1.subpq_size--;
                                SDL.SDL_CondSignal(is1.subpq_cond);
                                SDL.SDL_UnlockMutex(is1.subpq_mutex);
                            }
                            else { break; }
                        }
                    }

                    //调用video_display来显示视频
                    if ((display_disable == 0) && (((int)is1.show_mode) == (int)ShowMode.SHOW_MODE_VIDEO))
                    {
                        video_display(is1);
                    }
                    //如果没有暂停，更新下frameinfo信息，从pictq里面找到一个要播放的帧，
                    if (!paused_frame)
                    {
                        //pictq_next_picture用来取下一帧
                        pictq_next_picture(is1);
                        if (is1.step != 0 && (is1.paused == 0))
                        {
                            stream_toggle_pause(is1, 1);
                        }
                    }
                }
            }//end if(is1.video_stream)
            // The early return above, taken while waiting for a due picture, skips this line, so
            // force_refresh stays set for the next pass.
            is1.force_refresh = 0;
            // timer is reset to 0 once it reaches 1, so starting from 0 every unpaused refresh
            // with show_status set reports progress.
            if ((show_status != 0) && (is1.paused) == 0)
            {
                timer++;
                if (timer == 1)
                {
                    double cur_Time = get_master_clock(is1);
                    if (!double.IsNaN(cur_Time) && VideoPlayProgressEvent != null)
                    {
                        if (is1.ic == IntPtr.Zero)
                        {
                            return;
                        }
                        // Durations are in microseconds and are converted to seconds, and a
                        // positive playtask duration replaces the container's. While last_time is
                        // 0, the container start_time is taken as the offset unless it is
                        // long.MinValue. For a start of 1,400,000 µs, a master clock of 11.4
                        // reports 10.0.
                        AVFormatContext avfc = (AVFormatContext)Marshal.PtrToStructure(is1.ic, typeof(AVFormatContext));
                        double total_time = avfc.duration / 1000000.0;
                        if (playtask != null && playtask.duration > 0)
                        {
                            total_time = playtask.duration / 1000000.0;
                        }
                        if (last_time == 0 && avfc.start_time != long.MinValue)
                        {
                            last_time = avfc.start_time / 1000000.0;
                        }
                        cur_Time -= last_time;
                        // Both branches report times below total_time and send TASK_FINISH once,
                        // guarded by finish; only the second branch also pauses when
                        // bpause_after_finish is set.
                        if (bavs)
                        {
                            if (cur_Time >= 0 && cur_Time < total_time)
                            {
                                VideoPlayProgressEvent(new Progress_EventData { currentTime = cur_Time, duration = total_time }, null);
                            }
                            else if (cur_Time >= total_time && !finish)
                            {
                                VideoPlayProgressEvent(new Progress_EventData { currentTime = total_time, duration = total_time, taskstate = Taskstate.TASK_FINISH }, null);
                                finish = true;
                            }
                        }
                        else
                        {
                            // The finish flag ensures TASK_FINISH is sent only once.
                            if (cur_Time >= 0 && cur_Time < total_time)
                            {
                                VideoPlayProgressEvent(new Progress_EventData { currentTime = cur_Time, duration = total_time }, null);
                            }
                            else if (cur_Time >= total_time && !finish)
                            {
                                VideoPlayProgressEvent(new Progress_EventData { currentTime = total_time, duration = total_time, taskstate = Taskstate.TASK_FINISH }, null);
                                if (bpause_after_finish)
                                    Pause();
                                finish = true;
                            }
                        }
                    }
                }
                if (timer >= 1)
                {
                    timer = 0;
                }
            }
        }

        /// <summary>
        /// Opens the output through video_open if sdlscreen has not been created, then draws the
        /// current picture.
        /// </summary>
        private void video_display(VideoState is1)
        {

            if (sdlscreen == IntPtr.Zero)
                video_open(is1, 0, null);
            video_image_display(is1);

        }
        /// <summary>
        /// Uploads the pixels of the picture at rindex + rindex_shown into its texture, holding
        /// pic_mutex so they are not rewritten mid-copy. It then centers and renders the texture in
        /// picBox under CommonClass.pic_lock, with play_image set during the draw. A failed upload
        /// is logged and nothing is drawn.
        /// </summary>
        private void video_image_display(VideoState is1)
        {
            play_image = true;
            VideoPicture vp = is1.pictq[(is1.pictq_rindex + is1.pictq_rindex_shown) % VIDEO_PICTURE_QUEUE_SIZE];
            SDL.SDL_Rect rect = new SDL.SDL_Rect();
            int result = -1;
            if (vp.bmp != IntPtr.Zero)
            {
                SDL.SDL_LockMutex(vp.pic_mutex);
                result = SDL.SDL_UpdateTexture(vp.bmp, IntPtr.Zero, vp.picsrc.data[0], vp.picsrc.linesize[0]);
                SDL.SDL_UnlockMutex(vp.pic_mutex);
                if (0 != result)
                {
                    Log.E("SDL_UpdateTexture error");
                    return;
                }
                try
                {
                    lock (CommonClass.pic_lock)
                    {
                        // Rendering only proceeds while picBox has a handle and is not being
                        // disposed; other states are just logged.
                        if (null != picBox && picBox.IsHandleCreated && !picBox.Disposing && !picBox.IsDisposed)
                        {
                            // Centers the is1.width × is1.height area in picBox: a 800×600 box
                            // with a 640×480 area gives xleft 80 and ytop 60.
                            // calculate_display_rect then fits the picture inside that area using
                            // its sample aspect ratio sar.
                            is1.xleft = (picBox.Width - is1.width) / 2;
                            is1.ytop = (picBox.Height - is1.height) / 2;
                            calculate_display_rect(ref rect, is1.xleft, is1.ytop, is1.width, is1.height, vp.width, vp.height, vp.sar);
                            if (is1.abort_request == 0)
                            {
                                if (sdlRender != IntPtr.Zero)
                                {
                                    SDL.SDL_RenderClear(sdlRender);
                                    SDL.SDL_RenderCopy(sdlRender, vp.bmp, IntPtr.Zero, ref rect);
                                    SDL.SDL_RenderPresent(sdlRender);
                                    // When the target rect moves or resizes, the draw color is set
                                    // to dark gray and the rect is stored, so later passes only
                                    // react to further changes.
                                    if (rect.x != is1.last_display_rect.x || rect.y != is1.last_display_rect.y || rect.w != is1.last_display_rect.w || rect.h != is1.last_display_rect.h)
                                    {
                                        SDL.SDL_SetRenderDrawColor(sdlRender, 30, 30, 30, 255);
                                        is1.last_display_rect = rect;
                                    }
                                }
                            }
                        }
                        else if (null != picBox)
                        {
                            Log.E(string.Format("video_open error: picbox IsHandleCreated={0},Disposing={1},IsDisposed={2}", picBox.IsHandleCreated, picBox.Disposing, picBox.IsDisposed));
                        }
                        else
                        {
                            Log.E("video_open error: picbox =null");
                        }
                    }
                    play_image = false;
                }
                catch (Exception e)
                {
                    Log.E(e);
                }
            }
        }
        /// <summary>
        /// Draws audio as a waveform when show_mode is SHOW_MODE_WAVES, or else as one spectrum
        /// column per call. rdft_bits is the smallest value with 2^bits ≥ 2·height, so nb_freq ≥
        /// height. Height 300 gives bits 10 and nb_freq 512.
        /// </summary>
        private void video_audio_display(VideoState s)
        {
            int i, i_start, x, y1, y, ys, delay, n, nb_display_channels;
            int ch, channels, h, h2;
            long time_diff;
            int rdft_bits, nb_freq;

            for (rdft_bits = 1; (1 << rdft_bits) < 2 * s.height; rdft_bits++) { }
            nb_freq = 1 << (rdft_bits - 1);
            nb_display_channels = channels = s.audio_tgt.channels;
            if (0 == s.paused)
            {
                // delay estimates how many sample frames lie between the newest samples in
                // sample_array and what is audible. Unplayed bytes are divided by 2·channels (2
                // bytes per sample), minus the frames played since the last callback. 4096 bytes
                // of stereo is 1024 frames, and 10 ms at 44100 Hz takes off 441, leaving 583.
                int data_used = s.show_mode == ShowMode.SHOW_MODE_WAVES ? s.width : 2 * nb_freq;
                n = 2 * channels;
                delay = s.audio_write_buf_size;
                delay = delay / n;
                if (this.audio_callback_time != 0)
                {
                    time_diff = AVUtil.av_gettime_relative() - this.audio_callback_time;
                    delay -= (int)((time_diff * s.audio_tgt.freq) / AVUtil.AV_TIME_BASE);
                }

                // Moves further back by 2·data_used, and at least data_used, so a full window of
                // samples exists before i_start; compute_mod wraps the index into the ring.
                delay += 2 * data_used;
                if (delay < data_used)
                    delay = data_used;
                i_start = x = CommonClass.compute_mod(s.sample_array_index - delay * channels, SAMPLE_ARRAY_SIZE);//sample_array_index
                // Searches back over up to 1000 sample positions for a sign change between b and c
                // with the largest a − d, so the waveform starts at a similar phase on each
                // refresh.
                if (s.show_mode == ShowMode.SHOW_MODE_WAVES)
                {
                    h = int.MinValue;
                    for (i = 0; i < 1000; i += channels)
                    {
                        int idx = (SAMPLE_ARRAY_SIZE + x - i) % SAMPLE_ARRAY_SIZE;
                        int a = s.sample_array[idx];
                        int b = s.sample_array[(idx + 4 * channels) % SAMPLE_ARRAY_SIZE];
                        int c = s.sample_array[(idx + 5 * channels) % SAMPLE_ARRAY_SIZE];
                        int d = s.sample_array[(idx + 9 * channels) % SAMPLE_ARRAY_SIZE];
                        int score = a - d;
                        if (h < score && ((b ^ c) < 0))
                        {
                            h = score;
                            i_start = idx;
                        }
                    }
                }
                // While paused, the stored start index is reused, so the same waveform or column
                // is drawn.
                s.last_i_start = i_start;
            }
            else
            {
                i_start = s.last_i_start;
            }
            SDL.SDL_SetRenderDrawColor(sdlRender, 0, 0, 0, 255);
            if (s.show_mode == ShowMode.SHOW_MODE_WAVES)
            {
                fill_rectangle(s.xleft, s.ytop, s.width, s.height, 0);
                SDL.SDL_SetRenderDrawColor(sdlRender, 255, 255, 255, 255);
                // Each channel gets a band of height h. Samples are scaled to h2, 45% of h, with
                // >>15 for 16-bit full scale; h 200 gives h2 90, and a sample of 16384 gives y 45.
                // Values are made non-negative, so points are drawn above the band's center y1.
                h = s.height / nb_display_channels;
                h2 = (h * 9) / 20;
                for (ch = 0; ch < nb_display_channels; ch++)
                {
                    i = i_start + ch;
                    y1 = s.ytop + ch * h + (h / 2);
                    SDL.SDL_Point[] points = new SDL.SDL_Point[s.width];
                    for (x = 0; x < s.width; x++)
                    {

                        y = (s.sample_array[i] * h2) >> 15;
                        if (y < 0)
                        {
                            y = -y;
                        }
                        ys = y1 - y;
                        points[x] = new SDL.SDL_Point { x = s.xleft + x, y = ys };
                        i += channels;
                        if (i >= SAMPLE_ARRAY_SIZE)
                            i -= SAMPLE_ARRAY_SIZE;
                    }
                    SDL.SDL_RenderDrawLines(sdlRender, points, s.width);
                }
                // Draws a 1-pixel blue separator between channel bands.
                SDL.SDL_SetRenderDrawColor(sdlRender, 0, 0, 255, 255);
                for (ch = 1; ch < nb_display_channels; ch++)
                {
                    y = s.ytop + ch * h;
                    fill_rectangle(s.xleft, y, s.width, 1, 0);
                }
                SDL.SDL_RenderPresent(sdlRender);
                return;
            }
            // The spectrum shows at most two channels. A change in height that changes rdft_bits
            // rebuilds the transform and its buffer: nb_freq × 16 bytes, which holds 2·nb_freq
            // floats for each of two channels.
            nb_display_channels = CommonClass.FFMIN<int>(nb_display_channels, 2);
            if (rdft_bits != s.rdft_bits)
            {
                AVCodecDll.av_rdft_end(s.rdft);
                AVUtil.av_free(s.rdft_data);
                s.rdft = AVCodecDll.av_rdft_init(rdft_bits, RDFTransformType.DFT_R2C);
                s.rdft_bits = rdft_bits;
                s.rdft_data = AVUtil.av_malloc_array((uint)nb_freq, (uint)(4 * 2 * 2));
            }
            {
                IntPtr[] ptrs = new IntPtr[2];
                for (ch = 0; ch < nb_display_channels; ch++)
                {
                    // Each channel's 2·nb_freq samples are weighted by 1 − w², with w running from
                    // −1 up to just below 1. They are copied into that channel's half of rdft_data
                    // and transformed in place.
                    ptrs[ch] = (IntPtr)s.rdft_data + 2 * nb_freq * ch * sizeof(float);
                    float[] data_array = new float[2 * nb_freq];
                    i = i_start + ch;
                    for (x = 0; x < 2 * nb_freq; x++)
                    {
                        double w = (x - nb_freq) * (1.0 / nb_freq);
                        data_array[x] = (float)(s.sample_array[i] * (1.0 - w * w));
                        i += channels;
                        if (i >= SAMPLE_ARRAY_SIZE)
                            i -= SAMPLE_ARRAY_SIZE;
                    }
                    System.Runtime.InteropServices.Marshal.Copy(data_array, 0, ptrs[ch], data_array.Length);
                    AVCodecDll.av_rdft_calc(s.rdft, ptrs[ch]);
                }

                float[] values1 = new float[2 * nb_freq];
                System.Runtime.InteropServices.Marshal.Copy(ptrs[0], values1, 0, values1.Length);
                float[] values2 = new float[2 * nb_freq];
                if (nb_display_channels == 2)
                    System.Runtime.InteropServices.Marshal.Copy(ptrs[1], values2, 0, values2.Length);

                /* normalize */
                for (y = 0; y < s.height; y++)
                {
                    // Row y uses bin y's real and imaginary parts; since nb_freq ≥ height, every
                    // index is in range. The magnitude is scaled by 1/√nb_freq and square-rooted
                    // into a byte: channel 1 goes to red, channel 2 to green, and their mean to
                    // blue, with mono using one value for both.
                    double sc = 1.0 / (Math.Sqrt(nb_freq));
                    byte color1 = (byte)(Math.Sqrt(sc * Math.Sqrt(values1[2 * y] * values1[2 * y] + values1[2 * y + 1] * values1[2 * y + 1])));
                    byte color2 = nb_display_channels == 2 ? (byte)(Math.Sqrt(sc * Math.Sqrt(values2[2 * y] * values2[2 * y] + values2[2 * y + 1] * values2[2 * y + 1]))) : color1;
                    color1 = CommonClass.FFMIN<byte>(color1, (byte)255);
                    color2 = CommonClass.FFMIN<byte>(color2, (byte)255);
                    SDL.SDL_SetRenderDrawColor(sdlRender, color1, color2, (byte)((color1 + color2) / 2), 255);
                    fill_rectangle(s.xpos, s.height - y, 1, 1, 0);
                }
                SDL.SDL_RenderPresent(sdlRender);
                // The column is drawn at xpos, which advances only while playing and wraps back to
                // xleft at the width.
                if (0 == s.paused)
                    s.xpos++;
                if (s.xpos >= s.width)
                    s.xpos = s.xleft;
            }
        }
        /// <summary>
        /// Paints the four margins around an inner w×h rect placed at offset (x, y) inside the
        /// width×height area at (xleft, ytop), clamping negative margins to 0. With width 800, x 80
        /// and w 640, both side strips are 80 wide, and the top (b) and bottom (t) strips span only
        /// between them.
        /// </summary>
        private void fill_border(int xleft, int ytop, int width, int height, int x, int y, int w, int h, int update)//x:距离左边的x轴距离，y:距离上边y距离
        {
            int l = x;
            if (l < 0)
                l = 0;
            int r = width - (x + w);
            if (r < 0)
                r = 0;
            int b = y;
            if (b < 0)
                b = 0;
            int t = height - (y + h);
            if (t < 0)
                t = 0;
            fill_rectangle(xleft, ytop, l, height, update);
            fill_rectangle(xleft + width - r, ytop, r, height, update);
            fill_rectangle(xleft + l, ytop, width - l - r, b, update);
            fill_rectangle(xleft + l, ytop + height - t, width - l - r, t, update);
        }
        /// <summary>
        /// Fills with the renderer's current draw color. The coordinates are cast to short and
        /// ushort, and the frame is presented only when update is non-zero and the rect has area.
        /// </summary>
        private void fill_rectangle(int x, int y, int w, int h, int update)
        {
            SDL.SDL_Rect rect = new SDL.SDL_Rect();
            rect.x = (short)x;
            rect.y = (short)y;
            rect.w = (ushort)w;
            rect.h = (ushort)h;
            SDL.SDL_RenderFillRect(sdlRender, ref rect);
            if (0 != update && w > 0 && h > 0)
            {
                SDL.SDL_RenderPresent(sdlRender);
            }
        }

    }
}
