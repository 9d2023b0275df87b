using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Speech.Synthesis;

namespace WelneZa.Util
{
    /// <summary>
    /// System.Speech lists only the SAPI voices. This adds the Windows OneCore voices to a
    /// synthesizer's installed voices, through System.Speech's internal types, so that
    /// GetInstalledVoices and SelectVoice see them too.
    /// </summary>
    public static class SpeechApiReflectionHelper
    {
        private const BindingFlags AllMembers = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        private const string OneCoreVoices = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Speech_OneCore\Voices";

        /// <summary>
        /// Adds each OneCore voice the synthesizer doesn't list yet, so it may be called again and
        /// again. Does nothing off Windows, without OneCore voices, or where the internals differ.
        /// </summary>
        public static void InjectOneCoreVoices(SpeechSynthesizer synthesizer)
        {
            if (synthesizer == null || !OperatingSystem.IsWindows()) return;
            try
            {
                Assembly speech = typeof(SpeechSynthesizer).Assembly;
                synthesizer.GetInstalledVoices();
                object voiceSynthesis = typeof(SpeechSynthesizer).GetProperty("VoiceSynthesizer", AllMembers).GetValue(synthesizer);
                var installedVoices = (IList)voiceSynthesis.GetType().GetField("_installedVoices", AllMembers).GetValue(voiceSynthesis);

                Type categoryType = speech.GetType("System.Speech.Internal.ObjectTokens.ObjectTokenCategory");
                using var category = (IDisposable)categoryType.GetMethod("Create", AllMembers).Invoke(null, new object[] { OneCoreVoices });
                var tokens = (IEnumerable)categoryType.GetMethod("FindMatchingTokens", AllMembers).Invoke(category, new object[] { null, null });

                foreach (object token in tokens)
                {
                    try
                    {
                        var voiceInfo = (VoiceInfo)Activator.CreateInstance(typeof(VoiceInfo), AllMembers, null, new[] { token }, null);
                        if (installedVoices.Cast<InstalledVoice>().Any(v => v.VoiceInfo.Name == voiceInfo.Name)) continue;
                        installedVoices.Add(Activator.CreateInstance(typeof(InstalledVoice), AllMembers, null, new[] { voiceSynthesis, voiceInfo }, null));
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception) { }
        }
    }
}
