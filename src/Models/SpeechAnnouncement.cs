/*
 * Holds one request for the speech announcer: text, sound and an importance flag.
 */
namespace WelneZa.Models
{
    public class SpeechAnnouncement
    {
        public Sound Sound { get; set; }
        public string Text { get; set; }
        public bool IsVeryImportant { get; set; }
    }
}
