/*
 * Wraps a Subject for editing: the constructor copies its five fields into settable properties,
 * the editor changes those copies, and GetSubject writes them back into the same Subject instance
 * and returns it. Setting DateOfBirth also validates the date against a range from 150 years ago
 * up to today and stores a class name for the error state.
 */
using Valdatix.Companion.Declarations.Attributes;
using Valdatix.Companion.Declarations.Class;
using Valdatix.Companion.Declarations.Models;
using System;
using System.ComponentModel.DataAnnotations;

namespace Valdatix.Companion.Declarations
{
    public class EditorSubject
    {
        private DateTime? _dateOfBirth;

        public EditorSubject(Subject subject)
        {
            Subject = subject;
            // Runs through the DateOfBirth setter, so ErrorBackgroundClass already reflects the
            // initial date.
            Update();
        }

        protected Subject Subject { get; }

        [CustomValidation(typeof(EditorSubject), nameof(ValidateId))]
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string OtherInfo { get; set; }

        public DateTime? DateOfBirth
        {
            get => _dateOfBirth;
            set
            {
                _dateOfBirth = value;

                var validationState = SubjectValidator.ValidateDate(value, MinDateOfBirth, MaxDateOfBirth, new ValidationContext(this));
                // Any result other than ValidationResult.Success gives "error-background"; success
                // clears it to an empty string.
                ErrorBackgroundClass = validationState != ValidationResult.Success ? "error-background" : string.Empty;
            }
        }
        public string DateFormat => DateFormatProvider.GetDateFormat();

        public string ErrorBackgroundClass { get; set; }
        
        public DateTime MinDateOfBirth => DateTime.Today.AddYears(-150);
        public DateTime MaxDateOfBirth => DateTime.Today;

        private void Update()
        {
            Id = Subject.Id;
            FirstName = Subject.FirstName;
            LastName = Subject.LastName;
            DateOfBirth = Subject.DateOfBirth;
            OtherInfo = Subject.OtherInfo;
        }

        /// <summary>
        /// Overwrites the wrapped Subject rather than building a new one, so every holder of that
        /// instance sees the edits.
        /// </summary>
        public Subject GetSubject()
        {
            Subject.Id = Id;
            Subject.FirstName = FirstName;
            Subject.LastName = LastName;
            Subject.DateOfBirth = DateOfBirth;
            Subject.OtherInfo = OtherInfo;

            return Subject;
        }

        public static ValidationResult ValidateId(string id, ValidationContext vc)
        {
            return SubjectValidator.ValidateId(id, vc);
        }
        
        public bool HasError()
        {
            return !SubjectValidator.IsValid;
        }

        public bool HasInfos()
        {
            // False only when all five fields are null or empty and no date is set; any single
            // value makes it true.
            if (string.IsNullOrEmpty(Id) && string.IsNullOrEmpty(FirstName) && string.IsNullOrEmpty(LastName) && !DateOfBirth.HasValue && string.IsNullOrEmpty(OtherInfo)) return false;
            return true;
        }
    }
}
