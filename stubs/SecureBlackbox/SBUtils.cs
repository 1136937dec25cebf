// Stand-in for SecureBlackbox unit SBUtils: the component base classes, end-of-line markers, the
// common events, byte and string helpers and the licence calls. No licence key can be set in this
// stand-in, so CheckLicenseKey finds none and GetLicense grants no licence type.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SBUtils
{
    public class TSBComponentBase
    {
    }

    public enum TSBEOLMarker
    {
        eolCRLF,
        eolCR,
        eolLF,
        eolNone
    }

    public delegate void TSBProgressEvent(object Sender, long Total, long Current, ref bool Cancel);

    public delegate void TNotifyEvent(object Sender);

    public class TSBDisposableBase : IDisposable
    {
        protected internal bool FDisposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected internal virtual void Dispose(bool Disposing)
        {
            FDisposed = true;
        }
    }

    public class TSBControlBase : TSBDisposableBase
    {
    }

    public enum TSBLicenseType
    {
        ctAS = 21
    }

    public struct TSBLicenseTypes
    {
        private ulong types;

        public static bool op_In(TSBLicenseType Type, TSBLicenseTypes Types)
        {
            return (Types.types & (1ul << (int)Type)) != 0;
        }
    }

    public class ESecureBlackboxError : Exception
    {
        public ESecureBlackboxError(string Message) : base(Message)
        {
        }
    }

    public static class __Global
    {
        public static readonly byte[] EmptyBuffer = new byte[0];

        public static void CheckLicenseKey()
        {
        }

        public static TSBLicenseTypes GetLicense()
        {
            return default(TSBLicenseTypes);
        }

        public static int GetVersion()
        {
            return 0;
        }

        public static string GetUserName()
        {
            return "";
        }

        public static string GetCompanyName()
        {
            return "";
        }

        public static string StringOfBytes(byte[] Bytes)
        {
            if (Bytes == null)
            {
                return "";
            }
            StringBuilder result = new StringBuilder(Bytes.Length);
            foreach (byte b in Bytes)
            {
                result.Append((char)b);
            }
            return result.ToString();
        }

        public static byte[] BytesOfString(string Value)
        {
            if (Value == null)
            {
                return EmptyBuffer;
            }
            byte[] result = new byte[Value.Length];
            for (int i = 0; i < Value.Length; i++)
            {
                result[i] = (byte)Value[i];
            }
            return result;
        }

        public static void FreeAndNil(ref object Obj)
        {
            IDisposable disposable = Obj as IDisposable;
            Obj = null;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        public static void SetLength<T>(ref T[] Array, int Length)
        {
            if (Array == null)
            {
                Array = new T[Length];
            }
            else
            {
                System.Array.Resize(ref Array, Length);
            }
        }

        public static void SetLength(ref string Value, int Length)
        {
            Value = (Value ?? "").PadRight(Length, '\0').Substring(0, Length);
        }

        public static byte[] CloneArray(byte[] Source)
        {
            return Source == null ? null : (byte[])Source.Clone();
        }

        public static long Min(long A, long B)
        {
            return Math.Min(A, B);
        }

        public static string IntToStr(int Value)
        {
            return Value.ToString();
        }

        public static int StrToIntDef(string Value, int Default)
        {
            int result;
            return int.TryParse(Value, out result) ? result : Default;
        }

        public static string Base64EncodeString(string Value, bool WrapLines)
        {
            return Convert.ToBase64String(BytesOfString(Value), WrapLines ? Base64FormattingOptions.InsertLineBreaks : Base64FormattingOptions.None);
        }

        public static string Base64DecodeString(string Value)
        {
            return StringOfBytes(Convert.FromBase64String(Value.Trim()));
        }

        public static byte[] StructureToByteArray(object Structure)
        {
            byte[] result = new byte[Marshal.SizeOf(Structure)];
            IntPtr buffer = Marshal.AllocHGlobal(result.Length);
            try
            {
                Marshal.StructureToPtr(Structure, buffer, false);
                Marshal.Copy(buffer, result, 0, result.Length);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return result;
        }
    }
}
