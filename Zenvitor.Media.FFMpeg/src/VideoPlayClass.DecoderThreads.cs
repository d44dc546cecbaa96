/*
 * Runs the video and subtitle decoding side of playback. video_thread takes packets from the video
 * packet queue through get_video_frame, can blend a pending bitmap subtitle from the subtitle ring
 * into the decoded frame, and pushes the frame through a libavfilter graph. The graph is rebuilt
 * whenever frame size, pixel format, queue serial, filter index or the play task changes. Each
 * filtered frame goes through queue_picture into the picture ring; a slot's texture and buffer are
 * made by alloc_picture after queue_picture posts FF_ALLOC_EVENT and waits on pictq_cond.
 * subtitle_thread fills the subtitle ring that video_thread reads, and lockobj, sub_lock and the
 * SDL mutexes guard the state both threads share.
 */
using Zenvitor.Infrastructure.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;


namespace Zenvitor.Media.FFMpeg
{
    public partial class VideoPlayClass:BaseClass
    {
        /// <summary>
        /// Returns -1 only when the work frame cannot be allocated, otherwise 0 once the loop ends.
        /// The loop ends on a queue abort (berror is set), a graph configuration failure, a buffer
        /// source error or a picture queue abort.
        /// </summary>
        private int video_thread(object arg)
        {
            AVPacket pkt = new AVPacket();
            VideoState is1 = g_is;
            int ret;
            IntPtr frame = AVUtil.av_frame_alloc();

            if (frame == IntPtr.Zero)
            {
                Log.E("error av_frame_alloc");
                return -1;
            }
            double pts;
            double duration;
            // packet_queue_get and get_video_frame share this object. Its Serial is compared with
            // last_serial below, so a new packet generation forces the filter graph to be rebuilt.
            SerialClass serial = new SerialClass() { Serial = 0 };
            AVRational tb = is1.video_st.time_base;
            AVRational frame_rate = AVFormatDll.av_guess_frame_rate(is1.ic, ref is1.video_st, IntPtr.Zero);
            IntPtr graph = AVFilterDll.avfilter_graph_alloc();
            IntPtr filt_out = IntPtr.Zero, filt_in = IntPtr.Zero;
            int last_w = 0;
            int last_h = 0;
            // One below AV_PIX_FMT_NONE cannot equal any frame's format, so the first decoded
            // frame always fails the comparison below and builds a graph.
            AVPixelFormat last_format = (AVPixelFormat)AVPixelFormat.AV_PIX_FMT_NONE - 1;
            int last_serial = -1;
            int last_vfilter_idx = 0;
            int ret2 = 0;
            IntPtr t;
            List<string> args = null;
            AVFilterLink link;

            AVFilterContext filt_out2;
            
            IntPtr inputs2;
            
            AVFilterLink link2;

            SubPicture sp;
            
            AVPicture pict;

            int i, j;
            int n;
            int[] sorted_ids;
            int[] position;
            int tmp_height, cont_height;
            IntPtr[] rects = null;
            AVSubtitleRect[] subrect = null;

            uint j2;
            
            bool lockTaken = false, lockTaken2 = false;
            while (true)
            {
                try
                {
                    // Polls every 10 ms while paused, but stops waiting when the queue is aborted
                    // so the packet get below can return and end the thread.
                    while (is1.paused != 0 && is1.videoq.abort_request == 0)
                    {
                        SDL.SDL_Delay(10);
                    }
                    // Releases the packet from the previous pass before pkt is reused; on the
                    // first pass pkt is still empty.
                    AVCodecDll.av_free_packet(ref pkt);

                    // Result -1 means the queue was aborted, 0 means a flush packet, a decode
                    // error, no picture yet or an early-dropped frame, and 1 means frame holds a
                    // picture to filter.
                    ret2 = get_video_frame(is1, frame, ref pkt, serial);
                    if (ret2 < 0)
                    {
                        berror = true;
                        break;
                    }
                    if (ret2 == 0)
                        continue;
                    // This is a managed snapshot of the native frame, so it is read again after
                    // any native call that can change the frame.
                    AVFrame tmp_frame = (AVFrame)Marshal.PtrToStructure(frame, typeof(AVFrame));
                    args = null;
                    lockTaken = false;
                    try
                    {
                        // lockobj guards playtask. A pending change is taken here: the new
                        // arguments are parsed, the geometry is copied, and args is left non-null,
                        // which forces a graph rebuild below.
                        Monitor.Enter(lockobj, ref lockTaken);
                        if (playtask != null && playtask.change)
                        {
                            // The old filter list is dropped before parsing. If the new options do
                            // not set it again, the graph is built with no custom filter string.
                            if (vfilters_list != null) { vfilters_list.Clear(); vfilters_list = null; }
                            args = playtask.GetPlayCmdargv();
                            CMDUtils.parse_options(null, args.Count, args, options, null, this);
                            playtask.change = false;
                            out_reso_h = playtask.out_reso_h;
                            out_reso_w = playtask.out_reso_w;
                            reso_w = playtask.in_reso_w;
                            reso_h = playtask.in_reso_h;
                            clip_rect = playtask.clip_rect;
                            aspect_ratio = playtask.aspect_ratio;
                            // subtitle_alloc decides whether the subtitle blending step below runs
                            // at all.
                            if (playtask.subtitle_stream == -1)
                            {
                                is1.subtitle_alloc = false;
                            }
                            else
                            {
                                is1.subtitle_alloc = true;
                            }
                        }
                    }
                    finally
                    {
                        if (lockTaken) Monitor.Exit(lockobj);
                    }
                    // Any mismatch rebuilds the graph. For example, a stream that switches from
                    // 1280x720 to 1920x1080 no longer matches last_w and last_h, so the buffer
                    // source is recreated with the new video_size.
                    if (last_w != tmp_frame.width
                        || last_h != tmp_frame.height
                        || last_format != (AVPixelFormat)tmp_frame.format
                        || last_serial != serial.Serial
                        || last_vfilter_idx != is1.vfilter_idx || args!=null)
                    {
                        // Freeing the old graph invalidates the filter contexts it held. That is
                        // why filt_in and filt_out are taken again from is1 right after
                        // configuration.
                        AVFilterDll.avfilter_graph_free(ref graph);
                        graph = AVFilterDll.avfilter_graph_alloc();
                        ret2 = configure_video_filters(graph, is1, vfilters_list != null ? vfilters_list[is1.vfilter_idx] : null, playtask.sub_info,tmp_frame);
                        if (ret2 < 0)
                        {
                            Log.E("configure_video_filters error");
                            // A graph that cannot be configured ends playback and leaves the loop.
                            do_exit(is1, -1);
                            break;
                        }
                        try
                        {
                            // The frame rate is read from the sink's input link, so frame
                            // durations follow filters that change the rate. If reading fails, the
                            // previous frame_rate is kept.
                            filt_out2 =(AVFilterContext)Marshal.PtrToStructure(is1.out_video_filter,typeof(AVFilterContext));
                            t = Marshal.ReadIntPtr(filt_out2.inputs, 0);
                            link = (AVFilterLink)Marshal.PtrToStructure(t, typeof(AVFilterLink));
                            frame_rate = link.frame_rate;
                        }
                        catch (Exception ex)
                        {
                            Log.E(ex);
                        }
                        filt_in = is1.in_video_filter;
                        filt_out = is1.out_video_filter;
                        last_w = tmp_frame.width;
                        last_h = tmp_frame.height;
                        last_format = (AVPixelFormat)tmp_frame.format;
                        last_serial = serial.Serial;
                        last_vfilter_idx = is1.vfilter_idx;
                    }
                    // The sink's input link is read on every frame; its time base is the unit for
                    // the pts of frames that come out of the sink.
                    filt_out2 = (AVFilterContext)Marshal.PtrToStructure(filt_out,typeof(AVFilterContext));
                    inputs2 = Marshal.ReadIntPtr(filt_out2.inputs, 0);
                    link2 = (AVFilterLink)Marshal.PtrToStructure(inputs2,typeof(AVFilterLink));
                    tb = link2.time_base;
                    // long.MinValue marks a missing timestamp. Using NaN makes the subtitle start
                    // comparison below false, so no subtitle is blended into such a frame.
                    pts = tmp_frame.pts == long.MinValue ? double.NaN : tmp_frame.pts * AVUtil.av_q2d(tb);

                    if (is1.subtitle_alloc)
                    {
                        if (is1.subpq_size > 0)
                        {
                           // Peeks at the oldest queued subtitle without removing it; this method
                           // never advances subpq_rindex.
                           sp = is1.subpq[is1.subpq_rindex];
                            // start_display_time is in milliseconds. For example, with sp.pts =
                            // 10.0 and start_display_time = 500, blending starts at frame pts 10.5
                            // and repeats for every later frame while this entry stays at the read
                            // index.
                            if (pts >= sp.pts + ((float)sp.sub.start_display_time / 1000))
                            {
                                // The decoder may still read this frame's buffers for later
                                // frames, so they are made the frame's own first. Then alias its
                                // plane pointers, so the subtitle is blended into the frame's own
                                // pixels before the frame enters the filter graph; any burned-in
                                // text filter then draws on top of it.
                                AVUtil.av_frame_make_writable(frame);
                                // av_frame_make_writable can replace the frame's buffers, so the
                                // snapshot is read again before its plane pointers are copied into
                                // pict.
                                tmp_frame = (AVFrame)Marshal.PtrToStructure(frame, typeof(AVFrame));
                                pict = new AVPicture() { data = tmp_frame.data, linesize = tmp_frame.linesize };
                                 rects = null;
                                 subrect = null;
                                // With zero rects, rects and subrect stay null and the blend loop
                                // below runs no iterations.
                                if (sp.sub.num_rects >0)
                                {
                                    rects = new IntPtr[sp.sub.num_rects];
                                    subrect = new AVSubtitleRect[sp.sub.num_rects];
                                    Marshal.Copy(sp.sub.rects, rects, 0, (int)sp.sub.num_rects);
                                    // A single rect is centred horizontally and placed
                                    // SDL_AUDIO_MAX_CALLBACKS_PER_SEC pixels above the bottom,
                                    // with both coordinates clamped to 0. For example, an 800-wide
                                    // rect in a 1920-wide frame gets x = 560.
                                    if (sp.sub.num_rects == 1)
                                    {
                                        subrect[0] = (AVSubtitleRect)Marshal.PtrToStructure(rects[0], typeof(AVSubtitleRect));
                                        subrect[0].x = (tmp_frame.width - subrect[0].w) / 2;
                                        if (subrect[0].x < 0)
                                            subrect[0].x = 0;
                                        subrect[0].y = tmp_frame.height - subrect[0].h - SDL_AUDIO_MAX_CALLBACKS_PER_SEC;
                                        if (subrect[0].y < 0)
                                            subrect[0].y = 0;
                                    }
                                    else
                                    {
                                        // Several rects are stacked top to bottom in order of
                                        // their original y, with no gaps. The stack ends the same
                                        // margin above the bottom. cont_height starts as the y of
                                        // the first rect, which is the space left above the stack.
                                        tmp_height = 0;
                                        sorted_ids = new int[sp.sub.num_rects];
                                        position = new int[sp.sub.num_rects];
                                        for (i = 0; i < sp.sub.num_rects; i++)
                                        {
                                            subrect[i] = (AVSubtitleRect)Marshal.PtrToStructure(rects[i], typeof(AVSubtitleRect));
                                            position[i] = subrect[i].y;
                                            tmp_height += subrect[i].h;
                                        }
                                        // Example: frame height 1080 and rects of height 40 and 50
                                        // give a start y of 1080 minus the margin minus 90. The
                                        // second rect then goes 40 pixels lower.
                                        cont_height = tmp_frame.height - SDL_AUDIO_MAX_CALLBACKS_PER_SEC - tmp_height;
                                        // If the stack does not fit, cont_height is zero or
                                        // negative and every rect keeps the x and y decoded from
                                        // the subtitle.
                                        if (cont_height > 0)
                                        {
                                            // Selection sort by original y: each pass takes the
                                            // smallest unused position and marks it -1.
                                            n = 0;
                                            for (i = 0; i < sp.sub.num_rects; i++)
                                            {
                                                // Because the comparison is strict, rects with equal
                                                // y keep their index order.
                                                j = int.MaxValue;
                                                for (j2 = 0; j2 < sp.sub.num_rects; j2++)
                                                {
                                                    if (position[j2] != -1 && position[j2] < j)
                                                    {
                                                        j = position[j2];
                                                        n = (int)j2;
                                                    }
                                                }
                                                position[n] = -1;
                                                sorted_ids[i] = n;
                                            }
                                            // Any index still not marked -1 after the passes is
                                            // put in the last sorted slot.
                                            for (j2 = 0; j2 < sp.sub.num_rects; j2++)
                                            {
                                                if (position[j2] != -1)
                                                    sorted_ids[(int)sp.sub.num_rects - 1] = (int)j2;
                                            }
                                            for (i = 0; i < sp.sub.num_rects; i++)
                                            {
                                                n = sorted_ids[i];
                                                subrect[n].x = (tmp_frame.width - subrect[n].w) / 2;
                                                if (subrect[n].x < 0)
                                                    subrect[n].x = 0;
                                                subrect[n].y = cont_height;
                                                cont_height += subrect[n].h;
                                            }
                                            // over_subtitle limits this log to the first five
                                            // stacked placements. The log reports the final
                                            // position of the lowest rect.
                                            if (over_subtitle < 5)
                                            {
                                                n = sorted_ids[(int)sp.sub.num_rects- 1];
                                                Log.E(string.Format("blend_subrect subtitle over:x={0} y={1} subwidth={2} subheight={3} framewidth={4} frameheight={5}", subrect[n].x, subrect[n].y, subrect[n].w, subrect[n].h, tmp_frame.width, tmp_frame.height));
                                                over_subtitle++;
                                            }
                                        }
                                    }
                                }
                                // The x and y set above exist only in these managed copies; the
                                // native rects are unchanged. sub_lock serialises each
                                // blend_subrect call.
                                for (j2 = 0; j2 < sp.sub.num_rects; j2++)
                                {
                                    if (sp.sub.num_rects > 1)
                                        Console.WriteLine();
                                    lockTaken2 = false;
                                    try
                                    {
                                        Monitor.Enter(sub_lock, ref lockTaken2);
                                        blend_subrect(ref pict, ref subrect[j2], tmp_frame.width, tmp_frame.height);
                                    }
                                    finally
                                    {
                                        if (lockTaken2) Monitor.Exit(sub_lock);
                                    }
                                }
                            }
                        }
                    }

                    // The buffer source takes the frame's references and leaves frame blank, so
                    // the same frame can receive sink output in the loop below.
                    ret = AVFilterDll.av_buffersrc_add_frame(filt_in, frame);
                    if (ret < 0)
                    {
                        break;
                    }
                    // Drains every frame the graph can produce for this input. A negative result
                    // from the sink ends the drain with ret reset to 0, so the outer loop
                    // continues; end of stream also records the serial as finished.
                    while (ret >= 0)
                    {
                        // The time spent inside the sink call is stored as
                        // frame_last_filter_delay. Values beyond a tenth of AV_NOSYNC_THRESHOLD
                        // are treated as 0. get_video_frame subtracts this delay when deciding to
                        // drop frames early.
                        is1.frame_last_returned_time = AVUtil.av_gettime_relative() / 1000000.0;

                        ret = AVFilterDll.av_buffersink_get_frame_flags(filt_out, frame, 0);
                        if (ret < 0)
                        {
                            if (ret == AVUtil.AVERROR_EOF())
                                is1.video_finished = serial.Serial;
                            ret = 0;
                            break;
                        }

                        is1.frame_last_filter_delay = AVUtil.av_gettime_relative() / 1000000.0 - is1.frame_last_returned_time;
                        if (Math.Abs(is1.frame_last_filter_delay) > AV_NOSYNC_THRESHOLD / 10.0)
                            is1.frame_last_filter_delay = 0;
                        tmp_frame = (AVFrame)Marshal.PtrToStructure(frame, typeof(AVFrame));

                        // The duration is the inverse of the link frame rate. For example,
                        // 30000/1001 gives 1001/30000, about 0.0334 s; an unknown rate gives 0.
                        duration = (frame_rate.num != 0 && frame_rate.den != 0 ? AVUtil.av_q2d(new AVRational { num = frame_rate.den, den = frame_rate.num }) : 0);
                        pts = tmp_frame.pts == long.MinValue ? double.NaN : tmp_frame.pts * AVUtil.av_q2d(tb);
                        // queue_picture returns -1 only when the video queue is aborted, which
                        // ends both loops.
                        ret = queue_picture(is1, ref tmp_frame, pts, duration, AVUtil.av_frame_get_pkt_pos(frame), serial);
                        // The frame is unreferenced before the next sink read reuses it.
                        AVUtil.av_frame_unref(frame);
                    }
                    if (ret < 0)
                        break;
                }
                catch (Exception ex)
                {
                    Log.E(ex);
                    do_exit(is1, -1);
                }
            }

            // Frees the graph, the last packet and the work frame once, after the loop has ended.
            try
            {
                AVFilterDll.avfilter_graph_free(ref graph);
                AVCodecDll.av_free_packet(ref pkt);
                AVUtil.av_frame_free(ref frame);
            }
            catch (Exception ex)
            {
                Log.E(ex);
                do_exit(is1, -1);
            }
            return 0;
        }

