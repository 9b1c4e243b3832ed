/*
 * Holds settings for reading a tabular import file: separator, sheet, header row, date format and
 * the column chosen for each of five fields. Every setting goes through SetProperty, so bound
 * views are notified of changes. GetDefault seeds values from the culture and the date format
 * provider, and Copy gives a separate instance to edit.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using CommunityToolkit.Mvvm.ComponentModel;
using Valdatix.Companion.Declarations.Class;

namespace Valdatix.Companion.Declarations.Models
{
    [Serializable]
    public class ImportFileHeader
    {
        /// <summary>
        /// Shared sentinel with index -1 and caption "---". There is one static instance, so
        /// changing its properties affects every reference to it.
        /// </summary>
        public static readonly ImportFileHeader Unset = new ImportFileHeader{ ColumnIndex = -1, Caption = "---"};

        public int ColumnIndex { get; set; }
        public string Caption { get; set; }

        /// <summary>
        /// Shows the index one-based: ColumnIndex 0 with Caption "Id" gives "Id (1)", and Unset
        /// gives "--- (0)".
        /// </summary>
        public string Description => $"{Caption} ({ColumnIndex + 1})";
    }

    [Serializable]
    public class ImportFileSettings : ObservableObject
    {
        #region Fields
        private string m_separator;
        private int m_headerRow;
        private string m_dateTimeFormat;
        private ImportFileSheet m_sheet;

        private ImportFileHeader m_idColumn;
        private ImportFileHeader m_nameColumn;
        private ImportFileHeader m_firstNameColumn;
        private ImportFileHeader m_dateOfBirthColumn;
        private ImportFileHeader m_otherInfoColumn;

        #endregion

        #region Properties

        public string Separator
        {
            get => m_separator;
            // SetProperty stores the value and raises change notifications only when it differs
            // from the current one.
            set => SetProperty(ref m_separator, value);
        }
        public ImportFileSheet Sheet
        {
            get => m_sheet; 
            set => SetProperty(ref m_sheet, value);
        }
        public int HeaderRow
        {
            get => m_headerRow;
            set => SetProperty(ref m_headerRow, value);
        }
        public string DateTimeFormat
        {
            get => m_dateTimeFormat;
            set => SetProperty(ref m_dateTimeFormat, value);
        }

        public ImportFileHeader IdColumn 
        { 
            get => m_idColumn;
            set => SetProperty(ref m_idColumn, value);
        }
        public ImportFileHeader NameColumn
        { 
            get => m_nameColumn;
            set => SetProperty(ref m_nameColumn, value);
        }
        public ImportFileHeader FirstNameColumn
        { 
            get => m_firstNameColumn;
            set => SetProperty(ref m_firstNameColumn, value);
        }
        public ImportFileHeader DateOfBirthColumn 
        { 
            get => m_dateOfBirthColumn;
            set => SetProperty(ref m_dateOfBirthColumn, value);
        }
        public ImportFileHeader OtherInfoColumn
        { 
            get => m_otherInfoColumn;
            set => SetProperty(ref m_otherInfoColumn, value);
        }

        #endregion

        /// <summary>
        /// A new instance with the same values, so edits to it leave this one untouched.
        /// </summary>
        public ImportFileSettings Copy()
        {
            // The column headers and Sheet are copied by reference, so editing the fields of one
            // of those objects shows in both instances; reassigning a property does not.
            return new ImportFileSettings
            {
                Separator = Separator,
                Sheet = Sheet,
                HeaderRow = HeaderRow,
                DateTimeFormat = DateTimeFormat,
                IdColumn = IdColumn,
                NameColumn = NameColumn,
                FirstNameColumn = FirstNameColumn,
                DateOfBirthColumn = DateOfBirthColumn,
                OtherInfoColumn = OtherInfoColumn
            };
        }

        #region Static methods

        public static ImportFileSettings GetDefault()
        {
            // The column properties and Sheet are left null here rather than set to
            // ImportFileHeader.Unset.
            return new ImportFileSettings
            {
                Separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator,
                HeaderRow = 1,
                DateTimeFormat = DateFormatProvider.GetDateFormat()
            };
        }

        #endregion
    }

    public class ImportFileSheet
    {
        public int Index { get; set; }
        public string Name { get; set; }
    }
}
