/*
 * Moves subject lists between this program and a connected device. Upload serializes the subjects
 * to JSON and stores them as the device file "subjects". Download reads that file back and writes
 * CSV and Excel copies into a new timestamped folder under the export directory. It then pulls
 * each Guid-named result package, extracts its PDF and XML, and removes from the device what it
 * copied. Both operations lock the device before changing it, always try to unlock in finally and
 * ignore unlock errors. Errors are logged, passed to the caller's callback and turned into false
 * or an empty result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.Packaging;
using Valdatix.Companion.Declarations;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Exceptions;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Services.Settings;
using Valdatix.Companion.Translations;
using Valdatix.Companion.Utilities;

namespace Valdatix.Companion.Services
{
    public class SubjectTransferService
    {
        private readonly GeneralSettingsService m_generalSettingsService;
        private readonly ICollectionSerializer<Subject> m_serializer;
        private readonly ILogger m_logger;
        private readonly ImportSettingsService m_importSettingsService;

        public SubjectTransferService(GeneralSettingsService generalSettingsService,
            ImportSettingsService importSettingsService, ILogger logger)
        {
            m_generalSettingsService = generalSettingsService;
            m_importSettingsService = importSettingsService;
            m_logger = logger;
            // The device format is always JSON, unlike local exports, which pick a serializer by
            // extension.
            m_serializer = new JsonCollectionSerializer();
        }

        /// <summary>
        /// Refuses with DeviceDataException when the device holds both a subjects file and
        /// Guid-named files, which DownloadSubjects treats as result packages. Throws
        /// DeviceIsLockedException if the lock cannot be taken. Replaces any existing subjects
        /// file.
        /// </summary>
        public async Task<bool> UploadSubjects(IEnumerable<Subject> subjects, IDevice device,
            Action<Exception> exceptionCallback)
        {
            try
            {
                var deviceFiles = (await device.GetFiles(exceptionCallback)).ToArray();
                // This check uses the file list fetched before the lock is taken.
                if (deviceFiles.Contains("subjects") && deviceFiles.Any(f => Guid.TryParse(f, out _)))
                    throw new DeviceDataException();
                if (!await device.Lock())
                    throw new DeviceIsLockedException();
                if (deviceFiles.Contains("subjects"))
                    await device.DeleteFile("subjects", exceptionCallback);
                var data = await m_serializer.Serialize(subjects);
                // The callback rethrows any error reported by Upload, so it reaches the catch
                // blocks below and the method returns false.
                return await device.Upload(data, "subjects", exception => throw exception);
            }
            catch (FetchFilesException exception)
            {
                m_logger.LogError(GetType(), exception.Message, exception);
                exceptionCallback(exception);
                return false;
            }
            catch (Exception exception)
            {
                m_logger.LogError(GetType(), "Error while trying to upload subjects to the device", exception);
                exceptionCallback(exception);
                return false;
            }
            finally
            {
                // Unlock runs even when Lock was never reached, for example after
                // DeviceDataException. Its errors are swallowed so they cannot replace the result.
                try
                {
                    await device.Unlock();
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Returns the downloaded subjects together with the folder they were exported to. It
        /// returns an empty sequence and an empty string when the device has no subjects file or
        /// anything fails.
        /// </summary>
        public async Task<(IEnumerable<Subject>, string)> DownloadSubjects(IDevice device,
            Action<Exception> exceptionCallback)
        {
            try
            {
                var deviceFiles = (await device.GetFiles(exceptionCallback)).ToArray();
                // In this case no lock is taken, but finally still calls Unlock.
                if (!deviceFiles.Contains("subjects"))
                    return (Enumerable.Empty<Subject>(), string.Empty);
                if (!await device.Lock())
                    throw new DeviceIsLockedException();
                var exportPath = GetExportPath();
                var data = await device.Download("subjects", exception => throw exception);
                var subjects = (await m_serializer.Deserialize(data)).ToArray();
                // Stamps the CSV threshold separator from the import settings onto every subject
                // before the CSV and Excel serialization.
                UpdateThresholdSeparator(subjects);
                var csvExportFilePath = Path.Combine(exportPath, Strings.SubjectExport_DefaultFileName + ".csv");
                data = await CollectionSerializerFactory.Get(FileFormat.Csv, m_importSettingsService.Settings)
                    .Serialize(subjects);
                await File.WriteAllBytesAsync(csvExportFilePath, data);
                var excelExportPath = Path.Combine(exportPath, Strings.SubjectExport_DefaultFileName + ".xlsx");
                data = await CollectionSerializerFactory.Get(FileFormat.Excel, m_importSettingsService.Settings)
                    .Serialize(subjects);
                await File.WriteAllBytesAsync(excelExportPath, data);
                // Only file names that parse as a Guid are treated as result packages. Each one is
                // deleted from the device only if DownloadResult succeeded, so failed packages
                // stay there for a later download.
                foreach (var deviceFile in deviceFiles)
                {
                    if (!Guid.TryParse(deviceFile, out _))
                        continue;
                    if (await DownloadResult(device, deviceFile, exportPath))
                        await device.DeleteFile(deviceFile, exceptionCallback);
                }

                // The subjects file is removed last, after every result package has been handled.
                await device.DeleteFile("subjects", exceptionCallback);
                return (subjects, exportPath);
            }
            catch (FetchFilesException exception)
            {
                m_logger.LogError(GetType(), exception.Message, exception);
                exceptionCallback(exception);
                return (Enumerable.Empty<Subject>(), string.Empty);
            }
            catch (OutdatedVersionException exception)
            {
                m_logger.LogError(GetType(), exception.Message, exception);
                exceptionCallback(exception);
                return (Enumerable.Empty<Subject>(), string.Empty);
            }
            catch (Exception exception)
            {
                m_logger.LogError(GetType(), "Error while trying to download subjects and results from the device",
                    exception);
                exceptionCallback(exception);
                return (Enumerable.Empty<Subject>(), string.Empty);
            }
            finally
            {
                try
                {
                    await device.Unlock();
                }
                catch
                {
                    // ignored
                }
            }
        }

        private void UpdateThresholdSeparator(IEnumerable<Subject> subjects)
        {
            foreach (var subject in subjects)
                subject.ThresholdSeparator = m_importSettingsService.Settings.CsvImportFileSettings.GetThresholdSeperator();
        }

        /// <summary>
        /// Package bytes go to a temp file because PackageFactory.OpenPackage takes a path, and the
        /// temp file is deleted in finally. Output names keep the package's full file name: a
        /// FileName of "run/Test1.dat" gives "Test1.dat.pdf" and "Test1.dat.xml".
        /// </summary>
        private async Task<bool> DownloadResult(IDevice device, string deviceFile, string exportPath)
        {
            string filePath = "";
            try
            {
                var data = await device.Download(deviceFile, exception => throw exception);
                // If Download throws, filePath stays "", File.Delete("") throws, and the catch in
                // finally swallows it.
                filePath = Path.GetTempFileName();
                await File.WriteAllBytesAsync(filePath, data);
                using var packagingService = PackageFactory.OpenPackage(filePath);
                var dataPackage = packagingService.GetEntry<DataPackage>("DataPackage");
                var fileInfo = new FileInfo(dataPackage.FileName);
                var pdfFilePath = EnsureUniqueFilePath(exportPath, fileInfo.Name + ".pdf");
                var xmlFilePath = EnsureUniqueFilePath(exportPath, fileInfo.Name + ".xml");
                // The PDF and the XML are each written only when present, and the method returns
                // true even if neither exists.
                if (dataPackage.PdfFile.Any())
                    await File.WriteAllBytesAsync(pdfFilePath, dataPackage.PdfFile);
                if (!string.IsNullOrEmpty(dataPackage.XmlFile))
                    await File.WriteAllTextAsync(xmlFilePath, dataPackage.XmlFile);
                return true;
            }
            catch (Exception exception)
            {
                m_logger.LogError(GetType(), "Error while trying to download result", exception);
                return false;
            }
            finally
            {
                try
                {
                    File.Delete(filePath);
                }
                catch
                {
                    //Ignored
                }
            }
        }

        /// <summary>
        /// The folder name is the local time to the second, so two downloads within the same second
        /// share one folder.
        /// </summary>
        private string GetExportPath()
        {
            var exportPath =
                Path.Combine(m_generalSettingsService.Settings.ExportDirectory, $"{DateTime.Now:yyyy-MM-dd_HH-mm-ss}");
            var directoryInfo = new DirectoryInfo(exportPath);
            if (!directoryInfo.Exists)
                directoryInfo.Create();
            return exportPath;
        }

        /// <summary>
        /// Inserts _2, _3 and so on before the extension until the name is free. If "Test1.dat.pdf"
        /// exists it tries "Test1.dat_2.pdf", then "Test1.dat_3.pdf". The index is incremented
        /// before first use, so _1 is never produced.
        /// </summary>
        private static string EnsureUniqueFilePath(string directory, string fileName)
        {
            var result = Path.Combine(directory, fileName);
            int index = 1;
            while (File.Exists(result))
            {
                index++;
                var fileInfo = new FileInfo(fileName);
                var name = fileInfo.Name.Substring(0, fileInfo.Name.Length - fileInfo.Extension.Length);
                name = $"{name}_{index}{fileInfo.Extension}";
                result = Path.Combine(directory, name);
            }

            return result;
        }
    }
}
