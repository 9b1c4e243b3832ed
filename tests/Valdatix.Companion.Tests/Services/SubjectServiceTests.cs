/*
 * Drives SubjectService over an in-memory repository keyed by UniqueId. A subject with no data is
 * refused with null and not stored, and a subject added with an empty UniqueId gets a new one.
 * GetSubject returns that same instance, an update shows through GetSubjects, and deleting the
 * same key a second time reports false.
 */
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Services;
using Valdatix.Companion.Utilities;
using Xunit;

namespace Valdatix.Companion.Tests.Services;

public class SubjectServiceTests
{
    [Fact]
    public void AddUpdateDelete_AndEmptySubjectIsNotStored()
    {
        var service = new SubjectService(new InMemoryRepository<Subject>(s => s.UniqueId));

        Assert.Null(service.AddSubject(new Subject()));
        Assert.Empty(service.GetSubjects());

        var added = service.AddSubject(new Subject { UniqueId = Guid.Empty, Id = "7", LastName = "Smith" });
        Assert.NotEqual(Guid.Empty, added.UniqueId);
        Assert.Same(added, service.GetSubject(added.UniqueId));

        added.FirstName = "Ann";
        service.UpdateSubject(added);
        Assert.Equal("Ann", Assert.Single(service.GetSubjects()).FirstName);

        Assert.True(service.DeleteSubject(added.UniqueId));
        Assert.False(service.DeleteSubject(added.UniqueId));
        Assert.Empty(service.GetSubjects());
    }
}
