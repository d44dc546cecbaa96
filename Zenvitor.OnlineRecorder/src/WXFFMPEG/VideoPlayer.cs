using System;
using System.Windows.Forms;
using log4net;
using Zenvitor.Media.FFMpeg;

namespace Zenvitor.OnlineRecorder.WXFFMPEG
{
    /// <summary>
    /// Plays a video into a picture box of the program (PlayerWindow, its handle) with
    /// Zenvitor.Media.FFMpeg's VideoPlayClass. Times are in milliseconds. PlayTick reports the
    /// position and the length on the thread of the picture box; PlayStateChanged may come from
    /// the player's threads. At the end of the video the player stays open, paused on the last
    /// picture, and the state becomes Stopped; Start then plays again.
    /// </summary>
    public class VideoPlayer : IDisposable
    {
        public enum PlayState
        {
            Stopped,
            Playing,
            Paused
        }

        private ILog log = LogManager.GetLogger(typeof(VideoPlayer));
        private VideoPlayClass player;
        private Control window;
        private long curTime;
        private long pendingSeek = -1;
        private bool disposed;

        public VideoPlayer(string videoFile)
        {
            VideoFile = videoFile;
        }

        public string VideoFile { get; private set; }

        /// <summary>
        /// Handle of the picture box the video is shown in.
        /// </summary>
        public IntPtr PlayerWindow { get; set; }

        /// <summary>
        /// Length of the video; 0 until Initialize (or the player) has read it.
        /// </summary>
        public long TotalDuration { get; private set; }

        public PlayState CurPlayState { get; private set; } = PlayState.Stopped;

        public event Action<long, long> PlayTick = delegate { };

        public event Action<PlayState> PlayStateChanged = delegate { };

        private bool PlayerOpen
        {
            get
            {
                var p = player;
                if (p == null)
                {
                    return false;
                }
                var state = p.PPlayState;
                return state == VideoPlayClass.PlayState.Playing || state == VideoPlayClass.PlayState.Paused ||
                       state == VideoPlayClass.PlayState.Initialized || state == VideoPlayClass.PlayState.Initializing;
            }
        }

        /// <summary>
        /// Reads the length of the video.
        /// </summary>
        public void Initialize()
        {
            try
            {
                long durationUs = CommonClass.GetMediaDuration(VideoFile);
                if (durationUs > 0)
                {
                    TotalDuration = durationUs / 1000;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error in reading the length of {0}: {1}.", VideoFile, ex.Message);
            }
        }

        /// <summary>
        /// Plays from the position last sought (fromCurrentPosition) or from the beginning,
        /// opening the player first if it is not open.
        /// </summary>
        public void Start(bool fromCurrentPosition)
        {
            if (disposed)
            {
                return;
            }

            long startAt = fromCurrentPosition ? curTime : 0;
            if (PlayerOpen)
            {
                SeekTo(startAt);
                player.Play();
                SetState(PlayState.Playing);
                return;
            }

            var box = Control.FromHandle(PlayerWindow) as PictureBox;
            if (box == null)
            {
                log.Error("No picture box to play into.");
                return;
            }

            if (window != box)
            {
                // SDL hears of no resize of the box under X11: the player is told each new size,
                // and draws again after the box has painted over the picture (a paused one too).
                box.SizeChanged += (s, e) => Refresh();
                box.Paint += (s, e) => Refresh();
            }
            window = box;
            player = new VideoPlayClass();
            player.VideoPlayProgressEvent += OnPlayProgress;
            player.PlayerCloseEvent += OnPlayerClosed;
            curTime = startAt;
            pendingSeek = startAt > 0 ? startAt : -1;
            if (player.Open(box, VideoFile, true, true) < 0)
            {
                log.ErrorFormat("The player could not open {0}.", VideoFile);
                player = null;
                SetState(PlayState.Stopped);
                return;
            }
            SetState(PlayState.Playing);
        }

        public void Pause()
        {
            if (player != null && player.Pause() == 0)
            {
                SetState(PlayState.Paused);
            }
        }

        public void Resume()
        {
            if (player != null && player.Play() == 0)
            {
                SetState(PlayState.Playing);
            }
        }

        public void Stop()
        {
            var p = player;
            player = null;
            if (p != null)
            {
                p.VideoPlayProgressEvent -= OnPlayProgress;
                p.Stop();
            }
            SetState(PlayState.Stopped);
        }

        /// <summary>
        /// Moves to a position; a player that is not open starts there.
        /// </summary>
        public void SeekTo(long millisecond)
        {
            curTime = Math.Max(0, TotalDuration > 0 ? Math.Min(millisecond, TotalDuration) : millisecond);
            if (PlayerOpen && TotalDuration > 0)
            {
                player.Seek_Bar((double)curTime / TotalDuration);
            }
            else
            {
                pendingSeek = curTime;
            }
        }

        /// <summary>
        /// Raises PlayTick with the current position at once.
        /// </summary>
        public void UpdatePlayTime()
        {
            PlayTick(curTime, TotalDuration);
        }

        /// <summary>
        /// Volume from 0 to 100.
        /// </summary>
        public void SetVolume(int volume)
        {
            player?.audio_volume(volume);
        }

        /// <summary>
        /// Draws the picture again at the size of the picture box (a paused player does not
        /// redraw by itself).
        /// </summary>
        public void Refresh()
        {
            var w = window;
            if (PlayerOpen && w != null && !w.IsDisposed)
            {
                player.play_resize(w.Width, w.Height);
            }
        }

        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                Stop();
            }
        }

        /// <summary>
        /// Progress from the player (seconds).
        /// </summary>
        private void OnPlayProgress(Progress_EventData data, EventArgs e)
        {
            if (TotalDuration <= 0 && data.duration > 0)
            {
                TotalDuration = (long)(data.duration * 1000);
            }

            if (data.taskstate == Taskstate.TASK_INIT_FINISH)
            {
                if (pendingSeek > 0 && TotalDuration > 0)
                {
                    player?.Seek_Bar((double)pendingSeek / TotalDuration);
                }
                pendingSeek = -1;
            }
            else
            {
                curTime = (long)(data.currentTime * 1000);
            }

            RaisePlayTick();

            if (data.taskstate == Taskstate.TASK_FINISH)
            {
                // The player has paused itself on the last picture.
                curTime = 0;
                SetState(PlayState.Stopped);
            }
        }

        private void OnPlayerClosed(object sender, EventArgs e)
        {
            if (sender == player)
            {
                player = null;
                SetState(PlayState.Stopped);
            }
        }

        private void RaisePlayTick()
        {
            var w = window;
            long time = curTime, total = TotalDuration;
            try
            {
                if (w != null && !w.IsDisposed && w.IsHandleCreated)
                {
                    w.BeginInvoke((MethodInvoker)(() => PlayTick(time, total)));
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void SetState(PlayState state)
        {
            if (CurPlayState != state)
            {
                CurPlayState = state;
                PlayStateChanged(state);
            }
        }
    }
}