        /// <summary>
        /// Reads one packet and decodes it into pframe. Returns -1 if the queue get fails, 1 for a
        /// picture to show, and 0 otherwise. When it keeps a picture, the chosen pts and the
        /// guessed sample aspect ratio are written back into the native frame.
        /// </summary>
        private int get_video_frame(VideoState is1, IntPtr pframe, ref AVPacket pkt,SerialClass serial)
        {
            int got_picture = 0;

            if (packet_queue_get(ref is1.videoq, ref pkt, 1, serial) < 0)
                return -1;

            // A flush packet is recognised by its data pointer being the same as flush_pkt's. It
            // resets the decoder's internal buffers and yields no picture.
            if (pkt.data == flush_pkt.data)
            {
                try
                {
                    AVCodecDll.avcodec_flush_buffers(is1.video_codectxt);
                }
                catch (Exception ex)
                {
                    Log.E(ex);
                }
                return 0;
            }

            if (AVCodecDll.avcodec_decode_video2(is1.video_codectxt, pframe, ref got_picture, ref pkt) < 0)
                return 0;
            // A packet with no data that produces no picture means the decoder is drained, so this
            // serial is recorded as finished.
            if (got_picture == 0 && pkt.data == IntPtr.Zero)
            {
                is1.video_finished = serial.Serial;
            }
            if (got_picture != 0)
            {
                int ret = 1;
                double dpts = double.NaN;
                AVFrame frame = (AVFrame)Marshal.PtrToStructure(pframe, typeof(AVFrame));

                // decoder_reorder_pts -1 uses the best-effort timestamp, any other non-zero value
                // uses the packet pts, and 0 uses the packet dts.
                if (decoder_reorder_pts == -1)
                {
                    frame.pts = AVUtil.av_frame_get_best_effort_timestamp(pframe);
                }
                else if (decoder_reorder_pts != 0)
                {
                    frame.pts = frame.pkt_pts;
                }
                else
                {
                    frame.pts = frame.pkt_dts;
                }
                if (frame.pts != long.MinValue)
                {
                    dpts = AVUtil.av_q2d(is1.video_st.time_base) * frame.pts;
                }
                frame.sample_aspect_ratio = AVFormatDll.av_guess_sample_aspect_ratio(is1.ic, ref is1.video_st, ref frame);
                // The modified struct is copied back so that the filter graph sees the chosen pts
                // and aspect ratio.
                Marshal.StructureToPtr(frame, pframe, true);
                // A positive framedrop always allows dropping. A negative one allows it only when
                // video is not the master clock, and 0 never drops.
                if (framedrop > 0 || (framedrop != 0 &&
                    get_master_sync_type(is1) != AV_SYNC.AV_SYNC_VIDEO_MASTER))
                {
                    if (frame.pts != long.MinValue)
                    {
                        double diff = dpts - get_master_clock(is1);
                        // The frame is dropped when it is late by more than the last filter delay
                        // but within the no-sync threshold, has the video clock's serial, and more
                        // packets are waiting. Example: dpts 5.00, master 5.08, delay 0.01 gives
                        // -0.09 < 0, so it is dropped.
                        if (
                            !double.IsNaN(diff) &&
                            Math.Abs(diff) < AV_NOSYNC_THRESHOLD &&
                            diff - is1.frame_last_filter_delay < 0 &&
                            serial.Serial == is1.vidclk.serial.Serial &&
                            is1.videoq.nb_packets != 0)
                        {
                            is1.frame_drops_early++;
                            AVUtil.av_frame_unref(pframe);
                            ret = 0;
                        }
                    }
                }
                return ret;
            }
            return 0;
        }

