/*
 * Serializable, observable holder for the chosen language, the export folder and the usage
 * statistics consent. Each setter raises PropertyChanged through SetProperty only when the value
 * actually changes, so assigning an equal value notifies no one.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Valdatix.Companion.Declarations.Models;

namespace Valdatix.Companion.Services.Settings
{
    [Serializable]
    public class GeneralSettings : ObservableObject
    {
        LanguageItem m_language;
        string m_exportDirectory;
        bool m_allowsUsageStatistics;

        public LanguageItem Language
        {
            get => m_language;
            set => SetProperty(ref m_language, value);
        }

        public string ExportDirectory
        {
            get => m_exportDirectory;
            set => SetProperty(ref m_exportDirectory, value);
        }

        public bool AllowsUsageStatistics
        {
            get => m_allowsUsageStatistics;
            set => SetProperty(ref m_allowsUsageStatistics, value);
        }
    }
}
