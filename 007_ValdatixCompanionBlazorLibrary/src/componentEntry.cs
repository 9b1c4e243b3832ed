/*
 * Serves as a base for Blazor dialog components, keeping a two-way bound ShowDialog flag in step
 * with the parent and reporting how the dialog closed. Setting the flag notifies ShowDialogChanged
 * and, on opening, runs the OnDialogOpened hook. Close raises DialogClosed before hiding the
 * dialog and re-rendering.
 */
using System;
using Microsoft.AspNetCore.Components;

namespace Valdatix.Companion.BlazorLibrary
{
    public class DialogBase : Microsoft.AspNetCore.Components.ComponentBase
    {
        [Inject]
        protected MatBlazor.IMatToaster Toaster { get; set; }

        private bool m_showDialog;

        [Parameter]
        public bool ShowDialog
        {
            get
            {
                return m_showDialog;
            }
            set
            {
                // Returning on an unchanged value stops the parent's echoed binding from
                // re-raising ShowDialogChanged or re-running OnDialogOpened on each render.
                if (value == m_showDialog)
                {
                    return;
                }

                m_showDialog = value;

                ShowDialogChanged.InvokeAsync(value);

                if (value)
                {
                    OnDialogOpened();
                }
            }
        }

        [Parameter]
        public EventCallback<bool> ShowDialogChanged { get; set; }

        [Parameter]
        public EventCallback<DialogClosedEventArgs> DialogClosed { get; set; }
        protected virtual void OnDialogOpened() { }

        protected void Close()
        {
            // This overload always reports a false result with no parameter.
            DialogClosed.InvokeAsync(new DialogClosedEventArgs(false));

            // Going through the setter rather than the field notifies the parent so its bound
            // value also becomes false.
            ShowDialog = false;

            StateHasChanged();
        }

        protected void Close(bool result, object parameter = null)
        {
            DialogClosed.InvokeAsync(new DialogClosedEventArgs(result, parameter));

            ShowDialog = false;

            StateHasChanged();
        }
    }
}

namespace Valdatix.Companion.BlazorLibrary
{
    public class DialogClosedEventArgs : EventArgs
    {
        public DialogClosedEventArgs(bool result, object parameter = null)
        {
            Result = result;
            Parameter = parameter;
        }

        public bool Result { get; }

        public object Parameter { get; }
    }
}
