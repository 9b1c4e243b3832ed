/*
 * Builds the settings dialog by hand with RenderTreeBuilder, as a MatBlazor dialog whose open
 * state is bound both ways to the base class's ShowDialog. BuildRenderTree opens the dialog and
 * passes BuildDialogContent as its content. That method lays out the title, a fixed-height content
 * area filled by BuildSettingsGrid, and a Close button. The grid shows four rows only when
 * GeneralSettingsService is not null: language, export directory, automatic update check, and
 * update search or install. Each row pairs a label-and-description cell with a control cell. Edits
 * go straight into base-class properties and service objects through ValueChanged callbacks.
 */
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Services;
using Valdatix.Companion.Translations;
using System;
using System.Linq.Expressions;

namespace Valdatix.Companion.BlazorLibrary.Dialogs
{
    /// <summary>
    /// A MatBlazor dialog for the settings.
    /// </summary>
    public class SettingsDialog : SettingsDialogBase
    {
        /// <summary>
        /// Each setting row holds two of these span-6 cells, so the label text and its control sit
        /// side by side in the grid row.
        /// </summary>
        private const string HalfCellClass = "mat-layout-grid-cell mat-layout-grid-cell-align-middle mat-layout-grid-cell-span-6";
        private const string LabelStyle = "margin-bottom: 6px; font-weight: bold;";
        private const string DividerStyle = "margin: 8px 0 8px 0; ";

