/*
 * Tests moving subject lists to and from a WiFi device against the DeviceStandIn, whose folder
 * plays the device's storage. xUnit builds a new instance per test, so the constructor empties
 * that folder, points exports at a fresh folder and connects before every test. Uploading writes
 * the serialized list and leaves no lock file. An upload is refused while a result file or a lock
 * file is on the device. Downloading brings the list and results into a time-stamped export folder
 * and empties the device, and Export picks CSV or Excel by file extension.
 */
using System.Net;
using System.Text.RegularExpressions;
using DRATELIO.Common.Packaging;
using NPOI.XSSF.UserModel;
using Valdatix.Companion.Declarations;
using Valdatix.Companion.Declarations.Exceptions;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Services;
using Valdatix.Companion.Services.Settings;
using Valdatix.Companion.Tests.Devices;
using Valdatix.Companion.Translations;
using Valdatix.Companion.Utilities;
using Xunit;

namespace Valdatix.Companion.Tests.Services;

[Collection(nameof(DeviceStandIn))]
public class TransferTests
{
    private readonly string m_deviceFolder;
    private readonly IDevice m_device = new WifiDevice(IPAddress.Loopback, Store.Logger);
    private readonly GeneralSettingsService m_generalSettings = new(Store.Configuration, Store.Logger);
    private readonly SubjectTransferService m_service;
    private readonly Subject[] m_subjects = { new() { Id = "1", LastName = "Smith" }, new() { Id = "2", FirstName = "Ann" } };

    public TransferTests(DeviceStandIn standIn)
    {
        m_deviceFolder = standIn.Folder;
        // Files left over from an earlier test would make the device look as if it still held
        // results.
        foreach (var file in Directory.GetFiles(m_deviceFolder))
            File.Delete(file);
        m_generalSettings.Settings.ExportDirectory = Store.NewFolder();
        m_service = new SubjectTransferService(m_generalSettings, new ImportSettingsService(Store.Configuration, Store.Logger), Store.Logger);
        Assert.True(m_device.Connect());
    }

    [Fact]
    public async Task UploadSubjects_WritesEncryptedList_RefusedWhileResultsWaitOrDeviceHoldsItsLock()
    {
        Exception error = null;
        // The callback keeps the exception, so its text becomes the failure message if the upload
        // fails.
        Assert.True(await m_service.UploadSubjects(m_subjects, m_device, e => error = e), error?.ToString());
        var onDevice = await new JsonCollectionSerializer().Deserialize(File.ReadAllBytes(Path.Combine(m_deviceFolder, Constants.SubjectListFileName)));
        Assert.Equal(new[] { "1", "2" }, onDevice.Select(s => s.Id));
        Assert.False(File.Exists(Path.Combine(m_deviceFolder, Constants.LockFileName)));

        // An extra file named by a GUID is taken as a waiting result, so the upload is refused
        // with DeviceDataException.
        var result = Path.Combine(m_deviceFolder, Guid.NewGuid().ToString());
        File.WriteAllText(result, "result");
        Assert.False(await m_service.UploadSubjects(m_subjects, m_device, e => error = e));
        Assert.IsType<DeviceDataException>(error);

        File.Delete(result);
        // The result file was deleted first, so this check isolates the lock file, which gives
        // DeviceIsLockedException.
        File.WriteAllText(Path.Combine(m_deviceFolder, Constants.LockFileName), "in use on the device");
        Assert.False(await m_service.UploadSubjects(m_subjects, m_device, e => error = e));
        Assert.IsType<DeviceIsLockedException>(error);
    }

    [Fact]
    public async Task DownloadSubjects_ExportsListAndResultsIntoDatedFolder_AndCleansDevice()
    {
        // The upload puts the list on the device first, and the callback rethrows so any failure
        // fails the test.
        Assert.True(await m_service.UploadSubjects(m_subjects, m_device, e => throw e));
        var package = Path.Combine(m_deviceFolder, Guid.NewGuid().ToString());
        // Creates an empty package file, then adds one DataPackage with a PDF and an XML as a
        // device result would carry.
        FluentPackageCreator.Initialize(false, null).Save(package);
        using (var entries = PackageFactory.OpenPackage(package))
            entries.AddOrUpdateEntry("DataPackage", new DataPackage { FileName = "Smith_1", PdfFile = new byte[] { 37, 80, 68, 70 }, XmlFile = "<TestData />" });

        var (subjects, exportPath) = await m_service.DownloadSubjects(m_device, e => throw e);

        Assert.Equal(new[] { "1", "2" }, subjects.Select(s => s.Id).Order());
        Assert.Equal(m_generalSettings.Settings.ExportDirectory, Path.GetDirectoryName(exportPath));
        // The export folder's name is the download time in the shape
        // year-month-day_hour-minute-second, all as digits.
        Assert.Matches(new Regex(@"^\d{4}-\d{2}-\d{2}_\d{2}-\d{2}-\d{2}$"), Path.GetFileName(exportPath));
        var name = Strings.SubjectExport_DefaultFileName;
        // The export holds the list as CSV and Excel under the translated default name, plus the
        // package's PDF and XML named after its FileName.
        Assert.Equal(new[] { name + ".csv", name + ".xlsx", "Smith_1.pdf", "Smith_1.xml" }.Order(),
            Directory.GetFiles(exportPath).Select(Path.GetFileName).Order());
        Assert.Contains("Smith", File.ReadAllText(Path.Combine(exportPath, name + ".csv")));
        Assert.Equal(new byte[] { 37, 80, 68, 70 }, File.ReadAllBytes(Path.Combine(exportPath, "Smith_1.pdf")));
        // After the download nothing is left on the device, neither the list nor the result.
        Assert.Empty(Directory.GetFiles(m_deviceFolder));
    }

    [Fact]
    public async Task Export_ChoosesFormatByExtension()
    {
        var service = new SubjectExportService(new ImportSettingsService(Store.Configuration, Store.Logger), Store.Logger);
        var folder = Store.NewFolder();

        Assert.True(await service.Export(m_subjects, Path.Combine(folder, "list.csv")));
        Assert.Contains("Smith", File.ReadAllText(Path.Combine(folder, "list.csv")));
        Assert.True(await service.Export(m_subjects, Path.Combine(folder, "list.xlsx")));
        using (var workbook = new XSSFWorkbook(Path.Combine(folder, "list.xlsx")))
            Assert.Equal(2, workbook.GetSheetAt(0).LastRowNum);
        // An unknown extension makes Export return false and write no file.
        Assert.False(await service.Export(m_subjects, Path.Combine(folder, "list.txt")));
        Assert.False(File.Exists(Path.Combine(folder, "list.txt")));
    }
}
