using WelneZa.Models;
using System.Collections.Generic;

namespace WelneZa.ViewModels
{
    /// <summary>
    /// Wraps one Paper. Code, Name, Type and Lang only read from it, while IsFavorite and
    /// IssueDates write straight into it.
    /// </summary>
    public class PaperViewModel : ViewModelBase
    {
        private readonly Paper _paper;

        public string Code
        {
            get
            {
                return _paper.Code;
            }
        }
        public string Name
        {
            get
            {
                return _paper.Name;
            }
        }
        public int Type
        {
            get
            {
                return _paper.Type;
            }
        }
        public string Lang
        {
            get
            {
                return _paper.Lang;
            }
        }
        /// <summary>
        /// IsFavorite is left out of Equals and GetHashCode, so toggling it keeps the instance
        /// equal and at the same hash.
        /// </summary>
        public bool IsFavorite
        {
            get
            {
                return _paper.IsFavorite;
            }
            set
            {
                _paper.IsFavorite = value;
                OnPropertyChanged(nameof(IsFavorite));
            }
        }
        public List<PaperIssue> IssueDates
        {
            get
            {
                return _paper.IssueDates;
            }
            set
            {
                _paper.IssueDates = value;
                OnPropertyChanged(nameof(IssueDates));
            }
        }

        public PaperViewModel(Paper paper)
        {
            _paper = paper;
        }

        /// <summary>
        /// Returns the wrapped model, which carries any favourite or issue changes made through the
        /// setters.
        /// </summary>
        public Paper GetPaper()
        {
            return _paper;
        }

        public override string ToString()
        {
            return _paper.ToString();
        }

        // Equals and GetHashCode need to be overriden since otherwise pattern matching would not work as specified
        public override bool Equals(object obj)
        {
            var paper = obj as PaperViewModel;

            // CAUTION: code and lang can be equal but differ in type and name
            // This possibility would break pattern matching
            return paper != null &&
                Code == paper.Code &&
                Name == paper.Name &&
                Type == paper.Type &&
                Lang == paper.Lang;
        }

        /// <summary>
        /// Combines the same four fields that Equals compares, so equal instances always get equal
        /// hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return System.HashCode.Combine(Code, Name, Type, Lang);
        }
    }
}
