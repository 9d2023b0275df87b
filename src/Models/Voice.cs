/*
 * Pairs a voice label with its value; ToString shows the label in lists.
 */
namespace WelneZa.Models
{
    public class Voice
    {
        public string DisplayName { get; set; }
        public string Value { get; set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
