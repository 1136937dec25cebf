/*
 * Connects to a named pipe whose path is a fixed prefix plus the process name, reads it
 * asynchronously as UTF-8 lines, and turns lines carrying a dashboard marker into status updates
 * for a subclass. ConnectPipe must run first, because it sets the stream that BeginRead and
 * ProcessBuffer read from. Each completed read with data calls ProcessBuffer, which handles whole
 * lines and starts the next read while m_bRun is set. An optional one-shot timer is pushed back on
 * each chunk read. End of stream and read errors go to PipeExceptionHandler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Pipes;
using System.IO;
using Microsoft.Win32.SafeHandles;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Common.Logging;

namespace RoboLibrary
{
    public abstract partial class PipeProcess : IDisposable
    {
        protected readonly ILog logger = LogManager.GetLogger<PipeProcess>();
        protected string name;
        /// <summary>
        /// Read-only stream over the pipe handle, null before ConnectPipe and after Dispose;
        /// PipeExceptionHandler uses null to tell a closed pipe from a broken one.
        /// </summary>
        protected Stream pipe;
        /// <summary>
        /// Holds the exception that ended the last failed ConnectPipe attempt; it is cleared at the
        /// start of each attempt.
        /// </summary>
        protected Exception m_Failure;
        /// <summary>
        /// Optional window that echoes every raw line; the reference is dropped once PrintLine
        /// returns false.
        /// </summary>
        private LogView m_LogView;
        private byte[] buffer;
        /// <summary>
        /// Counts the bytes of an unfinished line kept at the start of buffer between reads; the
        /// next read appends after them.
        /// </summary>
        private int offset;

        /// <summary>
        /// Set by ConnectPipe and cleared by Dispose or a failed connect; it gates the retry loop
        /// and whether ProcessBuffer starts another read.
        /// </summary>
        protected bool m_bRun;

        /// <summary>
        /// One-shot timer that ProcessBuffer pushes back by m_nNato milliseconds whenever data
        /// arrives, so it fires only after a silent period.
        /// </summary>
        protected System.Threading.Timer m_tNato;
        protected int m_nNato;

        /// <summary>
        /// Read by IndexOfByte, which maps the lowest set bit of a zero-byte mask to that byte's
        /// index through it.
        /// </summary>
        static readonly sbyte[] dbj8 = new sbyte[64] {
            7,-1,-1,-1,-1, 5,-1,-1,-1, 4,-1,-1,-1,-1,-1,-1,
            -1,-1,-1,-1,-1,-1,-1,-1, 6,-1,-1,-1,-1,-1,-1,-1,
            -1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,
            -1,-1,-1, 3,-1,-1,-1,-1,-1,-1, 1,-1, 2, 0,-1,-1
        };
        /// <summary>
        /// The name becomes the suffix of the pipe path and the title of the log window.
        /// </summary>
        public PipeProcess(string tname)
        {
            name = tname;
            pipe = null;
            m_LogView = null;
        }

        /// <summary>
        /// Called from read callbacks and pool threads as well as the caller's thread, so overrides
        /// must cope with cross-thread calls.
        /// </summary>
        protected abstract void UpdateStatus(string message,string status);

        /// <summary>
        /// Only the newest window receives lines, since m_LogView is overwritten.
        /// </summary>
        public void ViewLog(IWin32Window owner)
        {
            LogView lv = new LogView(name);
            lv.Show(owner);
            m_LogView = lv;
        }

        public void Dispose()
        {
            // Cleared first so that a read completing during teardown does not queue another read,
            // and a pending connect loop stops retrying.
            m_bRun = false;

            if (m_LogView != null)
            {
                m_LogView.Dispose();
                m_LogView = null;
            }

            if (pipe != null)
            {
                // The field is nulled before disposing, so PipeExceptionHandler, raised by the
                // aborted read, sees a closed pipe and logs nothing.
                Stream p = pipe;
                pipe = null;
                p.Dispose();
            }
        }

        public bool ConnectPipe(int nTimeout)
        {
            // A previous connection is closed first so only one stream is live.
            if (pipe != null)
            {
                Stream ps = pipe;
                pipe = null;
                ps.Dispose();
            }

            m_bRun = true;
            m_Failure = null;

            // Sets the deadline: a negative timeout waits until m_bRun is cleared, zero allows one
            // attempt, and a positive one adds seconds, so ConnectPipe(30) keeps retrying a
            // missing pipe for about 30 seconds.
            DateTime dlTimeout = DateTime.Now;
            if (nTimeout < 0)
            {
                dlTimeout = DateTime.MaxValue;
            }
            else if (nTimeout > 0)
            {
                dlTimeout = dlTimeout.AddSeconds(nTimeout);
            }

            try
            {
                string tPath = @"\\.\pipe\Robo-FTP" + name;

                SafeFileHandle handle = null;

                do
                {
                    // Opens the client end of the pipe; the loop repeats until a valid handle
                    // comes back or an error case throws.
                    handle = Win32.CreateFile(tPath,
                       0x80000000,
                       FileShare.ReadWrite,
                       IntPtr.Zero,
                       FileMode.Open,
                       0,
                       IntPtr.Zero);

                    if (handle.IsInvalid)
                    {
                        switch (Marshal.GetLastWin32Error())
                        {
                            case Win32.ERROR_FILE_NOT_FOUND:
                                // The server has not created the pipe yet, so the loop spins with
                                // a yield until the deadline passes or m_bRun is cleared.
                                if (m_bRun && dlTimeout > DateTime.Now)
                                {
                                    Thread.Yield();
                                }
                                else
                                {
                                    throw new FileNotFoundException("File " + tPath + " not found");
                                }
                                break;

                            case Win32.ERROR_PATH_NOT_FOUND:
                                if (m_bRun && dlTimeout > DateTime.Now)
                                {
                                    Thread.Yield();
                                }
                                else
                                {
                                    throw new FileNotFoundException("Path " + tPath + " not found");
                                }
                                break;

                            case Win32.ERROR_PIPE_BUSY:
                                // All server instances are in use, so it waits for one with the
                                // timeout in milliseconds; 30 seconds becomes 30000.
                                if (!m_bRun || !Win32.WaitNamedPipe(tPath, (uint)(nTimeout * 1000)))
                                {
                                    throw new TimeoutException("Timeout waiting on " + tPath);
                                }
                                break;

                            default:
                                throw new Win32Exception();
                        }
                    }
                } while (handle.IsInvalid);

                UpdateStatus("Task Running", "good");
                // The stream takes ownership of the handle and closes it when disposed.
                pipe = new FileStream(handle, FileAccess.Read);
                return true;
            }
            catch (FileNotFoundException fnf)
            {
                // A pipe that never appeared is recorded without changing the shown status.
                m_Failure = fnf;
            }
            catch (Exception ex)
            {
                UpdateStatus(ex.Message, "bad");
                m_Failure = ex;
            }

            // Reached only on failure; clearing m_bRun keeps any read chain from going on.
            m_bRun = false;
            return false;
        }

        /// <summary>
        /// Worked example: "  DASHBOARDMSGOUTPUT Copying /status=good|7" gives outtxt "Copying
        /// /status=good|7". That is cut at the last '|' to "Copying /status=good", which yields msg
        /// "Copying" and status "good". Lines without the marker only reach the log window.
        /// </summary>
        protected void MessageHandler(string pipe_in)
        {
            int ix;
            int ix2;

            string txt;
            string outtxt;
            string msg;
            string status;

            string messageMarker = "DASHBOARDMSGOUTPUT ";
            string statusMarker = "/status=";

            int len = statusMarker.Length;
            int offset = messageMarker.Length;

            if (pipe_in != null && pipe_in.Length > 0)
            {
                char divider = '|';

                // A false return means the window is gone, so later lines skip it.
                if (m_LogView != null && !m_LogView.PrintLine(pipe_in))
                {
                    m_LogView = null;
                }

                txt = pipe_in.TrimStart(' ');

                ix = txt.IndexOf(messageMarker);

                if (ix > -1)
                {
                    outtxt = txt.Substring(ix + offset);
                    ix2 = outtxt.LastIndexOf(divider);
                    // This index is relative to outtxt.
                    if (ix2 > -1)
                    {
                        outtxt = outtxt.Remove(ix2);
                    }

                    ix = outtxt.IndexOf(statusMarker);

                    if (ix > -1)
                    {
                        msg = outtxt.Remove(ix).Trim();
                        // The status text is not trimmed, so any spaces before the '|' stay in it.
                        status = outtxt.Substring(ix + len);
                    }
                    else
                    {
                        msg = outtxt.Trim();
                        status = "";
                    }

                    UpdateStatus(msg, status);
                }
            }
        }

        /// <summary>
        /// Pins the array so IndexOfByte can scan it through a pointer; callers treat a
        /// non-negative result as an index into the whole array, not relative to offset.
        /// </summary>
        public static unsafe int GetFirstOccurance(byte byteToFind, byte[] byteArray, int offset, int count)
        {
            fixed(byte* p=byteArray)
            {
                return IndexOfByte(p, byteToFind, offset, count);
            }
        }

        /// <summary>
        /// Here count includes the carried partial line. Example: with 5 carried bytes and 15 new
        /// ones, count is 20. A newline at 12 sends bytes 0..11 as one line, bytes 13..19 move to
        /// the front, and offset becomes 7 for the next read.
        /// </summary>
        private void ProcessBuffer(byte[] buffer, int count)
        {
            string sz = System.Text.Encoding.UTF8.GetString(buffer, 0, count);

            if (m_tNato != null)
            {
                // Re-arms the watchdog as a one-shot timer (period -1), so it fires only after
                // m_nNato ms without data.
                m_tNato.Change(m_nNato, -1);
            }

            int ix = offset;
            int kx = 0;

            int newline = 0;

            // The search starts at the old offset because the carried bytes are known to hold no
            // newline; kx marks where the current line starts.
            while ((newline = GetFirstOccurance((byte)'\n', buffer, ix, count - ix)) >= 0)
            {
                MessageHandler(System.Text.Encoding.UTF8.GetString(buffer, kx, newline - kx));
                kx = ix = newline + 1;
            }

            offset = count - ix;

            // Moves the leftover bytes to the front so every line is decoded from the buffer
            // start; copying forward works because jx + ix is never below jx.
            for (int jx = 0; jx < offset; ++jx)
            {
                buffer[jx] = buffer[jx + ix];
            }

            if (m_bRun)
            {
                string ts = System.Text.Encoding.UTF8.GetString(buffer, 0, offset);

                // The next read fills only the space after the carried bytes, and its callback
                // adds offset to the byte count so ProcessBuffer sees all the buffer contents.
                pipe.BeginRead(buffer,
                     offset,
                     buffer.Length - offset,
                     delegate(IAsyncResult asyncResult)
                     {
                         try
                         {
                             count = offset + pipe.EndRead(asyncResult);

                             // Zero bytes means the server closed its end.
                             if (count == 0)
                             {
                                 PipeExceptionHandler(null);
                             }
                             else
                             {
                                 ProcessBuffer(buffer, count);
                             }
                         }
                         catch (Exception ex)
                         {
                             PipeExceptionHandler(ex);
                         }
                     }, this);
            }
        }

        /// <summary>
        /// Starts the read chain on the stream set by ConnectPipe; each call replaces the buffer
        /// and discards any carried partial line.
        /// </summary>
        public void BeginRead()
        {
            buffer = new byte[2048];
            offset = 0;
            pipe.BeginRead(buffer,
                    0,
                    buffer.Length,
                    delegate(IAsyncResult asyncResult)
                    {
                        try
                        {
                            int count = pipe.EndRead(asyncResult);

                            if (count == 0)
                            {
                                PipeExceptionHandler(null);
                            }
                            else
                            {
                                ProcessBuffer(buffer, count);
                            }
                        }
                        catch (Exception ex)
                        {
                            PipeExceptionHandler(ex);
                        }
                    }, this);
        }

        /// <summary>
        /// Handles end of stream (ex is null) and read failures; a null pipe means Dispose closed
        /// it on purpose, so nothing is logged.
        /// </summary>
        protected virtual void PipeExceptionHandler(Exception ex)
        {
            if (pipe != null)
            {
                logger.Info("Done reading pipe output", ex);
                UpdateStatus("Service Stopped", "");
            }
        }
    }
}
