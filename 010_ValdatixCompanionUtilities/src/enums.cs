namespace Valdatix.Companion.Utilities
{
    /// <summary>
    /// Allows to use enums as dialogs buttons
    /// </summary>
    public enum DialogButton
    {
        /// <summary>
        /// Only OK button
        /// </summary>
        Ok,

        /// <summary>
        /// OK and cancel buttons
        /// </summary>
        OkCancel,

        /// <summary>
        /// Yes and No buttons
        /// </summary>
        YesNo,

        /// <summary>
        /// Yes, no and cancel buttons
        /// </summary>
        YesNoCancel,

        /// <summary>
        /// Save and cancel buttons
        /// </summary>
        Save,
    }

    /// <summary>
    /// Allows to use enums as dialog results
    /// </summary>
    public enum DialogResult
    {
        /// <summary>
        /// OK button was pressed
        /// </summary>
        Ok,

        /// <summary>
        /// Cancel button was pressed
        /// </summary>
        Cancel,

        /// <summary>
        /// Yes button was pressed
        /// </summary>
        Yes,

        /// <summary>
        /// No button was selected
        /// </summary>
        No,

        /// <summary>
        /// Save button was pressed
        /// </summary>
        Save,
    }
}
