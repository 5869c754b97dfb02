using Microsoft.Xna.Framework.Media;

namespace BizzyBee
{
    /// <summary>
    /// Plays one screen's song, Audio/Songs/ with the enum name, through MediaPlayer. Pause and
    /// resume are called every frame and act only on a change; another screen's song is left alone.
    /// </summary>
    public class BackgroundMusicHelper
    {
        Song _song;
        bool _paused;

        public BackgroundMusicHelper(BackgroundMusicToPlay music)
        {
            _song = AppDataSingle.GetSingle().TheGame.Content.Load<Song>(ConstantHelper.SongsRoot + music.ToString());
        }

        bool IsPlayingOurSong
        {
            get { return MediaPlayer.Queue.ActiveSong == _song && MediaPlayer.State != MediaState.Stopped; }
        }

        public void StartMusic()
        {
            _paused = false;
            MediaPlayer.Play(_song);
        }

        public void StopMusic()
        {
            if (IsPlayingOurSong)
                MediaPlayer.Stop();
        }

        public void PauseMusic()
        {
            if (!_paused)
            {
                _paused = true;
                if (IsPlayingOurSong)
                    MediaPlayer.Pause();
            }
        }

        /// <summary>
        /// Starts the song again if a screen above played its own meanwhile.
        /// </summary>
        public void ResumeMusic()
        {
            if (_paused)
            {
                _paused = false;
                if (IsPlayingOurSong)
                    MediaPlayer.Resume();
                else
                    MediaPlayer.Play(_song);
            }
        }
    }
}
