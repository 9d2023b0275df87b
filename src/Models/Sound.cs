/*
 * Sound cues that can accompany a speech announcement, None included.
 */
using System.Text.Json.Serialization;

namespace WelneZa.Models
{
    public enum Sound
    {
        None,
        NewAnnouncement,
        Confirm,
        Exit,
        Start,
        ToggleOn,
        ToggleOff
    }
}
