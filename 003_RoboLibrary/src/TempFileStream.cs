using System.IO;

namespace RoboLibrary
{
    /// <summary>
    /// A read/write stream over a temporary file that is deleted when the stream is closed;
    /// ObjName names what it holds.
    /// </summary>
    public class TempFileStream : FileStream
    {
        public TempFileStream(string objName, FileShare share, int bufferSize)
            : base(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, share, bufferSize, FileOptions.DeleteOnClose)
        {
            ObjName = objName;
        }

        public string ObjName { get; private set; }
    }
}
