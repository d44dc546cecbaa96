/*
 * Turns the settings of one media job into argument lists for ffmpeg.exe and ffplay.exe.
 * GetCmdargv dispatches on convert_type to one builder. The main conversion path adds one "-i" per
 * clip through SetTaskTimes, then grows a shared "-filter_complex" graph and a list of output
 * labels with one SetTaskComplexFilter call per clip. It then maps streams or concat outputs, and
 * finishes with SetCommonParams for encoder, rate, size and audio options. GetPlayCmdargv builds a
 * simpler "-vf"/"-af" preview from the same fields. Stream indexes of -1 and sizes, rates and
 * delays of 0 mean "not set", and many steps write normalized values back into the task, so later
 * steps and later builds of the same object see them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Zenvitor.Infrastructure.Utility;
using System.Windows.Forms;
using System.Globalization;
using Utility = Zenvitor.Infrastructure.Utility;
using System.Drawing;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// One conversion or preview job: input facts in the in_* fields, user edits in the other
    /// fields, and the per-mode builders that read them. Several builders also write normalized
    /// values back into the same fields.
    /// </summary>
    [Serializable]
    public class ConvertTask
    {
        /// <summary>
        /// Keeps media_path as in_file. Every other setting starts from its field initializer, so
        /// no stream is selected (video_stream and audio_stream are -1) until they are assigned.
        /// </summary>
        public ConvertTask(string media_path)
        {
            _in_file = media_path;
        }

        /// <summary>
        /// Leaves in_file null until the property is set; the builders copy it into "-i" arguments
        /// as it is.
        /// </summary>
        public ConvertTask()
        {
        }
        #region 基本文件参数
        //文件参数
        //输入文件路径
        private string _in_file = null;
        //输入文件路径
        public string in_file
        {
            get { return _in_file; }
            set { _in_file = value; }
        }
        //输出文件路径
        private string _out_file = null;
        //输出文件路径
        public string out_file
        {
            get { return _out_file; }
            set { _out_file = value; }
        }
        #endregion

        #region 转换参数

        /// <summary>
        /// Default value for "-threads". SetCommonParams replaces it with half the processor count
        /// when encoding frames taller than 1080 or wider than 1920, or .avs input, and with "auto"
        /// for libvpx. A null or empty value means no "-threads" option.
        /// </summary>
        private string _threads = "auto";
        /// <summary>
        /// 线程数
        /// </summary>
        public string Threads
        {
            get { return _threads; }
            set { _threads = value; }
        }

        //输入文件名
        private string _in_fname = null;
        //输入文件名
        public string in_fname
        {
            get { return _in_fname; }
            set { _in_fname = value; }
        }
        //输出文件名
        private string _out_fname = null;
        //输出文件名
        public string out_fname
        {
            get { return _out_fname; }
            set { _out_fname = value; }
        }

        //输入视频解码器
        private string _in_vcname = null;
        //输入视频解码器
        public string in_vcname
        {
            get { return _in_vcname; }
            set { _in_vcname = value; }
        }
        //输出视频编码器
        private string _out_vcname = null;
        //输出视频编码器
        public string out_vcname
        {
            get { return _out_vcname; }
            set { _out_vcname = value; }
        }

        /// <summary>
        /// When true, SetCommonParams sets qscale to 0 and picks the stronger quality setting of
        /// each encoder branch: crf 18 for libx264, crf=23 for libx265, crf 5 for libvpx, "-qscale
        /// 0" for the rest.
        /// </summary>
        private bool _highquality = false;
        /// <summary>
        /// 是否高品质导出
        /// </summary>
        public bool highquality
        {
            get { return _highquality; }
            set { _highquality = value; }
        }

        /// <summary>
        /// Sent as "-profile:v" only when out_vcname is exactly "libx264"; other encoders ignore
        /// it.
        /// </summary>
        private string _h264_profile = "baseline";
        /// <summary>
        /// h264编码质量 high|main|baseline
        /// </summary>
        public string h264_profile
        {
            get { return _h264_profile; }
            set { _h264_profile = value; }
        }

        /// <summary>
        /// Sent as "-level" only for libx264, right after h264_profile.
        /// </summary>
        private string _h264_profile_level = "3.0";
        /// <summary>
        /// h264编码级别
        /// </summary>
        public string h264_profile_level
        {
            get { return _h264_profile_level; }
            set { _h264_profile_level = value; }
        }

        //输入视频码率
        private int _in_vbitrate = 0;
        //输入视频码率
        public int in_vbitrate
        {
            get { return _in_vbitrate; }
            set { _in_vbitrate = value; }
        }
        //输出视频码率
        private int _out_vbitrate = 800000;
        //输出视频码率
        public int out_vbitrate
        {
            // Reaches the command line as "-b:v" only in bitrate mode, that is when qscale is -1
            // and highquality is false; a value of 0 suppresses it even then.
            get { return _out_vbitrate; }
            set { _out_vbitrate = value; }
        }
        //输入视频帧率
        private double _in_framerate = 0;
        //输入视频帧率
        public double in_framerate
        {
            get { return _in_framerate; }
            set { _in_framerate = value; }
        }
        //输出视频帧率
        private double _out_framerate = 0;
        //输出视频帧率
        public double out_framerate
        {
            get { return _out_framerate; }
            // Rates above 60 are not kept: 120 is stored as 25, while 60 or 29.97 are stored
            // unchanged. A stored 0 means no "-r" option and lets the lavfi black source fall back
            // to in_framerate or 25.
            set { if (value > 60) _out_framerate = 25; else _out_framerate = value; }
        }
        //输入分辨率
        private int _reso_w = 0;
        //输入分辨率
        public int in_reso_w
        {
            // Input width; out_reso_w returns it whenever no output width is stored.
            get { return _reso_w; }
            set { _reso_w = value; }
        }
        /// <summary>
        /// Input height; out_reso_h returns it whenever no output height is stored, and the aspect
        /// steps divide by it.
        /// </summary>
        private int _reso_h = 0;
        public int in_reso_h
        {
            get { return _reso_h; }
            set { _reso_h = value; }
        }
        //输出分辨率
        private int _out_reso_w = 0;
        //输出分辨率
        public int out_reso_w
        {
            get
            {
                // Reading the width can change it. Above 1920, with a non-empty encoder other than
                // libxvid, mpeg4, libx264 or libvpx, the stored value becomes 1920. For example,
                // 2560 with "libx265" reads back 1920 from then on, while 2560 with "libx264" or
                // with no encoder set stays 2560.
                if (_out_reso_w > 1920 && !string.IsNullOrEmpty(_out_vcname) && (string.Compare(_out_vcname, "libxvid") != 0) && (string.Compare(_out_vcname, "mpeg4") != 0) && (string.Compare(_out_vcname, "libx264") != 0) && (string.Compare(_out_vcname, "libvpx") != 0))
                {
                    _out_reso_w = 1920;
                }
                // A stored 0 means "same as the input", so in_reso_w is returned instead.
                if (_out_reso_w == 0)
                    return _reso_w;
                else
                    return _out_reso_w;
            }
            // Stores an even value by dropping one from odd numbers, e.g. 1281 becomes 1280, so
            // the "-s" and scale arguments built from later reads get an even width.
            set
            {
                if (value > 1920 && !string.IsNullOrEmpty(_out_vcname) && (string.Compare(_out_vcname, "libxvid") != 0) && (string.Compare(_out_vcname, "mpeg4") != 0)
                    && (string.Compare(_out_vcname, "libx264") != 0) && (string.Compare(_out_vcname, "libvpx") != 0))
                {
                    _out_reso_w = 1920;
                }
                //归一化数据
                _out_reso_w = value % 2 == 0 ? value : value - 1;
            }
        }
        private int _out_reso_h = 0;
        public int out_reso_h
        {
            get
            {
                // Same rule as the width, with 1080 as the limit and h263 added to the encoders
                // that keep larger heights. For example, 1440 with "libx265" reads back 1080, and
                // 1440 with "h263" stays 1440.
                if (_out_reso_h > 1080 && !string.IsNullOrEmpty(_out_vcname) && (string.Compare(_out_vcname, "libxvid") != 0) && (string.Compare(_out_vcname, "mpeg4") != 0) && (string.Compare(_out_vcname, "libx264") != 0) && (string.Compare(_out_vcname, "libvpx") != 0) && (string.Compare(_out_vcname, "h263") != 0))
                {
                    _out_reso_h = 1080;
                }
                // Zero falls back to in_reso_h, as for the width.
                if (_out_reso_h == 0)
                    return _reso_h;
                else
                    return _out_reso_h;
            }
            // The stored height is made even the same way, e.g. 721 becomes 720.
            set
            {
                if (value > 1080 && !string.IsNullOrEmpty(_out_vcname) && (string.Compare(_out_vcname, "libxvid") != 0) && (string.Compare(_out_vcname, "mpeg4") != 0) 
                    && (string.Compare(_out_vcname, "libx264") != 0) && (string.Compare(_out_vcname, "libvpx") != 0) && (string.Compare(_out_vcname, "h263") != 0))
                {
                    _out_reso_h = 1080;
                }
                //归一化数据
                _out_reso_h = value % 2 == 0 ? value : value - 1;
            }
        }

        //输入音频解码器名
        private string _in_acname = null;
        //输入音频解码器名
        public string in_acname
        {
            get { return _in_acname; }
            set { _in_acname = value; }
        }
        //输出音频编码器名
        private string _out_acname = null;
        //输出音频编码器名
        public string out_acname
        {
            get { return _out_acname; }
            set { _out_acname = value; }
        }
        //输入音频比特率
        private int _in_abitrate = 0;
        //输入音频比特率
        public int in_abitrate
        {
            get { return _in_abitrate; }
            set { _in_abitrate = value; }
        }
        //输出音频比特率
        private int _out_abitrate = 128000;
        //输出音频比特率
        public int out_abitrate
        {
            // SetCommonParams writes 128000 back here when the value is 0 or negative, before
            // using it for "-b:a".
            get { return _out_abitrate; }
            set { _out_abitrate = value; }
        }
        //输入音频样本率
        private int _in_samplerate = 0;
        //输入音频样本率
        public int in_samplerate
        {
            get { return _in_samplerate; }
            set { _in_samplerate = value; }
        }
        //输出音频样本率
        private int _out_samplerate = 44100;
        //输出音频样本率
        public int out_samplerate
        {
            // A 0 is replaced by 44100 and written back by SetCommonParams before "-ar" is
            // emitted.
            get { return _out_samplerate; }
            set { _out_samplerate = value; }
        }
        //输入音频声道布局
        private string _in_channel_layout = null;
        //输入音频声道布局
        public string in_channel_layout
        {
            get { return _in_channel_layout; }
            set { _in_channel_layout = value; }
        }
        //输出音频声道布局
        private string _out_channel_layout = null;
        /// <summary>
        /// 输出音频声道布局
        /// </summary>
        public string out_channel_layout
        {
            // Reading replaces a null or empty layout with "stereo" and stores it. Every later
            // read, including the channel count taken for the adelay filter, therefore sees a
            // named layout.
            get
            {
                if (string.IsNullOrEmpty(_out_channel_layout)) _out_channel_layout = "stereo";
                return _out_channel_layout;
            }
            set { _out_channel_layout = value; }
        }
        //像素格式
        private string _pix_format = null;
        //像素格式
        public string pix_format
        {
            get { return _pix_format; }
            set { _pix_format = value; }
        }

        //总时长
        private long _duration = 0;
        //总时长
        public long duration
        {
            get { return _duration; }
            set { _duration = value; }
        }
        //总比特率
        private long _bitrate = 0;
        //总比特率
        public long bitrate
        {
            get { return _bitrate; }
            set { _bitrate = value; }
        }

        /// <summary>
        /// Each entry becomes its own "-i" of the same file and its own filter chain, and two or
        /// more chains are joined by concat. Null and an empty list both mean the whole file
        /// through a single input.
        /// </summary>
        private List<ClipTime> _clip_time_list = null;
        //时间参数列表
        public List<ClipTime> clip_time_list
        {
            get { return _clip_time_list; }
            set { _clip_time_list = value; }
        }

        //视频裁剪区域
        private Rectangle _clip_rect = new Rectangle();
        //视频裁剪区域
        public Rectangle clip_rect
        {
            get { return _clip_rect; }
            set { _clip_rect = value; }
        }
        /// <summary>
        /// Width and height give the scale of the watermark image, and X, Y the overlay position.
        /// The default is a 1x1 image at the top-left corner.
        /// </summary>
        private Rectangle _water_rect = new Rectangle(0, 0, 1, 1);
        //水印位置
        public Rectangle Water_rect
        {
            get { return _water_rect; }
            set { _water_rect = value; }
        }
        //饱和度
        private int _saturation = 0;
        //饱和度
        public int saturation
        {
            // Together with brightness and contrast this feeds one eq filter; all three at 0 means
            // no eq filter at all.
            get { return _saturation; }
            set { _saturation = value; }
        }
        //亮度
        private int _brightness = 0;
        //亮度
        public int brightness
        {
            get { return _brightness; }
            set { _brightness = value; }
        }
        //对比度
        private int _contrast = 0;
        //对比度
        public int contrast
        {
            get { return _contrast; }
            set { _contrast = value; }
        }
        //音频音量
        private int _volume = 100;
        //音频音量
        public int volume
        {
            // Percent of the original level. Any value other than 100 adds a volume filter with
            // the value divided by 100, e.g. 150 gives volume=1.5.
            get { return _volume; }
            set { _volume = value; }
        }
        //视频播放速率
        private double _pts_rate = 1;
        //视频播放速率
        public double pts_rate
        {
            // Factor applied to video timestamps. A value of 2 gives setpts=2*PTS and atempo=0.5
            // (twice as long), and the single-chain "-t" becomes duration times 2. Values within
            // 0.000001 of 1 add no filter.
            get { return _pts_rate; }
            set { _pts_rate = value; }
        }
        //重复播放次数
        private int _loop = 1;
        //重复播放次数
        public int loop
        {
            get { return _loop; }
            // Negative values are ignored and the previous count is kept; 0 is accepted.
            set 
            {
                if (value < 0) return;
                _loop = value;
            }
        }
        //转换方式
        public ConvertType convert_type = ConvertType.Normal;

        //音频参数发生过改动
        private bool _audio_par_change = false;
        //音频参数发生过改动
        public bool audio_par_change
        {
            get { return _audio_par_change; }
            set { _audio_par_change = value; }
        }
        private bool _istrim = false;
        //是否重新包装
        public bool istrim
        {
            get { return _istrim; }
            set { _istrim = value; }
        }
        /// <summary>
        /// Zero-based index among the input's video streams, used as "0:v:N". A value of -1 means
        /// no video, which makes SetCommonParams emit "-vn".
        /// </summary>
        private int _video_stream = -1;
        //视频选择流编号
        public int video_stream
        {
            get { return _video_stream; }
            set { _video_stream = value; }
        }
        private bool _external_subtitle = false;
        //是否是外挂字幕
        public bool external_subtitle
        {
            get { return _external_subtitle; }
            set { _external_subtitle = value; }
        }
        /// <summary>
        /// Matched against StreamInfo.index in audioList to find the position among audio streams,
        /// and -1 means no audio, which leads to "-an". Unfiltered audio in a chain is labelled
        /// with this raw value as "[i:N]".
        /// </summary>
        private int _audio_stream = -1;
        //音频选择流编号
        public int audio_stream
        {
            get { return _audio_stream; }
            set { _audio_stream = value; }
        }

        /// <summary>
        /// Positive values move the audio later than the video and negative values earlier.
        /// SetTaskTimes, SetTaskComplexFilter and the preview each turn it into different options.
        /// </summary>
        private long _adelay = 0;
        //音频延迟单位：us
        public long adelay
        {
            get { return _adelay; }
            set { _adelay = value; }
        }

        /// <summary>
        /// Kept as ratio text in the invariant culture, e.g. about "1.7778" for 1280x720.
        /// SetTaskComplexFilter fills it from the input size when it is empty and no crop is set,
        /// and SetCommonParams overwrites it with the output ratio. The aspect steps parse it back
        /// and use the input ratio if parsing fails.
        /// </summary>
        private string _aspect_ratio = null;
        //屏幕宽高比
        public string aspect_ratio
        {
            set { _aspect_ratio = value; }
            get { return _aspect_ratio; }
        }

        /// <summary>
        /// Filled from the output size when a scale/pad is added, or from the crop ratio in the
        /// preview. GetPlayCmdargv turns any non-empty value into a setdar filter.
        /// </summary>
        private string _display_aspect_ratio = null;
        //实际显示 视频画面宽高比
        public string display_aspect_ratio
        {
            set { _display_aspect_ratio = value; }
            get { return _display_aspect_ratio; }
        }
        private double _in_aspect_ratio = 0;
        //输入源画面比
        public double in_aspect_ratio
        {
            set { _in_aspect_ratio = value; }
            get { return _in_aspect_ratio; }
        }

        /// <summary>
        /// Quality setting with a sentinel. SetCommonParams turns it into 0 for highquality and 10
        /// otherwise, except that -1 is kept. With -1, no crf or -qscale is written and
        /// out_vbitrate is sent as "-b:v" instead. Any other negative value is replaced by 10 on
        /// the next build.
        /// </summary>
        private double _qscale = 10;
        //高质量导出
        public double qscale
        {
            get { return _qscale; }
            set { _qscale = value; }
        }

        /// <summary>
        /// Number of quarter turns, 0 to 3. Turns 1 and 3 swap width and height, and values outside
        /// 0..3 add no rotate filter.
        /// </summary>
        private int _transpose = -1;
        //旋转
        public int transpose
        {
            get { return _transpose; }
            set { _transpose = value; }
        }

        private bool _hflip = false;
        //左右翻转
        public bool hflip
        {
            get { return _hflip; }
            set { _hflip = value; }
        }

        private bool _vflip = false;
        //上下翻转
        public bool vflip
        {
            get { return _vflip; }
            set { _vflip = value; }
        }

        /// <summary>
        /// Position among the input's subtitle streams, used as "0:s:N" when extracting. A value of
        /// -1 means no embedded subtitle, which lets an external subtitle file take part.
        /// </summary>
        private int _subtitle_stream = -1;
        //字幕选择流编号
        public int subtitle_stream
        {
            get { return _subtitle_stream; }
            set { _subtitle_stream = value; }
        }

        /// <summary>
        /// Subtitle stream for which sub_temp_path was last extracted; a matching subtitle_stream
        /// skips a new extraction. It is set back to -1 when an external subtitle file is used, so
        /// switching back extracts again.
        /// </summary>
        public int last_stream = -1;

        public string sub_temp_path;//字幕临时文件

        /// <summary>
        /// Subtitle state filled by the builders: temp path, stream position, type and play
        /// resolution are written here.
        /// </summary>
        private SubtitleInfo _sub_info = null;
        //字幕信息
        public SubtitleInfo sub_info
        {
            get { return _sub_info; }
            set { _sub_info = value; }
        }
        //字幕列表
        private List<StreamInfo> _subList = null;
        //字幕列表
        public List<StreamInfo> subList
        {
            get { return _subList; }
            set { _subList = value; }
        }
        //音频信息
        private List<StreamInfo> _audioList = null;
        //音频信息
        public List<StreamInfo> audioList
        {
            get { return _audioList; }
            set { _audioList = value; }
        }
        //外挂音频文件信息
        private ExternalAudioInfo _external_audioinfo = null;
        //外挂音频文件信息
        public ExternalAudioInfo external_audioinfo
        {
            get { return _external_audioinfo; }
            set { _external_audioinfo = value; }
        }
        private StreamInfo _video_info = null;
        //视频信息
        public StreamInfo video_info
        {
            get { return _video_info; }
            set { _video_info = value; }
        }
        //发生过改动
        private bool _change = false;
        //发生过改动
        public bool change
        {
            get { return _change; }
            set { _change = value; }
        }

        /// <summary>
        /// Text watermarks handed to CommonClass.SetDrawTextCMD; null or empty adds no drawtext.
        /// </summary>
        private List<VFDrawText> _list_water_text;
        //水印文本
        public List<VFDrawText> list_water_text
        {
            get { return _list_water_text; }
            set { _list_water_text = value; }
        }

        /// <summary>
        /// Non-empty adds a movie source scaled to Water_rect and an overlay to each video chain.
        /// </summary>
        private string _warter_img_path=null;
        //水印图片路径
        public string warter_img_path
        {
            get { return _warter_img_path; }
            set { _warter_img_path = value; }
        }
        #endregion

        #region 接口

        /// <summary>
        /// Must be set for a Convert3D task, because Set3DParam calls VideoTo3DParam on it
        /// directly. The preview adds the 3D filter only when it is non-null.
        /// </summary>
        private Info3D _info_3D;
        /// <summary>
        /// 3D参数
        /// </summary>
        public Info3D info_3D
        {
            get { return _info_3D; }
            set { _info_3D = value; }
        }

        private InfoImagesToVideo _info_ImagesToVideo;
        /// <summary>
        /// 图片转视频参数
        /// </summary>
        public InfoImagesToVideo info_ImagesToVideo
        {
            get { return _info_ImagesToVideo; }
            set { _info_ImagesToVideo = value; }
        }
        #endregion

        #region 合成参数
        /// <summary>
        /// Audio and Video make SetConvertParam drop the other stream type. Audio, Video and
        /// VideoAndAudio add a generated black or silent lavfi input for a needed stream the source
        /// lacks. With none, the source streams are kept, and a single chain gets a "-t".
        /// </summary>
        private ConcatType _concat_type = ConcatType.none;
        /// <summary>
        /// 合成方式
        /// </summary>
        public ConcatType concat_type
        {
            get { return _concat_type; }
            set { _concat_type = value; }
        }

        #endregion

        /// <summary>
        /// Result is ffmpeg.exe, the mode's options and out_file last, or null when the Normal,
        /// VideotoGIF or Convert3D builder returns a negative value. CaptureImage adds the clip
        /// inputs before "-y -f image2 -vframes 1", so a clip start selects the grabbed frame. An
        /// unlisted convert_type yields only the executable and the output. For example,
        /// ContactFiles with list.txt and out.mp4 gives ffmpeg.exe -f concat -i list.txt -c copy
        /// out.mp4.
        /// </summary>
        internal List<string> GetCmdargv()
        {
            List<string> cmdargv = new List<string>();

            cmdargv.Add("ffmpeg.exe");
            switch (convert_type)
            {
                case ConvertType.Normal:
                case ConvertType.VideotoGIF:
                    if (SetConvertParam(this, cmdargv) < 0)
                        return null;
                    break;
                case ConvertType.CaptureImage:
                    SetTaskTimes(cmdargv);
                    SetCaptureParams(cmdargv);
                    break;
                case ConvertType.ExtracSubtitle:
                    SetExtractSubtitleParam(this, cmdargv);
                    break;
                case ConvertType.ContactFiles:
                    SetContactFilesParam(this, cmdargv);
                    break;
                case ConvertType.ContactVideoandAudio:
                    SetExternalAudioParam(this, cmdargv);
                    break;
                case ConvertType.Convert3D:
                    if (Set3DParam(this, cmdargv) < 0) return null;
                    break;
                default:
                    break;
            }

            // Appended after all options, because ffmpeg takes the trailing non-option argument as
            // the output file.
            cmdargv.Add(_out_file);
            return cmdargv;
        }
        /// <summary>
        /// 设置提取字幕参数
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        private void SetExtractSubtitleParam(ConvertTask task, List<string> cmdargv)
        {
            // Copies a single subtitle stream out of the input: subtitle_stream 2 gives "-i
            // in_file -map 0:s:2", with the output name added by GetCmdargv.
            string cmditem = null;
            //设置输入文件名

            cmdargv.Add("-i");
            cmdargv.Add(task.in_file);

            cmditem = "-map";
            cmdargv.Add(cmditem);
            cmditem = string.Format("0:s:{0}", task.subtitle_stream);
            cmdargv.Add(cmditem);
        }
        /// <summary>
        /// 设置连接命令行参数
        /// </summary>
        /// <param name="task"></param>
        /// <param name="cmdargv"></param>
        /// <returns></returns>
        private void SetContactFilesParam(ConvertTask task, List<string> cmdargv)
        {
            // Here in_file is a list file for ffmpeg's concat demuxer, not a media file. Streams
            // are copied unchanged unless the output extension is exactly ".flac"; the comparison
            // is case-sensitive, so ".FLAC" still gets "-c copy".
            cmdargv.Add("-f");
            cmdargv.Add("concat");
            cmdargv.Add("-i");
            cmdargv.Add(task.in_file);
            if (string.Compare(Path.GetExtension(task.out_file),".flac") != 0)
            {
                cmdargv.Add("-c");
                cmdargv.Add("copy");
            }
        }

        /// <summary>
        /// 设置音频替换命令参数
        /// </summary>
        /// <param name="task">任务参数</param>
        /// <param name="cmdargv">命令参数</param>
        private void SetExternalAudioParam(ConvertTask task, List<string> cmdargv)
        {
            // SetTaskTimes adds the video file as input 0 when no clips are set, and the external
            // audio follows as input 1. The maps take video from 0:v:0 and audio from input 1.
            // external_audioinfo has to be set for this mode.
            string cmdTime = null;
            string vf_cmd = null;

            SetTaskTimes(cmdargv);//时间参数

            // Options before "-i" apply to the next input, so "-ss 0 -t duration" cuts the
            // external audio to the video length when the audio is longer. For example, audio
            // 90000000 against video 60000000 reads only the first 60000000 of the audio.
            if (task.external_audioinfo.duration > task.duration)
            {
                cmdTime = "-ss"; cmdargv.Add(cmdTime);
                cmdTime = "0"; cmdargv.Add(cmdTime);

                cmdTime = "-t"; cmdargv.Add(cmdTime);
                cmdTime = task.duration.ToString(CultureInfo.InvariantCulture); cmdargv.Add(cmdTime);
            }

            cmdTime = "-i"; cmdargv.Add(cmdTime);
            cmdTime = task.external_audioinfo.audio_path; cmdargv.Add(cmdTime);

            // When the video is longer and the audio is re-encoded, apad extends the audio with
            // silence into [a0]; a null out_acname counts as re-encoding. Copied audio cannot pass
            // through a filter, so it is mapped as it is.
            if (task.duration > task.external_audioinfo.duration && string.Compare(task._out_acname,"copy") != 0)
            {
                vf_cmd = "[1:a:0]apad[a0]";
            }

            if (!string.IsNullOrEmpty(vf_cmd))
            {
                cmdTime = "-filter_complex";
                cmdargv.Add(cmdTime);
                cmdargv.Add(vf_cmd);
                cmdTime = "-map";
                cmdargv.Add(cmdTime);
                cmdTime = "0:v:0";
                cmdargv.Add(cmdTime);
                cmdTime = "-map";
                cmdargv.Add(cmdTime);
                cmdTime = "[a0]";
                cmdargv.Add(cmdTime);
            }
            else
            {
                cmdTime = "-map";
                cmdargv.Add(cmdTime);
                cmdTime = "0:v:0";
                cmdargv.Add(cmdTime);
                cmdTime = "-map";
                cmdargv.Add(cmdTime);
                cmdTime = "1:a:0";
                cmdargv.Add(cmdTime);
            }
            
            SetCommonParams(task, cmdargv);//公用参数

            // Emits -sn when neither an embedded subtitle stream nor an external subtitle file is
            // chosen, or when the chosen embedded subtitle was extracted to a temporary file
            // (sub_embedded_text). Because && binds tighter than ||, the last test stands on its
            // own.
            if ((task.subtitle_stream == -1) && (task.sub_info == null || string.IsNullOrEmpty(task.sub_info.subtitles_path)) || (task.sub_info != null && task.sub_info.sub_embedded_text == true))
            {
                cmdTime = "-sn"; cmdargv.Add(cmdTime);
            }

            // apad makes the audio endless, so "-shortest" ends the output with the video.
            if (!string.IsNullOrEmpty(vf_cmd))
            {
                cmdTime = "-shortest"; cmdargv.Add(cmdTime);
            }
        }

        private int Set3DParam(ConvertTask task, List<string> cmdargv)
        {
            // A 3D conversion needs a video stream. With -1, or when VideoTo3DParam returns null,
            // Utility.Log.E is called, and -1 makes GetCmdargv return null. An empty string from
            // VideoTo3DParam means no filter is added.
            if (task.video_stream != -1)
            {
                string cmdTime = null;
                cmdargv.Add("-i");
                cmdargv.Add(task.in_file);

                string param = task.info_3D.VideoTo3DParam(task);
                if (param == null)
                {
                    Utility.Log.E("{0} set filter 3d error:srctype={1},dsttype={2}", task.in_file, task.info_3D.src_type, task.info_3D.dst_type);
                    return -1;
                }
                if (string.Compare("", param) != 0)
                {
                    cmdTime = "-filter_complex";
                    cmdargv.Add(cmdTime);
                    cmdTime = param;
                    cmdargv.Add(cmdTime);
                }

                SetCommonParams(task, cmdargv);//公用参数

                // The size is read through the out_reso getters, so their clamps and the fallback
                // to the input size apply, and it follows the common parameters.
                cmdTime = "-s";
                cmdargv.Add(cmdTime);
                cmdTime = string.Format("{0}*{1}", task.out_reso_w, task.out_reso_h);
                cmdargv.Add(cmdTime);
            }
            else
            {
                Utility.Log.E("3D converter erro: videostream=-1");
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// 设置截取参数
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        private int SetCaptureParams(List<string> cmdargv)
        {
            // Always returns 0. "-y" allows overwriting the output, "-f image2" writes an image
            // file and "-vframes 1" stops after one frame; any "-ss" that SetTaskTimes put before
            // "-i" picks which frame.
            string cmdTime = null;
            cmdTime = "-y";
            cmdargv.Add(cmdTime);
            cmdTime = "-f";
            cmdargv.Add(cmdTime);
            cmdTime = "image2";
            cmdargv.Add(cmdTime);
            cmdTime = "-vframes";
            cmdargv.Add(cmdTime);
            cmdTime = "1";
            cmdargv.Add(cmdTime);
            return 0;
        }

        /// <summary>
        /// 设置转换任务参数
        /// </summary>
        /// <param name="task">任务</param>
        /// <param name="cmdargv">命令行参数</param>
        /// <returns></returns>
        private int SetConvertParam(ConvertTask task, List<string> cmdargv)
        {
            // Order matters: stream pruning, inputs, one chain per clip, the "-filter_complex"
            // value, generated lavfi inputs, maps, then SetCommonParams. Inputs are numbered in
            // the order they are added, so clip inputs take 0..n-1 and a generated source takes
            // the next index. Returns -1 only when a chain cannot be built, otherwise 0.
            string cmdTime = null;//时间参数

            string complex_filter = "";//复杂滤镜
            string map_flag = "";//输出流标记
            int time_list_count = 0;//计数

            // Audio clears video_stream and Video clears audio_stream on the task itself, before
            // anything reads them. Inputs, chains and maps therefore all see the reduced set, and
            // the cleared value stays after the call.
            switch (task.concat_type)
            {
                case ConcatType.Audio:
                    task.video_stream = -1;
                    break;
                case ConcatType.Video:
                    task.audio_stream = -1;
                    break;
                default:
                    break;
            }

            SetTaskTimes(cmdargv);//时间参数

            // time_list_count ends as the number of chains: one per clip, or 1 without clips.
            // Chain i reads input i, which SetTaskTimes created in the same order.
            if (task.clip_time_list != null && task.clip_time_list.Count > 0)
            {
                for (int i = 0; i < task.clip_time_list.Count; i++)
                {
                    if (SetTaskComplexFilter(task, ref complex_filter, ref map_flag, time_list_count) < 0)
                        return -1;
                    time_list_count++;
                }
            }
            else
            {
                if (SetTaskComplexFilter(task, ref complex_filter, ref map_flag, time_list_count) < 0)
                    return -1;
                time_list_count++;
            }

            // Subtitle rendering gets the output size as its play resolution, or the input size
            // when an output dimension reads 0.
            if (task.sub_info != null)
            {
                task.sub_info.subtitle_params.pPlayResX = task.out_reso_w == 0 ? task.in_reso_w.ToString(CultureInfo.InvariantCulture) : task.out_reso_w.ToString(CultureInfo.InvariantCulture);
                task.sub_info.subtitle_params.pPlayResY = task.out_reso_h == 0 ? task.in_reso_h.ToString(CultureInfo.InvariantCulture) : task.out_reso_h.ToString(CultureInfo.InvariantCulture);
            }

            // A graph is needed for any filter text or for joining clips. With more than one
            // chain, the concat tail is added here. For two clips with video and audio, "[v0] [a0]
            // [v1] [a1] " from the chains is followed by " concat=n=2:v=1:a=1 [v] [a]". A single
            // chain is written later, after its trailing comma is removed.
            if (!string.IsNullOrEmpty(complex_filter) || time_list_count > 1)
            {
                cmdTime = "-filter_complex";
                cmdargv.Add(cmdTime);
                if (time_list_count > 1)
                {
                     complex_filter = complex_filter + map_flag +
                        string.Format(" concat=n={0}{1}{2} {3} {4}", time_list_count,task.video_stream != -1 ? ":v=1" : ":v=0",task.audio_stream != -1 ? ":a=1" : ":a=0",
                        task.video_stream!=-1?"[v]":"" , task.audio_stream!=-1?"[a]":"");
                     cmdargv.Add(complex_filter);
                }
            }

            // Position of audio_stream among the audioList entries, from GetAudioIndex. It stays
            // -1 when no audio is selected, the list is empty or the stream is not found.
            int audio_index = -1;//从零开始记数的音频流序号

            if(task.audio_stream != -1)
                GetAudioIndex(task, out audio_index);

            // Output length: the whole task.duration, or the sum of clip lengths, e.g. 2000000 +
            // 3000000 gives 5000000. It bounds the single-chain "-t" and the generated lavfi
            // sources.
            long duration = 0;
            if(task.clip_time_list == null || task.clip_time_list.Count == 0)
                duration = task.duration;
            else
            {
                foreach (ClipTime item in task.clip_time_list)
                {
                    duration += item.clip_duration;
                }
            }

            // Tells the mapping steps about a special source: "[a0]" for padded audio, "v" for a
            // generated black video, "a" for generated silence.
            string asf_flag = null;//用于合成时判断是否是音频或者外挂
            if (!string.IsNullOrEmpty(complex_filter))
            {
                // A single-input graph always ends with a "," left by its last label. That comma
                // is removed before the graph is passed as the "-filter_complex" value. Without
                // concat, the selected audio, or its filter chain when that already ends in [a0],
                // is also padded with apad into [a0], and "-t" then trims the output back to
                // duration, times pts_rate for a changed speed.
                if (time_list_count == 1)
                {
                    complex_filter = complex_filter.Substring(0, complex_filter.Length - 1);
                    if (task.concat_type == ConcatType.none && task.audio_stream != -1)
                    {
                        // For example, "[0:a:0]volume=1.5[a0]" becomes
                        // "[0:a:0]volume=1.5,apad[a0]", and a chain ending in "[v0]" gains
                        // ",[0:a:1]apad[a0]" for audio position 1.
                        complex_filter = complex_filter.EndsWith("[a0]") ? complex_filter.Substring(0, complex_filter.Length - 4) + ",apad[a0]" : complex_filter + ",[0:a:" + audio_index + "]apad[a0]";
                        asf_flag="[a0]";
                    }
                    cmdargv.Add(complex_filter);

                    if (task.concat_type == ConcatType.none)
                    {
                        cmdTime = "-t";
                        cmdargv.Add(cmdTime);
                        cmdargv.Add(((long)(duration * task.pts_rate)).ToString(CultureInfo.InvariantCulture));
                    }
                }
            }


            // Only the concat modes add generated inputs. The black source uses the output size
            // and out_framerate, else in_framerate, else 25, with the length converted by
            // CommonClass.ConvertToSeconds. aevalsrc=0 gives silence of the same length.
            switch (task.concat_type)
            {
                case ConcatType.VideoAndAudio:
                    if (task.video_stream == -1 || task.audio_stream == -1)
                    {
                        cmdTime = "-f";
                        cmdargv.Add(cmdTime);
                        cmdargv.Add("lavfi");
                        cmdTime = "-i";
                        cmdargv.Add(cmdTime);
                        if (task.video_stream == -1)
                        {
                            cmdTime = string.Format(CultureInfo.InvariantCulture, "color=c=black:s={0}x{1}:r={2}:sar={0}/{1}:duration={3}", task.out_reso_w, task.out_reso_h, Math.Abs(task.out_framerate - 0) > 0.000001 ? task.out_framerate : Math.Abs(task.in_framerate - 0) > 0.000001 ? task.in_framerate : 25, CommonClass.ConvertToSeconds(duration));
                            cmdargv.Add(cmdTime);
                            asf_flag = "v";
                        }
                        if (task.audio_stream == -1)
                        {
                            cmdTime = string.Format("aevalsrc=0:duration={0}",CommonClass.ConvertToSeconds(duration));
                            cmdargv.Add(cmdTime);
                            asf_flag = "a";
                        }
                    }
                    break;
                case ConcatType.Video:
                    if (task.video_stream == -1)
                    {
                        cmdTime = "-f";
                        cmdargv.Add(cmdTime);
                        cmdargv.Add("lavfi");
                        cmdTime = "-i";
                        cmdargv.Add(cmdTime);
                        cmdTime = string.Format(CultureInfo.InvariantCulture, "color=c=black:s={0}x{1}:r={2}:sar={0}/{1}:duration={3}", task.out_reso_w, task.out_reso_h, Math.Abs(task.out_framerate - 0) > 0.000001 ? task.out_framerate : Math.Abs(task.in_framerate - 0) > 0.000001 ? task.in_framerate : 25, CommonClass.ConvertToSeconds(duration));
                            cmdargv.Add(cmdTime);
                        // Without clips, both stream indexes are -1 at this point, so no file
                        // input was added and the black source is input 0. Setting video_stream to
                        // 0 makes the later map select it as 0:v:0 and keeps SetCommonParams from
                        // writing "-vn".
                        task.video_stream = 0;
                    }
                    break;
                case ConcatType.Audio:
                    if (task.audio_stream == -1)
                    {
                        cmdTime = "-f";
                        cmdargv.Add(cmdTime);
                        cmdargv.Add("lavfi");
                        cmdTime = "-i";
                        cmdargv.Add(cmdTime);
                        cmdTime = string.Format("aevalsrc=0:duration={0}", CommonClass.ConvertToSeconds(duration));
                        cmdargv.Add(cmdTime);
                        // Same for audio: with no clips the silent source is input 0, and
                        // audio_stream 0 leads to a "0:a:0" map because audio_index was left at
                        // -1.
                        task.audio_stream = 0;
                    }
                    break;
                default:
                    break;
            }


            // A generated black video sits after the file inputs: index time_list_count when clips
            // were joined, else 1.
            if (asf_flag != null && string.Compare(asf_flag, "v") == 0)
            {
                cmdTime = "-map";
                cmdargv.Add(cmdTime);
                if (time_list_count > 1)
                {
                    cmdTime = (time_list_count) + ":v:0";
                }
                else
                    cmdTime = "1:v:0";
                cmdargv.Add(cmdTime);
            }
            if (!string.IsNullOrEmpty(complex_filter))
            {

                // Joined clips are taken from the concat outputs [v] and [a].
                if (time_list_count > 1)
                {

                    if (task.video_stream != -1)
                    {
                        cmdTime = "-map";
                        cmdargv.Add(cmdTime);
                        cmdTime = "[v]";
                        cmdargv.Add(cmdTime);
                    }
                    if (task.audio_stream != -1)
                    {
                        cmdTime = "-map";
                        cmdargv.Add(cmdTime);
                        cmdTime = "[a]";
                        cmdargv.Add(cmdTime);
                    }
                }
                else
                {

                    if (task.video_stream != -1)
                    {
                        cmdTime = "-map";
                        cmdargv.Add(cmdTime);
                        // An unfiltered video chain leaves a raw label such as "[0:v:0] " in
                        // map_flag, so the stream is mapped directly; otherwise the chain output
                        // [v0] is used.
                        if (!string.IsNullOrEmpty(map_flag) && map_flag.Contains(":v:"))
                        {
                            cmdTime = "0:v:" + task.video_stream;
                            cmdargv.Add(cmdTime);
                        }
                        else
                        {
                            cmdTime = "[v0]";
                            cmdargv.Add(cmdTime);
                        }
                    }
                    if (task.audio_stream != -1)
                    {
                        cmdTime = "-map";
                        cmdargv.Add(cmdTime);
                        // Padded audio is mapped from [a0] with "-shortest", so the endless apad
                        // stops with the video. Otherwise, a map_flag without any "a" means the
                        // audio chain added no filter, so the input stream is mapped by position;
                        // with a filter, the chain output [a0] is used.
                        if (asf_flag != null && string.Compare(asf_flag, "[a0]") == 0)
                        {
                            cmdargv.Add("[a0]");
                            cmdargv.Add("-shortest");
                        }
                        else if (string.IsNullOrEmpty(map_flag) || !map_flag.Contains("a"))
                        {
                            cmdargv.Add(string.Format(CultureInfo.InvariantCulture, "0:a:{0}", audio_index));
                        }
                        else
                        {
                            cmdargv.Add("[a0]");
                        }
                    }
                }
            }
            else
            {
                // With no graph at all, streams are mapped straight from input 0, and an audio
                // position of -1 falls back to the first audio stream.
                if (task.video_stream != -1)
                {
                    cmdTime = "-map";
                    cmdargv.Add(cmdTime);
                    cmdTime = "0:v:" + task.video_stream;
                    cmdargv.Add(cmdTime);
                }
                if (task.audio_stream != -1)
                {
                    cmdTime = "-map";
                    cmdargv.Add(cmdTime);
                    if (audio_index >= 0)
                    {
                        cmdTime = string.Format(CultureInfo.InvariantCulture, "0:a:{0}", audio_index);
                    }
                    else
                    {
                        cmdTime = string.Format(CultureInfo.InvariantCulture, "0:a:{0}", 0);//从零开始记数
                    }
                    cmdargv.Add(cmdTime);
                }
            }
            // Generated silence is mapped from the input after the file inputs. Setting
            // audio_stream to 0 here, before SetCommonParams, makes it write audio encoder options
            // instead of "-an". Setting video_stream below does the same for video.
            if (asf_flag != null && string.Compare(asf_flag, "a") == 0)
            {
                cmdTime = "-map";
                cmdargv.Add(cmdTime);
                if (time_list_count > 1)
                {
                    cmdTime = (time_list_count) + ":a:0";
                }
                else
                    cmdTime = "1:a:0";
                //重置标志
                task.audio_stream = 0;
                cmdargv.Add(cmdTime);
            }
            if (asf_flag != null && string.Compare(asf_flag, "v") == 0)
            {
                task.video_stream = 0;
            }

            if (task != null)
                SetCommonParams(task, cmdargv);//公用参数

            // Same subtitle rule as in SetExternalAudioParam.
            if ((task.subtitle_stream == -1) && (task.sub_info == null || string.IsNullOrEmpty(task.sub_info.subtitles_path)) || (task.sub_info != null && task.sub_info.sub_embedded_text == true))
            {
                cmdTime = "-sn";
                cmdargv.Add(cmdTime);
            }

            return 0;
        }

        /// <summary>
        /// 设置时间参数
        /// </summary>
        /// <param name="task">任务参数</param>
        /// <param name="cmdargv">命令行参数</param>
        /// <returns></returns>
        private int SetTaskTimes(List<string> cmdargv)
        {
            // Reads the task's own fields. Per clip it writes "-ss" only for a start of 0 or more,
            // "-t" only for a positive length, then "-i in_file". Without clips, one input is
            // added only when some stream is selected, and with both indexes at -1 no input is
            // written.
            string cmdTime = null;//时间参数

            if (_clip_time_list != null && _clip_time_list.Count > 0)
            {
                for (int i = 0; i < _clip_time_list.Count; i++)
                {
                    if (_clip_time_list[i].start_time >= 0)
                    {
                        cmdTime = "-ss";
                        cmdargv.Add(cmdTime);
                        long starttime = _clip_time_list[i].start_time;
                        // When there is a positive audio delay, the first clip keeps its start.
                        // Every later clip starts adelay earlier, clamped to 0, and is read adelay
                        // longer. This lets the trim and adelay filters cut both streams back into
                        // step. A negative delay keeps the start unchanged but still lengthens
                        // each clip by |adelay|. Example: adelay=500000, clip 2 at start 3000000
                        // for 2000000 gives "-ss 2500000 -t 2500000".
                        if (_adelay > 0)
                        {
                            if (i > 0)
                                starttime = _clip_time_list[i].start_time - _adelay;
                        }
                        else
                            starttime = _clip_time_list[i].start_time;
                        // A start moved before the file beginning is clamped to 0: adelay 500000
                        // and a clip at 200000 give "-ss 0".
                        long temp_time = starttime < 0 ? 0 : starttime;
                        cmdTime = temp_time.ToString(CultureInfo.InvariantCulture);
                        cmdargv.Add(cmdTime);
                            
                    }
                    if (_clip_time_list[i].clip_duration > 0)
                    {
                        cmdTime = "-t";
                        cmdargv.Add(cmdTime);
                        long temp = _adelay;
                        // With a positive delay, the first clip gets no extra length. Its audio is
                        // shifted by the adelay filter and trimmed back to clip_duration in
                        // SetTaskComplexFilter.
                        if (_adelay > 0 && i == 0)
                            temp = 0;
                        cmdTime = (_clip_time_list[i].clip_duration + Math.Abs(temp)).ToString(CultureInfo.InvariantCulture);
                        cmdargv.Add(cmdTime);
                    }

                    cmdTime = "-i";
                    cmdargv.Add(cmdTime);
                    cmdTime = _in_file;
                    cmdargv.Add(cmdTime);
                }
            }
            else if(_audio_stream != -1 || _video_stream != -1)
            {
                cmdTime = "-i";
                cmdargv.Add(cmdTime);
                cmdTime = _in_file;
                cmdargv.Add(cmdTime);
            }
            return 0;
        }

        /// <summary>
        /// 获取音频的从0开始的索引编号
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        private int GetAudioIndex(ConvertTask task,out int index)
        {
            // Linear search of audioList for the entry whose index equals audio_stream. For
            // indexes 1, 2, 5 and audio_stream 5 the result is 2, used as "0:a:2". A stream that
            // is not found gives index -1 with return 0. A null or empty list gives -1 and calls
            // Utility.Log.E. The caller ignores the return value and uses index.
            index = 0;
            if (task.audioList == null || task.audioList.Count == 0)
            {
                index = -1;
                Utility.Log.E(string.Format(CultureInfo.InvariantCulture, "{0} GetAudioIndex error", task.in_file));
                return -1;
            }
            foreach (StreamInfo item in task.audioList) 
            {
                if (item.index == task.audio_stream)
                {
                    break;
                }
                index++;
            }
            if(index >= task.audioList.Count)
                index=-1;

            return 0;
        }

        /// <summary>
        /// 添加任务通用参数
        /// </summary>
        /// <param name="task"></param>
        /// <param name="cmdargv"></param>
        private int SetCommonParams(ConvertTask task,List<string> cmdargv)
        {
            // Writes the encoder, rate, size and audio options shared by convert, external-audio
            // and 3D builds. It writes normalized values back to qscale, pix_format, the output
            // size, aspect_ratio, out_abitrate and out_samplerate. Always returns 0.
            string cmdTime = null;

            if (task.video_stream != -1)
            {
                // Only a non-empty encoder other than "copy" gets encoding options; "copy" gets
                // just "-vcodec copy". A null or empty encoder adds no video option at all, not
                // even "-vn".
                if (!string.IsNullOrEmpty(task.out_vcname) && string.Compare(task.out_vcname, "copy") != 0)
                {
                    // qscale ends as 0 with highquality, stays -1 in bitrate mode, and is 10 in
                    // every other case. The encoder branches below test qscale >= 0 to tell
                    // quality mode from bitrate mode.
                    if (task.highquality)
                    {
                        task.qscale = 0;
                    }
                    else if (task.qscale != -1)
                    {
                        task.qscale = 10;
                    }

                    string t = task.Threads;//线程数
                    // For frames taller than 1080 or wider than 1920, or an .avs input (extension
                    // compared case-insensitively), threads become half the processor count, e.g.
                    // 8 cores give "4". A single-core machine keeps Threads.
                    if (task.in_reso_h > 1080 || task.in_reso_w > 1920 || task.out_reso_h > 1080 || task.out_reso_w > 1920 ||
                        string.Compare(Path.GetExtension(task.in_file),".avs",true) == 0)
                    {
                        //神马avs处理好极其耗cpu的视频时，用多个线程会提高1个档次
                        int ProcessorCount = System.Environment.ProcessorCount;
                        if (ProcessorCount >= 2)
                        {
                            int ThreadsNumber = ProcessorCount / 2;
                            t = ThreadsNumber.ToString();
                        }
                    }

                    // GIF output gets neither "-vcodec" nor the yuv420p setting, but still gets
                    // threads, rate, size and aspect.
                    if (string.Compare(task.out_vcname, "gif") != 0)
                    {
                        // Every other encoder starts from yuv420p, replacing any earlier
                        // pix_format; only the dvvideo rule below changes it again.
                        task.pix_format = "yuv420p";//改为默认参数
                        {
                            if (!string.IsNullOrEmpty(task.out_vcname))
                            {
                                cmdTime = "-vcodec";
                                cmdargv.Add(cmdTime);
                                cmdTime = task.out_vcname;
                                cmdargv.Add(cmdTime);
                                // libx264 gets a fixed veryfast preset, profile and level from the
                                // task, and a rate factor: 18 with highquality, 23 in quality
                                // mode, none in bitrate mode.
                                if (string.Compare(task.out_vcname, "libx264") == 0)
                                {
                                    cmdTime = "-preset";
                                    cmdargv.Add(cmdTime);
                                    //用于配置视频的一些选项，以加快或减慢编码速度。有ultrafast，superfast，veryfast，faster，fast，medium（默认），
                                    //slow，slower，veryslow和placebo。
                                    //除了placebo之外，随后的每个值将需要更长的编码时间，但是给出的文件的比特率对于给定的质量较低。
                                    cmdTime = "veryfast";
                                    cmdargv.Add(cmdTime);

                                    cmdTime = "-profile:v";
                                    cmdargv.Add(cmdTime);
                                    cmdTime = task.h264_profile;
                                    cmdargv.Add(cmdTime);

                                    cmdTime = "-level";
                                    cmdargv.Add(cmdTime);
                                    cmdTime = task.h264_profile_level;
                                    cmdargv.Add(cmdTime);

                                    if (task.highquality)
                                    {
                                        cmdTime = "-crf";
                                        cmdargv.Add(cmdTime);
                                        cmdTime = "18";
                                        cmdargv.Add(cmdTime);
                                    }
                                    else  if (task.qscale >= 0)
                                    {
                                        cmdTime = "-crf";
                                        cmdargv.Add(cmdTime);
                                        cmdTime = "23";
                                        cmdargv.Add(cmdTime);
                                    }
                                }
                                else if (string.Compare(task.out_vcname, "libx265") == 0)
                                {
                                    cmdTime = "-preset";
                                    cmdargv.Add(cmdTime);
                                    //用于配置视频的一些选项，以加快或减慢编码速度。有ultrafast，superfast，veryfast，faster，fast，medium（默认），
                                    //slow，slower，veryslow和placebo。
                                    //除了placebo之外，随后的每个值将需要更长的编码时间，但是给出的文件的比特率对于给定的质量较低。
                                    cmdTime = "ultrafast";
                                    cmdargv.Add(cmdTime);
                                    if (task.highquality)
                                    {
                                        cmdTime = "-x265-params";
                                        cmdargv.Add(cmdTime);
                                        cmdTime = "crf=23";
                                        cmdargv.Add(cmdTime);
                                    }
                                    else if (task.qscale >= 0)
                                    {
                                        cmdTime = "-x265-params";
                                        cmdargv.Add(cmdTime);
                                        cmdTime = "crf=28";
                                        cmdargv.Add(cmdTime);
                                    }
                                }
                                else if (string.Compare(task.out_vcname, "libvpx") == 0)
                                {
                                    // libvpx gets crf 5 or 10 and, in quality mode, a fixed "-b:v
                                    // 1024000". The thread count is reset to "auto" whatever the
                                    // size rule chose.
                                    if (task.highquality)
                                    {
                                        cmdTime = "-crf";
                                        cmdargv.Add(cmdTime);
                                        cmdTime = "5";
                                        cmdargv.Add(cmdTime);
                                    }
                                    else if (task.qscale >= 0)
                                    {
                                        cmdTime = "-crf";
                                        cmdargv.Add(cmdTime);
                                        cmdTime = "10";
                                        cmdargv.Add(cmdTime);
                                    }
                                    if (task.qscale >= 0)
                                    {
                                        cmdTime = "-b:v";
                                        cmdargv.Add(cmdTime);
                                        cmdTime = "1024000";
                                        cmdargv.Add(cmdTime);
                                    }

                                    t = "auto";//libvpx转换时 转码线程数不能大于4否则编码慢且一些视频编码不成功

                                }
                                else if (task.qscale >= 0)
                                {
                                    cmdTime = "-qscale";
                                    cmdargv.Add(cmdTime);
                                    cmdTime = task.qscale.ToString(CultureInfo.InvariantCulture);
                                    cmdargv.Add(cmdTime);
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(t))
                    {
                        cmdTime = "-threads";
                        cmdargv.Add(cmdTime);
                        cmdTime = t;
                        cmdargv.Add(cmdTime);
                    }


                    // dvvideo at any rate other than 25, including an unset 0, is given yuv411p in
                    // place of yuv420p.
                    if (string.Compare(task.out_vcname, "dvvideo") == 0 && task.out_framerate != 25)
                    {
                        task.pix_format = "yuv411p";
                    }

                    // The getters already return the input size for a stored 0, so this acts only
                    // when an effective dimension is still 0. Both input dimensions are then
                    // copied through the even-rounding setters.
                    if (task.out_reso_h == 0 || task.out_reso_w == 0)
                    {
                        task.out_reso_w = task.in_reso_w;
                        task.out_reso_h = task.in_reso_h;
                    }

                    if (!string.IsNullOrEmpty(task.pix_format))
                    {
                        cmdTime = "-pix_fmt";
                        cmdargv.Add(cmdTime);
                        cmdTime = task.pix_format;
                        cmdargv.Add(cmdTime);
                    }
                    // Bitrate mode only: qscale below 0 here means it was -1 and highquality is
                    // false.
                    if (task.out_vbitrate != 0 && task.qscale < 0)
                    {
                        cmdTime = "-b:v";
                        cmdargv.Add(cmdTime);
                        cmdTime = task.out_vbitrate.ToString(CultureInfo.InvariantCulture);
                        cmdargv.Add(cmdTime);
                    }
                    if (Math.Abs(task.out_framerate - 0) > 0.000001)
                    {
                        cmdTime = "-r";
                        cmdargv.Add(cmdTime);
                        cmdTime = task.out_framerate.ToString(CultureInfo.InvariantCulture);
                        cmdargv.Add(cmdTime);
                    }
                    // Size and aspect come from the same pair: 1280x720 gives "-s 1280x720" and
                    // "-aspect" of about 1.7778. The ratio is also stored in aspect_ratio, so
                    // later builds of this task treat the aspect as set.
                    if (task.out_reso_h != 0 && task.out_reso_w != 0)
                    {
                        cmdTime = "-s";
                        cmdargv.Add(cmdTime);
                        cmdTime = string.Format(CultureInfo.InvariantCulture, "{0}x{1}", task.out_reso_w, task.out_reso_h);
                        cmdargv.Add(cmdTime);

                        task.aspect_ratio = ((double)task.out_reso_w / task.out_reso_h).ToString(CultureInfo.InvariantCulture);
                        cmdTime = "-aspect";
                        cmdargv.Add(cmdTime);
                        cmdTime = task.aspect_ratio;
                        cmdargv.Add(cmdTime);
                    }
                }
                else if(!string.IsNullOrEmpty(task.out_vcname) && string.Compare(task.out_vcname,"copy") ==0 )
                {
                    cmdTime = "-vcodec";
                    cmdargv.Add(cmdTime);
                    cmdTime = task.out_vcname;
                    cmdargv.Add(cmdTime);
                }
            }
            else
            {
                cmdTime = "-vn";
                cmdargv.Add(cmdTime);
            }

            if (task.audio_stream != -1)
            {
                // A null or empty encoder, or anything other than "copy", takes the encoding
                // branch. With null, no "-acodec" is written, but bitrate, sample rate and channel
                // layout still are.
                if (string.IsNullOrEmpty(task.out_acname) || task.out_acname.CompareTo("copy") != 0)
                {
                    if (!string.IsNullOrEmpty(task.out_acname))
                    {
                        cmdTime = "-acodec";
                        cmdargv.Add(cmdTime);
                        cmdTime = task.out_acname;
                        cmdargv.Add(cmdTime);
                    }
                    // An ".m4r" output (exact case) is written with the mp4 muxer.
                    if (string.Compare(Path.GetExtension(task.out_file), ".m4r") == 0)
                    {
                        cmdTime = "-f"; 
                        cmdargv.Add(cmdTime);
                        cmdTime = "mp4";
                        cmdargv.Add(cmdTime);
                    }
                    if (task.out_abitrate <= 0)
                    {
                        task.out_abitrate = 128000;
                    }
                    cmdTime = "-b:a";
                    cmdargv.Add(cmdTime);
                    cmdTime = task.out_abitrate.ToString(CultureInfo.InvariantCulture);
                    cmdargv.Add(cmdTime);
                    if (task.out_samplerate == 0)
                    {
                        task.out_samplerate = 44100;
                    }
                    cmdTime = "-ar";
                    cmdargv.Add(cmdTime);
                    cmdTime = task.out_samplerate.ToString(CultureInfo.InvariantCulture);
                    cmdargv.Add(cmdTime);

                    cmdTime = "-channel_layout";
                    cmdargv.Add(cmdTime);
                    if (string.IsNullOrEmpty(task.out_channel_layout))
                    {
                        cmdTime = "stereo";
                    }
                    else
                    {
                        cmdTime = task.out_channel_layout;
                    }
                    cmdargv.Add(cmdTime);
                }
                else if (!string.IsNullOrEmpty(task.out_acname))
                {
                    cmdTime = "-acodec";
                    cmdargv.Add(cmdTime);
                    cmdTime = task.out_acname;
                    cmdargv.Add(cmdTime);
                }
            }
            else
            {
                cmdTime = "-an";
                cmdargv.Add(cmdTime);
            }
            return 0;
        }

        /// <summary>
        /// 设置复杂滤镜
        /// </summary>
        /// <param name="task"></param>
        /// <param name="complex_filter"></param>
        /// <param name="end_flag"></param>
        /// <returns></returns>
        private int SetTaskComplexFilter(ConvertTask task, ref string complex_filter,ref string end_flag,int index1)
        {
            // Builds the chain for clip index1, appends it to complex_filter and adds its output
            // label to end_flag. flag joins the video steps. It is empty before the first step,
            // which then starts the chain with "[index1:v:N]". It is "," to continue, or
            // "[xK],[xK]" to close a segment with a named pad and open the next from it. For
            // example, trim and then an image subtitle on clip 1 yield
            // "[1:v:0]trim=…,setpts=PTS-STARTPTS[trim1],[trim1][1:s:0]overlay=0:0". Returns -1
            // only when an embedded text subtitle cannot be extracted.
            string VideoFilter = "";//视频任务
            string AudioFilter = "";//音频滤镜标记
            string flag = "";
            int audio_index = 0;

            // GIF output gets no chain at all, so crop, colour, rotation, speed, watermark and
            // audio changes are not applied, and complex_filter and end_flag stay unchanged.
            if (string.Compare(task.out_vcname, "gif") == 0)
                return 0;

            if (task.video_stream != -1)
            {
                // Video filters run only when the video is re-encoded; a null or empty encoder
                // counts as re-encoding.
                if (task.out_vcname == null || string.Compare(task.out_vcname, "copy") != 0)
                {
                    if (task.clip_time_list != null && task.clip_time_list.Count > 0 && task.adelay != 0)
                    {
                        // With clips and a delay, every clip's video is trimmed except the first
                        // clip under a positive delay, whose input was not moved. For a positive
                        // delay, the trim start skips the extra lead read by SetTaskTimes: adelay
                        // 500000 and clip 1 at 3000000 for 2000000 give trim=0.5:2.5. If the clip
                        // starts before adelay, that lead was clamped, so the clip's own start is
                        // skipped instead. A negative delay gives trim=0:length.
                        if (task.adelay < 0 || index1 != 0)//开头音频延迟正向取包
                        {
                            if (string.IsNullOrEmpty(flag))
                                VideoFilter = string.Format(CultureInfo.InvariantCulture,"[{0}:v:{1}]", index1, task.video_stream);
                            long start_time = task.adelay;
                            if (task.clip_time_list[index1].start_time - task.adelay < 0)
                                start_time = task.clip_time_list[index1].start_time;
                            VideoFilter = VideoFilter + flag + string.Format(CultureInfo.InvariantCulture,"trim={0}:{1},setpts=PTS-STARTPTS",
                                (task.adelay > 0 ? start_time / 1000000.0 : 0), 
                                ( task.clip_time_list[index1].clip_duration + (task.adelay > 0 ? task.adelay : 0)) / 1000000.0);
                            flag = string.Format("[trim{0}],[trim{0}]", index1);
                        }
                    }

                    // The out value of ISImageSubtitle, held in audio_index until that variable is
                    // reset for audio, is used as the subtitle position. When ISImageSubtitle
                    // returns true, that subtitle stream is overlaid on the picture at 0,0.
                    if(SubtitleInfo.ISImageSubtitle(_subtitle_stream, _subList, out audio_index) && audio_index >= 0)
                    {
                        if (string.IsNullOrEmpty(flag))
                        {
                            VideoFilter = string.Format(CultureInfo.InvariantCulture,"[{0}:v:{1}]", index1, task.video_stream);
                        }
                        VideoFilter = VideoFilter + flag + string.Format(CultureInfo.InvariantCulture,"[{0}:s:{1}]overlay=0:0", index1, audio_index);
                        flag = string.Format("[sb{0}],[sb{0}]", index1);
                    }
                    else if (audio_index >= 0)
                    {
                        if ((int)_subList[audio_index].codec_id != 0)
                        {
                            if (task.sub_info == null)
                            {
                                task.sub_info = new SubtitleInfo();
                            }

                            if (task.last_stream != task.subtitle_stream)
                                task.sub_temp_path = SubtitleInfo.GetTem_embeddedsubtitle(task.in_file, audio_index);
                            if (task.sub_temp_path == null)
                                return -1;
                            task.sub_info.sub_temp_path = task.sub_temp_path;
                            task.sub_info.sub_index = audio_index;
                            task.sub_info.sub_embedded_text = true;
                            task.sub_info.subtitles_type = "ass";
                            task.last_stream = task.subtitle_stream;
                        }
                        else
                            Utility.Log.W(string.Format("subtitle subtitle_stream:{0} codec_id == AVCodecID.AV_CODEC_ID_NONE", _subtitle_stream));
                    }

                    if (task.clip_rect.Width != 0 && task.clip_rect.Height != 0)
                    {
                        if (string.IsNullOrEmpty(flag))
                            VideoFilter = string.Format(CultureInfo.InvariantCulture,"[{0}:v:{1}]", index1, task.video_stream);
                        // Crop sizes are made even by dropping one from odd sides, e.g. 641x361
                        // becomes 640x360, and the corrected rectangle is stored in the task.
                        if (task.clip_rect.Width % 2 != 0 || task.clip_rect.Height % 2 != 0)
                        {
                            task.clip_rect = new Rectangle(task.clip_rect.X, task.clip_rect.Y,
                                task.clip_rect.Width % 2 == 0 ? task.clip_rect.Width : task.clip_rect.Width - 1, 
                                task.clip_rect.Height % 2 == 0 ? task.clip_rect.Height : task.clip_rect.Height - 1);
                        }
                        VideoFilter = VideoFilter + flag + string.Format(CultureInfo.InvariantCulture,"crop={0}:{1}:{2}:{3}",
                            task.clip_rect.Width, task.clip_rect.Height, task.clip_rect.X, task.clip_rect.Y);
                            flag = ",";
                    }

                    // An external subtitle file is used only when no embedded stream is selected.
                    // A pending change is processed once: CreateUTF8CleanSubtitle supplies the
                    // temp path when there is no time shift, otherwise SetSubtitleTime runs, and
                    // change is cleared either way. The temp file's extension sets subtitles_type,
                    // "ass" only for an exact ".ass". No filter text is added here.
                    if (task.subtitle_stream == -1 && task.sub_info != null && File.Exists(task.sub_info.subtitles_path))
                    {
                        task.sub_info.sub_embedded_text = false;
                        bool stop = false;
                        if (task.sub_info.change)
                        {
                            //进行UTF-8编码转换 和 调整时间偏移
                            if (task.sub_info.forward_backward_time == 0)
                            {
                                task.sub_info.sub_temp_path = task.sub_info.CreateUTF8CleanSubtitle();
                            }
                            else
                            {
                                task.sub_info.SetSubtitleTime();
                            }

                            task.sub_info.change = false;
                            if (!File.Exists(task.sub_info.sub_temp_path))
                            {
                                Utility.Log.E("create temp subtitles error!");
                                stop = true;
                            }
                        }
                        string ext = Path.GetExtension(task.sub_info.sub_temp_path);
                        if (string.IsNullOrEmpty(ext))
                        {
                            Utility.Log.E("error subtitles format!");
                            stop = true;
                        }
                        if (!stop)
                        {
                            if (string.Compare(ext, ".ass") == 0)
                            {
                                task.sub_info.subtitles_type = "ass";
                            }
                            else
                            {
                                task.sub_info.subtitles_type = "subtitles";
                            }
                            task.last_stream = -1;
                        }
                    }

                    if (task.contrast != 0 || task.brightness != 0 || task.saturation != 0)
                    {
                        if (string.IsNullOrEmpty(flag))
                            VideoFilter = string.Format(CultureInfo.InvariantCulture,"[{0}:v:{1}]", index1, task.video_stream);
                        // Maps the -100..100 sliders onto eq values. Saturation below 0 gives
                        // 1-(s/-100), as in the preview, and saturation above 0 gives 1+s/50 (50 → 2).
                        // Brightness is b/100. Contrast below 0 gives 1+3c/100, and contrast above 0
                        // gives 1+c/100.
                        VideoFilter = VideoFilter + flag + string.Format(CultureInfo.InvariantCulture,"eq=saturation={0}:brightness={1}:contrast={2}",
                            task.saturation < 0 ? 1.0 - (task.saturation / -100.0) : (((double)task.saturation / 50.0) + 1.0),
                            task.brightness / 100.0, task.contrast < 0 ? (((double)task.contrast / 100.0) * 3.0 + 1.0) : ((double)task.contrast / 100.0) + 1.0);
                        flag = ",";
                    }
                    // The angle is transpose quarter turns. 1 gives rotate=1*PI/2.0, with the
                    // output frame swapped by ow=ih:oh=iw; 2 turns 180 degrees in the same frame;
                    // 0 still adds rotate=0*PI/2.0.
                    if (task.transpose >= 0 && task.transpose <= 3)
                    {
                        if (string.IsNullOrEmpty(flag))
                            VideoFilter = string.Format(CultureInfo.InvariantCulture,"[{0}:v:{1}]", index1, task.video_stream);
                        if (task.transpose == 1 || task.transpose == 3)
                        {
                            VideoFilter = VideoFilter + flag + string.Format(CultureInfo.InvariantCulture,"rotate={0}*PI/2.0:ow=ih:oh=iw", task.transpose);
                        }
                        else
                        {
                            VideoFilter = VideoFilter + flag + string.Format(CultureInfo.InvariantCulture,"rotate={0}*PI/2.0", task.transpose);
                        }
                        flag = ",";
                    }
                    if (task.hflip)
                    {
                        if (string.IsNullOrEmpty(flag))
                            VideoFilter = string.Format(CultureInfo.InvariantCulture,"[{0}:v:{1}]", index1, task.video_stream);
                        VideoFilter = VideoFilter + flag + "hflip";
                        flag = ",";
                    }
                    if (task.vflip)
                    {
                        if (string.IsNullOrEmpty(flag))
                            VideoFilter =string.Format(CultureInfo.InvariantCulture,"[{0}:v:{1}]", index1, task.video_stream);
                        VideoFilter = VideoFilter + flag + "vflip";
                        flag = ",";
                    }
                    // Speed change on video timestamps; the audio side uses atempo with the
                    // inverse factor below.
                    if (Math.Abs(task.pts_rate - 1.0) > 0.000001)
                    {
                        if (string.IsNullOrEmpty(flag))
                            VideoFilter = string.Format(CultureInfo.InvariantCulture,"[{0}:v:{1}]", index1, task.video_stream);
                        VideoFilter = VideoFilter + flag + string.Format(CultureInfo.InvariantCulture,"setpts={0}*PTS", task.pts_rate);
                        flag = ",";
                    }
                    // Without a stored ratio and without a crop, the input ratio is used, so a
                    // plain conversion still goes through the fit step below.
                    if (string.IsNullOrEmpty(task.aspect_ratio))
                    {
                        if (task.clip_rect.Width == 0 || task.clip_rect.Height == 0)
                        {
                            task.aspect_ratio = ((double)task.in_reso_w / task.in_reso_h).ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // The ratio, inverted for a 90 or 270 degree turn, is fitted into the output
                    // frame by CommonClass.GetCropRect. A non-zero offset means bars are needed: a
                    // 1280x540 rectangle at 0,90 in a 1280x720 output gives
                    // scale=1280:540,pad=1280:720:0:90. A failed fit uses the whole frame, which
                    // adds nothing.
                    if (!string.IsNullOrEmpty(task.aspect_ratio))
                    {
                        //按照视频预览效果进行视频凹、凸处理（视频裁剪和扩充）
                        double ratio = 0;
                        if (!string.IsNullOrEmpty(task.aspect_ratio))
                        {
                            if (!double.TryParse(task.aspect_ratio, NumberStyles.Number, CultureInfo.InvariantCulture, out ratio))
                            {
                                ratio = (double)task.in_reso_w / task.in_reso_h;
                                Utility.Log.E("Parse aspect_ratio error!");
                            }
                            if (task.transpose == 1 || task.transpose == 3)
                            {
                                ratio = 1.0 / ratio;
                            }
                        }
                        System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle();
                        if (CommonClass.GetCropRect(ref rectangle, task.out_reso_w, task.out_reso_h, ratio) < 0)
                        {
                            Utility.Log.E("get aspect rect error!");
                            rectangle = new Rectangle(0, 0, task.out_reso_w, task.out_reso_h);
                        }

                        if (rectangle.X != 0 || rectangle.Y != 0)
                        {
                            if (string.IsNullOrEmpty(flag))
                                VideoFilter = string.Format(CultureInfo.InvariantCulture,"[{0}:v:{1}]", index1, task.video_stream);
                            task.display_aspect_ratio = ((double)task.out_reso_w / (double)task.out_reso_h).ToString(CultureInfo.InvariantCulture);
                            VideoFilter = VideoFilter + flag + string.Format(CultureInfo.InvariantCulture,"scale={0}:{1},pad={2}:{3}:{4}:{5}"
                                , rectangle.Width, rectangle.Height, task.out_reso_w, task.out_reso_h, rectangle.X, rectangle.Y);
                            flag = string.Format(CultureInfo.InvariantCulture, "[sp{0}],[sp{0}]", index1);
                        }
                    }
                    // Reached only with a crop and no stored ratio. The output size is replaced by
                    // the rectangle GetCropRect fits to the crop ratio, written back through the
                    // even-rounding setters, and the picture is scaled to it. The crop step has
                    // already set flag, so the chain has its input label.
                    if (string.IsNullOrEmpty(task.aspect_ratio))
                    {
                        if (task.clip_rect.Width != 0 && task.clip_rect.Height != 0)
                        {
                            double ratio = (double)task.clip_rect.Width / task.clip_rect.Height;
                            if (task.transpose == 1 || task.transpose == 3)
                            {
                                ratio = 1.0 / ratio;
                            }
                            System.Drawing.Rectangle rect = new Rectangle();
                            if (CommonClass.GetCropRect(ref rect, task.out_reso_w, task.out_reso_h, ratio) < 0)
                            {
                                Utility.Log.E("get aspect rect error!");
                                rect = new Rectangle(0, 0, task.out_reso_w, task.out_reso_h);
                            }
                            task.out_reso_h = rect.Height;
                            task.out_reso_w = rect.Width;
                            VideoFilter = VideoFilter + flag + string.Format(CultureInfo.InvariantCulture,"scale={0}:{1}"
                                , task.out_reso_w, task.out_reso_h);
                            flag = string.Format(CultureInfo.InvariantCulture,"[sp{0}],[sp{0}]", index1);
                        }
                    }
                    //图片标识
                    if (!string.IsNullOrEmpty(task.warter_img_path))
                    {
                        if (!string.IsNullOrEmpty(flag))
                        {
                            flag = string.Format(CultureInfo.InvariantCulture, "[sp{0}]", index1);
                        }
                        string url = task.warter_img_path.Replace(@"\", @"\\");
                        url = "'" + url.Replace(":", "\\:") + "'";
                        if (string.IsNullOrEmpty(flag))
                        {
                            VideoFilter = VideoFilter + flag + string.Format(CultureInfo.InvariantCulture, "movie={0},scale={1}:{2}[wm],[{5}:v:{6}][wm]overlay={3}:{4}",
                                 url, task.Water_rect.Width, task.Water_rect.Height, task.Water_rect.X,
                                task.Water_rect.Y, index1, task.video_stream);
                        }
                        else
                        {
                            VideoFilter = VideoFilter + string.Format(CultureInfo.InvariantCulture, "{5},movie={0},scale={1}:{2}[wm{6}],{5}[wm{6}]overlay={3}:{4}",
                                 url, task.Water_rect.Width, task.Water_rect.Height, task.Water_rect.X,
                                task.Water_rect.Y, flag, index1);
                        }
                        flag = string.Format(CultureInfo.InvariantCulture, "[ov{0}],[ov{0}]",index1);
                    }
                    // Text watermarks come from CommonClass.SetDrawTextCMD. Its result is escaped
                    // like the image path and passed as the sendcmd file, and drawtext starts with
                    // empty text, leaving its content to those commands. A null result adds
                    // nothing.
                    if (task.list_water_text != null && task.list_water_text.Count > 0)
                    {
                        string cmd = CommonClass.SetDrawTextCMD(task.list_water_text);
                        if (cmd != null)
                        {
                            if (string.IsNullOrEmpty(flag))
                                VideoFilter = string.Format(CultureInfo.InvariantCulture,"[{0}:v:{1}]", index1, task.video_stream);

                            VideoFilter = VideoFilter + flag +
                           string.Format(CultureInfo.InvariantCulture, "sendcmd=f='{0}',drawtext=text="
                           , cmd.Replace(@"\", @"\\").Replace(":",@"\:"));
                            flag = string.Format(CultureInfo.InvariantCulture, "[dt{0}],[dt{0}]", index1);
                        }
                    }

                    // A chain with steps is closed as [v<index1>], and that label goes to
                    // end_flag. Without steps, the raw "[index1:v:N] " is recorded, which
                    // SetConvertParam recognizes by ":v:".
                    if (!string.IsNullOrEmpty(flag))
                    {
                        flag = string.Format(CultureInfo.InvariantCulture, "[v{0}],", index1);
                        VideoFilter = VideoFilter + flag;
                        end_flag += string.Format(CultureInfo.InvariantCulture, "[v{0}] ", index1);
                    }
                    else
                    {
                        end_flag += string.Format(CultureInfo.InvariantCulture,"[{0}:v:{1}] ", index1, task.video_stream);
                    }
                }
            }
            if (task.audio_stream != -1)
            {
                if (task.out_acname == null || string.Compare(task.out_acname, "copy") != 0)
                { 
                    // Same search as GetAudioIndex, but a missing stream leaves the position at
                    // the list count, and audioList must be non-null here. Audio steps are
                    // appended to the same string after the video chain's trailing comma, and
                    // AudioFilter joins them as flag does for video.
                    audio_index = 0;
                    foreach (StreamInfo item in task.audioList) 
                    {
                        if (item.index == task.audio_stream)
                        {
                            break;
                        }
                        audio_index++;
                    }

                    // atempo is the inverse of the video factor, so both stay in step: pts_rate 2
                    // gives atempo=0.5.
                    if (CommonClass.CompareDouble(task.pts_rate, 1.0) != 0)
                    {
                        if (string.IsNullOrEmpty(AudioFilter))
                            VideoFilter = VideoFilter + AudioFilter + string.Format(CultureInfo.InvariantCulture,"[{0}:a:{1}]", index1, audio_index);
                        VideoFilter = VideoFilter + AudioFilter + string.Format(CultureInfo.InvariantCulture,"atempo={0}", 1.0 / task.pts_rate);
                        AudioFilter = string.Format(CultureInfo.InvariantCulture,"[atempo{0}],[atempo{0}]", index1);
                    }
                    if (task.volume != 100)
                    {
                        if (string.IsNullOrEmpty(AudioFilter))
                            VideoFilter = VideoFilter + AudioFilter + string.Format(CultureInfo.InvariantCulture,"[{0}:a:{1}]", index1, audio_index);
                        VideoFilter = VideoFilter + AudioFilter + string.Format(CultureInfo.InvariantCulture,"volume={0}", (double)task.volume / 100);
                        AudioFilter = string.Format(CultureInfo.InvariantCulture,"[volume{0}],[volume{0}]", index1);
                    }
                    if (task.adelay != 0)
                    {
                        if (string.IsNullOrEmpty(AudioFilter))
                            VideoFilter = VideoFilter + AudioFilter + string.Format(CultureInfo.InvariantCulture,"[{0}:a:{1}]", index1, audio_index);
                        // This is the first chain with a positive delay. adelay takes
                        // milliseconds, one value per output channel, so 500000 with stereo gives
                        // adelay=500|500; two values are used when the channel count is 0 or less.
                        // The delayed audio is then cut to the clip length, or to the whole
                        // duration without clips, and its timestamps are restarted.
                        if (task.adelay > 0 && index1 == 0)
                        {
                            int out_channel_layout = AVUtil.av_get_channel_layout_nb_channels(AVUtil.av_get_channel_layout(task.out_channel_layout));
                            string delay = "";
                            if (out_channel_layout <= 0)
                            {
                                delay = string.Format(CultureInfo.InvariantCulture, "{0}|{0}", task.adelay / 1000);
                            }
                            else
                            {
                                for (int i = 0; i < out_channel_layout; i++)
                                {
                                    delay = delay + string.Format(CultureInfo.InvariantCulture, "{0}|", task.adelay / 1000);
                                }
                                delay = delay.Substring(0, delay.Length - 1);
                            }
                            long duration = task.duration;
                            if (task.clip_time_list != null && task.clip_time_list.Count != 0)
                            {
                                duration = task.clip_time_list[index1].clip_duration;
                            }

                            VideoFilter = VideoFilter + AudioFilter + string.Format(CultureInfo.InvariantCulture,"adelay={0}[ad{2}],[ad{2}]atrim=0:{1},asetpts=PTS-STARTPTS"
                                , delay,  duration / 1000000.0, index1);
                            }
                        else
                        {
                            // Later clips with a positive delay already start adelay early from
                            // SetTaskTimes, and are cut to their length, e.g. atrim=0:2 for
                            // 2000000. A negative delay drops the head instead: adelay -500000 and
                            // a 2000000 clip give atrim=0.5:2.5. Without clips, the cut runs from
                            // 0.5 to task.duration in seconds.
                            if (task.clip_time_list != null && task.clip_time_list.Count != 0)
                            {
                                if (task.adelay > 0)
                                    VideoFilter = VideoFilter + AudioFilter + string.Format(CultureInfo.InvariantCulture,"atrim={0}:{1},asetpts=PTS-STARTPTS"
                                        , 0, task.clip_time_list[index1].clip_duration / 1000000.0);
                                else
                                    VideoFilter = VideoFilter + AudioFilter + string.Format(CultureInfo.InvariantCulture,"atrim={0}:{1},asetpts=PTS-STARTPTS",
                                        -task.adelay / 1000000.0, (task.clip_time_list[index1].clip_duration - task.adelay) / 1000000.0);
                            }
                            else
                            {
                                    VideoFilter = VideoFilter + AudioFilter + string.Format(CultureInfo.InvariantCulture,"atrim={0}:{1},asetpts=PTS-STARTPTS",
                                        -task.adelay / 1000000.0, task.duration / 1000000.0);
                            }
                            
                        }
                        AudioFilter = string.Format(CultureInfo.InvariantCulture,"[adelay{0}],[adelay{0}]", index1);
                    }
                    // Unfiltered audio is recorded with the raw audio_stream value as "[index1:N]
                    // "; filtered audio is closed as [a<index1>].
                    if (string.IsNullOrEmpty(AudioFilter))
                    {
                        end_flag += string.Format(CultureInfo.InvariantCulture,"[{0}:{1}] ", index1, task.audio_stream);
                    }
                    else
                    {
                        AudioFilter = string.Format(CultureInfo.InvariantCulture,"[a{0}],", index1);
                        VideoFilter = VideoFilter + AudioFilter;
                        end_flag += string.Format(CultureInfo.InvariantCulture,"[a{0}] ", index1);
                    }
                }
            }

            // complex_filter grows by one chain per call, so the chains stay in clip order for
            // concat.
            complex_filter = complex_filter + VideoFilter;

            return 0;
        }

        /// <summary>
        /// Builds ffplay.exe options for previewing the current settings. It uses one "-vf" chain
        /// and one "-af" chain joined with commas, plus "-vn", "-an" or "-sn" as needed. The list
        /// has no "-i" or file argument except inside the lavfi graph. Returns null when the 3D
        /// filter cannot be built or an embedded text subtitle cannot be extracted. Like the
        /// convert builders, it writes back into several fields.
        /// </summary>
        internal List<string> GetPlayCmdargv()
        {
            List<string> cmdargv = new List<string>();

            string cmd = "ffplay.exe";
            cmdargv.Add(cmd);

            // When an external audio file is set and no embedded audio is chosen, the input
            // becomes a lavfi graph. The video file is read as movie [out0] and the audio file as
            // amovie [out1], with paths escaped as in the watermark step.
            if (_external_audioinfo != null && _audio_stream == -1)
            {
                cmd = "-f";
                cmdargv.Add(cmd);

                cmdargv.Add("lavfi");

                cmdargv.Add(string.Format(CultureInfo.InvariantCulture, "movie='{0}'[out0];amovie='{1}'[out1]",
                    _in_file.Replace(@"\", @"\\").Replace(":", @"\:"),
                    _external_audioinfo.audio_path.Replace(@"\", @"\\").Replace(":", @"\:")));
            }

            // The first video step writes "-vf" to argv and empties cmd. Later steps add to cmd,
            // which is written once at the end if any step ran. flag has the same joining values
            // as in SetTaskComplexFilter.
            if (_video_stream != -1)
            {
                string flag = "";
                // The 3D step comes first and ends with a [3d] pad; a null result stops the
                // preview with null.
                if (_info_3D != null)
                {
                    string param = _info_3D.VideoTo3DParam(this);
                    if (param == null)
                    {
                        Utility.Log.E("{0} set filter 3d error:srctype={1},dsttype={2}", _in_file, _info_3D.src_type, _info_3D.dst_type);
                        return null;
                    }
                    if (string.Compare("", param) != 0)
                    {
                        if (string.IsNullOrEmpty(flag))
                        {
                            cmd = "-vf"; 
                            cmdargv.Add(cmd);
                            cmd = "";
                        }
                        cmd = cmd + flag + param;
                        flag = "[3d],[3d]";
                    }
                }
                //头尾尽量不用
                if (_clip_rect.Width != 0 && _clip_rect.Height != 0)
                {
                    if (string.IsNullOrEmpty(flag))
                    {
                        cmd = "-vf"; 
                        cmdargv.Add(cmd);
                        cmd = "";
                    }
                    if (_clip_rect.Width % 2 != 0 || _clip_rect.Height % 2 != 0)
                    {
                        _clip_rect = new Rectangle(_clip_rect.X, _clip_rect.Y,
                            _clip_rect.Width % 2 == 0 ? _clip_rect.Width : _clip_rect.Width - 1,
                            _clip_rect.Height % 2 == 0 ? _clip_rect.Height : _clip_rect.Height - 1);
                    }
                    cmd = cmd + flag + string.Format(CultureInfo.InvariantCulture,"crop={0}:{1}:{2}:{3}", 
                        _clip_rect.Width, _clip_rect.Height, _clip_rect.X, _clip_rect.Y);
                        flag = ",";
                }

                int audio_index = -1;
                // Image subtitles add nothing to the preview. An embedded text subtitle is
                // extracted as in the convert path, again only when the stream changed.
                if (!SubtitleInfo.ISImageSubtitle(_subtitle_stream, _subList, out audio_index))
                {
                    if (audio_index >= 0)
                    {
                        if ((int)_subList[audio_index].codec_id != 0)
                        {
                            if (_sub_info == null)
                            {
                                _sub_info = new SubtitleInfo();
                            }

                            if (last_stream != _subtitle_stream)
                                sub_temp_path = SubtitleInfo.GetTem_embeddedsubtitle(_in_file, audio_index);
                            if (sub_temp_path == null)
                                return null;
                            _sub_info.sub_temp_path = sub_temp_path;
                            _sub_info.sub_embedded_text = true;
                            _sub_info.subtitles_type = "ass";
                            last_stream = _subtitle_stream;
                        }
                        else
                            Utility.Log.W(string.Format("subtitle subtitle_stream:{0} codec_id == AVCodecID.AV_CODEC_ID_NONE", _subtitle_stream));
                    }
                }

                // Same external subtitle handling as in SetTaskComplexFilter; it fills sub_info
                // only and adds no filter text.
                if (_subtitle_stream == -1 && _sub_info != null && File.Exists(_sub_info.subtitles_path))
                {
                    //先用ffmpeg转换字幕文件的格式（文件编码->UTF-8 VOBSUB->ass   subrip->ass）
                    //先进行UTF-8等转换,再试用这里的滤镜字幕字体将机器乱码!!!+！

                    bool stop = false;
                    _sub_info.sub_embedded_text = false;
                    if (_sub_info.change)
                    {

                        //进行UTF-8编码转换 和 调整时间偏移
                        if (_sub_info.forward_backward_time == 0)
                        {
                            _sub_info.sub_temp_path = _sub_info.CreateUTF8CleanSubtitle();
                        }
                        else
                        {
                            _sub_info.SetSubtitleTime();
                        }

                        _sub_info.change = false;
                        if (!File.Exists(_sub_info.sub_temp_path))
                        {
                            Utility.Log.E("create temp subtitles error!");
                            stop = true;
                        }
                    }

                    string ext = Path.GetExtension(_sub_info.sub_temp_path);
                    if (string.IsNullOrEmpty(ext))
                    {
                        Utility.Log.E("error subtitles format!");
                        stop = true;
                    }

                    if (!stop)
                    {
                        if (string.Compare(ext, ".ass") == 0)
                        {
                            _sub_info.subtitles_type = "ass";
                        }
                        else
                        {
                            _sub_info.subtitles_type = "subtitles";
                        }
                        last_stream = -1;
                    }
                }

                // Same eq mapping as the convert path.
                if (_contrast != 0 || _brightness != 0 || _saturation != 0)
                {
                    if (string.IsNullOrEmpty(flag))
                    {
                        cmd = "-vf"; 
                        cmdargv.Add(cmd);
                        cmd = "";
                    }
                    cmd = cmd + flag + string.Format(CultureInfo.InvariantCulture,"eq=saturation={0}:brightness={1}:contrast={2}",
                        _saturation < 0 ? 1.0 - (_saturation / -100.0) : (_saturation / 50.0) + 1.0, _brightness / 100.0, _contrast < 0 ? (_contrast / 100.0) * 3.0 + 1.0 : _contrast / 100.0 + 1.0);
                    flag = ",";
                }
                if (_transpose >= 0 && _transpose <= 3)
                {
                    if (string.IsNullOrEmpty(flag))
                    {
                        cmd = "-vf"; 
                        cmdargv.Add(cmd);
                        cmd = "";
                    }
                    if (_transpose == 1 || _transpose == 3)
                    {
                        cmd = cmd + flag + string.Format(CultureInfo.InvariantCulture,"rotate={0}*PI/2.0:ow=ih:oh=iw", _transpose);
                    }
                    else
                    {
                        cmd = cmd + flag + string.Format(CultureInfo.InvariantCulture,"rotate={0}*PI/2.0", _transpose);
                    }
                        flag = ",";
                }
                if (_hflip)
                {
                    if (string.IsNullOrEmpty(flag))
                    {
                        cmd = "-vf"; 
                        cmdargv.Add(cmd);
                        cmd = "";
                    }
                    cmd = cmd + flag + "hflip";
                    flag = ",";
                }
                if (_vflip)
                {
                    if (string.IsNullOrEmpty(flag))
                    {
                        cmd = "-vf"; 
                        cmdargv.Add(cmd);
                        cmd = "";
                    }
                    cmd = cmd + flag + "vflip";
                    flag = ",";
                }
                if (Math.Abs(_pts_rate - 1.0) > 0.000001)
                {
                    if (string.IsNullOrEmpty(flag))
                    {
                        cmd = "-vf"; 
                        cmdargv.Add(cmd);
                        cmd = "";
                    }
                    cmd = cmd + flag + string.Format(CultureInfo.InvariantCulture,"setpts={0}*PTS", _pts_rate);
                    flag = ",";
                }

                // Aspect handling follows the convert path, except that display_aspect_ratio is
                // always set from the output size here, so a setdar filter follows whenever a
                // ratio is known.
                if (string.IsNullOrEmpty(_aspect_ratio))
                {
                    if (_clip_rect.Width == 0 || _clip_rect.Height == 0)
                    {
                        _aspect_ratio = ((double)_reso_w / _reso_h).ToString(CultureInfo.InvariantCulture);
                    }
                }
                if (!string.IsNullOrEmpty(_aspect_ratio))
                {
                    //按照视频预览效果进行视频凹、凸处理（视频裁剪和扩充）
                    double ratio = 0;
                    if (!string.IsNullOrEmpty(_aspect_ratio))
                    {
                        if (!double.TryParse(_aspect_ratio, NumberStyles.Number, CultureInfo.InvariantCulture, out ratio))
                        {
                            ratio = (double)_reso_w / _reso_h;
                            Utility.Log.E("Parse aspect_ratio error!");
                        }
                        if (_transpose == 1 || _transpose == 3)
                        {
                            ratio = 1.0 / ratio;
                        }
                    }
                    System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle();
                    if (CommonClass.GetCropRect(ref rectangle, out_reso_w, out_reso_h, ratio) < 0)
                    {
                        Utility.Log.E("get aspect rect error!");
                        rectangle = new Rectangle(0, 0, out_reso_w, out_reso_h);
                    }
                    _display_aspect_ratio = ((double)out_reso_w / (double)out_reso_h).ToString(CultureInfo.InvariantCulture);
                    if (rectangle.X != 0 || rectangle.Y != 0)
                    {
                        if (string.IsNullOrEmpty(flag))
                        {
                            cmd = "-vf"; 
                            cmdargv.Add(cmd);
                            cmd = "";
                        }
                        cmd = cmd + flag + string.Format(CultureInfo.InvariantCulture,"scale={0}:{1},pad={2}:{3}:{4}:{5}"
                            , rectangle.Width, rectangle.Height, out_reso_w, out_reso_h, rectangle.X, rectangle.Y);
                            flag = "[sp],[sp]";
                    }
                }
                // With a crop and no ratio, the crop ratio (height over width after a quarter
                // turn) is fitted into the input size rather than the output size. The result
                // becomes the scale target, the output size and the display ratio.
                if (string.IsNullOrEmpty(_aspect_ratio))
                {
                    if (_clip_rect.Width != 0 && _clip_rect.Height != 0)
                    {
                        double ratio;
                        if (_transpose == 1 || _transpose == 3)
                        {
                            ratio = 1.0*_clip_rect.Height / _clip_rect.Width;
                        }
                        else
                        {
                            ratio = (double)_clip_rect.Width / _clip_rect.Height;
                        }
                        Rectangle rect = new Rectangle();
                        if (CommonClass.GetCropRect(ref rect, _reso_w, _reso_h, ratio) < 0)
                        {
                            Utility.Log.E("get aspect rect error!");
                            rect = new Rectangle(0, 0, _reso_w, _reso_h);
                        }
                        cmd = cmd + flag + string.Format(CultureInfo.InvariantCulture,"scale={0}:{1}", rect.Width, rect.Height);
                        flag = ",";
                        _display_aspect_ratio = ratio.ToString(CultureInfo.InvariantCulture);

                        out_reso_h = rect.Height;
                        out_reso_w = rect.Width;

                        flag = "[sp],[sp]";
                    }
                }

                if (_list_water_text != null && _list_water_text.Count > 0)
                {
                    string title = CommonClass.SetDrawTextCMD(_list_water_text);
                    if (title != null)
                    {
                        if (string.IsNullOrEmpty(flag))
                        {
                            cmd = "-vf"; 
                            cmdargv.Add(cmd);
                            cmd = "";
                        }
                        cmd = cmd + flag + string.Format(CultureInfo.InvariantCulture,"sendcmd=f='{0}',drawtext=text=", title.Replace(@"\", @"\\").Replace(":", @"\:"));
                        flag = ",";
                    }
                }
                if (!string.IsNullOrEmpty(_display_aspect_ratio))
                {
                    if (string.IsNullOrEmpty(_display_aspect_ratio))
                    {
                        _display_aspect_ratio = ((double)out_reso_w / out_reso_h).ToString();
                    }

                    if (string.IsNullOrEmpty(flag))
                    {
                        cmd = "-vf"; 
                        cmdargv.Add(cmd);
                        cmd = "";
                    }
                    // Any known display ratio is applied last as setdar=dar=<ratio>, so it holds
                    // for the finished picture.
                    cmd = cmd + flag + string.Format(CultureInfo.InvariantCulture,"setdar=dar={0}", _display_aspect_ratio);
                    flag = ",";
                }

                // Writes the assembled video chain as the value of the "-vf" added by the first
                // step.
                if (!string.IsNullOrEmpty(flag))
                {
                    cmdargv.Add(cmd);
                }
            }
            else
            {
                cmd = "-vn";
                cmdargv.Add(cmd);
            }

            // Audio preview filters apply to the embedded audio or, without one, to the external
            // audio from the lavfi graph.
            if (_audio_stream != -1 || (_audio_stream == -1 && _external_audioinfo != null))
            {
                string afflag = "";
                if (Math.Abs(_pts_rate - 1) > 0.000001)
                { 
                    if (string.IsNullOrEmpty(afflag))
                    {
                        cmd = "-af";
                        cmdargv.Add(cmd);
                        cmd = "";
                    }
                    cmd = cmd + afflag + string.Format(CultureInfo.InvariantCulture,"atempo={0}", 1.0 / _pts_rate);
                    afflag = ",";

                }
                if (_volume != 100)
                {
                    if (string.IsNullOrEmpty(afflag))
                    {
                        cmd = "-af";
                        cmdargv.Add(cmd);
                        cmd = "";
                    }
                    cmd = cmd + afflag + string.Format(CultureInfo.InvariantCulture,"volume={0}", (double)_volume / 100);
                    afflag = ",";
                }
                if (_adelay != 0)
                {
                    if (string.IsNullOrEmpty(afflag))
                    {
                        cmd = "-af";
                        cmdargv.Add(cmd);
                        cmd = "";
                    }
                    // The delay shifts audio timestamps in seconds: 500000 gives
                    // asetpts=PTS+0.5/TB, and -250000 gives asetpts=PTS-0.25/TB.
                    cmd = cmd + afflag + string.Format(CultureInfo.InvariantCulture,"asetpts=PTS{0}{1}/TB", _adelay > 0 ? "+" : "", _adelay / 1000000.0);
                    afflag = ",";
                }

                if (!string.IsNullOrEmpty(afflag))
                {
                    cmdargv.Add(cmd);
                    // Records that the preview used audio filters.
                    _audio_par_change = true;
                }
            }
            else
            {
                cmd = "-an";
                cmdargv.Add(cmd);
            }

            if (_sub_info != null)
            {
                // Subtitle rendering uses the output size as its play resolution.
                _sub_info.subtitle_params.pPlayResX = out_reso_w.ToString(CultureInfo.InvariantCulture);
                _sub_info.subtitle_params.pPlayResY = out_reso_h.ToString(CultureInfo.InvariantCulture);
            }

            //不使用字幕时
            if (_subtitle_stream == -1 || (_sub_info != null && _sub_info.sub_embedded_text == true))
            {
                // No subtitle output when no embedded stream is chosen, or when the chosen one was
                // extracted to a text file.
                cmd = "-sn";
                cmdargv.Add(cmd);
            }

            return cmdargv;
        }

    }
}
