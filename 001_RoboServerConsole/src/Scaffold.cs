using System;
using System.Windows.Forms;
using RoboLibrary;
namespace RoboServerConsole
{
    // SCAFFOLD
    public class CustomSecuritySettings : Form { public CustomSecuritySettings(bool g) { } public string CustomName { get; set; } public string CustomDescription { get; set; } }
    public class FolderBrowserDialogEx { public string RootFolder, SelectedPath; public bool ShowNewFolderButton, ShowEditBox; public DialogResult ShowDialog(IWin32Window o) { return DialogResult.Cancel; } }
}
