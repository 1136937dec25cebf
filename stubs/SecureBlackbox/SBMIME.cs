// Stand-in for SecureBlackbox unit SBMIME: reading the header of a MIME entity from a stream. The
// unit's header, part and charset classes are in LicensedUnits.cs.
using System.IO;

namespace SBMIME
{
    public static class __Global
    {
        public static byte[] GetHeaderFromStream(Stream Stream)
        {
            MemoryStream header = new MemoryStream();
            MemoryStream line = new MemoryStream();
            int b;
            while ((b = Stream.ReadByte()) >= 0)
            {
                line.WriteByte((byte)b);
                if (b != '\n')
                {
                    continue;
                }
                long length = line.Length;
                if (length == 1 || (length == 2 && line.GetBuffer()[0] == '\r'))
                {
                    return header.ToArray();
                }
                line.WriteTo(header);
                line.SetLength(0);
            }
            line.WriteTo(header);
            return header.ToArray();
        }
    }
}
