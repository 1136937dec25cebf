/*
 * Owns a set of temporary file streams. Disposing the list closes each stream, which deletes its
 * file, and then empties the list.
 */
using System;
using System.Collections.Generic;

namespace RoboLibrary
{
    public class TempFileStreamList : List<TempFileStream>, IDisposable
    {
        public void Dispose()
        {
            foreach (TempFileStream stream in this)
            {
                stream.Dispose();
            }
            Clear();
        }
    }
}
