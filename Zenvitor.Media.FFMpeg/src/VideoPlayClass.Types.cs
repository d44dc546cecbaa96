/*
 * Declares the nested state types for a player. Packet queues are linked lists of MyAVPacketList
 * nodes, and there are fixed arrays of video picture and subtitle slots, clocks, and one
 * VideoState that holds all of it with native handles kept as IntPtr. SerialClass is a class, so a
 * queue and the clocks that reference it can share one mutable serial. This matters because
 * PacketQueue and Clock are structs and copy on assignment. The opt_ methods parse command-line
 * style options into fields of the enclosing VideoPlayClass, returning 0 on success and a negative
 * value on bad input.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenvitor.Infrastructure.Utility;

namespace Zenvitor.Media.FFMpeg
{
    public partial class VideoPlayClass : BaseClass
    {
        public class MyAVPacketList
        {
            public AVPacket pkt;
            public MyAVPacketList next;
            /// <summary>
            /// A plain int, so it keeps whatever value was stored when the node was filled and does
            /// not follow later changes to a shared SerialClass.
            /// </summary>
            public int serial;
        }

        public class SubPicture
        {
            public double pts;
            public AVSubtitle sub;
            public int serial;
        }

        public class VideoPicture
        {
            public double pts;           /* presentation timestamp for this picture
                                */
            public double duration;      /* estimated duration based on frame rate
                                */
            public long pos;              /* byte position in file                */
            public IntPtr bmp;
            public int width, height;    /* source height & width                */
            public int allocated;
            public int reallocate;
            public int serial;

            public AVPicture picsrc;
            public IntPtr pic_mutex;
            public AVPixelFormat pixfmt;

            public AVRational sar;

        }

        /// <summary>
        /// Per-playback state shared by reference, but its Clock, PacketQueue and AudioParams
        /// fields are structs. Change them through the field itself, as in audclk.pts = x, since
        /// changes to a local copy are lost.
        /// </summary>
        public class VideoState
        {


            public IntPtr read_tid;
           	public IntPtr video_tid;

	        public IntPtr iformat;
	        public int no_background;
	        public int abort_request;
	        public int  force_refresh;
	        public int paused;
	        public int last_paused;
	        public int queue_attachments_req;
	        public int seek_req;
	        public int seek_flags;
	        public long seek_pos;
	        public long seek_rel;
	        public int read_pause_return;

            public IntPtr ic;
	        public int realtime;

            public Clock audclk;
            public Clock vidclk;
            public Clock extclk;

            public int audio_finished;
            public int video_finished;

            public int audio_stream;

            public bool audio_alloc;

            /// <summary>
            /// Left unset this is AV_SYNC_AUDIO_MASTER, because that member has the value 0.
            /// </summary>
            public AV_SYNC av_sync_type;

            public double external_clock;
            public long external_clock_time;

            public double audio_clock;
            public int audio_clock_serial;
            public double audio_diff_cum;
            public double audio_diff_avg_coef;
            public double audio_diff_threshold;
            public int audio_diff_avg_count;
            public AVStream audio_st;
            public IntPtr audio_codectxt;
            public PacketQueue audioq;
            public int audio_hw_buf_size;
            public IntPtr audio_buf;
            public IntPtr audio_buf1;
            public IntPtr silence_buf = IntPtr.Zero;
            public int audio_buf_size; /* in byte */
            public uint audio_buf1_size;
            public int audio_buf_index; /* in byte */
            public int audio_write_buf_size;
            public int audio_buf_frames_pending;
            public AVPacket audio_pkt_temp;
            public AVPacket audio_pkt;
            /// <summary>
            /// Created up front so this field is never null on a new VideoState, unlike the
            /// SerialClass fields inside the Clock and PacketQueue structs, which start out null.
            /// </summary>
            public SerialClass audio_pkt_temp_serial = new SerialClass();
            public int audio_last_serial;
            public AudioParams audio_src;
            public AudioParams audio_filter_src;
            public AudioParams audio_tgt;
            public IntPtr swr_ctx;
            public double audio_current_pts;
            public double audio_current_pts_drift;
            public int frame_drops_early;
            public int frame_drops_late;
            public IntPtr frame;

            public long audio_frame_next_pts;

            public ShowMode show_mode;
            public short[] sample_array;
            public int sample_array_index;
            public int last_i_start;
            public IntPtr rdft;
            public int rdft_bits;
            public IntPtr rdft_data;
            public int xpos;
            public double last_vis_time;

            public IntPtr subtitle_tid;
            public int subtitle_stream;
            public AVStream subtitle_st;
            public IntPtr subtitle_codectxt;
            public bool subtitle_alloc;
            public PacketQueue subtitleq;

            /// <summary>
            /// Six slots pre-filled with objects, so no slot is null when read through subpq_rindex
            /// or subpq_windex; any index used here must stay within 0..5.
            /// </summary>
            public SubPicture[] subpq = new SubPicture[]
            {
                new SubPicture(), new SubPicture(), new SubPicture(), new SubPicture(), new SubPicture(), new SubPicture()
            };

            public int subpq_size, subpq_rindex, subpq_windex;
            public IntPtr subpq_mutex;
            public IntPtr subpq_cond;

            public double frame_timer;
            public double frame_last_returned_time;
            public double frame_last_filter_delay;
            public int video_stream;
            public AVStream video_st;
            public IntPtr video_codectxt;
            public bool video_alloc;
            public PacketQueue videoq;
            public long video_current_pos;
            public double max_frame_duration;      // maximum duration of a frame - above this, we consider the jump a timestamp discontinuity

            /// <summary>
            /// Three pre-built picture slots, so any index used on this array, such as pictq_rindex
            /// or pictq_windex, must stay within 0..2.
            /// </summary>
            public VideoPicture[] pictq = new VideoPicture[]
            {
                new VideoPicture(), new VideoPicture(), new VideoPicture()
            };

            public int pictq_size;
            public int pictq_rindex;
            public int pictq_windex;
            public int pictq_rindex_shown;
            public IntPtr pictq_mutex;
            public IntPtr pictq_cond;
            public IntPtr img_convert_ctx;

            public SDL.SDL_Rect last_display_rect;

            public string filename;
            public int width, height, xleft, ytop;
            public int step;

            public int vfilter_idx;
            public IntPtr in_video_filter;   // the first filter in the video chain
            public IntPtr out_video_filter;  // the last filter in the video chain
            public IntPtr in_audio_filter;   // the first filter in the audio chain
            public IntPtr out_audio_filter;  // the last filter in the audio chain
            public IntPtr agraph;              // audio filter graph

            public int last_video_stream, last_audio_stream, last_subtitle_stream;

            public IntPtr continue_read_thread;
        }

        /// <summary>
        /// A reference box around one int. Copying a Clock or PacketQueue copies only the
        /// reference, so every copy reads and writes the same Serial.
        /// </summary>
        public class SerialClass
        {
            private int _serial;
            public int Serial
            {
                get { return _serial; }
                set { _serial = value; }
            }
        }

        public struct AudioParams
        {
            public int freq;
            public int channels;
            public long channel_layout;
            public AVSampleFormat fmt;
            public int frame_size;
            public int bytes_per_sec;
        }

        public struct Clock
        {
            public double pts;           /* clock base */
            public double pts_drift;     /* clock base minus time at which we updated the clock */
            public double last_updated;
            public double speed;
            public SerialClass serial;           /* clock is based on a packet with this serial */
            public int paused;
            public SerialClass queue_serial;    /* pointer to the current packet queue serial, used for obsolete clock detection */
        }
        public struct PacketQueue
        {
            public MyAVPacketList first_pkt;
            public MyAVPacketList last_pkt;
            public int nb_packets;
            public int size;
            public int abort_request;
            public SerialClass serial;
            public IntPtr mutex;
            public IntPtr cond;
        }

        /// <summary>
        /// After SHOW_MODE_VIDEO = 0, the members SHOW_MODE_WAVES, SHOW_MODE_RDFT and SHOW_MODE_NB
        /// take the values 1, 2 and 3.
        /// </summary>
        public enum ShowMode
        {
            SHOW_MODE_NONE = -1, SHOW_MODE_VIDEO = 0,
            SHOW_MODE_WAVES, SHOW_MODE_RDFT, SHOW_MODE_NB
        }
        /// <summary>
        /// UnInitialize is 0, so it is the value of any PlayState that was never assigned.
        /// </summary>
        public enum PlayState
        {
            UnInitialize,
            Stopped,
            Paused,
            Playing,
            Initializing,
            Initialized,
            PlayFailed,
        }
        public enum AV_SYNC
        {
            AV_SYNC_AUDIO_MASTER, /* default choice */
            AV_SYNC_VIDEO_MASTER,
            AV_SYNC_EXTERNAL_CLOCK, /* synchronize to an external clock */
        }

        /// <summary>
        /// Checks the exact, case-sensitive words first. Any other arg goes to parse_number_or_die
        /// with range 0 to 2, so "2" gives SHOW_MODE_RDFT, while "Video" is parsed as a number.
        /// </summary>
        private int opt_show_mode(OptionsContext optctx, string opt, string arg, BaseClass obj)
        {
            double num;
            show_mode =
               string.Compare(arg, "video") == 0 ? ShowMode.SHOW_MODE_VIDEO :
               string.Compare(arg, "waves") == 0 ? ShowMode.SHOW_MODE_WAVES :
               string.Compare(arg, "rdft") == 0 ? ShowMode.SHOW_MODE_RDFT :
               (CMDUtils.parse_number_or_die(opt, arg, OptionType.OPT_INT, (double)ShowMode.SHOW_MODE_VIDEO, (double)ShowMode.SHOW_MODE_RDFT, out num) == -1) ? ShowMode.SHOW_MODE_NONE : (ShowMode)(int)num;
            // A -1 from the parser has already been written to show_mode as SHOW_MODE_NONE before
            // -1 is returned here.
            if (show_mode == ShowMode.SHOW_MODE_NONE)
            {  //parse error
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Takes the media type from the single character right after the first ':' in opt. For
        /// example, "codec:v" and "c:v:0" both set video_codec_name, and anything after that
        /// character is ignored.
        /// </summary>
        private int opt_codec(OptionsContext optctx, string opt, string arg, BaseClass obj)
        {
            int p = opt.IndexOf(':');

            // Without a colon there is no specifier; 0xffffffea reinterpreted as an int is -22.
            if (p < 0)
            {
                Log.E(string.Format("No media specifier was specified in '{0}' in option '{1}'", arg, opt));
                return unchecked((int)0xffffffea);//AVERROR(EINVAL);
            }

            p++;
            // When opt ends in ':', spec becomes '\0' and falls to the default branch, where
            // Substring(p) returns an empty string instead of throwing.
            char spec = p < opt.Length ? opt[p] : '\0';
            switch (spec)
            {
                case 'a':
                    audio_codec_name = arg;
                    break;
                case 's':
                    subtitle_codec_name = arg;
                    break;
                case 'v':
                    video_codec_name = arg;
                    break;
                default:
                    Log.E(string.Format("Invalid media specifier '{0}' in option '{1}'", opt.Substring(p), opt));
                    return unchecked((int)0xffffffea);//AVERROR(EINVAL);
            }

            return 0;
        }

        /// <summary>
        /// Appends every arg, duplicates included, and creates the list on first use. nb_vfilters
        /// is incremented alongside, so it equals the list's count as long as only this method
        /// changes either one.
        /// </summary>
        private int opt_add_vfilter(OptionsContext optctx, string opt, string arg, BaseClass obj)
        {
            if (vfilters_list == null)
            {
                vfilters_list = new List<string>();
            }
            vfilters_list.Add(arg);
            nb_vfilters++;
            return 0;
        }
    }
}
