namespace Valdatix.Companion.BlazorLibrary.Dialogs;

public partial class AboutDialog
    : AboutDialogBase
{
}
