/*
 * Previews a CSV or Excel file of subjects and lets the user map its columns before importing.
 * OnDialogOpened picks a reader for ImportFile, copies the saved settings for that format, chooses
 * a sheet and loads headers and a five-row preview through Refresh. After that, changes to
 * ImportFileSettings re-run Refresh through the PropertyChanged handler. SaveChanges writes the
 * settings back, deletes all existing subjects, then reads every row on a worker thread and adds
 * the subjects on the renderer's context before closing. A failure while opening is logged, closes
 * the dialog and shows an alert.
 */
using DRATELIO.Common.Logging.Interface;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Services;
using Valdatix.Companion.Services.Settings;
using Valdatix.Companion.Translations;
using NPOI.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Valdatix.Companion.BlazorLibrary.Dialogs;

public class ImportSubjectsDialogBase : DialogBase
{
    public ImportSubjectsDialogBase()
    {
        // These settings decide which columns the file has, so HandleImportFileSettingsChanges
        // re-reads the headers when one of them changes. Any other property change only reloads
        // the preview rows.
        m_headerProperties = new[] { nameof(ImportFileSettings.Separator), nameof(ImportFileSettings.Sheet), nameof(ImportFileSettings.HeaderRow) };
    }

    #region ● Injects

    [Inject] private ISubjectService SubjectService { get; set; } = null!;
    [Inject] private ImportSettingsService ImportSettingsService { get; set; } = null!;
    [Inject] private IMatDialogService DialogService { get; set; } = null!;
    [Inject] private ILogger Logger { get; set; } = null!;
    [Inject] private ITracker Tracker { get; set; } = null!;

    #endregion

    #region ● Parameters

    /// <summary>
    /// The setter ignores a value equal to the current one and raises ImportFileChanged otherwise,
    /// for two-way binding.
    /// </summary>
    [Parameter]
    public string ImportFile
    {
        get => m_importFile;
        set
        {
            if (value == m_importFile)
            {
                return;
            }

            m_importFile = value;
            ImportFileChanged.InvokeAsync(value);
        }
    }
    [Parameter] public EventCallback<string> ImportFileChanged { get; set; }

    #endregion

    #region ● Properties

    protected FileFormat FileFormat { get; private set; }
    protected List<ImportFileSheet> Sheets { get; private set; } = new();
    /// <summary>
    /// Sheet names map to ImportFileSheet objects through DetermineSheet; an empty or unknown name
    /// sets the sheet to null.
    /// </summary>
    protected string? SelectedSheetName
    {
        get => ImportFileSettings.Sheet?.Name;
        set => ImportFileSettings.Sheet = DetermineSheet(value);
    }
    protected List<Subject> Subjects { get; private set; } = null!;
    protected List<ImportFileHeader> Headers { get; private set; } = new();
    /// <summary>
    /// Each column property reads the caption of the mapped header. Its setter maps a caption back
    /// through DetermineHeader, so a caption not found in Headers becomes ImportFileHeader.Unset.
    /// </summary>
    protected string IdColumnName
    {
        get => ImportFileSettings.IdColumn?.Caption ?? string.Empty;
        set => ImportFileSettings.IdColumn = DetermineHeader(value);
    }

    protected string NameColumnName
    {
        get => ImportFileSettings.NameColumn?.Caption ?? string.Empty;
        set => ImportFileSettings.NameColumn = DetermineHeader(value);
    }
    protected string FirstNameColumnName
    {
        get => ImportFileSettings.FirstNameColumn?.Caption ?? string.Empty;
        set => ImportFileSettings.FirstNameColumn = DetermineHeader(value);
    }
    protected string DateOfBirthColumnName
    {
        get => ImportFileSettings.DateOfBirthColumn?.Caption ?? string.Empty;
        set => ImportFileSettings.DateOfBirthColumn = DetermineHeader(value);
    }
    protected string OtherInfoColumnName
    {
        get => ImportFileSettings.OtherInfoColumn?.Caption ?? string.Empty;
        set => ImportFileSettings.OtherInfoColumn = DetermineHeader(value);
    }
    /// <summary>
    /// Replaced by a copy of the saved settings on each opening, so edits reach the settings
    /// service only through SaveChanges.
    /// </summary>
    protected ImportFileSettings ImportFileSettings { get; private set; } = ImportFileSettings.GetDefault();
    protected bool ShowContent { get; set; } = false;
    /// <summary>
    /// True when at least one of the five columns is mapped; when all five captions equal Unset's
    /// caption, saving is not possible.
    /// </summary>
    protected bool CanSave => !new[] { IdColumnName, NameColumnName, FirstNameColumnName, DateOfBirthColumnName, OtherInfoColumnName }.All(s => s.Equals(ImportFileHeader.Unset.Caption));

    #endregion

