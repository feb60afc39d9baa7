/*
 * Wraps a MediaElement that is added to the given canvas at construction and plays a sound from a
 * relative URI on demand. Play does nothing until the element has raised Loaded or
 * DownloadProgressChanged. PlayInBackGround loops the sound by putting a timeline marker at the
 * loop time and seeking back to zero when playback reaches it. MediaEnded clears IsPlaying.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Helper
{
    public class Sound
    {

        MediaElement _me = new MediaElement();
        /// <summary>
        /// -1 means no loop; PlayInBackGround replaces it with a position in milliseconds.
        /// </summary>
        int _looptime = -1;
        Canvas _parentcanvase;
        string _source;
        bool _loaded = false;
        bool _opened = false;
        public MediaElement GetMediaElement()
        {
            return _me;
        }
        public bool IsPlaying = false;
        public Sound(string source, Canvas parentcanvase)
        {
            Uri sound = new Uri(source, UriKind.Relative);
            _me.Source = sound;
            _me.AutoPlay = false;
            _me.Loaded += new RoutedEventHandler(_me_Loaded);
            // Download progress also counts as loaded, so Play can start before Loaded fires.
            _me.DownloadProgressChanged += new RoutedEventHandler(_me_Loaded);
            _me.MediaEnded += new RoutedEventHandler(_me_MediaEnded);

            _me.MediaOpened += new RoutedEventHandler(_me_MediaOpened);

            _parentcanvase = parentcanvase;
            _source = source;

            parentcanvase.Children.Add(_me);
        }

        void _me_MediaOpened(object sender, RoutedEventArgs e)
        {
            _opened = true;
            // Plain sounds stop here. Only a set loop time adds the marker; for example, 4000 puts
            // it at 4 seconds.
            if (_looptime == -1)
            {
                return;
            }

            TimelineMarker t = new TimelineMarker();
            t.Time = TimeSpan.FromMilliseconds(this._looptime);
            t.Text = "foo";
            t.Type = "yada";
            _me.Markers.Add(t);

            _me.MarkerReached += new TimelineMarkerRoutedEventHandler(_me_MarkerReached);

        }

        void _me_MarkerReached(object sender, TimelineMarkerRoutedEventArgs e)
        {
            _me.Position = TimeSpan.FromMilliseconds(0);
        }

        void _me_MediaEnded(object sender, RoutedEventArgs e)
        {
            IsPlaying = false;
        }
        void _me_Loaded(object sender, RoutedEventArgs e)
        {
            _loaded = true;
        }
        public void Play()
        {
            // Calls made before loading are dropped, not queued.
            if (_loaded == false)
            {
                return;
            }
            IsPlaying = true;
            // Stopping and seeking to zero first makes a call on a sound that is already playing
            // restart it rather than be ignored.
            _me.Stop();
            _me.Position = TimeSpan.FromMilliseconds(0);
            _me.Play();
        }

        public void PlayInBackGround(int looptime)
        {
            _looptime = looptime;
            // Media that has already opened gets its loop marker now.
            if (_opened) _me_MediaOpened(_me, null);
            Play();
        }
        public void Stop()
        {
            this.IsPlaying = false;
            _me.Stop();
        }
    }
}
