using System.Collections.Generic;
using System.Data.Common;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FileDialogExtenders
{
    #region Interop stuff...

    /// <summary>
    /// Where the add-on window is placed relative to the dialog's own controls.
    /// </summary>
    public enum AddonWindowLocation
    {
        BottomRight,
        Right,
        Bottom
    }


    /// <summary>
    /// Child control ids in the standard Open/Save dialog, used to find and move those controls.
    /// They must match the ids the common dialog assigns.
    /// </summary>
    internal enum ControlsId
    {
        /// <summary>
        /// The same control serves as Open or Save, so match it by id, not by its caption.
        /// </summary>
        ButtonOk = 0x0001,   // Ok button in the Save/Open file dialog; button's title with the value depending on the file dialog type
        ButtonCancel = 0x0002,   // Cancel button in the Save/Open file dialog
        ButtonHelp = 0x040E,   // Help button in the Save/Open file dialog
        GroupFolder = 0x0440,   // Read-only edit field showing the path for saving file/selecting file for opening
        LabelFileType = 0x0441,   // "File type" static label in the Save/Open file dialog
        LabelFileName = 0x0442,   // "File name" static label in the Save/Open file dialog
        LabelLookIn = 0x0443,   // "Look at" static label in the Open file dialog
        /// <summary>
        /// The list view's host window; its contents are recreated when the folder changes, so look
        /// it up again rather than caching it.
        /// </summary>
        DefaultView = 0x0461,   // List with the directory content in the Open file dialog
        LeftToolBar = 0x04A0,   // Left-side pane in the Save/Open file dialog, with shortcuts
        ComboFileName = 0x047C,   // Combo containing the name of the file to save/open
        ComboFileType = 0x0470,   // Combo containing the type of the file to save/open
        ComboFolder = 0x0471,   // Combo containing folder where to save/folder where to look for the file to open
        CheckBoxReadOnly = 0x0410,   // Checkbox "Read-only", in the Open file dialog
    }

    #endregion
}
