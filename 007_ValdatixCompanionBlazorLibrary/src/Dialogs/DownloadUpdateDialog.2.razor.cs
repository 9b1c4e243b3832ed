using System;
using AutoUpdateService.Common;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Valdatix.Companion.Translations;

namespace Valdatix.Companion.BlazorLibrary.Dialogs
{
    /// <summary>
    /// A class for displaying the application update.
    /// </summary>
    public class DownloadUpdateDialog : DownloadUpdateDialogBase
    {
        /// <summary>
        /// Builds the dialog by hand with the render tree builder. Sequence numbers are fixed per
        /// call site so the diff algorithm can match frames between renders; keep them unique and
        /// stable when editing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MatDialog>(0);
            // The user cannot dismiss this dialog; it closes only when ShowDialog is set false.
            builder.AddAttribute(1, "CanBeClosed", false);
            builder.AddAttribute(2, "IsOpen", ShowDialog);
            // Two-way binding: if the dialog reports a change of IsOpen, it is written back to
            // ShowDialog.
            builder.AddAttribute(3, "IsOpenChanged",
                EventCallback.Factory.Create<bool>(this, new Action<bool>(value => { ShowDialog = value; })));
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<MatDialogTitle>(5);
                dialog.AddAttribute(6, "Style", "margin-left: 12px; padding-left: 0; min-width: 650px;");
                dialog.AddAttribute(7, "ChildContent", (RenderFragment)(title =>
                {
                    title.AddContent(8, Strings.DownloadUpdateView_Header);
                }));
                dialog.CloseComponent();

                dialog.OpenComponent<MatDialogContent>(9);
                dialog.AddAttribute(10, "Style", "margin-left: 12px; margin-right: 12px; padding-left: 0; padding-right: 0;");
                dialog.AddAttribute(11, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MatProgressBar>(12);
                    // While IsInitializing is true the bar animates without a value; once false,
                    // DownloadProgress drives it.
                    content.AddAttribute(13, "IsIndeterminate", IsInitializing);
                    content.AddAttribute(14, "IsIndeterminateChanged",
                        EventCallback.Factory.Create<bool>(this, new Action<bool>(value => { IsInitializing = value; })));
                    content.AddAttribute(15, "Progress", DownloadProgress);
                    // Keeps DownloadProgress in step if the progress bar itself reports a new
                    // value.
                    content.AddAttribute(16, "ProgressChanged",
                        EventCallback.Factory.Create<double>(this, new Action<double>(value => { DownloadProgress = value; })));
                    content.CloseComponent();

                    content.AddMarkupContent(17, "<br>");

                    content.OpenComponent<MatBody2>(18);
                    content.AddAttribute(19, "ChildContent", (RenderFragment)(body =>
                    {
                        body.AddContent(20, Strings.DownloadUpdateView_Footer);
                    }));
                    content.CloseComponent();
                }));
                dialog.CloseComponent();
            }));
            builder.CloseComponent();
        }
	}
}
