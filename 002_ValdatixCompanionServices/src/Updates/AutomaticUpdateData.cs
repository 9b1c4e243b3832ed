/*
 * Holds the observable, serializable state of automatic update checks: whether checks are enabled,
 * the last update found, when the last check ran and where downloads go. Each setter goes through
 * SetProperty, which raises PropertyChanged only when the value changes.
 * AutomaticUpdateDataService relies on that event to save the data.
 */
using System;
using DRATELIO.Common.AutoUpdate.Common.Models;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Valdatix.Companion.Services.Updates
{
    [Serializable]
    public class AutomaticUpdateData : ObservableObject
    {
        bool m_automaticCheckEnabled;
        UpdateRequestResult m_availableUpdate;
        DateTime? m_lastUpdateCheck;
        string m_downloadDirectory;

        public bool AutomaticCheckEnabled
        {
            get => m_automaticCheckEnabled;
            set => SetProperty(ref m_automaticCheckEnabled, value);
        }

        public UpdateRequestResult AvailableUpdate
        {
            get => m_availableUpdate;
            set => SetProperty(ref m_availableUpdate, value);
        }

        public DateTime? LastUpdateCheck
        {
            get => m_lastUpdateCheck;
            set => SetProperty(ref m_lastUpdateCheck, value);
        }

        public string DownloadDirectory
        {
            get => m_downloadDirectory;
            set => SetProperty(ref m_downloadDirectory, value);
        }
    }
}