        /// <summary>
        /// Waits for a free ring slot, reallocates its texture when needed, copies the frame into
        /// the slot and publishes it. Returns -1 on abort and 0 otherwise, including when the slot
        /// has no texture and the frame is skipped.
        /// </summary>
        private int queue_picture(VideoState is1,  ref AVFrame src_frame, double pts1, double duration, long pos, SerialClass serial)
        {
            VideoPicture vp;

            SDL.SDL_LockMutex(is1.pictq_mutex);
            while (is1.pictq_size >= VIDEO_PICTURE_QUEUE_SIZE &&
                   is1.videoq.abort_request==0)
            {
                SDL.SDL_CondWait(is1.pictq_cond, is1.pictq_mutex);
            }
            SDL.SDL_UnlockMutex(is1.pictq_mutex);
            if (is1.videoq.abort_request != 0)
                return -1;

            vp = is1.pictq[is1.pictq_windex];

            vp.sar = src_frame.sample_aspect_ratio;

            // A new slot, a slot marked for reallocation, or a frame size change all force a new
            // allocation before the copy.
            if (vp.reallocate != 0 || vp.allocated==0 ||
                vp.width != src_frame.width ||
                vp.height != src_frame.height)
            {
                SDL.SDL_Event evt;
                evt = new SDL.SDL_Event();

                vp.allocated = 0;
                vp.reallocate = 0;
                vp.width = src_frame.width;
                vp.height = src_frame.height;

                /* the allocation must be done in the main thread to avoid
                   locking problems. */
                evt.type = FF_ALLOC_EVENT;
                evt.user.data1 = IntPtr.Zero;

                // The slot index is not advanced until allocation finishes, so alloc_picture works
                // on this same slot. It sets allocated and signals pictq_cond under pictq_mutex.
                SDL.SDL_PushEvent(ref evt);
                SDL.SDL_LockMutex(is1.pictq_mutex);
                while (vp.allocated==0 &&
                       is1.videoq.abort_request==0)
                {
                    SDL.SDL_CondWait(is1.pictq_cond, is1.pictq_mutex);
                }
                // On abort, PeepEvents removes the allocation event if it is still queued. If it
                // is not found, allocation may already be running, so the wait continues until it
                // completes or the player-wide abort_request is set.
                if (is1.videoq.abort_request != 0 &&
                SDL.SDL_PeepEvents(ref evt, 1, SDL.SDL_eventaction.SDL_GETEVENT, FF_ALLOC_EVENT, FF_ALLOC_EVENT) != 1)
                {
                    while (vp.allocated==0 && is1.abort_request==0)
                    {
                        SDL.SDL_CondWait(is1.pictq_cond, is1.pictq_mutex);
                    }
                }
                SDL.SDL_UnlockMutex(is1.pictq_mutex);

                if (is1.videoq.abort_request != 0)
                    return -1;
            }

            // If texture creation failed, the frame is not copied and the write index is not
            // advanced.
            if (vp.bmp != IntPtr.Zero)
            {
                SDL.SDL_LockMutex(vp.pic_mutex);
                // pic_mutex keeps the frame copy into picsrc from overlapping with other use of
                // the picture under the same mutex.
                AVCodecDll.av_picture_copy(ref vp.picsrc, ref src_frame,(AVPixelFormat)src_frame.format, vp.width, vp.height);
                SDL.SDL_UnlockMutex(vp.pic_mutex);
                vp.pts = pts1;
                vp.duration = duration;
                vp.pos = pos;
                vp.serial = serial.Serial;
                vp.pixfmt =(AVPixelFormat) src_frame.format;

                // Wraps the write index to 0 after the last slot. pictq_size is raised under the
                // mutex only after the slot is filled.
                if (++is1.pictq_windex == VIDEO_PICTURE_QUEUE_SIZE)
                    is1.pictq_windex = 0;

                SDL.SDL_LockMutex(is1.pictq_mutex);
                is1.pictq_size++;
                SDL.SDL_UnlockMutex(is1.pictq_mutex);
            }
            return 0;
        }

