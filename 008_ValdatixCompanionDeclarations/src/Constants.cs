namespace Valdatix.Companion.Declarations;

/// <summary>
/// Lock file name and content are fixed strings the device side must match exactly.
/// </summary>
public static class Constants
{
    // The lock file name.
    public const string LockFileName = "subjects.lock";

    // The lock file content.
    public const string LockFileContent = "remote";

    // The subject list file name.
    public const string SubjectListFileName = "subjects";
}
