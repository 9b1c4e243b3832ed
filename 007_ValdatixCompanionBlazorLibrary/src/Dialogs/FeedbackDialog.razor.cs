/*
 * Collects a rating of up to five and a comment, then sends both through
 * IFeedbackReportingService. The Rating setter and SetIsLoading both call Refresh, which
 * recomputes CanSendFeedback. The send button is therefore enabled only with a rating above zero
 * and no send in progress. On success the dialog closes and a toast confirms the send; on failure
 * a localized error appears under the comment and the exception is logged.
 */
using System;
using DRATELIO.Common.Logging.Interface;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using DRATELIO.Common.FeedbackReportingService;
using Valdatix.Companion.Translations;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Valdatix.Companion.Utilities;

namespace Valdatix.Companion.BlazorLibrary.Dialogs;

public class FeedbackDialogBase : DialogBase
{
    /// <summary>
    /// A backing field, so that assigning Rating, from code or from the rating control, also runs
    /// Refresh.
    /// </summary>
    private int m_rating;
    /// <summary>
    /// Used both as the text field's counter limit and as its MaxLength.
    /// </summary>
    protected const int MaxCharacters = 1000;

    #region ● Injects

    [Inject] private ILogger Logger { get; set; } = null!;
    [Inject] private IFeedbackReportingService FeedbackService { get; set; } = null!;

    #endregion

    #region ● Properties

    protected bool IsLoading { get; private set; } = false;
    protected int Rating
    {
        get => m_rating;
        set
        {
            m_rating = value;
            Refresh();
        }
    }
    protected string Comment { get; set; } = null!;
    protected string? DescriptionHelperText { get; set; }
    protected bool CanSendFeedback { get; private set; } = false;
    protected string? ErrorMessage { get; private set; }

    #endregion

    /// <summary>
    /// Resets the form on every opening. Setting Rating to 0 also runs Refresh, which disables
    /// sending until the user picks a rating.
    /// </summary>
    protected override void OnDialogOpened()
    {
        base.OnDialogOpened();
        Rating = 0;
        Comment = string.Empty;
        ErrorMessage = string.Empty;
    }

    protected void Cancel()
    {
        Close();
    }

    /// <summary>
    /// Clears the previous error and sets the loading state, which disables both buttons while
    /// SendAsync runs. The dialog closes only when the send succeeds; on failure it stays open with
    /// the error text.
    /// </summary>
    protected async void SendFeedback()
    {
        ErrorMessage = string.Empty;
        SetIsLoading(true);
        (bool success, Exception? exception) = await FeedbackService.SendAsync(Rating, Comment);
        if (!success)
        {
            ErrorMessage = Strings.FeedbackView_Message_Error;
            Logger.LogError(GetType(), "Error while trying to send feedback", exception!);
        }

        // Loading is cleared before the success check, so a failed send re-enables the buttons and
        // the user can retry.
        SetIsLoading(false);
        if (success)
        {
            Close();
            Toaster.Add(Strings.FeedbackView_Message_Success, MatToastType.Info);
        }
    }

    private void SetIsLoading(bool isLoading)
    {
        IsLoading = isLoading;
        Refresh();
    }

    private void Refresh()
    {
        // Example: rating 3 and not loading gives true; rating 0, or a send in progress, gives
        // false.
        CanSendFeedback = !IsLoading && Rating > 0;
        InvokeAsync(StateHasChanged);
    }
}