        /// <summary>
        /// Reads the texture's width and height, then halves both for planes 1 and 2, as for 4:2:0
        /// chroma.
        /// </summary>
        private void duplicate_right_border_pixels(IntPtr pbmp)
        {
            int i, w, h;
            SDL.SDL_Texture pbmp1 = (SDL.SDL_Texture)Marshal.PtrToStructure(pbmp, typeof(SDL.SDL_Texture));
            for (i = 0; i < 3; i++)
            {
                w = pbmp1.w;
                h = pbmp1.h;
                if (i > 0)
                {
                    w >>= 1;
                    h >>= 1;
                }
            }
        }

        /// <summary>
        /// Builds the texture, the YUV420P picture buffer and the mutex for the slot at
        /// pictq_windex. It sets allocated and signals only at the end, so every failure path
        /// leaves the waiter in queue_picture blocked until an abort flag is set.
        /// </summary>
        private void alloc_picture(VideoState is1)
        {
            VideoPicture vp;
            int ret;

            vp = is1.pictq[is1.pictq_windex];

            free_picture(vp);

            if (video_open(is1, 0, vp) < 0)
                return;

            if (sdlRender == IntPtr.Zero)
            {
                error = "Create Texture error!";
            }
            if (vp.bmp == IntPtr.Zero)
            {
                // IYUV is planar YUV 4:2:0, the same layout as the YUV420P buffer allocated below,
                // so picsrc planes can be uploaded without conversion.
                vp.bmp = SDL.SDL_CreateTexture(sdlRender, SDL.SDL_PIXELFORMAT_IYUV, (int)SDL.SDL_TextureAccess.SDL_TEXTUREACCESS_STREAMING, vp.width, vp.height);
            }
            if (vp.bmp == IntPtr.Zero)
            {
                error = "Create Texture error!";
                Log.E("Error: SDL_CreateTexture, " + SDL.SDL_GetError());
                do_exit(is1, -1);
                return;
            }
            
            ret = AVCodecDll.avpicture_alloc(out vp.picsrc, AVPixelFormat.AV_PIX_FMT_YUV420P, vp.width, vp.height);
            
            if (ret < 0)
            {
                Log.E("Error: avpicture_alloc");
                do_exit(is1, -1);
                return;
            }

            vp.pic_mutex = SDL.SDL_CreateMutex();
            if (vp.pic_mutex==IntPtr.Zero)
            {
                Log.E("Error: SDL_CreateMutex pic_mutex");
                do_exit(is1, -1);
                return;
            }
            
            if (vp.bmp != IntPtr.Zero)
            {
                uint format;
                int access, w, h;
                SDL.SDL_QueryTexture(vp.bmp, out format, out access, out w, out h);
                // A texture narrower than requested is treated as an unsupported image size and
                // stops playback.
                if(w < vp.width)
                {
                    Log.E( 
                        $"Error: the video system does not support an image size of {vp.width}*{vp.height} pixels. Try to reduce the image size.getsize={w}*{h}");
                    do_exit(is1, -1);
                    return;
                }
            }
            // Publishing allocated under pictq_mutex and signalling pictq_cond wakes the wait in
            // queue_picture.
            SDL.SDL_LockMutex(is1.pictq_mutex);
            vp.allocated = 1;
            SDL.SDL_CondSignal(is1.pictq_cond);
            SDL.SDL_UnlockMutex(is1.pictq_mutex);
            return;
        }

