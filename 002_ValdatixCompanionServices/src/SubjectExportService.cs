/*
 * Writes a collection of subjects to a file whose format is chosen from the file name's extension.
 * The serializer comes from CollectionSerializerFactory for that format, using the current import
 * settings. Failures of any kind are logged and reported as false instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using DRATELIO.Common.Logging.Interface;
using Valdatix.Companion.Declarations;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Services.Settings;

namespace Valdatix.Companion.Services
{
    public class SubjectExportService
    {
        private readonly ImportSettingsService m_importSettingsService;
        private readonly ILogger m_logger;

        public SubjectExportService(ImportSettingsService importSettingsService, ILogger logger)
        {
            m_importSettingsService = importSettingsService;
            m_logger = logger;
        }

        /// <summary>
        /// Returns true only after all bytes are written, and an existing file at fileName is
        /// overwritten. Any exception from the format lookup, serialization or writing ends in the
        /// catch.
        /// </summary>
        public async Task<bool> Export(IEnumerable<Subject> subjects, string fileName)
        {
            try
            {
                var serializer = GetSerializer(fileName);
                var data = await serializer.Serialize(subjects);
                await File.WriteAllBytesAsync(fileName, data);
                return true;
            }
            catch (Exception exception)
            {
                m_logger.LogError(GetType(), "Error while trying to export subjects", exception);
                return false;
            }
        }

        /// <summary>
        /// FileInfo.Extension includes the leading dot, so "subjects.csv" passes ".csv" to
        /// FromExtension.
        /// </summary>
        private ICollectionSerializer<Subject> GetSerializer(string fileName)
        {
            var fileInfo = new FileInfo(fileName);
            var fileFormat = FileFormatExtensions.FromExtension(fileInfo.Extension);
            var serializer = CollectionSerializerFactory.Get(fileFormat, m_importSettingsService.Settings);
            return serializer;
        }
    }
}
