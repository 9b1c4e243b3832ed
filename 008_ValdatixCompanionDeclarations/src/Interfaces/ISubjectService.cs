using Valdatix.Companion.Declarations.Models;

namespace Valdatix.Companion.Declarations.Interfaces;

/// <summary>
/// Subject service.
/// </summary>
public interface ISubjectService
{
    /// <summary>
    /// Returns the subjects.
    /// </summary>
    /// <returns>The subjects.</returns>
    IEnumerable<Subject> GetSubjects();

    /// <summary>
    /// Returns a subject instance.
    /// </summary>
    /// <param name="guid">The subject guid.</param>
    /// <returns>The subject or null if not found.</returns>
    Subject? GetSubject(Guid guid);

    /// <summary>
    /// Adds the passed subject to the repository.
    /// </summary>
    /// <param name="subject">The subject to add.</param>
    /// <returns>The added subject.</returns>
    Subject AddSubject(Subject subject);

    /// <summary>
    /// Updates the passed subject.
    /// </summary>
    /// <param name="subject">The subject to update.</param>
    /// <returns>The updated subject or null if not updated.</returns>
    Subject? UpdateSubject(Subject subject);

    /// <summary>
    /// Deletes the specified subject.
    /// </summary>
    /// <param name="guid">The subject guid.</param>
    /// <returns>True if subject was found and deleted; otherwise false.</returns>
    bool DeleteSubject(Guid guid);

    /// <summary>
    /// Deletes all subjects.
    /// </summary>
    void DeleteAllSubjects();
}
