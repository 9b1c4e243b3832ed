/*
 * Loads GeneralSettings once through the DataStorageService base under its type-name key and
 * applies the stored language. After that it saves on each property change, and it reapplies the
 * language only when Language itself was the property that changed.
 */
using System;
using System.IO;
using DRATELIO.Common.Logging.Interface;
using Valdatix.Companion.Utilities;

namespace Valdatix.Companion.Services.Settings
{
    /// <summary>
    /// Persists the general settings on every change and applies the chosen language, at start too.
    /// </summary>
    public class GeneralSettingsService : DataStorageService<GeneralSettings>
    {
        public GeneralSettingsService(DataStoreConfiguration configuration, ILogger logger) : base(configuration, logger)
        {
            Settings = Load();
            // The language is applied before the handler is attached, so setting the startup
            // language triggers no save.
            ApplyLanguage();
            Settings.PropertyChanged += (_, e) =>
            {
                Save(Settings);
                if (e.PropertyName == nameof(GeneralSettings.Language))
                    ApplyLanguage();
            };
        }

        public GeneralSettings Settings { get; }

        protected override string EntryKey { get; } = nameof(GeneralSettings);

        protected override GeneralSettings GetDefaultData()
        {
            // The defaults are the provider's default language, usage statistics off, and an
            // export folder named after the application inside the user's Documents folder.
            return new GeneralSettings
            {
                Language = LanguageProvider.DefaultLanguage,
                ExportDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                    ApplicationInfo.ApplicationName),
                AllowsUsageStatistics = false
            };
        }

        private void ApplyLanguage()
        {
            // A null language is skipped, which leaves the language that is currently in effect
            // unchanged.
            if (Settings.Language != null)
                LanguageProvider.SetLanguage(Settings.Language);
        }
    }
}
