using System;
using System.Windows.Forms;
using RoboLibrary;
namespace RoboServerConsole
{
    // SCAFFOLD
    public class AboutRoboFTPServer : Form { }
    public class ChooseSSHKey : Form { public static int KeyBits(string p) { return 0; } }
    public class ExportSettings : Form { public ExportSettings(IConfigManager r, string p) { } public ConfigScope Destination { get; set; } }
}
