/*
 * Holds the settings for turning one video stream of a file into a GIF and copies them onto a
 * ConvertTask. The constructor and the property setters store values without any checks.
 * Validation happens only in SetGifParams, which rejects a missing input file, a negative stream
 * index or a non-positive duration. Optional size, frame rate and clip list are passed on only
 * when set, while the output codec is fixed to gif and audio and subtitles are switched off.
 */
using System.Collections.Generic;

namespace Zenvitor.Media.FFMpeg
{
    public class InfoVideoToGIF
    {
        private int _gif_width;
        private int _gif_height;
        private double _gif_framerate;
        private long _duration;
        private List<ClipTime> _clip_time_list;
        private string _video_path;
        private string _gif_path;
        /// <summary>
        /// Starts at -1, the value SetGifParams rejects; the constructor always overwrites it with
        /// the caller's index.
        /// </summary>
        private int _video_stream = -1;

        /// <summary>
        /// Width and height default to 0 and the clip list to null, which SetGifParams treats as
        /// not set; no argument is checked here.
        /// </summary>
        public InfoVideoToGIF(string video_path, string gif_path,int video_stream, long duration,int gif_width = 0, int gif_height = 0, double gif_framerate = 0, List<ClipTime> clip_time_list = null)
        {
            _video_path = video_path;
            _gif_path = gif_path;
            _video_stream = video_stream;
            _duration = duration;
            _gif_width = gif_width;
            _gif_height = gif_height;
            _gif_framerate = gif_framerate;
            _clip_time_list = clip_time_list;
        }

        /// <summary>
        /// Returns 0 after filling the task, or -1 after logging when a check fails. All three
        /// checks run before any task field is written, so a rejected call leaves the task
        /// unchanged.
        /// </summary>
        internal int SetGifParams(ConvertTask task)
        {
            if (!System.IO.File.Exists(_video_path))
            {
                Zenvitor.Infrastructure.Utility.Log.E(string.Format("{0} doesn't exit!", _video_path));
                return -1;
            }

            if (_video_stream < 0)
            {
                Zenvitor.Infrastructure.Utility.Log.E(string.Format("video_stream error:{0}", _video_stream));
                return -1;
            }

            if (_duration <= 0)
            {
                Zenvitor.Infrastructure.Utility.Log.E(string.Format("video duration{0}", _duration));
                return -1;
            }
            
            task.in_file = _video_path;
            task.out_file = _gif_path;

            // Both dimensions must be positive. For example, width 320 with height 0 leaves the
            // task's resolution untouched.
            if (_gif_width > 0 && _gif_height > 0)
            {
                task.out_reso_w = _gif_width;
                task.out_reso_h = _gif_height;
            }

            // The frame rate is copied only when CommonClass.CompareDouble(_gif_framerate, 1.0) is
            // non-negative; otherwise the task keeps its own rate.
            if (CommonClass.CompareDouble(_gif_framerate, 1.0) >= 0)
            {
                task.out_framerate = _gif_framerate;
            }

            if (_clip_time_list != null && _clip_time_list.Count > 0)
            {
                // The task gets its own list object, so adding to or removing from this object's
                // list afterwards does not change the task's list.
                task.clip_time_list = new List<ClipTime>();
                task.clip_time_list.AddRange(_clip_time_list);
            }

            task.duration = _duration;
            // -1 marks no audio and no subtitle stream for the task, matching a GIF, which holds
            // only pictures.
            task.audio_stream = -1;
            task.subtitle_stream = -1;
            task.video_stream = _video_stream;
            task.out_vcname = "gif";
            return 0;
        }

        public int Gif_width
        {
            get
            {
                return _gif_width;
            }
            set
            {
                _gif_width = value;
            }
        }

        public int Gif_height
        {
            get
            {
                return _gif_height;
            }
            set
            {
                _gif_height = value;
            }
        }

        public double Gif_framerate
        {
            get
            {
                return _gif_framerate;
            }
            set
            {
                _gif_framerate = value;
            }
        }

        public long Duration
        {
            get
            {
                return _duration;
            }
            set
            {
                _duration = value;
            }
        }

        public List<ClipTime> clip_time_list
        {
            get
            {
                return _clip_time_list;
            }
            set
            {
                _clip_time_list = value;
            }
        }

        public int Video_stream
        {
            get
            {
                return _video_stream;
            }
            set
            {
                _video_stream = value;
            }
        }

        public string Video_path
        {
            get
            {
                return _video_path;
            }
            set
            {
                _video_path = value;
            }
        }

        public string Gif_path
        {
            get
            {
                return _gif_path;
            }
            set
            {
                _gif_path = value;
            }
        }
    }
}
