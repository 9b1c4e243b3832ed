/*
 * Loads ImportSettings once under the key "ImportSettings" and saves the whole object each time
 * one of its own properties is set to a new value.
 */
using DRATELIO.Common.Logging.Interface;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Utilities;

namespace Valdatix.Companion.Services.Settings
{
    /// <summary>
    /// Persists the last import's file format, folder, sheet and file settings on every change.
    /// </summary>
    public class ImportSettingsService : DataStorageService<ImportSettings>
    {
        public ImportSettingsService(DataStoreConfiguration configuration, ILogger logger) : base(configuration, logger)
        {
            Settings = Load();
            // Only replacing a property of Settings triggers a save; edits inside a nested
            // ImportFileSettings raise no event on Settings.
            Settings.PropertyChanged += (_, __) => Save(Settings);
        }

        public ImportSettings Settings { get; }

        protected override string EntryKey { get; } = nameof(ImportSettings);

        protected override ImportSettings GetDefaultData()
        {
            // CSV and Excel each get the result of their own GetDefault call, while FileFormat
            // keeps its enum default.
            return new ImportSettings
            {
                CsvImportFileSettings = ImportFileSettings.GetDefault(),
                ExcelImportFileSettings = ImportFileSettings.GetDefault()
            };
        }
    }
}
