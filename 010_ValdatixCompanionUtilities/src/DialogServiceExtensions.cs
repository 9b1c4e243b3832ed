/*
 * Lets callers ask a MatBlazor dialog with a preset button set and get a DialogResult back. The
 * set maps to localized labels, the dialog returns the clicked label, and that label is mapped
 * back to its result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MatBlazor;
using Valdatix.Companion.Translations;

namespace Valdatix.Companion.Utilities;

public static class DialogServiceExtensions
{
    /// <summary>
    /// Save pairs the Save label with Cancel, so it can answer either Save or Cancel.
    /// </summary>
    private static readonly IDictionary<DialogButton, string[]> m_buttonsDictionary = new Dictionary<DialogButton, string[]>()
    {
        { DialogButton.Ok, new[] { Strings.Common_Ok } },
        { DialogButton.OkCancel, new[] { Strings.Common_Ok, Strings.Common_Cancel } },
        { DialogButton.YesNo, new[] { Strings.Common_Yes, Strings.Common_No } },
        { DialogButton.YesNoCancel, new[] { Strings.Common_Yes, Strings.Common_No, Strings.Common_Cancel } },
        { DialogButton.Save, new[] { Strings.Common_Save, Strings.Common_Cancel } }
    };

    /// <summary>
    /// Labels are read once at type initialization. The reverse lookup needs each label text to be
    /// distinct, since a duplicate key makes the initializer throw.
    /// </summary>
    private static readonly IDictionary<string, DialogResult> m_resultsDictionary = new Dictionary<string, DialogResult>()
    {
        { Strings.Common_Ok, DialogResult.Ok },
        { Strings.Common_Cancel, DialogResult.Cancel },
        { Strings.Common_Yes, DialogResult.Yes },
        { Strings.Common_No, DialogResult.No },
        { Strings.Common_Save, DialogResult.Save },
    };

    public static async Task<DialogResult> AskAsync(this IMatDialogService dialogService, string message, DialogButton buttons)
    {
        var result = await dialogService.AskAsync<string>(message, m_buttonsDictionary[buttons]);

        // A returned value that is not one of the labels, such as null, makes the indexer throw.
        return m_resultsDictionary[result];
    }
}
