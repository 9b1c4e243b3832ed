/*
 * Backs a dialog that edits a subject through an EditorSubject wrapper. On save, it either updates
 * an existing subject or adds a new one through ISubjectService, depending on EditMode.
 */
using Microsoft.AspNetCore.Components;
using Valdatix.Companion.Declarations;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Services;
using System;

namespace Valdatix.Companion.BlazorLibrary.Dialogs;

public class SubjectEditorDialogBase
    : DialogBase
{
    #region Properties

    #region Services

    [Inject]
    private ISubjectService SubjectService { get; set; }

    #endregion

    [Parameter]
    public bool EditMode { get; set; }

    [Parameter]
    public EditorSubject EditorSubject { get; set; }

    public DateTime MinDateOfBirth => EditorSubject.MinDateOfBirth;

    public DateTime MaxDateOfBirth => EditorSubject.MaxDateOfBirth;

    /// <summary>
    /// Saving needs entered information and no validation error.
    /// </summary>
    protected bool CanSave => EditorSubject.HasInfos() && !EditorSubject.HasError();

    #endregion

    #region Events

    protected override void OnAfterRender(bool firstRender)
    {
        // After the first render, the editor is replaced with one that wraps a newly created
        // subject.
        if (!firstRender)
        {
            return;
        }

        ResetSubject();
    }

    #endregion

    #region Methods

    protected void Cancel()
    {
        ResetSubject();
        Close();
    }

    protected void SaveChanges()
    {
        if (EditMode)
        {
            SubjectService.UpdateSubject(EditorSubject.GetSubject());
        }
        else
        {
            SubjectService.AddSubject(EditorSubject.GetSubject());
        }

        // Resetting before closing leaves a blank editor for the next use. This path closes with
        // true, whereas Cancel calls Close with no argument.
        ResetSubject();
        Close(true);
    }

    private void ResetSubject() => EditorSubject = new EditorSubject(SubjectFactory.CreateNewSubject());

    #endregion
}
