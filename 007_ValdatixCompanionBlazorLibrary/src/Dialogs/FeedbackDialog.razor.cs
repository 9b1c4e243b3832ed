using System;
using DRATELIO.Common.Logging.Interface;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using DRATELIO.Common.FeedbackReportingService;
using Valdatix.Companion.Translations;

namespace Valdatix.Companion.BlazorLibrary.Dialogs;

public class FeedbackDialogBase : DialogBase
{
    private int m_rating;
    protected const int MaxCharacters = 1000;

    #region ● Injects

    [Inject] private ILogger Logger { get; set; } = null!;
    [Inject] private IFeedbackReportingService FeedbackService { get; set; } = null!;

    #endregion

    #region ● Properties

    protected bool IsLoading { get; private set; } = false;
    /// <summary>
    /// Setting the rating recomputes whether feedback can be sent.
    /// </summary>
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
    /// async void because it is bound to a UI event; errors are reported through the returned
    /// success flag.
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
        // Sending needs a rating of at least 1 and no request in flight.
        CanSendFeedback = !IsLoading && Rating > 0;
        InvokeAsync(StateHasChanged);
    }
}
