using Valdatix.Companion.Declarations.Enums;

namespace Valdatix.Companion.Declarations.Class;

/// <summary>
/// Reads credentials from the program's settings. The host points <see cref="Source"/> at its configuration
/// (key "Credentials:&lt;name&gt;"); by default the environment variable "Credentials__&lt;name&gt;" is read.
/// </summary>
public static class CredentialProvider
{
    public static Func<string, string?> Source { get; set; } = name => Environment.GetEnvironmentVariable("Credentials__" + name);

    internal static string Get(Credential credential) => Source(credential.ToString()) ?? string.Empty;
}