        /// <summary>
        /// Every sequence number is a fixed literal tied to its position in the source, so Blazor's
        /// diff can match frames between renders. Replacing them with computed values or reusing
        /// one position for a different element would break that matching.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MatDialog>(0);
            // With CanBeClosed false, the dialog is not dismissed from outside its content, so the
            // Close button below is the exit shown here.
            builder.AddAttribute(1, "CanBeClosed", false);
            builder.AddAttribute(2, "IsOpen", ShowDialog);
            // The callback writes the dialog's reported open state back into ShowDialog. Because
            // the EventCallback is created with this, the component re-renders after the write.
            builder.AddAttribute(3, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, value => { ShowDialog = value; }));
            // The method group fits the RenderFragment delegate, so MatDialog calls
            // BuildDialogContent whenever it renders its child content.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildDialogContent);
            builder.CloseComponent();
        }

        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MatDialogTitle>(5);
            builder.AddAttribute(6, "Style", "margin-left: 12px; padding-left: 0; min-width: 680px;");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(title => title.AddContent(8, Strings.SettingsView_Header)));
            builder.CloseComponent();
            // These whitespace markup frames reproduce the text nodes a .razor template would emit
            // between elements, so the spacing matches the template form.
            builder.AddMarkupContent(9, "\r\n    ");

            builder.OpenComponent<MatDialogContent>(10);
            // Fixing both min-height and max-height at 465px keeps the dialog the same size
            // whichever variant of the update row is shown.
            builder.AddAttribute(11, "Style", "margin-left: 12px; margin-right: 12px; padding-left: 0; padding-right: 0; min-height: 465px; max-height: 465px;");
            builder.AddAttribute(12, "ChildContent", (RenderFragment)BuildSettingsGrid);
            builder.CloseComponent();
            // Numbering jumps from 12 to 129 because 13 through 128 are taken by
            // BuildSettingsGrid, which keeps every sequence number in this file unique.
            builder.AddMarkupContent(129, "\r\n    ");

            builder.OpenComponent<MatDialogActions>(130);
            builder.AddAttribute(131, "ChildContent", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MatButton>(132);
                // The MouseEventArgs is discarded. Close is a base-class member.
                actions.AddAttribute(133, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => { Close(); }));
                actions.AddAttribute(134, "style", "margin-right:12px;");
                actions.AddAttribute(135, "Raised", true);
                actions.AddAttribute(136, "ChildContent", (RenderFragment)(button => button.AddContent(137, Strings.Common_Close)));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildSettingsGrid(RenderTreeBuilder builder)
        {
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "mat-layout-grid mat-layout-grid-align-left");
            builder.AddAttribute(15, "style", "max-width: 680px");

            // When the service is null, only the empty outer grid div is emitted, and the dialog
            // still shows its title and Close button.
            if (GeneralSettingsService != null)
            {
                // Language
                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "mat-layout-grid-inner");
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", HalfCellClass);
                builder.OpenComponent<MatBody1>(20);
                builder.AddAttribute(21, "style", LabelStyle);
                builder.AddAttribute(22, "ChildContent", (RenderFragment)(label => label.AddContent(23, Strings.SettingsView_Language_Label)));
                builder.CloseComponent();
                builder.AddMarkupContent(24, "\r\n                        ");
                builder.OpenComponent<MatBody2>(25);
                builder.AddAttribute(26, "ChildContent", (RenderFragment)(description => description.AddContent(27, Strings.SettingsView_Language_Description)));
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(28, "\r\n                    ");
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", HalfCellClass);
                builder.OpenComponent<MatSelect<string>>(31);
                builder.AddAttribute(32, "FullWidth", true);
                // Value, ValueChanged and ValueExpression together are what @bind-Value produces.
                // ValueExpression tells the component which member is bound.
                builder.AddAttribute(33, "Value", SelectedLanguageName);
                builder.AddAttribute(34, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { SelectedLanguageName = value; }));
                builder.AddAttribute(35, "ValueExpression", (Expression<Func<string>>)(() => SelectedLanguageName));
                builder.AddAttribute(36, "ChildContent", (RenderFragment)(options =>
                {
                    // Each language gives one option whose value and text are both its NativeName,
                    // so SelectedLanguageName must equal a NativeName for an option to appear
                    // selected. A foreach loop variable is fresh on every pass, so each option
                    // lambda keeps its own language.
                    foreach (LanguageItem language in LanguageProvider.Languages)
                    {
                        options.OpenComponent<MatOption<string>>(37);
                        options.AddAttribute(38, "Value", language.NativeName);
                        options.AddAttribute(39, "ChildContent", (RenderFragment)(option => option.AddContent(40, language.NativeName)));
                        options.CloseComponent();
                    }
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();

                // The same divider style separates every pair of rows, so all gaps between rows
                // are equal.
                builder.OpenComponent<MatDivider>(41);
                builder.AddAttribute(42, "style", DividerStyle);
                builder.CloseComponent();

                // Download path
                builder.OpenElement(43, "div");
                builder.AddAttribute(44, "class", "mat-layout-grid-inner");
                builder.OpenElement(45, "div");
                builder.AddAttribute(46, "class", HalfCellClass);
                builder.OpenComponent<MatBody1>(47);
                builder.AddAttribute(48, "style", LabelStyle);
                builder.AddAttribute(49, "ChildContent", (RenderFragment)(label => label.AddContent(50, Strings.SettingsView_DownloadPath_Label)));
                builder.CloseComponent();
                builder.AddMarkupContent(51, "\r\n                        ");
                builder.OpenComponent<MatBody2>(52);
                builder.AddAttribute(53, "ChildContent", (RenderFragment)(description => description.AddContent(54, Strings.SettingsView_DownloadPath_Description)));
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(55, "\r\n                    ");
                builder.OpenElement(56, "div");
                builder.AddAttribute(57, "class", HalfCellClass);
                builder.OpenComponent<MatTextField<string>>(58);
                // The field is read-only, so the user cannot type a path. A new directory comes
                // from the trailing folder icon, whose click calls ChangeDownloadPath.
                builder.AddAttribute(59, "ReadOnly", true);
                builder.AddAttribute(60, "Icon", "folder_open");
                builder.AddAttribute(61, "TrailingIcon", true);
                builder.AddAttribute(62, "FullWidth", true);
                builder.AddAttribute(63, "IconOnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => { ChangeDownloadPath(); }));
                // Value and ValueChanged point directly at the object returned by
                // GeneralSettingsService.Settings, so a change event writes ExportDirectory there
                // without a local copy.
                builder.AddAttribute(64, "Value", GeneralSettingsService.Settings.ExportDirectory);
                builder.AddAttribute(65, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { GeneralSettingsService.Settings.ExportDirectory = value; }));
                builder.AddAttribute(66, "ValueExpression", (Expression<Func<string>>)(() => GeneralSettingsService.Settings.ExportDirectory));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenComponent<MatDivider>(67);
                builder.AddAttribute(68, "style", DividerStyle);
                builder.CloseComponent();

                // Automatic update check
                builder.OpenElement(69, "div");
                builder.AddAttribute(70, "class", "mat-layout-grid-inner");
                builder.OpenElement(71, "div");
                builder.AddAttribute(72, "class", HalfCellClass);
                builder.OpenComponent<MatBody1>(73);
                builder.AddAttribute(74, "style", LabelStyle);
                builder.AddAttribute(75, "ChildContent", (RenderFragment)(label => label.AddContent(76, Strings.SettingsView_AutomaticUpdateCheck_Label)));
                builder.CloseComponent();
                builder.AddMarkupContent(77, "\r\n                        ");
                builder.OpenComponent<MatBody2>(78);
                builder.AddAttribute(79, "ChildContent", (RenderFragment)(description =>
                {
                    // The date is read each time the description renders. When LastUpdateCheck is
                    // null, the argument is null and string.Format writes it as an empty string.
                    // Otherwise "g" gives the current culture's short date plus short time.
                    DateTime? lastCheck = UpdateDataService.Data.LastUpdateCheck;
                    description.AddContent(80, string.Format(Strings.SettingsView_AutomaticUpdateCheck_Description, lastCheck?.ToString("g")));
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(81, "\r\n                    ");
                builder.OpenElement(82, "div");
                builder.AddAttribute(83, "class", HalfCellClass);
                builder.OpenComponent<MatSlideToggle<bool>>(84);
                // Turning the toggle sets AutomaticCheckEnabled on UpdateDataService.Data. The
                // EventCallback then re-renders, so the Enabled or Disabled text beside it follows
                // on the same pass.
                builder.AddAttribute(85, "Value", UpdateDataService.Data.AutomaticCheckEnabled);
                builder.AddAttribute(86, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { UpdateDataService.Data.AutomaticCheckEnabled = value; }));
                builder.AddAttribute(87, "ValueExpression", (Expression<Func<bool>>)(() => UpdateDataService.Data.AutomaticCheckEnabled));
                builder.CloseComponent();
                builder.AddMarkupContent(88, "\r\n                        ");
                builder.OpenElement(89, "span");
                builder.AddAttribute(90, "style", "margin-left: 6px;");
                // Exactly one of the two labels is emitted, chosen from the flag's value at render
                // time.
                if (UpdateDataService.Data.AutomaticCheckEnabled)
                {
                    builder.OpenElement(91, "span");
                    builder.AddContent(92, Strings.SettingsView_AutomaticUpdateCheck_Enabled);
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(93, "span");
                    builder.AddContent(94, Strings.SettingsView_AutomaticUpdateCheck_Disabled);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenComponent<MatDivider>(95);
                builder.AddAttribute(96, "style", DividerStyle);
                builder.CloseComponent();

                // Update
                builder.OpenElement(97, "div");
                builder.AddAttribute(98, "class", "mat-layout-grid-inner");
                builder.OpenElement(99, "div");
                builder.AddAttribute(100, "class", HalfCellClass);
                builder.OpenComponent<MatBody1>(101);
                builder.AddAttribute(102, "style", LabelStyle);
                builder.AddAttribute(103, "ChildContent", (RenderFragment)(label => label.AddContent(104, Strings.SettingsView_Update_Label)));
                builder.CloseComponent();
                builder.AddMarkupContent(105, "\r\n                        ");
                builder.OpenComponent<MatBody2>(106);
                builder.AddAttribute(107, "ChildContent", (RenderFragment)(description => description.AddContent(108, Strings.SettingsView_Update_Description)));
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(109, "\r\n                    ");
                builder.OpenElement(110, "div");
                builder.AddAttribute(111, "class", HalfCellClass);
                // The update cell has three outcomes. If AvailableUpdate is null or reports no
                // update, and no manual search has run, the search button or spinner shows. If
                // UpdateAvailable is true, the install button shows. For example, a null
                // AvailableUpdate with HasSearchedManually true fails the first test, and null ??
                // false fails the second, giving "no update found".
                if (UpdateDataService.Data.AvailableUpdate?.UpdateAvailable != true && !HasSearchedManually)
                {
                    // While IsSearching is true, the spinner takes the button's place, so a second
                    // search cannot be started from this cell.
                    if (IsSearching)
                    {
                        builder.OpenComponent<MatProgressCircle>(112);
                        builder.AddAttribute(113, "Indeterminate", true);
                        builder.AddAttribute(114, "Size", MatProgressCircleSize.Small);
                        builder.AddAttribute(115, "Style", "margin-right: 20px;");
                        builder.CloseComponent();
                    }
                    else
                    {
                        builder.OpenComponent<MatButton>(116);
                        builder.AddAttribute(117, "Disabled", IsSearching);
                        builder.AddAttribute(118, "Raised", true);
                        // SearchForUpdate is a base-class member. The cell switches to the
                        // spinner, and later to the install button or the no-update text, once the
                        // state it reads changes and the component re-renders.
                        builder.AddAttribute(119, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => { SearchForUpdate(); }));
                        builder.AddAttribute(120, "ChildContent", (RenderFragment)(button => button.AddContent(121, Strings.SettingsView_Update_SearchButton_Content)));
                        builder.CloseComponent();
                    }
                }
                else if (UpdateDataService.Data.AvailableUpdate?.UpdateAvailable ?? false)
                {
                    builder.OpenComponent<MatButton>(122);
                    builder.AddAttribute(123, "Raised", true);
                    // The dialog does not install anything itself. It only calls
                    // UpdateService.RaiseUpdateInstallationRequest.
                    builder.AddAttribute(124, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => { UpdateService.RaiseUpdateInstallationRequest(); }));
                    builder.AddAttribute(125, "ChildContent", (RenderFragment)(button => button.AddContent(126, Strings.SettingsView_Update_InstallUpdateButton_Content)));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenElement(127, "p");
                    builder.AddContent(128, Strings.SettingsView_Update_NoUpdateFound);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
            }

            // This closes the grid div opened at the top of the method. It sits outside the
            // service check so the element stays balanced whether or not the rows were emitted.
            builder.CloseElement();
        }
    }
}
