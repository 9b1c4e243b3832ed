/*
 * Serializable, observable record of the last import: file format, path, sheet name, and separate
 * file settings for CSV and Excel imports. Setters notify through SetProperty only on a real
 * change. Editing a member inside a nested ImportFileSettings object raises no PropertyChanged
 * here; only replacing the whole object does.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Models;

namespace Valdatix.Companion.Services.Settings
{
    [Serializable]
    public class ImportSettings : ObservableObject
    {
        FileFormat m_fileFormat;
        string m_importPath;
        string m_importFileSheet;
        ImportFileSettings m_csvImportFileSettings;
        ImportFileSettings m_excelImportFileSettings;

        public FileFormat FileFormat
        {
            get => m_fileFormat;
            set => SetProperty(ref m_fileFormat, value);
        }

        public string ImportPath
        {
            get => m_importPath;
            set => SetProperty(ref m_importPath, value);
        }

        public string ImportFileSheet
        {
            get => m_importFileSheet;
            set => SetProperty(ref m_importFileSheet, value);
        }

        public ImportFileSettings CsvImportFileSettings
        {
            get => m_csvImportFileSettings;
            set => SetProperty(ref m_csvImportFileSettings, value);
        }

        public ImportFileSettings ExcelImportFileSettings
        {
            get => m_excelImportFileSettings;
            set => SetProperty(ref m_excelImportFileSettings, value);
        }
    }
}
