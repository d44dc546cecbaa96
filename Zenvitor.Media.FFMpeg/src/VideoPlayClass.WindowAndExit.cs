using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zenvitor.Infrastructure.Utility;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// The parts of ffplay.c that the other VideoPlayClass files call: the window (the picture
    /// box), the picture and subtitle queues, the frame timing, subtitle blending and the exit.
    /// </summary>
    public partial class VideoPlayClass : BaseClass
    {
        /// <summary>
        /// The picture box handle the SDL window and renderer were made for.
        /// </summary>
        IntPtr sdlscreen_handle = IntPtr.Zero;

        readonly object exit_lock = new object();

        /// <summary>
        /// The stream whose shutdown is under way; a second do_exit for it does nothing.
        /// </summary>
        VideoState exiting_is = null;

        /// <summary>
        /// Makes the SDL window over the picture box and its renderer (once per picture box), and
        /// sizes the display area to the box. Runs on the event loop thread. Returns 0, or -1 when
        /// the box or the SDL window cannot be had.
        /// </summary>
        int video_open(VideoState is1, int force_set_video_mode, VideoPicture vp)
        {
            int w, h;

            if (vp != null && vp.width != 0)
                set_default_window_size(vp.width, vp.height, vp.sar);

            lock (CommonClass.pic_lock)
            {
                if (picBox == null || !picBox.IsHandleCreated || picBox.Disposing || picBox.IsDisposed)
                {
                    Log.E("video_open error: no picture box");
                    error = "open video error!";
                    do_exit(is1, -1);
                    return -1;
                }
                IntPtr handle = picBox.Handle;
                if (sdlscreen != IntPtr.Zero && sdlscreen_handle != handle)
                    destroy_window();
                if (sdlscreen == IntPtr.Zero)
                {
                    // Without this SDL keeps the window's pixels in an OpenGL texture, whose
                    // context belongs to one thread (see the renderer below).
                    SDL.SDL_SetHint("SDL_FRAMEBUFFER_ACCELERATION", "0");
                    sdlscreen = SDL.SDL_CreateWindowFrom(handle);
                    if (sdlscreen == IntPtr.Zero)
                    {
                        Log.E("SDL: could not create window - exiting: " + SDL.SDL_GetError());
                        error = "open video error!";
                        do_exit(is1, -1);
                        return -1;
                    }
                    sdlscreen_handle = handle;
                    // The software renderer has no context bound to a thread: the renderer is
                    // made and used on the event loop thread, but freed by stream_close on another
                    // one, and the next play runs on yet another thread.
                    sdlRender = SDL.SDL_CreateRenderer(sdlscreen, -1, (uint)SDL.SDL_RendererFlags.SDL_RENDERER_SOFTWARE);
                    if (sdlRender == IntPtr.Zero)
                        sdlRender = SDL.SDL_CreateRenderer(sdlscreen, -1, 0);
                    if (sdlRender == IntPtr.Zero)
                    {
                        Log.E("SDL: could not create renderer - exiting: " + SDL.SDL_GetError());
                        error = "Create Texture error!";
                        do_exit(is1, -1);
                        return -1;
                    }
                    SDL.SDL_SetRenderDrawColor(sdlRender, 0, 0, 0, 255);
                }

                // The picture always fills the box; the size given by -x/-y or the stream only
                // counts while the box has no size yet.
                w = picBox.Width;
                h = picBox.Height;
                if (w <= 0 || h <= 0)
                {
                    if (screen_width != 0)
                    {
                        w = screen_width;
                        h = screen_height;
                    }
                    else
                    {
                        w = default_width;
                        h = default_height;
                    }
                }
                w = CommonClass.FFMIN(16383, w);
                if (window_title == null)
                    window_title = input_filename;

                if (is1 != null)
                {
                    is1.width = w;
                    is1.height = h;
                }
            }
            return 0;
        }

        /// <summary>
        /// Frees the SDL renderer and window (not the picture box). Called under pic_lock.
        /// </summary>
        void destroy_window()
        {
            if (sdlRender != IntPtr.Zero)
            {
                SDL.SDL_DestroyRenderer(sdlRender);
                sdlRender = IntPtr.Zero;
            }
            if (sdlscreen != IntPtr.Zero)
            {
                SDL.SDL_DestroyWindow(sdlscreen);
                sdlscreen = IntPtr.Zero;
            }
            sdlscreen_handle = IntPtr.Zero;
        }

        /// <summary>
        /// The largest rectangle of the picture's aspect ratio (size times sample aspect ratio)
        /// that fits the screen area, centred in it, with even width and height.
        /// </summary>
        void calculate_display_rect(ref SDL.SDL_Rect rect, int scr_xleft, int scr_ytop, int scr_width, int scr_height,
            int pic_width, int pic_height, AVRational pic_sar)
        {
            double aspect_ratio;
            int width, height, x, y;

            if (pic_sar.num == 0 || pic_sar.den == 0)
                aspect_ratio = 0;
            else
                aspect_ratio = AVUtil.av_q2d(pic_sar);

            if (aspect_ratio <= 0.0)
                aspect_ratio = 1.0;
            if (pic_width > 0 && pic_height > 0)
                aspect_ratio *= (float)pic_width / (float)pic_height;

            /* XXX: we suppose the screen has a 1.0 pixel ratio */
            height = scr_height;
            width = (int)((long)Math.Round(height * aspect_ratio, MidpointRounding.ToEven) & ~1L);
            if (width > scr_width)
            {
                width = scr_width;
                height = (int)((long)Math.Round(width / aspect_ratio, MidpointRounding.ToEven) & ~1L);
            }
            x = (scr_width - width) / 2;
            y = (scr_height - height) / 2;
            rect.x = scr_xleft + x;
            rect.y = scr_ytop + y;
            rect.w = CommonClass.FFMAX(width, 1);
            rect.h = CommonClass.FFMAX(height, 1);
        }

        /// <summary>
        /// Blends one palettized subtitle rectangle (palette already turned into YUVA by
        /// subtitle_thread) into a YUV420P picture of imgw x imgh. Luma is blended per pixel,
        /// chroma per 2x2 block with the block's summed colour and mean alpha.
        /// </summary>
        void blend_subrect(ref AVPicture dst, ref AVSubtitleRect rect, int imgw, int imgh)
        {
            if (imgw <= 0 || imgh <= 0 || rect.w <= 0 || rect.h <= 0)
                return;
            AVPicture src = rect.pict;
            if (src.data == null || src.data[0] == IntPtr.Zero || src.data[1] == IntPtr.Zero)
                return;
            if (dst.data == null || dst.data[0] == IntPtr.Zero || dst.data[1] == IntPtr.Zero || dst.data[2] == IntPtr.Zero)
                return;

            int dstx = AVUtil.av_clip(rect.x, 0, imgw - 1);
            int dsty = AVUtil.av_clip(rect.y, 0, imgh - 1);
            int dstw = AVUtil.av_clip(rect.w, 0, imgw - dstx);
            int dsth = AVUtil.av_clip(rect.h, 0, imgh - dsty);
            if (dstw <= 0 || dsth <= 0)
                return;

            IntPtr pal = src.data[1];
            int wrap = dst.linesize[0];
            int wrap3 = src.linesize[0];
            int y, u, v, a;

            // luma
            for (int j = 0; j < dsth; j++)
            {
                IntPtr lum = dst.data[0] + (dsty + j) * wrap + dstx;
                IntPtr p = src.data[0] + j * wrap3;
                for (int i = 0; i < dstw; i++)
                {
                    CommonClass.YUVA_IN(out y, out u, out v, out a, p + i, pal);
                    if (a == 0)
                        continue;
                    Marshal.WriteByte(lum, i, CommonClass.ALPHA_BLEND(a, Marshal.ReadByte(lum, i), y, 0));
                }
            }

            // chroma: one sample for each 2x2 block of the picture the rectangle touches
            int cx0 = dstx >> 1, cy0 = dsty >> 1;
            int cx1 = (dstx + dstw - 1) >> 1, cy1 = (dsty + dsth - 1) >> 1;
            for (int cy = cy0; cy <= cy1; cy++)
            {
                IntPtr cb = dst.data[1] + cy * dst.linesize[1];
                IntPtr cr = dst.data[2] + cy * dst.linesize[2];
                for (int cx = cx0; cx <= cx1; cx++)
                {
                    int u1 = 0, v1 = 0, a1 = 0, n = 0;
                    for (int yy = cy * 2; yy < cy * 2 + 2; yy++)
                    {
                        if (yy < dsty || yy >= dsty + dsth)
                            continue;
                        for (int xx = cx * 2; xx < cx * 2 + 2; xx++)
                        {
                            if (xx < dstx || xx >= dstx + dstw)
                                continue;
                            CommonClass.YUVA_IN(out y, out u, out v, out a, src.data[0] + (yy - dsty) * wrap3 + (xx - dstx), pal);
                            u1 += u;
                            v1 += v;
                            a1 += a;
                            n++;
                        }
                    }
                    if (n == 0 || a1 == 0)
                        continue;
                    // n is 1, 2 or 4: the sums are blended with the matching shift
                    int s = n == 4 ? 2 : n == 2 ? 1 : 0;
                    if (n == 3)
                    {
                        u1 = u1 * 4 / 3; v1 = v1 * 4 / 3; a1 = a1 * 4 / 3; s = 2;
                    }
                    Marshal.WriteByte(cb, cx, CommonClass.ALPHA_BLEND(a1 >> s, Marshal.ReadByte(cb, cx), u1, s));
                    Marshal.WriteByte(cr, cx, CommonClass.ALPHA_BLEND(a1 >> s, Marshal.ReadByte(cr, cx), v1, s));
                }
            }
        }

        /// <summary>
        /// Frees the texture, picture buffer and lock that alloc_picture made for the slot.
        /// </summary>
        void free_picture(VideoPicture vp)
        {
            if (vp == null)
                return;
            // pic_mutex is the lock video_image_display holds while it uploads the picture.
            if (vp.pic_mutex != IntPtr.Zero)
                SDL.SDL_LockMutex(vp.pic_mutex);
            if (vp.bmp != IntPtr.Zero)
            {
                SDL.SDL_DestroyTexture(vp.bmp);
                vp.bmp = IntPtr.Zero;
            }
            if (vp.picsrc.data != null && vp.picsrc.data[0] != IntPtr.Zero)
            {
                // data[0] becomes zero, which a late upload sees as "no picture"
                AVCodecDll.avpicture_free(ref vp.picsrc);
            }
            if (vp.pic_mutex != IntPtr.Zero)
                SDL.SDL_UnlockMutex(vp.pic_mutex);
            if (vp.pic_mutex != IntPtr.Zero)
            {
                SDL.SDL_DestroyMutex(vp.pic_mutex);
                vp.pic_mutex = IntPtr.Zero;
            }
            vp.allocated = 0;
        }

        void free_subpicture(SubPicture sp)
        {
            if (sp == null)
                return;
            AVCodecDll.avsubtitle_free(ref sp.sub);
        }

        /// <summary>
        /// Stretches or shortens the wait for the next picture so video follows the master clock:
        /// behind by more than the threshold, the wait shrinks (to 0 at most); ahead, it grows by
        /// the difference for long frames, or doubles.
        /// </summary>
        double compute_target_delay(double delay, VideoState is1)
        {
            double sync_threshold, diff = 0;

            /* update delay to follow master synchronisation source */
            if (get_master_sync_type(is1) != AV_SYNC.AV_SYNC_VIDEO_MASTER)
            {
                /* if video is slave, we try to correct big delays by
                   duplicating or deleting a frame */
                diff = get_clock(ref is1.vidclk) - get_master_clock(is1);

                /* skip or repeat frame. We take into account the
                   delay to compute the threshold. I still don't know
                   if it is the best guess */
                sync_threshold = Math.Max(AV_SYNC_THRESHOLD_MIN, Math.Min(AV_SYNC_THRESHOLD_MAX, delay));
                if (!double.IsNaN(diff) && Math.Abs(diff) < is1.max_frame_duration)
                {
                    if (diff <= -sync_threshold)
                        delay = Math.Max(0, delay + diff);
                    else if (diff >= sync_threshold && delay > AV_SYNC_FRAMEDUP_THRESHOLD)
                        delay = delay + diff;
                    else if (diff >= sync_threshold)
                        delay = 2 * delay;
                }
            }
            return delay;
        }

        void update_video_pts(VideoState is1, double pts, long pos, int serial)
        {
            /* update current video pts */
            set_clock(ref is1.vidclk, pts, serial);
            sync_clock_to_slave(ref is1.extclk, ref is1.vidclk);
            is1.video_current_pos = pos;
        }

        /// <summary>
        /// The first call after a picture is queued only marks it shown (it stays as the last
        /// picture); later calls release the slot and wake the video thread.
        /// </summary>
        void pictq_next_picture(VideoState is1)
        {
            if (is1.pictq_rindex_shown == 0)
            {
                is1.pictq_rindex_shown = 1;
                return;
            }
            /* update queue size and signal for next picture */
            if (++is1.pictq_rindex == VIDEO_PICTURE_QUEUE_SIZE)
                is1.pictq_rindex = 0;

            SDL.SDL_LockMutex(is1.pictq_mutex);
            is1.pictq_size--;
            SDL.SDL_CondSignal(is1.pictq_cond);
            SDL.SDL_UnlockMutex(is1.pictq_mutex);
        }

        /// <summary>
        /// Steps the read index back onto the previous picture so it is shown again; returns 1
        /// when that picture is still allocated, of the current serial and the queue has room.
        /// </summary>
        int pictq_prev_picture(VideoState is1)
        {
            VideoPicture prevvp;
            int ret = 0;
            /* update queue size and signal for the previous picture */
            prevvp = is1.pictq[(is1.pictq_rindex + VIDEO_PICTURE_QUEUE_SIZE - 1) % VIDEO_PICTURE_QUEUE_SIZE];
            if (prevvp.allocated != 0 && prevvp.serial == is1.videoq.serial.Serial)
            {
                SDL.SDL_LockMutex(is1.pictq_mutex);
                if (is1.pictq_size < VIDEO_PICTURE_QUEUE_SIZE)
                {
                    if (--is1.pictq_rindex == -1)
                        is1.pictq_rindex = VIDEO_PICTURE_QUEUE_SIZE - 1;
                    is1.pictq_size++;
                    ret = 1;
                }
                SDL.SDL_CondSignal(is1.pictq_cond);
                SDL.SDL_UnlockMutex(is1.pictq_mutex);
            }
            return ret;
        }

        /// <summary>
        /// Time from vp to nextvp by their pts; the picture's own duration when that is unknown,
        /// not positive or above max_frame_duration; 0 across a serial change.
        /// </summary>
        double vp_duration(VideoState is1, VideoPicture vp, VideoPicture nextvp)
        {
            if (vp.serial == nextvp.serial)
            {
                double duration = nextvp.pts - vp.pts;
                if (double.IsNaN(duration) || duration <= 0 || duration > is1.max_frame_duration)
                    return vp.duration;
                else
                    return duration;
            }
            else
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Ends playback (ffplay's do_exit and stream_close). It may be called from any of the
        /// player's threads and more than once: the first call for a stream asks every thread to
        /// stop and hands the freeing to a background task, which waits for the read thread (that
        /// closes the decoders and the input), frees the queues, pictures and SDL window, and
        /// raises PlayerCloseEvent. A call from the picture box's own thread waits for that task
        /// (at most 5 s) so the box can be disposed afterwards. code &lt; 0 marks a failure.
        /// </summary>
        void do_exit(VideoState is1, int code)
        {
            lock (exit_lock)
            {
                // Nothing to stop: no stream, and this instance never started a play.
                if (is1 == null && !bplaysuccess)
                    return;
                if (is1 != null ? exiting_is == is1 : bquit)
                    return;
                bquit = true;
                exiting_is = is1;
            }

            quit = true;
            exit_remark = 1;
            if (code < 0)
                berror = true;
            if (is1 != null)
            {
                is1.abort_request = 1;
                packet_queue_abort(ref is1.videoq);
                packet_queue_abort(ref is1.audioq);
                packet_queue_abort(ref is1.subtitleq);
                // Signalled under their mutexes so a thread about to wait cannot miss it.
                SDL.SDL_LockMutex(is1.pictq_mutex);
                SDL.SDL_CondSignal(is1.pictq_cond);
                SDL.SDL_UnlockMutex(is1.pictq_mutex);
                SDL.SDL_LockMutex(is1.subpq_mutex);
                SDL.SDL_CondSignal(is1.subpq_cond);
                SDL.SDL_UnlockMutex(is1.subpq_mutex);
                SDL.SDL_CondSignal(is1.continue_read_thread);
            }

            // stream_close clears picBox, so the box is taken first.
            PictureBox box = picBox;
            var close = System.Threading.Tasks.Task.Factory.StartNew(() => stream_close(is1, code));

            bool on_ui_thread = false;
            try
            {
                on_ui_thread = box != null && box.IsHandleCreated && !box.InvokeRequired;
            }
            catch (Exception)
            {
            }
            if (on_ui_thread)
                close.Wait(5000);
        }

        void stream_close(VideoState is1, int code)
        {
            try
            {
                if (is1 != null)
                {
                    if (is1.read_tid != IntPtr.Zero)
                    {
                        SDL.SDL_WaitThread(is1.read_tid, IntPtr.Zero);
                        is1.read_tid = IntPtr.Zero;
                    }
                    packet_queue_destroy(ref is1.videoq);
                    packet_queue_destroy(ref is1.audioq);
                    packet_queue_destroy(ref is1.subtitleq);

                    lock (CommonClass.pic_lock)
                    {
                        /* free all pictures */
                        for (int i = 0; i < VIDEO_PICTURE_QUEUE_SIZE; i++)
                            free_picture(is1.pictq[i]);
                        lock (sub_lock)
                        {
                            for (int i = 0; i < SUBPICTURE_QUEUE_SIZE; i++)
                                free_subpicture(is1.subpq[i]);
                        }
                        destroy_window();
                    }
                    SDL.SDL_DestroyMutex(is1.pictq_mutex);
                    SDL.SDL_DestroyCond(is1.pictq_cond);
                    SDL.SDL_DestroyMutex(is1.subpq_mutex);
                    SDL.SDL_DestroyCond(is1.subpq_cond);
                    SDL.SDL_DestroyCond(is1.continue_read_thread);
                    is1.pictq_mutex = is1.pictq_cond = IntPtr.Zero;
                    is1.subpq_mutex = is1.subpq_cond = IntPtr.Zero;
                    is1.continue_read_thread = IntPtr.Zero;
                    if (is1.img_convert_ctx != IntPtr.Zero)
                    {
                        SwsCale.sws_freeContext(is1.img_convert_ctx);
                        is1.img_convert_ctx = IntPtr.Zero;
                    }
                    if (is1.silence_buf != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(is1.silence_buf);
                        is1.silence_buf = IntPtr.Zero;
                    }
                }
                else
                {
                    lock (CommonClass.pic_lock)
                        destroy_window();
                }
                AVCodecDll.av_lockmgr_register(null);
                CMDUtils.uninit_opts(this);
            }
            catch (Exception e)
            {
                Log.E(e);
            }
            finally
            {
                PlayState end_state = code < 0 && _playState == PlayState.Initializing ? PlayState.PlayFailed : PlayState.Stopped;
                lock (exit_lock)
                {
                    // bplaysuccess is set where VideoPlay takes the one-player flag.
                    bool owned_bplay = bplaysuccess;
                    // Options and state go back to their defaults (input_filename, start_time,
                    // filters ...), so the next Open on this instance parses its own task.
                    reset_values();
                    _playState = end_state;
                    if (owned_bplay)
                        CommonClass.bplay = false;
                }
                var closed = PlayerCloseEvent;
                if (closed != null)
                {
                    try
                    {
                        closed(this, EventArgs.Empty);
                    }
                    catch (Exception e)
                    {
                        Log.E(e);
                    }
                }
            }
        }
    }
}