        /// <summary>
        /// Builds buffer source and buffer sink, then grows the chain backward from the sink with
        /// rotation filters and any burned-in subtitle filter. configure_filtergraph then joins the
        /// source, through the custom filter string, to the current head of that chain. The in and
        /// out contexts are stored in is1 only on success.
        /// </summary>
        private int configure_video_filters(IntPtr pgraph, VideoState is1, string vfilters,SubtitleInfo sub_info, AVFrame frame)
        {
            string sws_flags_str;
            string buffersrc_args;
            int ret = 0;
            IntPtr filt_src = IntPtr.Zero, filt_out = IntPtr.Zero, last_filter = IntPtr.Zero;
            AVRational fr = AVFormatDll.av_guess_frame_rate(is1.ic, ref is1.video_st, IntPtr.Zero);

            // The scaler flags from sws_opts become the graph's scale_sws_opts, which are used by
            // scale filters the graph creates.
            AVUtil.av_opt_get_int(sws_opts, "sws_flags", 0, out sws_flags);
            sws_flags_str = string.Format("flags={0}", sws_flags);

            AVUtil.av_opt_set(pgraph, "scale_sws_opts", sws_flags_str, 0);
            
            AVCodecContext codectxt=(AVCodecContext)Marshal.PtrToStructure(is1.video_codectxt, typeof(AVCodecContext));
            // Size and format come from the decoded frame, so a rebuild after a size change
            // matches the new frames. The SAR denominator is raised to at least 1, so 0/0 becomes
            // 0/1.
            buffersrc_args = string.Format("video_size={0}x{1}:pix_fmt={2}:time_base={3}/{4}:pixel_aspect={5}/{6}",
                frame.width, frame.height, frame.format,
            is1.video_st.time_base.num, is1.video_st.time_base.den,
            codectxt.sample_aspect_ratio.num, CommonClass.FFMAX(codectxt.sample_aspect_ratio.den, 1));
            if (fr.num != 0 && fr.den != 0)
            {
                buffersrc_args += string.Format(":frame_rate={0}/{1}", fr.num, fr.den);
            }
            if ((ret = AVFilterDll.avfilter_graph_create_filter(ref filt_src, AVFilterDll.avfilter_get_by_name("buffer"), "ffplay_buffer", 
                buffersrc_args, IntPtr.Zero, pgraph)) < 0)
                goto fail;

            ret = AVFilterDll.avfilter_graph_create_filter(ref filt_out, AVFilterDll.avfilter_get_by_name("buffersink"), "ffplay_buffersink", null, IntPtr.Zero, pgraph);
            if (ret < 0)
                goto fail;

            // Each entry is written as a 4-byte int. The list is read up to the -1 terminator, so
            // pix_fmts must end with AV_PIX_FMT_NONE.
            IntPtr AV_PIX_FMT_YUV420Ps = Marshal.AllocHGlobal(pix_fmts.Length * 4);
            for (int i = 0; i < pix_fmts.Length; i++)
            {
                Marshal.WriteInt32(AV_PIX_FMT_YUV420Ps, i * 4, (int)pix_fmts[i]);
            }

            ret = AVUtil.av_opt_set_int_list(filt_out, "pix_fmts", AV_PIX_FMT_YUV420Ps, 4, -1, 1);
            if (ret < 0)
            {
                Marshal.FreeHGlobal(AV_PIX_FMT_YUV420Ps);
                goto fail;
            }
            Marshal.FreeHGlobal(AV_PIX_FMT_YUV420Ps);
            last_filter = filt_out;
            // The rotate tag selects the filters: 90 gives transpose=clock, 180 gives hflip plus
            // vflip, 270 gives transpose=cclock. Any other non-zero value becomes a rotate
            // expression, for example "45" becomes "45*PI/180".
            if (autorotate != 0)
            {
                IntPtr tag = AVUtil.av_dict_get(is1.video_st.metadata, "rotate", IntPtr.Zero, 0);
                if (tag != IntPtr.Zero)
                {
                    AVDictionaryEntry tag1 = (AVDictionaryEntry)Marshal.PtrToStructure(tag, typeof(AVDictionaryEntry));
                    if (tag1.value != null && string.Compare(tag1.value, "0") != 0)
                    {
                        if (string.Compare(tag1.value, "90") == 0)
                        {
                            if (INSERT_FILT("transpose", "clock", pgraph, ref last_filter) < 0)
                                goto fail;
                        }
                        else if (string.Compare(tag1.value, "180") == 0)
                        {
                            if (INSERT_FILT("hflip", null, pgraph, ref last_filter) < 0)
                                goto fail;
                            if (INSERT_FILT("vflip", null, pgraph, ref last_filter) < 0)
                                goto fail;
                        }
                        else if (string.Compare(tag1.value, "270") == 0)
                        {
                            if (INSERT_FILT("transpose", "cclock", pgraph, ref last_filter) < 0)
                                goto fail;
                        }
                        else
                        {
                            string rotate_buf = string.Format("{0}*PI/180", tag1.value);
                            if (INSERT_FILT("rotate", rotate_buf, pgraph, ref last_filter) < 0)
                                goto fail;
                        }
                    }
                }
            }

            // A subtitle file is burned in only when the temporary file exists and a type is
            // given. init_ass_new2 receives last_filter by reference, so whatever it inserts
            // becomes the new head of the chain.
            if (sub_info != null && File.Exists(sub_info.sub_temp_path) && !string.IsNullOrEmpty(sub_info.subtitles_type))
            {
                if (sub_info.sub_embedded_text)
                {
                    sub_info.subtitle_params = new FontParam();
                    // For embedded text, the font size is the output width divided by 40, with a
                    // minimum of 20. For example, 1920 gives 48 and 640 gives 16, which is raised
                    // to 20.
                    int outreso_h = playtask.out_reso_w / 40;

                    if (outreso_h < 20)
                        outreso_h = 20;
                    sub_info.subtitle_params.pFontSize = outreso_h + "";
                    if (playtask != null)
                    {
                        sub_info.subtitle_params.pPlayResX = playtask.out_reso_w.ToString();
                        sub_info.subtitle_params.pPlayResY = playtask.out_reso_h.ToString();
                    }

                }
                // Backslashes are doubled and colons escaped because the filter option syntax uses
                // ':' as a separator and '\' as its escape character.
                ret = AVUtil.init_ass_new2(pgraph, sub_info.subtitles_type, sub_info.sub_temp_path.Replace("\\", "\\\\").Replace(":", "\\:"), ref sub_info.subtitle_params, ref last_filter, 0, 0, 1);
                if (ret < 0)
                {
                    Log.E("init_ass_new2 error");
                    // A subtitle setup failure is reported through the event, but the graph is
                    // still built without it.
                    if (VideoConvertErrorEvent != null)
                        VideoConvertErrorEvent(new ErrorData() { error = "subtitle error!" }, null);
                }
            }
            
            if ((ret = configure_filtergraph(pgraph, vfilters, filt_src, last_filter)) >= 0)
            {
                is1.in_video_filter = filt_src;
                is1.out_video_filter = filt_out;
            }

        fail:
            return ret;
        }

