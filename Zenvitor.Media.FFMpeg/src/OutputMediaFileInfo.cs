/*
 * Relates video bitrate, audio bitrate (both kbit/s), duration (seconds) and output size (MB) for
 * a transcode, deriving limits from width, height and frame rate. Each computed getter
 * recalculates on every read and turns the -1 error value into 0. Callers therefore see 0 when the
 * frame rate is under 12 or when duration, width or height is not positive. Some reads have side
 * effects: OutputSize and MinVideoOutputSize may store the recommended video bitrate. Setting
 * OutputSize recomputes the video bitrate from the size via kbit/s × seconds / 1024 / 8 = MB.
 */
using System;

namespace Zenvitor.Media.FFMpeg
{
    public class OutputMediaFileInfo
    {
        /// <summary>
        /// Scale factors for the square-root bitrate formulas: size_factor gives the recommended
        /// rate and min_factor the minimum.
        /// </summary>
        static int size_factor = 640;
        static int min_factor = 100;
        /// <summary>
        /// The 32000 start value is replaced on every Max_video_bitrate read; 32000 kbit/s is also
        /// the cap CalculateMaxVideoBitRate applies.
        /// </summary>
        private int _max_video_bitrate = 32000;

        public int Max_video_bitrate
        {
            get
            {
                _max_video_bitrate = this.CalculateMaxVideoBitRate();
                if (_max_video_bitrate < 0)
                {
                    _max_video_bitrate = 0;
                }
                return _max_video_bitrate;
            }
            private set { }
        }

        private int _min_video_bitrate;


        public int Min_video_bitrate
        {
            get
            {
                _min_video_bitrate = this.CalculateMinVideoBitRate();
                if (_min_video_bitrate < 0)
                {
                    _min_video_bitrate = 0;
                }
                return _min_video_bitrate;
            }
            private set { }
        }
        private double _maxOutputSize;

        public double MaxVideoOutputSize
        {
            get
            {
                _maxOutputSize = this.CalculateMaxVideoSize();
                if (_maxOutputSize < 0)
                {
                    _maxOutputSize = 0;
                }
                return _maxOutputSize;
            }
            private set { }
        }
        private double _minOutputSize;

        public double MinVideoOutputSize
        {
            get
            {
                _minOutputSize = this.CalculateMinVideoSize();
                if (_minOutputSize < 0)
                {
                    _minOutputSize = 0;
                }
                return _minOutputSize;
            }
            private set { }
        }

        private double _outputSize;
        public double OutputSize
        {
            get
            {
                _outputSize = this.CalculateOutputFileSize();
                if (_outputSize < 0)
                {
                    _outputSize = 0;
                }               
                return _outputSize;
            }

            // A size is accepted only inside [MinVideoOutputSize, MaxVideoOutputSize], both
            // recomputed here. An out-of-range value leaves the previous _outputSize, yet the
            // video bitrate is still recomputed from whatever _outputSize then holds. Computing
            // the minimum first can also replace a too-low video bitrate with the recommended one.
            set
            {
                _minOutputSize = this.CalculateMinVideoSize();
                if (_minOutputSize < 0)
                {
                    _minOutputSize = 0;
                }

                _maxOutputSize = this.CalculateMaxVideoSize();
                if (_maxOutputSize < 0)
                {
                    _maxOutputSize = 0;
                }

                if (_minOutputSize <= value && _maxOutputSize >= value)
                {
                    _outputSize = value;
                }

                // The return value is ignored; on a zero size or duration the call only logs, and
                // _video_bitrate keeps its value.
                this.CalculateVideoBitrate();
            }
        }
        private int _video_bitrate;             //视频码率

        /// <summary>
        /// 视频码率，单位 k
        /// </summary>
        public int Video_bitrate
        {
            get
            {
                return _video_bitrate;
            }
            set
            {
                if (value < 0)
                {
                    _video_bitrate = 0;
                    return;
                }
                //视频码率最大不超过32Mbit
                if (value > 32000)
                {
                    value = 32000;
                }
                _video_bitrate = value;
            }

        }
        private int _audio_bitrate;             //音频码率

        /// <summary>
        /// 音频码率，单位 k
        /// </summary>
        public int Audio_bitrate
        {
            get
            {
                return _audio_bitrate;
            }
            set
            {
                if (value < 0)
                {
                    _audio_bitrate = 0;
                    return;
                }
                _audio_bitrate = value;
            }
        }

