/*
 * Plays two clips from Resource\Media under the application's base directory, one in each of two
 * media elements, starting both together. Stop halts both and clears their sources, so the next
 * Play loads the files again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ScenaMax;

namespace GamingCenter.ScenaMax.Control
{
    public partial class MediaPlayControl : UserControl
    {
        public MediaPlayControl()
        {
            InitializeComponent();
        }

        public void Play()
        {
            CinemaOriginalMedia.Source = new Uri(AppDomain.CurrentDomain.BaseDirectory + @"Resource\Media\" + "cinema.mp4", UriKind.RelativeOrAbsolute);
            CinameEffectMedia.Source = new Uri(AppDomain.CurrentDomain.BaseDirectory + @"Resource\Media\" + "cinema_effect.mp4", UriKind.RelativeOrAbsolute);
            CinemaOriginalMedia.Play();
            CinameEffectMedia.Play();
        }

        public void Stop()
        {
            CinemaOriginalMedia.Stop();
            CinameEffectMedia.Stop();
            CinemaOriginalMedia.Source = null;
            CinameEffectMedia.Source = null;
        }
    }

}
