/*
 * Wraps one Paper model for binding. The read-only fields pass straight through, while IsFavorite
 * and IssueDates write to the wrapped model and notify the view. Equality and hashing use only
 * code, name, type and language.
 */
using WelneZa.Models;
using System;
using System.Collections.Generic;

namespace WelneZa.ViewModels
{
    public class PaperViewModel : ViewModelBase
    {
        private readonly Paper _paper;

        public string Code => _paper.Code;
        public string Name => _paper.Name;
        public int Type => _paper.Type;
        public string Lang => _paper.Lang;
        public bool IsFavorite { get => _paper.IsFavorite; 
            set {
                _paper.IsFavorite = value;
                OnPropertyChanged(nameof(IsFavorite));
            } 
        }
        public List<PaperIssue> IssueDates { get => _paper.IssueDates;
            set {
                _paper.IssueDates = value;
                OnPropertyChanged(nameof(IssueDates));
            }
        }

        public PaperViewModel(Paper paper)
        {
            _paper = paper;
        }

        /// <summary>
        /// Returns the wrapped instance itself, so changes made through it and through this view
        /// model affect the same object.
        /// </summary>
        public Paper GetPaper()
        {
            return _paper;
        }

        public override string ToString()
        {
            return _paper.ToString();
        }

        /// <summary>
        /// IsFavorite and IssueDates are left out, so two wrappers of the same paper compare equal
        /// whatever their favourite state. GetHashCode must keep using the same four fields as this
        /// method.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return obj is PaperViewModel paper &&
                   Code == paper.Code &&
                   Name == paper.Name &&
                   Type == paper.Type &&
                   Lang == paper.Lang;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Code, Name, Type, Lang);
        }
    }
}
