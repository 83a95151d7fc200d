using System;
using Windows.Media.Core;
using Windows.Media.Playback;

namespace BellaLin.BCS.UI;

/// <summary>Plays the sounds that draw the director's attention; where no sound can be played, nothing is heard.</summary>
public static class NotificationSoundPlayer
{
    private static MediaPlayer _player;

    /// <summary>The call sound of Windows, for a TD call or a monitoring problem.</summary>
    public static void PlayTDCall()
    {
        try
        {
            _player ??= new MediaPlayer();
            _player.Source = MediaSource.CreateFromUri(new Uri("ms-winsoundevent:Notification.Looping.Call"));
            _player.Play();
        }
        catch (Exception)
        {
            // no audio (or no Windows media) on this machine
        }
    }
}
