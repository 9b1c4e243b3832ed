/*
 * Shared static state for subject validation. Init supplies the subject service, SetMode picks the
 * subject being edited and resets both flags, and each Validate call records its outcome in the
 * flag that IsValid combines. All callers share one edited subject and one pair of flags.
 */
using System.ComponentModel.DataAnnotations;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Translations;

namespace Valdatix.Companion.Declarations.Class;

/// <summary>
/// Validates the subject being edited; IsValid holds the outcome of the last ID and date checks.
/// </summary>
public static class SubjectValidator
{
    private static ISubjectService? m_subjectService;
    private static Subject? m_editedSubject;
    private static bool m_isIdValid = true;
    private static bool m_isDateValid = true;

    public static bool IsValid => m_isIdValid && m_isDateValid;

    public static void Init(ISubjectService subjectService) => m_subjectService = subjectService;

    public static void SetMode(bool editMode, Subject? subject)
    {
        // Outside edit mode no subject is excluded, so any existing subject with the same ID
        // counts as a clash.
        m_editedSubject = editMode ? subject : null;
        m_isIdValid = true;
        m_isDateValid = true;
    }

    public static ValidationResult? ValidateId(string? id, ValidationContext context)
    {
        // Empty IDs and a missing service pass. Otherwise the ID fails when another subject,
        // compared by UniqueId, already has it: editing subject A and keeping A's own ID passes,
        // while a new subject reusing A's ID fails.
        m_isIdValid = string.IsNullOrEmpty(id) || m_subjectService is null || !m_subjectService.GetSubjects()
            .Any(s => s.Id == id && s.UniqueId != m_editedSubject?.UniqueId);

        return m_isIdValid ? ValidationResult.Success : new ValidationResult(Strings.Message_SubjectIdExists, MemberNames(context));
    }

    public static ValidationResult? ValidateDate(DateTime? value, DateTime min, DateTime max, ValidationContext context)
    {
        // Only the date parts are compared, so any time on the max day still passes; a null value
        // passes too.
        m_isDateValid = value is null || (value.Value.Date >= min.Date && value.Value.Date <= max.Date);

        return m_isDateValid ? ValidationResult.Success : new ValidationResult(string.Empty, MemberNames(context));
    }

    private static string[] MemberNames(ValidationContext context) => context.MemberName is { } name ? [name] : [];
}
