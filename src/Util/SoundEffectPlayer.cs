using System;
using System.IO;
using System.Media;
using System.Runtime.CompilerServices;
using WelneZa.Models;

namespace WelneZa.Util
{
    /// <summary>
    /// Plays the program's short sounds from Assets/Sounds without waiting for them.
    /// </summary>
    public sealed class SoundEffectPlayer
    {
        public static SoundEffectPlayer Instance { get; } = new SoundEffectPlayer();

        private SoundEffectPlayer() { }

        /// <summary>
        /// None, a missing file or a host without sound plays nothing; nothing is thrown.
        /// </summary>
        public void PlaySound(Sound sound)
        {
            if (sound == Sound.None || !OperatingSystem.IsWindows()) return;
            try
            {
                Play(Path.Combine(AppContext.BaseDirectory, "Assets", "Sounds", sound + ".wav"));
            }
            catch (Exception) { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Play(string path)
        {
            new SoundPlayer(path).Play();
        }
    }
}
