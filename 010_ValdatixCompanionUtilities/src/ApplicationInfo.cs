/*
 * Holds product naming and version strings. Initialize must run before ProductVersion, BuildNumber
 * or AssemblyVersion are read, because they stay null until then.
 */
using System;

namespace Valdatix.Companion.Utilities;

public static class ApplicationInfo
{
    public static string ProductName => "easyTone";

    public static string ApplicationName => ProductName + " Companion";

    public static string ProductVersion { get; private set; }
    
    public static string BuildNumber { get; private set; }
    
    public static Version AssemblyVersion { get; private set; }

    public static bool IsPreview => false;

    public static void Initialize(string applicationVersion)
    {
        AssemblyVersion = Version.Parse(applicationVersion);
        ProductVersion = $"{AssemblyVersion.Major}.{AssemblyVersion.Minor}.{AssemblyVersion.Build}{(IsPreview ? " PREVIEW" : "")}";
        BuildNumber = $"{AssemblyVersion.Revision}";
    }
}