    protected override void OnDialogOpened()
    {
        // Detaches from the current settings object first, so reopening does not stack handlers.
        // The handler is attached to the new copy only after the sheet and the first Refresh are
        // set up, so that setup doesn't trigger extra refreshes.
        ImportFileSettings.PropertyChanged -= HandleImportFileSettingsChanges;
        try
        {
            m_importFileReader = ImportFileReaderProvider.GetReader(ImportFile);
            FileFormat = m_importFileReader.FileFormat;
            // An unsupported format throws here and ends in the catch below, like any read error.
            ImportFileSettings = (FileFormat switch
            {
                FileFormat.Csv => ImportSettingsService.Settings.CsvImportFileSettings,
                FileFormat.Excel => ImportSettingsService.Settings.ExcelImportFileSettings,
                _ => throw new ArgumentOutOfRangeException(nameof(FileFormat), FileFormat, "Invalid file format")
            }).Copy();
            Sheets = m_importFileReader.ReadSheets();
            // Keeps the last used sheet if this file has one with that name, otherwise takes the
            // first sheet. With null or no sheets, the name is null.
            SelectedSheetName = !string.IsNullOrEmpty(ImportSettingsService.Settings.ImportFileSheet) &&
                                (Sheets?.Any(s => s.Name == ImportSettingsService.Settings.ImportFileSheet) ?? false)
                ? ImportSettingsService.Settings.ImportFileSheet
                : Sheets?.FirstOrDefault()?.Name;
            Refresh(true);
            ImportFileSettings.PropertyChanged += HandleImportFileSettingsChanges;
            ShowContent = true;
        }
        catch (Exception e)
        {
            Logger.LogError(GetType(), "Error while trying to read import file", e);
            Close();
            DialogService.AlertAsync(Strings.ImportSubjectsView_ReadFileError);
        }
    }

    private void Refresh(bool refreshHeaders)
    {
        // Guards against re-entry. Reassigning the column properties below changes
        // ImportFileSettings, which raises PropertyChanged and would call Refresh again.
        if (m_isRefreshing)
        {
            return;
        }

        m_isRefreshing = true;

        try
        {
            if (refreshHeaders)
            {
                Headers = m_importFileReader!.ReadHeader(ImportFileSettings);
                // Reassigning the columns re-validates them against the new headers.
                IdColumnName = IdColumnName;
                NameColumnName = NameColumnName;
                FirstNameColumnName = FirstNameColumnName;
                DateOfBirthColumnName = DateOfBirthColumnName;
                OtherInfoColumnName = OtherInfoColumnName;
            }

            // Only five rows are read for the preview; SaveChanges reads every row.
            Subjects = m_importFileReader!.ReadData(ImportFileSettings, 5);
            InvokeAsync(StateHasChanged);
        }
        finally
        {
            m_isRefreshing = false;
        }
    }

    protected void Cancel()
    {
        // Resets to defaults; the edited copy is dropped without reaching the settings service.
        ImportFileSettings = ImportFileSettings.GetDefault();
        ShowContent = false;
        Close();
    }

    protected void SaveChanges()
    {
        // Hides the dialog right away while the import runs in the background.
        ShowDialog = false;
        ImportSettingsService.Settings.ImportPath = new FileInfo(ImportFile).DirectoryName;
        ImportSettingsService.Settings.FileFormat = m_importFileReader!.FileFormat;
        ImportSettingsService.Settings.ImportFileSheet = SelectedSheetName;
        switch (m_importFileReader!.FileFormat)
        {
            case FileFormat.Csv:
                ImportSettingsService.Settings.CsvImportFileSettings = ImportFileSettings;
                break;
            case FileFormat.Excel:
                ImportSettingsService.Settings.ExcelImportFileSettings = ImportFileSettings;
                break;
        }

        // All current subjects are removed before the read starts. The list is refilled only when
        // the read result is added below.
        SubjectService.DeleteAllSubjects();
        // The continuation is not on the renderer's context, so adding subjects, tracking the row
        // count and closing all go through InvokeAsync.
        Task.Run(() => m_importFileReader!.ReadData(ImportFileSettings)).ContinueWith(task =>
        {
            InvokeAsync(() =>
            {
                foreach (Subject subject in task.Result)
                {
                    SubjectService.AddSubject(subject);
                }

                Tracker.TrackEvent("IMPORT", "File", $"{m_importFileReader!.FileFormat}", task.Result.Count);
                ShowContent = false;
                Close(true);
            });
        });
    }

    private ImportFileSheet? DetermineSheet(string? name) =>
        !string.IsNullOrEmpty(name)
            ? Sheets.FirstOrDefault(s => s.Name == name)
            : null;

    /// <summary>
    /// Empty captions and captions missing from Headers map to Unset; any other caption maps to the
    /// first header with that caption.
    /// </summary>
    private ImportFileHeader DetermineHeader(string? caption) => string.IsNullOrEmpty(caption) || Headers.All(s => s.Caption != caption)
        ? ImportFileHeader.Unset
        : Headers.First(s => s.Caption == caption);

    private void HandleImportFileSettingsChanges(object? e, PropertyChangedEventArgs args)
    {
        // Example: changing Separator re-reads the headers and remaps the columns, while changing
        // a column mapping only reloads the five preview rows.
        Refresh(m_headerProperties.Contains(args.PropertyName));
    }

    private bool m_isRefreshing = false;
    private string m_importFile = null!;
    private IImportFileReader? m_importFileReader = null;
    private readonly string[] m_headerProperties;
}