        /// <summary>
        /// Joins source_ctx to sink_ctx, either through the parsed filter string or with a direct
        /// link, then configures the whole graph. The inout lists are freed on every exit path.
        /// </summary>
        private int configure_filtergraph(IntPtr pgraph, string filtergraph, IntPtr source_ctx, IntPtr sink_ctx)
        {
            int ret = 0;
            AVFilterGraph graph = (AVFilterGraph)Marshal.PtrToStructure(pgraph, typeof(AVFilterGraph));
            // The filter count is taken before parsing so that the filters added by parsing can be
            // identified for reordering below.
            uint nb_filters = graph.nb_filters;
            IntPtr outputs = IntPtr.Zero, inputs = IntPtr.Zero;

            if ((!string.IsNullOrEmpty(filtergraph)))
            {
                outputs = AVFilterDll.avfilter_inout_alloc();
                inputs = AVFilterDll.avfilter_inout_alloc();
                if (outputs == IntPtr.Zero || inputs == IntPtr.Zero)
                {
                    ret = -12;
                    goto fail;
                }

                // The native inout structs are filled by reading, editing and writing them back.
                // Names come from av_strdup, so avfilter_inout_free can release them.
                AVFilterInOut outputs1 = (AVFilterInOut)Marshal.PtrToStructure(outputs, typeof(AVFilterInOut));
                outputs1.name = AVUtil.av_strdup("in");
                outputs1.filter_ctx = source_ctx;
                outputs1.pad_idx = 0;
                outputs1.next = IntPtr.Zero;
                Marshal.StructureToPtr(outputs1, outputs, true);

                AVFilterInOut inputs1 = (AVFilterInOut)Marshal.PtrToStructure(inputs, typeof(AVFilterInOut));
                inputs1.name = AVUtil.av_strdup("out");
                inputs1.filter_ctx = sink_ctx;
                inputs1.pad_idx = 0;
                inputs1.next = IntPtr.Zero;
                Marshal.StructureToPtr(inputs1, inputs, true);

                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(filtergraph);
                ret = AVFilterDll.avfilter_graph_parse_ptr(pgraph, bytes, ref inputs, ref outputs, IntPtr.Zero);
                if (ret < 0)
                    goto fail;
            }
            else
            {
                ret = AVFilterDll.avfilter_link(source_ctx, 0, sink_ctx, 0);
                if (ret < 0)
                    goto fail;
            }

            /* Reorder the filters to ensure that inputs of the custom filters are merged first */
            graph = (AVFilterGraph)Marshal.PtrToStructure(pgraph, typeof(AVFilterGraph));
            if (graph.nb_filters > 0)
            {
                int j;
                IntPtr[] filters = new IntPtr[graph.nb_filters];
                Marshal.Copy(graph.filters, filters, 0, (int)graph.nb_filters);
                for (j = 0; j < graph.nb_filters - nb_filters; j++)
                {
                    AVUtil.FFSWAP(ref filters[j], ref filters[j + nb_filters]);
                }

                for (j = 0; j < graph.nb_filters; ++j)
                {
                    Marshal.WriteIntPtr(graph.filters, j* IntPtr.Size, filters[j]);
                }
                // The updated filter pointers were written straight into the native array; copying
                // the struct back keeps the rest of the graph fields as read.
                Marshal.StructureToPtr(graph, pgraph, true);
            }

            ret = AVFilterDll.avfilter_graph_config(pgraph, IntPtr.Zero);

        fail:
            AVFilterDll.avfilter_inout_free(ref inputs);
            AVFilterDll.avfilter_inout_free(ref outputs);
            return ret;
        }

