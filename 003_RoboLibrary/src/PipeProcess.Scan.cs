using System;

namespace RoboLibrary
{
    public abstract partial class PipeProcess
    {
        /// <summary>
        /// Multiplied by the lowest set bit of a zero-byte mask, its top six bits index dbj8,
        /// which gives that byte's position in the word.
        /// </summary>
        private const ulong DeBruijn = 0x01E9D1E1984828C0UL;

        /// <summary>
        /// Makes a single attempt to open the pipe.
        /// </summary>
        public bool ConnectPipe()
        {
            return ConnectPipe(0);
        }

        /// <summary>
        /// The index of the first byte equal to b in p[offset] to p[offset + count - 1], or -1.
        /// Looks at eight bytes at a time where the words are aligned.
        /// </summary>
        private static unsafe int IndexOfByte(byte* p, byte b, int offset, int count)
        {
            int i = offset;
            int end = offset + count;
            if (BitConverter.IsLittleEndian)
            {
                for (; i < end && ((long)(p + i) & 7) != 0; i++)
                {
                    if (p[i] == b)
                    {
                        return i;
                    }
                }

                ulong pattern = 0x0101010101010101UL * b;
                for (; i + 8 <= end; i += 8)
                {
                    ulong v = *(ulong*)(p + i) ^ pattern;
                    ulong zero = (v - 0x0101010101010101UL) & ~v & 0x8080808080808080UL;
                    if (zero != 0)
                    {
                        return i + dbj8[((zero & (~zero + 1)) * DeBruijn) >> 58];
                    }
                }
            }

            for (; i < end; i++)
            {
                if (p[i] == b)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