/// <summary>
/// A class for displaying the feedback.
/// </summary>
public partial class FeedbackDialog : FeedbackDialogBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MatDialog>(0);
        builder.AddAttribute(1, "CanBeClosed", false);
        builder.AddAttribute(2, "IsOpen", ShowDialog);
        builder.AddAttribute(3, "IsOpenChanged",
            EventCallback.Factory.Create<bool>(this, new Action<bool>(value => { ShowDialog = value; })));
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(dialog =>
        {
            dialog.OpenComponent<MatDialogTitle>(5);
            dialog.AddAttribute(6, "Style", "margin-left: 12px; padding-left: 0; min-width: 450px;");
            dialog.AddAttribute(7, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(8, Strings.FeedbackView_Header);
            }));
            dialog.CloseComponent();

            dialog.OpenComponent<MatDialogContent>(9);
            dialog.AddAttribute(10, "Style", "margin-left: 12px; margin-right: 12px; padding-left: 0; padding-right: 0;");
            dialog.AddAttribute(11, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(12, "p");
                content.AddAttribute(13, "class", "mat-body2");
                content.AddContent(14, string.Format(Strings.FeedbackView_Description, ApplicationInfo.ApplicationName));
                content.CloseElement();

                content.OpenComponent<MudRating>(15);
                // The rating control offers up to five; the 0 set on opening means nothing is
                // chosen and keeps sending disabled.
                content.AddAttribute(16, "MaxValue", 5);
                content.AddAttribute(17, "Size", Size.Large);
                content.AddAttribute(18, "SelectedValue", Rating);
                content.AddAttribute(19, "SelectedValueChanged",
                    EventCallback.Factory.Create<int>(this, new Action<int>(value => { Rating = value; })));
                content.CloseComponent();

                content.AddMarkupContent(20, "<br><br>");

                content.OpenElement(21, "p");
                content.AddAttribute(22, "class", "mat-body2");
                content.AddContent(23, Strings.FeedbackView_Comment_Description);
                content.CloseElement();

                content.OpenElement(24, "div");
                content.AddAttribute(25, "class", "text-field-container");
                content.OpenComponent<MudTextField<string>>(26);
                content.AddAttribute(27, "Variant", Variant.Outlined);
                content.AddAttribute(28, "Lines", 10);
                content.AddAttribute(29, "Counter", (int?)MaxCharacters);
                content.AddAttribute(30, "MaxLength", MaxCharacters);
                // Immediate makes the text field update Comment on each keystroke rather than only
                // when the field loses focus.
                content.AddAttribute(31, "Immediate", true);
                content.AddAttribute(32, "Label", Strings.FeedbackView_Comment_Label);
                content.AddAttribute(33, "Value", Comment);
                content.AddAttribute(34, "ValueChanged",
                    EventCallback.Factory.Create<string>(this, new Action<string>(value => { Comment = value; })));
                content.CloseComponent();
                content.CloseElement();

                content.OpenElement(35, "p");
                content.AddAttribute(36, "class", "error");
                content.AddAttribute(37, "style", "margin-top: 16px;");
                content.AddContent(38, ErrorMessage);
                // The trailing no-break space keeps the error paragraph one line tall even while
                // ErrorMessage is empty.
                content.AddContent(39, "\u00A0");
                content.CloseElement();
            }));
            dialog.CloseComponent();

            dialog.OpenComponent<MatDialogActions>(40);
            dialog.AddAttribute(41, "ChildContent", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MatButton>(42);
                actions.AddAttribute(43, "Disabled", IsLoading);
                actions.AddAttribute(44, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, new Action<MouseEventArgs>(e => { Cancel(); })));
                actions.AddAttribute(45, "style", "margin-right:10px;");
                actions.AddAttribute(46, "ChildContent", (RenderFragment)(button =>
                {
                    button.AddContent(47, Strings.Common_Cancel);
                }));
                actions.CloseComponent();

                actions.OpenComponent<MatButton>(48);
                actions.AddAttribute(49, "Disabled", !CanSendFeedback);
                actions.AddAttribute(50, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, new Action<MouseEventArgs>(e => { SendFeedback(); })));
                actions.AddAttribute(51, "style", "margin-right:12px;");
                actions.AddAttribute(52, "Raised", true);
                actions.AddAttribute(53, "ChildContent", (RenderFragment)(button =>
                {
                    button.AddContent(54, Strings.FeedbackView_SendButton_Content);
                }));
                actions.CloseComponent();
            }));
            dialog.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