        /// <summary>
        /// Creates a filter named "ffplay_" plus name and links its output pad 0 to last_filter's
        /// input pad 0. It then becomes last_filter, so each call adds a filter on the source side
        /// of the previous one.
        /// </summary>
        private int INSERT_FILT(string name, string arg, IntPtr graph, ref IntPtr last_filter)
        {
            IntPtr filt_ctx= IntPtr.Zero;
            int ret;

            ret = AVFilterDll.avfilter_graph_create_filter(ref filt_ctx,
                                                AVFilterDll.avfilter_get_by_name(name),
                                                "ffplay_" + name,  arg, IntPtr.Zero, graph);
            if (ret < 0)
                return ret;

            ret = AVFilterDll.avfilter_link(filt_ctx, 0, last_filter, 0);
            if (ret < 0)
                return ret;

            last_filter = filt_ctx;
            return 0;
        }

        /// <summary>
        /// Decodes subtitle packets into the subtitle ring for video_thread to read. It keeps only
        /// bitmap subtitles, with their palettes converted to YUV, and returns 0 when the queue get
        /// fails or the queue is aborted.
        /// </summary>
        private int subtitle_thread(object arg)
        {
            VideoState is1 = g_is;
            SubPicture sp;
            AVPacket pkt;
            pkt = new AVPacket();
            int got_subtitle = 0;
            SerialClass serial = new SerialClass();
            double pts ;
            int i, j;
            int r = 0, g1 = 0, b = 0, y = 0, u = 0, v = 0, a = 0;

            for (; ; )
            {
                while (is1.paused!=0 && is1.subtitleq.abort_request==0)
                {
                    SDL.SDL_Delay(10);
                }
                if (packet_queue_get(ref is1.subtitleq, ref pkt, 1, serial) < 0)
                    break;

                // A flush packet resets the subtitle decoder and is not decoded.
                if (pkt.data == flush_pkt.data)
                {
                    AVCodecDll.avcodec_flush_buffers(is1.subtitle_codectxt);
                    continue;
                }
                SDL.SDL_LockMutex(is1.subpq_mutex);
                // Blocks while all SUBPICTURE_QUEUE_SIZE slots are in use, until a slot is freed
                // or the queue is aborted.
                while (is1.subpq_size >= SUBPICTURE_QUEUE_SIZE &&
                       is1.subtitleq.abort_request==0)
                {
                    SDL.SDL_CondWait(is1.subpq_cond, is1.subpq_mutex);
                }
                SDL.SDL_UnlockMutex(is1.subpq_mutex);

                if (is1.subtitleq.abort_request != 0)
                    return 0;

                sp = is1.subpq[is1.subpq_windex];

                // Without a packet pts the time defaults to 0. A decoded sub.pts, in microseconds,
                // takes precedence; for example, 12500000 becomes 12.5 s.
                pts = 0;

                if (pkt.pts != long.MinValue)
                {
                    pts = AVUtil.av_q2d(is1.subtitle_st.time_base) *pkt.pts;
                }
                AVCodecDll.avcodec_decode_subtitle2(is1.subtitle_codectxt,out sp.sub, ref got_subtitle, ref pkt);
                // Format 0 is a bitmap subtitle. Decoded subtitles of other formats are freed
                // right away and never enter the ring.
                if (got_subtitle != 0 && sp.sub.format == 0)
                {
                    if (sp.sub.pts != long.MinValue)
                        pts = sp.sub.pts / 1000000.0;
                    sp.pts = pts;
                    sp.serial = serial.Serial;

                    IntPtr[] rects = new IntPtr[sp.sub.num_rects];
                    if (sp.sub.num_rects > 0)
                    {
                        Marshal.Copy(sp.sub.rects, rects, 0, (int)sp.sub.num_rects);
                    }

                    for (i = 0; i < sp.sub.num_rects; i++)
                    {
                        AVSubtitleRect sub_rect = (AVSubtitleRect)Marshal.PtrToStructure(rects[i], typeof(AVSubtitleRect));

                        // Each 4-byte palette entry in data[1] is converted in place from RGBA to
                        // CCIR-range YUVA, so the colours match the YUV frame planes they are
                        // blended into.
                        for (j = 0; j < sub_rect.nb_colors; j++)
                        {
                            CommonClass.RGBA_IN(ref r, ref g1, ref b, ref a, sub_rect.pict.data[1] + j * 4);
                            y = CommonClass.RGB_TO_Y_CCIR(r, g1, b);
                            u = CommonClass.RGB_TO_U_CCIR(r, g1, b, 0);
                            v = CommonClass.RGB_TO_V_CCIR(r, g1, b, 0);
                            CommonClass.YUVA_OUT(sub_rect.pict.data[1] + j * 4, y, u, v, a);
                        }
                    }

                    // Wraps the write index. The slot becomes visible to video_thread only when
                    // subpq_size is raised under subpq_mutex.
                    if ((is1.subpq_windex = is1.subpq_windex + 1) == SUBPICTURE_QUEUE_SIZE)
                        is1.subpq_windex = 0;

                    SDL.SDL_LockMutex(is1.subpq_mutex);
                    is1.subpq_size++;
                    SDL.SDL_UnlockMutex(is1.subpq_mutex);
                }
                else if (got_subtitle!=0)
                {
                    AVCodecDll.avsubtitle_free(ref sp.sub);
                }
                // The packet is released on every pass, whether or not a subtitle was kept.
                AVCodecDll.av_free_packet(ref pkt);
            }
            return 0;
        }
    }
}
