/*
 * Backs the Blazor start page that lists subjects 25 per page and lets the user import, create,
 * edit and delete them. After the first render it subscribes to AppState events and loads the
 * list. Every change then funnels through RefreshSubjects, which reloads from SubjectService,
 * resets to page one and clears the busy flag. The import and editor flows only set flags that
 * show dialogs, and the editor's close handler either reloads or just clears busy. IsBusy starts
 * true and stays so until the first refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Valdatix.Companion.Declarations;
using Valdatix.Companion.Declarations.Class;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Services;
using Valdatix.Companion.Services.Settings;
using Valdatix.Companion.Services.Updates;
using Valdatix.Companion.Utilities;
using Valdatix.Companion.Translations;

namespace Valdatix.Companion.BlazorLibrary.Pages;

[Route("/")]
public partial class Index
{
    [Inject]
    public AppState AppState { get; set; }

    [Inject]
    public MatBlazor.IMatToaster Toaster { get; set; }

    [Inject]
    public ISubjectService SubjectService { get; set; }

    [Inject]
    public SubjectExportService SubjectExportService { get; set; }

    [Inject]
    public MatBlazor.IMatDialogService DialogService { get; set; }

    [Inject]
    public IFilePickerService FilePickerService { get; set; }

    [Inject]
    public ImportSettingsService ImportSettingsService { get; set; }

    [Inject]
    public AutomaticUpdateService AutomaticUpdateService { get; set; }

    private const int PageSize = 25;

    public List<Subject> Subjects { get; private set; }

    public List<Subject> PagedSubjects { get; private set; }

    public bool IsBusy { get; private set; } = true;

    private bool IsLoading { get; set; }

    public int CurrentPage { get; private set; }

    /// <summary>
    /// Rounds up so a partial last page counts: 26 subjects give ceil(26/25) = 2 pages, and an
    /// empty list gives 0.
    /// </summary>
    public int TotalPages => Convert.ToInt32(Math.Ceiling(Subjects.Count / (double)PageSize));

    public string ImportFile { get; set; }

    private bool ShowImportSubjectsDialog { get; set; }

    private bool ShowSubjectEditorDialog { get; set; }

    private bool SubjectEditorEditMode { get; set; }

    public EditorSubject EditorSubject { get; set; }


    /// <summary>
    /// Setup runs only on the first render, so the event handlers are not attached again on later
    /// renders.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
	{
        if (!firstRender)
        {
            return;
        }

        // The validator is initialised before any editor can open, since OpenSubjectEditor calls
        // SetMode on it.
        SubjectValidator.Init(SubjectService);

        AppState.SubjectListChanged += RefreshSubjects;
        AppState.IsLoadingChanged += isLoading =>
		{
            IsLoading = isLoading;
            // The event may be raised outside the renderer's context, so the re-render is
            // dispatched through InvokeAsync.
            InvokeAsync(StateHasChanged);
		};

        RefreshSubjects();
        AutomaticUpdateService.ExecuteAsync();
    }

    private async void ImportSubjects()
	{
        // Confirmation is asked only when subjects already exist; with an empty list the file
        // picker opens directly.
        if (Subjects.Any())
        {
            var result = await DialogService.AskAsync(Strings.MainView_ImportSubjects_Question, DialogButton.YesNo);
            if (result != DialogResult.Yes)
            {
                return;
            }
        }

        // Select import file
        ChangeBusyState(true);

        var files = await FilePickerService.PickOpenFileAsync(
            ImportSettingsService.Settings.FileFormat,
            ImportSettingsService.Settings.ImportPath);

        ImportFile = files.FirstOrDefault();
        if (string.IsNullOrEmpty(ImportFile))
        {
            // No file selected
            ChangeBusyState(false);
            return;
        }

        // Busy is left on here; the import dialog is shown with the chosen path held in
        // ImportFile.
        ShowImportSubjectsDialog = true;
        StateHasChanged();
    }

    private void ChangeBusyState(bool isBusy)
    {
        InvokeAsync(() =>
        {
            IsBusy = isBusy;
            StateHasChanged();
        });
    }

    private void RefreshSubjects()
    {
        Subjects = SubjectService.GetSubjects().ToList();
        SetPageNumber(1);
        ChangeBusyState(false);
    }

    private void SetPageNumber(int pageNumber)
    {
        if (pageNumber < 1)
        {
            pageNumber = 1;
        }

        // With no subjects TotalPages is 0, so this clamp sets page 0 and the Skip below yields an
        // empty page.
        if (pageNumber > TotalPages)
        {
            pageNumber = TotalPages;
        }

        CurrentPage = pageNumber;
        // Page numbers are 1-based: page 2 skips 25 subjects and takes the next 25.
        PagedSubjects = Subjects.Skip((CurrentPage - 1) * PageSize).Take(PageSize).ToList();
        InvokeAsync(() => StateHasChanged());
    }

    private void OpenSubjectEditor(bool editMode, Subject subject = null)
    {
        SubjectValidator.SetMode(editMode, subject);

        SubjectEditorEditMode = editMode;
        if (editMode)
        {
            // Editing wraps the given subject; create mode ignores the subject argument and wraps
            // a fresh one from SubjectFactory.
            EditorSubject = new EditorSubject(subject);
        }
        else
        {
            EditorSubject = new EditorSubject(SubjectFactory.CreateNewSubject());
        }
        ShowSubjectEditorDialog = true;
    }

    private async void DeleteSubject(Subject subject)
    {
        var result = await DialogService.AskAsync(Strings.MainView_DeleteSubject_Warning, DialogButton.OkCancel);
        if (result != DialogResult.Ok)
        {
            return;
        }

        // Deletion is by UniqueId, after which the list reloads and the view returns to page one.
        SubjectService.DeleteSubject(subject.UniqueId);
        RefreshSubjects();
    }

    private void OnSubjectEditorDialogClosed(DialogClosedEventArgs args)
    {
        // A false result means the dialog was dismissed, so busy is cleared without reloading the
        // list.
        if (!args.Result)
        {
            ChangeBusyState(false);
            return;
        }
        RefreshSubjects();
    }
}
