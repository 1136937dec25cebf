/*
 * Per-key outcome record of an import: name, flags and error message.
 */
namespace RoboLibrary
{
    public class ImportKeyInfo
    {
        public string name;
        public bool testbefore;
        public bool success;
        public bool nopwprovided;
        public string errmsg;
    }
}
