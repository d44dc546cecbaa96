/*
 * Produces the player's audio output. SDL pulls sound through sdl_audio_callback, which copies
 * bytes out of the shared VideoState buffer and calls audio_decode_frame each time that buffer is
 * used up. audio_decode_frame takes packets from the audio queue, decodes them and passes the
 * frames through the filter graph that configure_audio_filters builds. It then resamples them with
 * swresample to the device format that audio_open negotiated, using a sample count that
 * synchronize_audio may stretch or shrink, and records the audio clock. audio_open must run before
 * the callback can fire, because the callback relies on the audio_tgt and buffer sizes it fills
 * in.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Zenvitor.Infrastructure.Utility;
using System.Globalization;

namespace Zenvitor.Media.FFMpeg
{
    public partial class VideoPlayClass : BaseClass
    {
        /// <summary>
        /// Runs whenever SDL needs len more bytes. It reads the shared state from g_is rather than
        /// udata. It refills audio_buf from the decoder whenever the current buffer is used up, and
        /// substitutes silence when decoding fails. It then mixes the bytes into the stream at
        /// volume_bar_pos and finally moves the audio clock back by the amount of audio still
        /// waiting to be played.
        /// </summary>
        private void sdl_audio_callback(IntPtr udata, IntPtr stream, int len)
        {
            VideoState is1 = g_is;
            try
            {
                // The time is taken before any work so the clock set at the end is stamped with
                // the moment SDL asked for data.
                audio_callback_time = AVUtil.av_gettime_relative();
                // SDL_MixAudio adds into the destination instead of copying, so the stream is
                // zeroed first; otherwise whatever the buffer held before would be mixed in.
                SDL.SDL_memset(stream, 0, (uint)len);
                // The silence buffer is allocated once, zeroed, and kept in the state for every
                // later decode failure.
                if (is1.silence_buf == IntPtr.Zero)
                {
                    is1.silence_buf = Marshal.AllocHGlobal(SDL_AUDIO_MIN_BUFFER_SIZE);
                    SDL.SDL_memset(is1.silence_buf, 0, SDL_AUDIO_MIN_BUFFER_SIZE);
                }
                while (len > 0)
                {
                    if (is1.audio_buf_index >= is1.audio_buf_size)
                    {
                        int audio_size = audio_decode_frame(is1);
                        if (audio_size < 0)
                        {
                            is1.audio_buf = is1.silence_buf;
                            // Silence is cut down to whole sample frames, e.g. a 512-byte minimum
                            // with a 6-byte frame gives 512/6*6 = 510 bytes, so the callback never
                            // splits a frame.
                            is1.audio_buf_size = SDL_AUDIO_MIN_BUFFER_SIZE / is1.audio_tgt.frame_size * is1.audio_tgt.frame_size;
                        }
                        else
                        {
                            is1.audio_buf_size = audio_size;
                        }
                        is1.audio_buf_index = 0;
                    }
                    // Takes the bytes left in the current buffer, capped at what SDL still wants,
                    // so a buffer can span several callbacks.
                    int len1 = (int)is1.audio_buf_size - (int)is1.audio_buf_index;
                    if (len1 > len)
                    {
                        len1 = len;
                    }
                    IntPtr ptr = new IntPtr(is1.audio_buf.ToInt64() + is1.audio_buf_index);
                    if (ptr == IntPtr.Zero)
                        break;
                    SDL.SDL_MixAudio(stream, ptr, (uint)len1, volume_bar_pos);
                    len -= len1;
                    // Both the output pointer and the read index move forward by the same byte
                    // count, so the next round continues where this one stopped.
                    stream = new IntPtr(stream.ToInt64() + len1);
                    is1.audio_buf_index += len1;
                }
                // Bytes already decoded but not yet given to SDL; they count as audio still ahead
                // of the speaker.
                is1.audio_write_buf_size = is1.audio_buf_size - is1.audio_buf_index;
                if (!double.IsNaN(is1.audio_clock) && is1.audioq.nb_packets > 0)
                {
                    // audio_clock is the time at the end of the last decoded frame. The bytes
                    // still pending are subtracted from it: two hardware buffers plus the unsent
                    // rest, divided by bytes_per_sec. For example (2*4096+1000)/176400 is about
                    // 0.052 s. The clock is set only while packets remain queued.
                    set_clock_at(ref is1.audclk, is1.audio_clock - (double)(2 * is1.audio_hw_buf_size + is1.audio_write_buf_size) / is1.audio_tgt.bytes_per_sec, is1.audio_clock_serial, audio_callback_time / 1000000.0);
                    // The external clock is pulled toward the audio clock it has just been given.
                    sync_clock_to_slave(ref is1.extclk, ref is1.audclk);
                }
            }
            catch (Exception e)
            {
                // Any exception inside the callback ends playback through do_exit with -1 instead
                // of escaping into SDL.
                Log.E(e);
                do_exit(is1, -1);
            }
        }
        /// <summary>
        /// Returns the layout only when it is nonzero and its channel count equals channels, e.g. a
        /// two-channel layout with channels 2. With channels 6 the same layout gives 0, which
        /// callers treat as no known layout.
        /// </summary>
        private long get_valid_channel_layout(UInt64 channel_layout, int channels)
        {
            if (channel_layout!=0 &&AVUtil.av_get_channel_layout_nb_channels(channel_layout) == channels)
                return (long)channel_layout;
            else
                return 0;
        }
        /// <summary>
        /// Returns true when the two formats differ, which is how audio_decode_frame decides to
        /// rebuild the filter graph. When both sides are mono, planar and packed variants of one
        /// sample type count as equal, so only their packed forms are compared.
        /// </summary>
        private bool cmp_audio_fmts(AVSampleFormat fmt1, Int64 channel_count1, AVSampleFormat fmt2, Int64 channel_count2)
        {
            /* If channel count == 1, planar and non-planar formats are the same */
            if (channel_count1 == 1 && channel_count2 == 1)
                return AVUtil.av_get_packed_sample_fmt(fmt1) != AVUtil.av_get_packed_sample_fmt(fmt2);
            else
                return channel_count1 != channel_count2 || fmt1 != fmt2;
        }

        /// <summary>
        /// Opens the SDL audio device as close as possible to the requested layout, channel count
        /// and rate. On failure it falls back to fewer channels and then lower rates. On success it
        /// fills audio_hw_params with the granted format and returns the device buffer size in
        /// bytes; any failure returns -1.
        /// </summary>
        private int audio_open(VideoState opaque, UInt64 wanted_channel_layout, int wanted_nb_channels, int wanted_sample_rate, ref AudioParams audio_hw_params)
        {
            SDL.SDL_AudioSpec wanted_spec;
            wanted_spec = new SDL.SDL_AudioSpec();
            SDL.SDL_AudioSpec spec;
            string env;
            // Indexed by the channel count just tried (capped at 7), this gives the next count to
            // try: 6 goes to 4, 4 to 2, 2 to 1, and 1 to 0, which means this rate has no channel
            // options left.
            int[] next_nb_channels=new int[]{0, 0, 1, 6, 2, 6, 4, 6};
            // Fallback rates in rising order; the 0 at index 0 marks the end of the list.
            int[]next_sample_rates={0, 44100, 48000, 96000, 192000};
            int next_sample_rate_idx = next_sample_rates.Length - 1;
            // A nonempty SDL_AUDIO_CHANNELS variable is parsed as an integer. It replaces the
            // requested channel count, and the layout becomes the default for that count.
            env = SDL.SDL_getenv("SDL_AUDIO_CHANNELS");
            if (!String.IsNullOrEmpty(env))
            {
                wanted_nb_channels = int.Parse(env);
                wanted_channel_layout = (ulong)AVUtil.av_get_default_channel_layout(wanted_nb_channels);
            }
            // A missing layout, or one whose channel count disagrees with the request, is replaced
            // by the default layout for the count, with the bits in the mask cleared.
            if (wanted_channel_layout == 0 || wanted_nb_channels != AVUtil.av_get_channel_layout_nb_channels(wanted_channel_layout))
            {
                wanted_channel_layout = (ulong)AVUtil.av_get_default_channel_layout(wanted_nb_channels);
                wanted_channel_layout &= ~(UInt64)0x60000000;
            }
            wanted_spec.channels = (byte)AVUtil.av_get_channel_layout_nb_channels(wanted_channel_layout);
            wanted_spec.freq = wanted_sample_rate;
            if (wanted_spec.freq <= 0 || wanted_spec.channels <= 0)
            {
                Log.E("Invalid sample rate or channel count!");
                return -1;
            }
            // Moves the index down to the highest listed rate below the requested one, so
            // fallbacks only go lower. For example, 48000 stops at index 1 (44100), and the next
            // step down reaches the 0 sentinel.
            while (next_sample_rate_idx > 0 && next_sample_rates[next_sample_rate_idx] >= wanted_spec.freq)
                next_sample_rate_idx--;
            wanted_spec.format = SDL.AUDIO_S16SYS;
            wanted_spec.silence = 0;
            // Asks for a power-of-two sample count near freq divided by the callback limit, but
            // never below the minimum. For example, 44100 Hz with a limit of 30 gives 1470, whose
            // floor log2 is 10, so 2<<10 = 2048 samples.
            wanted_spec.samples = (ushort)CommonClass.FFMAX(SDL_AUDIO_MIN_BUFFER_SIZE, 2 << AVUtil.av_log2((uint)(wanted_spec.freq / SDL_AUDIO_MAX_CALLBACKS_PER_SEC)));
            // The stored audiocallback delegate is handed to SDL; userdata stays zero because the
            // callback reads g_is instead.
            wanted_spec.callback = audiocallback;
            wanted_spec.userdata = IntPtr.Zero;
                // On each failed open the channel count steps down through the table. When the
                // table yields 0, the next lower rate is taken and the original channel count is
                // tried again. Reaching rate 0 raises VideoConvertErrorEvent and fails.
                while (SDL.SDL_OpenAudio(ref wanted_spec,out spec) < 0)
                {
                    wanted_spec.channels =(byte)next_nb_channels[CommonClass.FFMIN(7, wanted_spec.channels)];
                    if (wanted_spec.channels == 0)
                    {
                        wanted_spec.freq = next_sample_rates[next_sample_rate_idx--];
                        wanted_spec.channels = (byte)wanted_nb_channels;
                        if (wanted_spec.freq == 0)
                        {
                            Log.E("No more channel combinations to try, audio open failed");
                            if (VideoConvertErrorEvent!=null)
                                VideoConvertErrorEvent(new ErrorData() { error = "audio error!" },null);
                            return -1;
                        }
                    }
                    // Keeps the layout in step with the channel count that is about to be tried.
                    wanted_channel_layout = (ulong)AVUtil.av_get_default_channel_layout(wanted_spec.channels);
                }
                // Only signed 16-bit native-endian output is accepted, because audio_hw_params is
                // always filled in as S16 below.
                if (spec.format != SDL.AUDIO_S16SYS)
                {
                 Log.E(String.Format("SDL advised audio format {0} is not supported!",spec.format));
                return -1;
                }
            // SDL may grant a channel count other than the one asked for. The layout is then
            // rebuilt for the granted count, and the call fails if no default layout exists for
            // it.
            if (spec.channels != wanted_spec.channels)

            {
                wanted_channel_layout = (ulong)AVUtil.av_get_default_channel_layout(spec.channels);
                if (wanted_channel_layout == 0)
                {
                    Log.E(String.Format("SDL advised channel count {0} is not supported!",spec.channels));
                    return -1;
                }
            }
            audio_hw_params.fmt = AVSampleFormat.AV_SAMPLE_FMT_S16;
            audio_hw_params.freq = spec.freq;
            audio_hw_params.channel_layout =(int)wanted_channel_layout;
            audio_hw_params.channels =  spec.channels;
                // frame_size is the bytes in one sample across all channels, and bytes_per_sec is
                // the bytes in one second. Stereo S16 at 44100 gives 4 and 176400.
                audio_hw_params.frame_size = AVUtil.av_samples_get_buffer_size(IntPtr.Zero, audio_hw_params.channels, 1, audio_hw_params.fmt,1);
                audio_hw_params.bytes_per_sec = AVUtil.av_samples_get_buffer_size(IntPtr.Zero, audio_hw_params.channels, audio_hw_params.freq, audio_hw_params.fmt, 1);
                if (audio_hw_params.bytes_per_sec<=0||audio_hw_params.frame_size<=0)
            {
                Log.E("av_samples_get_buffer_size failed");
                return -1;
            }
            return (int)spec.size;
        }
        /// <summary>
        /// Copies 16-bit values into the circular sample_array, wrapping at SAMPLE_ARRAY_SIZE. If
        /// the index is 10 short of the end and 30 values arrive, 10 fill the end and 20 go to the
        /// front.
        /// </summary>
        private void update_sample_display(VideoState is1, IntPtr samples, int samples_size)
        {
            int size, len;
            size = samples_size / 2 ;/* only left */
            while (size > 0)
            {
                len = SAMPLE_ARRAY_SIZE - is1.sample_array_index;
                if (len > size)
                    len = size;
                Marshal.Copy(samples, is1.sample_array, is1.sample_array_index, len);
                // The source pointer moves in bytes, two per 16-bit value copied.
                samples = new IntPtr(samples.ToInt64() + len * 2);
                is1.sample_array_index += len;
                if (is1.sample_array_index >= SAMPLE_ARRAY_SIZE)
                    is1.sample_array_index = 0;
                size -= len;
            }
        }
        /// <summary>
        /// Returns the sample count the next frame should have so that audio drifts toward the
        /// master clock. When audio is itself the master, this is always nb_samples unchanged.
        /// </summary>
        private int synchronize_audio(VideoState is1, int nb_samples)
        {
            int wanted_nb_samples = nb_samples;
            /* if not master, then we try to remove or add samples to correct the clock */
            if (get_master_sync_type(is1) != AV_SYNC.AV_SYNC_AUDIO_MASTER)
            {
                double diff, avg_diff;
                diff = get_clock(ref is1.audclk) - get_master_clock(is1);
                if (!double.IsNaN( diff)&& Math.Abs(diff) < AV_NOSYNC_THRESHOLD)
                {
                    // Keeps a running, exponentially weighted sum of the differences. The newest
                    // difference has weight 1 and older ones fade by audio_diff_avg_coef on each
                    // call.
                    is1.audio_diff_cum = diff + is1.audio_diff_avg_coef * is1.audio_diff_cum;
                    if (is1.audio_diff_avg_count < AUDIO_DIFF_AVG_NB)
                    {
                        /* not enough measures to have a correct estimate */
                        is1.audio_diff_avg_count++;
                    }
                    else
                    {
                        /* estimate the A-V difference */
                        avg_diff = is1.audio_diff_cum * (1.0 - is1.audio_diff_avg_coef);

                        if (Math.Abs(avg_diff) >= is1.audio_diff_threshold)
                        {
                            // When audio is ahead, diff is positive and samples are added so audio
                            // plays longer. The change is then clamped to within 10 percent. For
                            // example, 1024 samples with diff 0.05 at 44100 Hz asks for 3229 but
                            // is held at 1126; the lower limit is 921.
                            wanted_nb_samples = nb_samples + (int)(diff * is1.audio_src.freq);
                            int min_nb_samples = ((nb_samples * (100 - 10) / 100));
                            int max_nb_samples = ((nb_samples * (100 + 10) / 100));
                            wanted_nb_samples = CommonClass.FFMIN(CommonClass.FFMAX((int)wanted_nb_samples, min_nb_samples), max_nb_samples);
                        }
                    }
                }
                else
                {
                    /* too big difference : may be initial PTS errors, so
                       reset A-V filter */
                    is1.audio_diff_avg_count = 0;
                    is1.audio_diff_cum = 0;
                }
            }
            return
            wanted_nb_samples;
        }
        /**
 * Decode one audio frame and return its uncompressed size.
 *
 * The processed audio frame is decoded, converted if required, and
 * stored in is->audio_buf, with size in bytes given by the return
 * value.
 */
        private int audio_decode_frame(VideoState is1)
        {
            int len1,data_size=0, resampled_data_size;
            int wanted_nb_samples, translated_nb_samples;
            long dec_channel_layout;
            int got_frame;
            int ret;
            AVRational tb = new AVRational();
            // The inner loop drains the current packet and any frames still pending in the filter
            // graph. When it breaks or runs dry, the code below fetches the next packet and loops
            // again.
            for (; ; )
            {
                // With nothing queued, a set video_alloc makes the callback play silence;
                // otherwise the reading thread is signalled to read more.
                if (is1.audioq.nb_packets==0)
                {
                    if (is1.video_alloc)
                        return -1;
                    SDL.SDL_CondSignal(is1.continue_read_thread);
                }
                // Continues while a packet is partly consumed (stream_index not -1) or the sink
                // may still hold filtered frames.
                while (is1.audio_pkt_temp.stream_index != -1 || is1.audio_buf_frames_pending != 0)
                {
                    // One frame object is allocated once and reused; unref clears the previous
                    // contents before each use.
                    if (is1.frame == IntPtr.Zero)
                    {
                        is1.frame = AVUtil.av_frame_alloc();
                        if (is1.frame == IntPtr.Zero)
                            return -12;
                    }
                    else
                    {
                        AVUtil.av_frame_unref(is1.frame);
                    }
                    // A queue serial that differs from the packet's serial means a flush has
                    // happened since the packet was taken, so the rest of the packet is dropped.
                    if (is1.audioq.serial.Serial != is1.audio_pkt_temp_serial.Serial) break;
                    // While paused no data is produced, and the callback plays silence.
                    if (is1.paused != 0)
                        return -1;
                    // New data is decoded only after the sink has given up all frames from the
                    // previous input.
                    if (is1.audio_buf_frames_pending == 0)
                    {
                        // len1 is the number of packet bytes the decoder consumed; got_frame tells
                        // whether a frame came out.
                        len1 = AVCodecDll.avcodec_decode_audio4(is1.audio_codectxt, is1.frame, out got_frame, ref is1.audio_pkt_temp);
                        if (len1 <0)
                        {
                            /* if error, skip frame */
                            is1.audio_pkt_temp.size = 0;
                            break;
                        }
                        // Only the first frame of a packet keeps the packet timestamps. Later
                        // frames from the same packet fall through to the predicted pts below.
                        is1.audio_pkt_temp.dts =
                        is1.audio_pkt_temp.pts =long.MinValue;
                        is1.audio_pkt_temp.data = new IntPtr(is1.audio_pkt_temp.data.ToInt64() + len1);
                        is1.audio_pkt_temp.size -= len1;
                        // The packet is finished when a data packet has no bytes left, or when an
                        // empty packet stops producing frames.
                        if (is1.audio_pkt_temp.data!=IntPtr.Zero && is1.audio_pkt_temp.size <= 0 ||
                       is1.audio_pkt_temp.data==IntPtr.Zero && got_frame == 0)
                            is1.audio_pkt_temp.stream_index = -1;
                        // An empty packet that gives no frame marks the end of audio for this
                        // serial.
                        if (is1.audio_pkt_temp.data==IntPtr.Zero && got_frame == 0)
                            is1.audio_finished = is1.audio_pkt_temp_serial.Serial;

                        AVCodecContext ac = (AVCodecContext)Marshal.PtrToStructure(is1.audio_codectxt, typeof(AVCodecContext));
                        AVCodec acd = (AVCodec)Marshal.PtrToStructure(ac.codec, typeof(AVCodec));

                        if (got_frame == 0)
                            continue;

                        AVFrame frame = (AVFrame)Marshal.PtrToStructure(is1.frame, typeof(AVFrame));
                        // Timestamps are rescaled into 1/sample_rate, so pts counts samples.
                        tb = new AVRational() { num = 1, den = frame.sample_rate };
                        // The pts comes from the frame's own pts in the codec time base, else the
                        // packet pts in the stream time base, else the prediction from the
                        // previous frame. For example, a previous pts of 44100 with 1024 samples
                        // predicts 45124.
                        if (frame.pts != long.MinValue)
                            frame.pts = AVUtil.av_rescale_q(frame.pts, ac.time_base, tb);
                        else if (frame.pkt_pts != long.MinValue)
                            frame.pts = AVUtil.av_rescale_q(frame.pkt_pts, is1.audio_st.time_base, tb);
                        else if (is1.audio_frame_next_pts != long.MinValue)
                            frame.pts = AVUtil.av_rescale_q(is1.audio_frame_next_pts, new AVRational() { num = 1, den =is1.audio_filter_src.freq}, tb);
                        if (frame.pts != long.MinValue)
                            is1.audio_frame_next_pts = frame.pts + frame.nb_samples;
                        dec_channel_layout = get_valid_channel_layout(frame.channel_layout, AVUtil.av_frame_get_channels(ref frame));
                        // The graph is rebuilt when the decoded format or channel count, layout,
                        // rate or serial changes, or when playtask.audio_par_change is set. The
                        // new source parameters are recorded first, because
                        // configure_audio_filters reads them.
                        bool reconfigure =
                        cmp_audio_fmts(is1.audio_filter_src.fmt, is1.audio_filter_src.channels,
                                         (AVSampleFormat)frame.format, AVUtil.av_frame_get_channels(ref frame)) ||
                            is1.audio_filter_src.channel_layout != dec_channel_layout ||
                            is1.audio_filter_src.freq != frame.sample_rate ||
                            is1.audio_pkt_temp_serial.Serial != is1.audio_last_serial||playtask.audio_par_change;
                        if (reconfigure)
                        {
                                       IntPtr buf1=Marshal.AllocHGlobal(1024);
                                       IntPtr buf2 = Marshal.AllocHGlobal(1024);
                                       AVUtil.av_get_channel_layout_string(buf1, 1024, -1, (ulong)is1.audio_filter_src.channel_layout);
                                       AVUtil.av_get_channel_layout_string(buf2, 1024, -1, (ulong)dec_channel_layout);
                                       Marshal.FreeHGlobal(buf1);
                                       Marshal.FreeHGlobal(buf2);
                            is1.audio_filter_src.fmt = (AVSampleFormat)frame.format;
                            is1.audio_filter_src.channels = AVUtil.av_frame_get_channels(ref frame);
                            is1.audio_filter_src.channel_layout =(long)dec_channel_layout;
                            is1.audio_filter_src.freq =frame.sample_rate;
                            is1.audio_last_serial =is1.audio_pkt_temp_serial.Serial;
                            if ((ret = configure_audio_filters(is1, afilters, 1))<0)
                            {
                                Console.WriteLine(afilters);
                                return ret;
                            }
                        }

                        // The frame was copied into a managed struct, so the rescaled pts is
                        // written back to native memory before the frame is pushed into the graph.
                        Marshal.StructureToPtr(frame, is1.frame, true);
                        if ((ret = AVFilterDll.av_buffersrc_add_frame(is1.in_audio_filter, is1.frame))<0)
                            return ret;
                    }
                    // A return of -11 means the sink has nothing more for now: pending is cleared
                    // and the loop decodes further. Any other error is returned, and end of file
                    // also marks audio finished.
                    if ((ret = AVFilterDll.av_buffersink_get_frame_flags(is1.out_audio_filter, is1.frame, 0))<0)
                    {
                        if (ret == -11)
                        {
                            is1.audio_buf_frames_pending = 0;
                        }
                        else
                        {
                            if (ret == AVUtil.AVERROR_EOF())
                                is1.audio_finished = is1.audio_pkt_temp_serial.Serial;
                            return ret;
                        }
                    }
                    else
                    {
                        // Marks that the sink may hold more frames, so the next call pulls again
                        // before decoding.
                        is1.audio_buf_frames_pending = 1;
                        // Filtered timestamps are in the time base of the sink's first input link,
                        // so that base replaces the one used before filtering.
                        AVFilterContext ctx = (AVFilterContext)Marshal.PtrToStructure(is1.out_audio_filter, typeof(AVFilterContext));
                        IntPtr ptr = Marshal.ReadIntPtr(ctx.inputs, 0);
                        AVFilterLink link = (AVFilterLink)Marshal.PtrToStructure(ptr, typeof(AVFilterLink));
                        tb = link.time_base;
                        AVFrame frame = (AVFrame)Marshal.PtrToStructure(is1.frame, typeof(AVFrame));
                        data_size = AVUtil.av_samples_get_buffer_size(IntPtr.Zero, AVUtil.av_frame_get_channels(ref frame), frame.nb_samples, (AVSampleFormat)frame.format, 1);

                        // When the frame's layout is missing or disagrees with its channel count,
                        // the default layout for that count is used instead.
                        dec_channel_layout =
                        frame.channel_layout!=0 &&AVUtil.av_frame_get_channels(ref frame) == AVUtil.av_get_channel_layout_nb_channels(frame.channel_layout) ?
                            (long)frame.channel_layout : AVUtil.av_get_default_channel_layout(AVUtil.av_frame_get_channels(ref frame));
                        wanted_nb_samples = synchronize_audio(is1, frame.nb_samples);

                        // A new resampler is made when the frame differs from the recorded source,
                        // or when the sample count must change but no resampler exists yet.
                        if (frame.format != (int)is1.audio_src.fmt ||
                            dec_channel_layout !=is1.audio_src.channel_layout ||
                            frame.sample_rate != is1.audio_src.freq||(wanted_nb_samples != frame.nb_samples&& is1.swr_ctx==IntPtr.Zero))
                        {
                            // The old context is freed and a new one maps the frame's format to
                            // audio_tgt. If that fails, the loop breaks and goes on to the next
                            // packet.
                            SWResample.swr_free(ref is1.swr_ctx);
                            is1.swr_ctx = SWResample.swr_alloc_set_opts(IntPtr.Zero, is1.audio_tgt.channel_layout, is1.audio_tgt.fmt, is1.audio_tgt.freq,
                                dec_channel_layout, (AVSampleFormat)(frame.format), frame.sample_rate, 0, IntPtr.Zero);
                            if (is1.swr_ctx == IntPtr.Zero || SWResample.swr_init(is1.swr_ctx) <0)
                            {
                                break;
                            }
                            is1.audio_src.channel_layout =dec_channel_layout;
                            is1.audio_src.channels = AVUtil.av_frame_get_channels(ref frame);
                            is1.audio_src.freq =  frame.sample_rate;
                            is1.audio_src.fmt = (AVSampleFormat)(frame.format);
                        }
                        if (is1.swr_ctx != IntPtr.Zero)
                        {
                            IntPtr data = frame.extended_data;
                            // Output room is the wanted count scaled to the target rate plus 256
                            // spare samples. For example, 1024 samples from 48000 to 44100 gives
                            // 940 + 256 = 1196.
                            translated_nb_samples = (int)((long)wanted_nb_samples * is1.audio_tgt.freq / frame.sample_rate + 256);
                            int out_size = AVUtil.av_samples_get_buffer_size(IntPtr.Zero, is1.audio_tgt.channels,
                                translated_nb_samples, is1.audio_tgt.fmt, 0);
                            // Compensation spreads the sample difference over the wanted length,
                            // both scaled to the target rate. For example, at equal rates 1050
                            // wanted against 1024 decoded asks for 26 extra samples over 1050.
                            if (out_size<0|| (wanted_nb_samples != frame.nb_samples && SWResample.swr_set_compensation(is1.swr_ctx, (wanted_nb_samples - frame.nb_samples) * is1.audio_tgt.freq / frame.sample_rate,
                                                    wanted_nb_samples * is1.audio_tgt.freq / frame.sample_rate)<0))
                            {
                                break;

                            }
                            // The previous output buffer is released only here, when the callback
                            // asks for a new frame after using up the old one, and a fresh buffer
                            // sized out_size replaces it.
                            if (is1.audio_buf1 != IntPtr.Zero)
                            {
                                Marshal.FreeHGlobal(is1.audio_buf1);
                                is1.audio_buf1 = IntPtr.Zero;
                            }
                            is1.audio_buf1 = Marshal.AllocHGlobal(out_size);
                            if (is1.audio_buf1== IntPtr.Zero)
                                return -12;
                            // len1 is the number of samples per channel written.
                            len1 = SWResample.swr_convert(is1.swr_ctx, ref  is1.audio_buf1, translated_nb_samples, data, frame.nb_samples);
                            if (len1<0)
                            {
                                break;
                            }
                            // When the output fills every slot offered, the resampler is
                            // initialised again before the next frame.
                            if (len1 == translated_nb_samples)
                            {
                                SWResample.swr_init(is1.swr_ctx);
                            }
                            is1.audio_buf =  is1.audio_buf1;
                            // Bytes equal samples times channels times bytes per sample; 940
                            // stereo S16 samples give 3760.
                            resampled_data_size = len1 * is1.audio_tgt.channels * AVUtil.av_get_bytes_per_sample(is1.audio_tgt.fmt);
                        }
                        else
                        {
                            // Without a resampler the frame's first data plane is played as it is,
                            // with the size computed above.
                            is1.audio_buf = frame.data[0];
                            resampled_data_size = data_size;
                        }

                        // The clock marks the end of this frame. For example, pts 44100 in 1/44100
                        // is 1.0 s, and adding 1024/44100 gives about 1.0232 s.
                        if (frame.pts != long.MinValue)
                            is1.audio_clock = frame.pts * AVUtil.av_q2d(tb) + (double)frame.nb_samples / frame.sample_rate;
                        else
                            is1.audio_clock = double.NaN;
                        is1.audio_clock_serial =is1.audio_pkt_temp_serial.Serial;

                        return resampled_data_size;
                    }
                }
                // The previous packet is freed before the next one replaces it.
                if (is1.audio_pkt.data!=IntPtr.Zero)
                AVCodecDll.av_free_packet(ref is1.audio_pkt);

                // Resets the consumed copy and marks that no packet is in progress.
                is1.audio_pkt_temp = new AVPacket();
                is1.audio_pkt_temp.stream_index = -1;
                if (is1.audioq.abort_request != 0)
                {
                    return -1;
                }
                if (is1.audioq.nb_packets == 0)
                {
                    if (is1.video_alloc)
                    {
                        return -1;
                    }
                    else
                        SDL.SDL_CondSignal(is1.continue_read_thread);
                }
                // Takes the next packet from the audio queue, waiting if needed; a negative result
                // ends decoding with -1.
                if (packet_queue_get( ref is1.audioq, ref is1.audio_pkt, 1, is1.audio_pkt_temp_serial) < 0)
                {
                    Log.E("Error: read next packet");
                    return -1;
                }
                // The flush packet is recognised by its data pointer. It resets the decoder, the
                // pending flag and the predicted pts. For input formats with any of the masked
                // flag bits and no read_seek, prediction restarts from the stream start time.
                if (is1.audio_pkt.data == flush_pkt.data)
                {
                    try
                    {
                        AVCodecDll.avcodec_flush_buffers(is1.audio_codectxt);
                    }
                    catch (Exception e)
                    {
                        Log.E(e);
                    }
                    is1.audio_buf_frames_pending = 0;
                    is1.audio_frame_next_pts = long.MinValue;
                    AVFormatContext ac = (AVFormatContext)Marshal.PtrToStructure(is1.ic, typeof(AVFormatContext));
                    AVInputFormat af = (AVInputFormat)Marshal.PtrToStructure(ac.iformat, typeof(AVInputFormat));
                    if ((af.flags & 0xE000) != 0 && af.read_seek==null)
                        is1.audio_frame_next_pts = is1.audio_st.start_time;
                }
                // The fetched packet becomes the one the inner loop consumes.
                is1.audio_pkt_temp = is1.audio_pkt;
            }
        }
        /// <summary>
        /// Builds a fresh graph from an abuffer source described by audio_filter_src, through
        /// afilters, into an abuffersink. When force_output_format is nonzero, the sink is limited
        /// to the audio_tgt rate, layout and channel count. On success it stores the source and
        /// sink in the state; on failure it frees the graph and returns the negative code.
        /// </summary>
        private int configure_audio_filters(VideoState is1, string afilters, int force_output_format)
        {
            // Each list ends with -1, the terminator passed to av_opt_set_int_list below.
            int[] sample_rates = new int[] { is1.audio_tgt.freq, -1 };
            long[] channel_layouts = new long[] { (long)is1.audio_tgt.channel_layout, -1 };
            int[] channel_counts = new int[] { is1.audio_tgt.channels, -1 };
            IntPtr filt_asrc=IntPtr.Zero,filt_asink=IntPtr.Zero;
            string aresample_swr_opts = "";
            IntPtr e=IntPtr.Zero;
            string asrc_args="";
            int ret=0;
            // Any earlier graph is freed so a rebuild does not keep two graphs.
            AVFilterDll.avfilter_graph_free(ref is1.agraph);
            if ((is1.agraph = AVFilterDll.avfilter_graph_alloc())==IntPtr.Zero)
            {
                return -12;
            }
            // Walks every entry of swr_opts, passing the previous entry to get the next, and joins
            // them as key=value: pairs.
            while ((e = AVUtil.av_dict_get(swr_opts, "", e, 2))!=IntPtr.Zero)
            {
                AVDictionaryEntry ade = (AVDictionaryEntry)Marshal.PtrToStructure(e, typeof(AVDictionaryEntry));
                aresample_swr_opts += String.Format("{0}={1}:",ade.key,ade.value);
            }
            if (aresample_swr_opts.Length > 0)
            {
                StringBuilder sb = new StringBuilder(aresample_swr_opts);
                // The trailing colon becomes a NUL; as a C string it then ends there, so
                // "a=1:b=2:" is read as "a=1:b=2".
                sb[aresample_swr_opts.Length - 1] = '\0';
                aresample_swr_opts = sb.ToString();
            }
            AVUtil.av_opt_set(is1.agraph, "aresample_swr_opts", aresample_swr_opts, 0);
            // Gives a result such as
            // sample_rate=44100:sample_fmt=fltp:channels=2:time_base=1/44100, with the time base
            // matching the per-sample pts set in audio_decode_frame.
            asrc_args = String.Format("sample_rate={0}:sample_fmt={1}:channels={2}:time_base={3}/{4}",
                        is1.audio_filter_src.freq, Marshal.PtrToStringAnsi(AVUtil.av_get_sample_fmt_name(is1.audio_filter_src.fmt)),
                                       is1.audio_filter_src.channels,
                                       1, is1.audio_filter_src.freq);
            // The layout is appended in hex only when it is known; a zero layout leaves the source
            // to go by the channel count.
            if (is1.audio_filter_src.channel_layout != 0)
                asrc_args += String.Format(":channel_layout=0x{0}", is1.audio_filter_src.channel_layout.ToString("x", CultureInfo.InvariantCulture));

            ret = AVFilterDll.avfilter_graph_create_filter(ref filt_asrc,
                                               AVFilterDll.avfilter_get_by_name("abuffer"), "ffplay_abuffer",
                                               asrc_args, IntPtr.Zero, is1.agraph);
            if (ret < 0)
                goto end;


            ret = AVFilterDll.avfilter_graph_create_filter(ref filt_asink,
                                               AVFilterDll.avfilter_get_by_name("abuffersink"), "ffplay_abuffersink",
                                               null, IntPtr.Zero, is1.agraph);
            if (ret < 0)
                goto end;
            // The sample format list is copied as 32-bit ints into native memory for the sink
            // option and is freed on both the success and the failure path.
            IntPtr sample_fmts_array = Marshal.AllocHGlobal(sample_fmts.Length * 4);
            for (int i = 0; i < sample_fmts.Length; i++)
                Marshal.WriteInt32(sample_fmts_array, i * 4, (int)sample_fmts[i]);
            if ((ret = AVUtil.av_opt_set_int_list(filt_asink, "sample_fmts", sample_fmts_array,  4, -1, 1))<0)
            {
                Marshal.FreeHGlobal(sample_fmts_array);
                goto end;
            }
                Marshal.FreeHGlobal(sample_fmts_array);
            // Lets the sink accept any channel count unless output is forced below, where this is
            // turned off and exact lists are set.
            if ((ret = AVUtil.av_opt_set_int(filt_asink, "all_channel_counts", 1, 1))<0)
                goto end;

            if (force_output_format!=0)
            {
                channel_layouts[0] = is1.audio_tgt.channel_layout;
                channel_counts[0] = is1.audio_tgt.channels;
                sample_rates[0] = is1.audio_tgt.freq;
                if ((ret = AVUtil.av_opt_set_int(filt_asink, "all_channel_counts", 0, 1))<0)
                    goto end;

                // Layouts are 64-bit, so this list uses 8-byte elements while the others use 4.
                IntPtr channel_layouts_array = Marshal.AllocHGlobal(channel_layouts.Length * 8);
                for (int i = 0; i < channel_layouts.Length; i++)
                    Marshal.WriteInt64(channel_layouts_array, i * 8, channel_layouts[i]);
                if ((ret = AVUtil.av_opt_set_int_list(filt_asink, "channel_layouts", channel_layouts_array, 8, -1, 1))<0)
                {
                    Marshal.FreeHGlobal(channel_layouts_array);
                    goto end;
                }
                Marshal.FreeHGlobal(channel_layouts_array);


                IntPtr channel_counts_array = Marshal.AllocHGlobal(channel_counts.Length * 4);
                for (int i = 0; i < channel_counts.Length; i++)
                    Marshal.WriteInt32(channel_counts_array, i * 4, channel_counts[i]);
                if ((ret = AVUtil.av_opt_set_int_list(filt_asink, "channel_counts", channel_counts_array, 4, -1, 1))<0)
                {
                    Marshal.FreeHGlobal(channel_counts_array);
                    goto end;
                }
                Marshal.FreeHGlobal(channel_counts_array);


                IntPtr sample_rates_array = Marshal.AllocHGlobal(sample_rates.Length * 4);
                for (int i = 0; i < sample_rates.Length; i++)
                    Marshal.WriteInt32(sample_rates_array, i * 4, sample_rates[i]);
                if ((ret = AVUtil.av_opt_set_int_list(filt_asink, "sample_rates", sample_rates_array, 4, -1, 1))<0)
                {
                    Marshal.FreeHGlobal(sample_rates_array);
                    goto end;
                }
                Marshal.FreeHGlobal(sample_rates_array);



            }
            // Links source and sink through the afilters description. Only a success publishes the
            // two endpoints that audio_decode_frame pushes to and pulls from.
            if ((ret = configure_filtergraph(is1.agraph, afilters, filt_asrc, filt_asink))>=0)
            {
                is1.in_audio_filter = filt_asrc;
                is1.out_audio_filter = filt_asink;
            }
            // Single exit for every failure, so a half-built graph is freed and agraph is not left
            // pointing at it.
            end:
            if (ret < 0)
                AVFilterDll.avfilter_graph_free(ref is1.agraph);
            return ret;
        }
    }
}
