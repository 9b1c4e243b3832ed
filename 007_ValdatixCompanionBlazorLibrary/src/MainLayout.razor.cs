/*
 * Code-behind for the main layout: flags drive the settings, feedback, about and update dialogs,
 * menu handlers close the options menu before raising a flag, and after the first render an
 * update-service subscription swaps the settings dialog for the update dialog.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MatBlazor;
using Valdatix.Companion.Services.Updates;
using Valdatix.Companion.Translations;
using Valdatix.Companion.Utilities;

namespace Valdatix.Companion.BlazorLibrary
{
    public partial class MainLayout
    {
        [Inject]
        public AutomaticUpdateService AutomaticUpdateService { get; set; }

        MatIconButton OptionsMenuButton;
        BaseMatMenu OptionsMenu;

        bool ShowSettingsDialog { get; set; }
        bool ShowFeedbackDialog { get; set; }
        bool ShowAboutDialog { get; set; }
        bool ShowUpdateDialog { get; set; }


        protected override void OnAfterRender(bool firstRender)
        {
            // Subscribing only on the first render keeps later renders from attaching the handler
            // again.
            if (!firstRender)
            {
                return;
            }

            AutomaticUpdateService.UpdateInstallationRequested += () =>
            {
                // The event may fire outside the renderer's context, so changes go through
                // InvokeAsync and StateHasChanged re-renders.
                InvokeAsync(() =>
                {
                    ShowSettingsDialog = false;
                    ShowUpdateDialog = true;

                    StateHasChanged();
                });
            };
        }

        void OpenMenu(MouseEventArgs e)
        {
            // The menu anchors to the button's element reference.
            OptionsMenu.OpenAsync(OptionsMenuButton.Ref);
        }

        void CloseMenu()
        {
            OptionsMenu.CloseAsync();
        }

        void OpenSettingsDialog(MouseEventArgs e)
        {
            CloseMenu();
            ShowSettingsDialog = true;
        }


        void OpenFeedbackDialog(MouseEventArgs e)
        {
            CloseMenu();
            ShowFeedbackDialog = true;
        }

        void OpenAboutDialog(MouseEventArgs e)
        {
            CloseMenu();
            ShowAboutDialog = true;
        }
    }
}
