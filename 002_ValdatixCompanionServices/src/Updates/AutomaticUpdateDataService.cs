/*
 * Loads the stored automatic update state once at construction and writes it back after every
 * property change, so callers only edit Data. GetDefaultData supplies the defaults: checks
 * enabled, and the download directory given to the constructor.
 */
using DRATELIO.Common.AutoUpdate.Common.Models;
using DRATELIO.Common.Logging.Interface;
using CommunityToolkit.Mvvm.ComponentModel;
using Valdatix.Companion.Utilities;

namespace Valdatix.Companion.Services.Updates
{
    public class AutomaticUpdateDataService : DataStorageService<AutomaticUpdateData>
    {
        readonly string m_downloadDirectory;

        public AutomaticUpdateDataService(DataStoreConfiguration configuration, ILogger logger, string downloadDirectory) : base(configuration, logger)
        {
            m_downloadDirectory = downloadDirectory;
            // The directory is assigned first so that GetDefaultData can read it if Load calls it.
            Data = Load();
            // The handler is attached after Load, so loading triggers no save. Every later change
            // saves the whole object at once, one Save per changed property.
            Data.PropertyChanged += (_, __) => Save(Data);
        }

        public AutomaticUpdateData Data { get; }

        protected override string EntryKey { get; } = nameof(AutomaticUpdateData);

        protected override AutomaticUpdateData GetDefaultData()
        {
            return new AutomaticUpdateData
            {
                AutomaticCheckEnabled = true,
                DownloadDirectory = m_downloadDirectory
            };
        }
    }
}