        /// <summary>
        /// 推荐音频码率，单位 K
        /// </summary>
        public int Recommended_AudioBitrate = 192;                      //推荐音频码率


        private int _recommended_VideoBitrate;          //推荐视频码率

        public int Recommended_VideoBitrate
        {
            get
            {
                _recommended_VideoBitrate = this.CalculateRecommandedVideoBitrate();
                if (_recommended_VideoBitrate < 0)
                {
                    _recommended_VideoBitrate = 0;
                }
                return _recommended_VideoBitrate;
            }
            private set { }
        }
        private double _duration;               //视频时长

        /// <summary>
        /// 视频时长， 单位：秒
        /// </summary>
        public double Duration
        {
            get
            {
                return _duration;
            }
            set
            {
                // Zero or negative input is stored as 0, which every calculation below treats as
                // an error.
                _duration = value > 0 ? value : 0;
            }
        }

        /// <summary>
        /// 视频文件编码格式，如h264,wma1
        /// </summary>
        public string Codec_name;      //编码名称

        private int _width;             //视频宽度
        /// <summary>
        /// 视频宽度
        /// </summary>
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                // Rounds down to even, e.g. 1081 becomes 1080; 1 or less becomes 0, so the bitrate
                // formulas reject it.
                if (value > 1)
                {
                    _width = value % 2 == 0 ? value : value - 1;
                }
                else
                {
                    _width = 0;
                }
            }
        }

        private int _height;            //视频高度
        /// <summary>
        /// 视频高度
        /// </summary>
        public int Height
        {
            get
            {
                return _height;
            }
            set
            {
                // Same even-rounding rule as Width.
                if (value > 1)
                {
                    _height = value % 2 == 0 ? value : value - 1;
                }
                else
                {
                    _height = 0;
                }
            }
        }

        private double _framerate;      //帧率

        /// <summary>
        /// 帧率
        /// </summary>
        public double Framerate
        {
            get
            {
                return _framerate;
            }
            set
            {
                _framerate = value;
            }
        }
        /// <summary>
        /// 计算实际输出大小
        /// </summary>
        /// <returns>返回大小，单位 MB</returns>
        private double CalculateOutputFileSize()
        {
            if (Duration <= 0)
            {
                Zenvitor.Infrastructure.Utility.Log.E(string.Format("CalculateOutputFileSize error:Duration={0}", Duration));
                return -1;
            }

            // With no video bitrate set and a valid frame rate, size and duration, the recommended
            // bitrate is stored into _video_bitrate, so reading OutputSize can change
            // Video_bitrate.
            if (_video_bitrate == 0)
            {
                if (_framerate >= 12 && Duration > 0 && _width > 0 && _height > 0)
                {
                    _video_bitrate = Recommended_VideoBitrate;
                }
            }

            if (_video_bitrate == 0 && _audio_bitrate == 0)
            {
                Zenvitor.Infrastructure.Utility.Log.E(string.Format("CalculateOutputFileSize error:_video_bitrate={0},_audio_bitrate={1}", _video_bitrate, _audio_bitrate));
                return -1;
            }

            // kbit/s × seconds gives kbit; /1024 then /8 gives MB. For example, (2000 + 192) × 60
            // / 1024 / 8 ≈ 16.05 MB.
            return (_video_bitrate + _audio_bitrate) * Duration / 1024.0 / 8.0;
        }

        /// <summary>
        /// 计算视频码率
        /// </summary>
        /// <returns>返回值</returns>
        private int CalculateVideoBitrate()
        {
            // Needs a positive size and duration; otherwise it logs and returns -1 without
            // touching _video_bitrate.
            if (_outputSize <= 0 || Duration <= 0)
            {
                Zenvitor.Infrastructure.Utility.Log.E(string.Format("CalculateVideoBitrate error:OutputSize={0},VideoDuration={1}", _outputSize, Duration));
                return -1;
            }

            // Inverse of the size formula: MB × 8 × 1024 gives kbit, divided by seconds gives
            // total kbit/s, minus audio. For example, 16 MB over 60 s with 192 audio gives 131072
            // / 60 − 192 ≈ 1992. The field is written directly, not through Video_bitrate.
            _video_bitrate = (int)(_outputSize * 8.0 * 1024 / Duration - _audio_bitrate);
            return _video_bitrate;
        }

        /// <summary>
        /// 计算推荐码率
        /// </summary>
        private int CalculateRecommandedVideoBitrate()
        {
            // Frame rates under 12 are rejected here and in the minimum and maximum calculations
            // alike.
            if (_framerate < 12 || Duration <= 0 || _width <= 0 || _height <= 0)
            {
                Zenvitor.Infrastructure.Utility.Log.E(string.Format("CalculateRecommandedVideoBitrate error:_framerate={0},VideoDuration={1},_width={2},_height={3}", _framerate, Duration, _width, _height));
                return -1;
            }

            // sqrt(w)·sqrt(h)·sqrt(fps)·640/1024, truncated. For 1920×1080 at 30 fps,
            // sqrt(62208000) ≈ 7887.2, and ×640/1024 ≈ 4929 kbit/s.
            return (int)(Math.Sqrt(_width) * Math.Sqrt(_height) * Math.Sqrt(_framerate) * size_factor / 1024);
        }


        /// <summary>
        /// 计算转码后视频文件最小码率  
        /// </summary>
        private int CalculateMinVideoBitRate()
        {
            if (_framerate < 12 || Duration <= 0 || _width <= 0 || _height <= 0)
            {
                Zenvitor.Infrastructure.Utility.Log.E(string.Format("CalculateMinVideoSize error:_framerate={0},VideoDuration={1},_width={2},_height={3}", _framerate, Duration, _width, _height));
                return -1;
            }
            // Same shape as the recommended rate with factor 100 instead of 640, so it is 100/640
            // of it: about 770 kbit/s for 1920×1080 at 30 fps.
            _min_video_bitrate = (int)(Math.Sqrt(_width) * Math.Sqrt(_height) * Math.Sqrt(_framerate) * min_factor / 1024);
            return _min_video_bitrate;
        }

        /// <summary>
        /// 计算最大码率
        /// </summary>
        private int CalculateMaxVideoBitRate()
        {
            if (_framerate < 12 || Duration <= 0 || _width <= 0 || _height <= 0)
            {
                Zenvitor.Infrastructure.Utility.Log.E(string.Format("CalculateMinVideoSize error:_framerate={0},VideoDuration={1},_width={2},_height={3}", _framerate, Duration, _width, _height));
                return -1;
            }
            // Above 30 fps the per-pixel factor drops from 1.65 to 0.9.
            double factor = 1.65;
            if (Framerate > 30)
            {
                factor = 0.9;
            }

            // For 1920×1080 at 30 fps, 2073600 × 30 × 1.65 / 1024 ≈ 100237, so the result is
            // capped at 32000. The long cast holds products larger than int before the cap.
            long max_rate = (long)(_width * _height * Framerate * factor / 1024);
            if (max_rate > 32000)
                _max_video_bitrate = 32000;
            else
                _max_video_bitrate = (int)max_rate;
            return _max_video_bitrate;
        }


        /// <summary>
        /// 计算转码后视频文件最小大小
        /// </summary>
        private double CalculateMinVideoSize()
        {
            // Reading Min_video_bitrate refreshes _min_video_bitrate, which the return line uses,
            // so this comparison must stay before it. A video bitrate below the minimum is raised
            // to the recommended rate, so this size query can change Video_bitrate.
            if (_video_bitrate < Min_video_bitrate)
            {
                _recommended_VideoBitrate = CalculateRecommandedVideoBitrate();
                if (_recommended_VideoBitrate < 0)
                {
                    _recommended_VideoBitrate = 0;
                }
                _video_bitrate = _recommended_VideoBitrate;
            }
            // Size uses the minimum video bitrate, not the current one, plus audio.
            return (_min_video_bitrate + _audio_bitrate) * Duration / 1024.0 / 8.0;
        }

        /// <summary>
        /// 计算转码后视频文件最大大小
        /// </summary>
        private double CalculateMaxVideoSize()
        {
            // Max_video_bitrate is read through its getter, so the maximum is recomputed and
            // clamped at 0 before conversion to MB.
            return (Max_video_bitrate + _audio_bitrate) * Duration / 1024.0 / 8.0;
        }
    }
}
