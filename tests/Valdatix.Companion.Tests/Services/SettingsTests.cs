/*
 * Checks that general, import and device settings written through one set of service instances
 * come back through new instances on the shared Store. It also checks that choosing a language
 * sets the default UI culture, both when set and when reloaded. The class is in the DeviceStandIn
 * collection, so it runs one after another with the other tests in that collection that use the
 * same store.
 */
using System.Globalization;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Services;
using Valdatix.Companion.Services.Settings;
using Valdatix.Companion.Tests.Devices;
using Xunit;

namespace Valdatix.Companion.Tests.Services;

[Collection(nameof(DeviceStandIn))]
public class SettingsTests
{
    [Fact]
    public void Settings_AreKeptAcrossNewServiceInstances_AndLanguageIsApplied()
    {
        var folder = Store.NewFolder();
        var german = LanguageProvider.Languages.Single(l => l.Language == Language.German);
        var general = new GeneralSettingsService(Store.Configuration, Store.Logger);
        general.Settings.ExportDirectory = folder;
        general.Settings.AllowsUsageStatistics = true;
        general.Settings.Language = german;
        // Assigning Language switches CultureInfo.DefaultThreadCurrentUICulture at once.
        Assert.Equal("de-DE", CultureInfo.DefaultThreadCurrentUICulture?.Name);
        var import = new ImportSettingsService(Store.Configuration, Store.Logger);
        import.Settings.FileFormat = FileFormat.Excel;
        import.Settings.CsvImportFileSettings = new ImportFileSettings { Separator = "|", HeaderRow = 3, DateTimeFormat = "yyyy" };
        new DeviceSettingsService(Store.Configuration, Store.Logger).Settings.IpAddressHistory = new[] { "127.0.0.9" };
        // The culture is reset by hand, so the later de-DE check shows that loading the settings
        // applies the stored language again.
        CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo("en-US");

        general = new GeneralSettingsService(Store.Configuration, Store.Logger);
        import = new ImportSettingsService(Store.Configuration, Store.Logger);

        // The fresh instances read from the same Store.Configuration, so these values prove that
        // the earlier assignments were persisted.
        Assert.Equal(folder, general.Settings.ExportDirectory);
        Assert.True(general.Settings.AllowsUsageStatistics);
        Assert.Equal(german, general.Settings.Language);
        Assert.Equal("de-DE", CultureInfo.DefaultThreadCurrentUICulture?.Name);
        Assert.Equal(FileFormat.Excel, import.Settings.FileFormat);
        Assert.Equal(("|", 3), (import.Settings.CsvImportFileSettings.Separator, import.Settings.CsvImportFileSettings.HeaderRow));
        Assert.Equal(new[] { "127.0.0.9" }, new DeviceSettingsService(Store.Configuration, Store.Logger).Settings.IpAddressHistory);

        // Language and the statistics flag are put back because the store is shared by the whole
        // test process.
        general.Settings.Language = LanguageProvider.Languages.Single(l => l.Language == Language.English);
        general.Settings.AllowsUsageStatistics = false;
    }
}
