/*
 * Checks that a package file keeps its entries across separate openings and that the file logger
 * writes the level, source type, caller and exception text. Both tests work under a fresh GUID
 * folder in the temp directory, so the code under test must create that folder.
 */
using DRATELIO.Common.Logging;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.Packaging;
using Xunit;

namespace Valdatix.Companion.Tests.Common;

public class PackagingAndLoggingTests
{
    /// <summary>
    /// A record, so Assert.Equal compares entries by value after they are read back.
    /// </summary>
    public record Entry(string Name, int Count);

    [Fact]
    public void Package_KeepsEntriesAcrossOpenings_AndRemovesThem()
    {
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "store.dat");
        FluentPackageCreator.Initialize(true, null).Save(path);

        // Changes made inside one using block must be visible at the next opening, so disposing
        // the package is expected to persist them.
        using (var package = PackageFactory.OpenPackage(path))
        {
            Assert.False(package.ContainsEntry("Settings"));
            package.AddOrUpdateEntry("Settings", new Entry("a", 1));
            package.AddOrUpdateEntry("Other", new Entry("b", 2));
        }
        using (var package = PackageFactory.OpenPackage(path))
        {
            Assert.Equal(new Entry("a", 1), package.GetEntry<Entry>("Settings"));
            package.AddOrUpdateEntry("Settings", new Entry("c", 3));
            package.RemoveEntry("Other");
        }
        using (var package = PackageFactory.OpenPackage(path))
        {
            Assert.Equal(new Entry("c", 3), package.GetEntry<Entry>("Settings"));
            Assert.False(package.ContainsEntry("Other"));
        }
    }

    [Fact]
    public void FileLogger_WritesLevelSourceCallerAndException()
    {
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "log.txt");
        ILogger logger = new FileLogger(path);

        // No caller is passed here, yet the test method's name appears in the log, so the logger
        // fills in the caller itself.
        logger.LogWarning(GetType(), "device missing", null);
        // The explicit member, file and line show up as "Serialize (TestDataSerializer.cs:12)" in
        // front of the message.
        logger.LogError(GetType(), "transfer failed", new IOException("disk gone"), "Serialize", "TestDataSerializer.cs", 12);

        var lines = File.ReadAllText(path);
        Assert.Contains("[WARN] " + GetType().FullName + " FileLogger_WritesLevelSourceCallerAndException", lines);
        Assert.Contains("[ERROR]", lines);
        Assert.Contains("Serialize (TestDataSerializer.cs:12): transfer failed", lines);
        Assert.Contains("System.IO.IOException: disk gone", lines);
    }
}
