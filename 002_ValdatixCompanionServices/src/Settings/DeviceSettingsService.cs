using DRATELIO.Common.Logging.Interface;
using Valdatix.Companion.Utilities;

namespace Valdatix.Companion.Services.Settings
{
    /// <summary>
    /// Persists the last connected IP and the IP search history on every change.
    /// </summary>
    public class DeviceSettingsService : DataStorageService<DeviceSettings>
    {
        public DeviceSettingsService(DataStoreConfiguration configuration, ILogger logger) : base(configuration, logger)
        {
            Settings = Load();
            Settings.PropertyChanged += (_, __) => Save(Settings);
        }

        public DeviceSettings Settings { get; }

        protected override string EntryKey { get; } = nameof(DeviceSettings);

        protected override DeviceSettings GetDefaultData()
        {
            return new DeviceSettings();
        }
    }
}
