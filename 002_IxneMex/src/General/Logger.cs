/*
 * Appends timestamped messages to a text file, opening and closing the file on every call. When a
 * positive size limit is set and the file has grown past it, the next call renames the file with a
 * timestamp prefix or deletes it, then starts a fresh one. The prefix and the trace echo can be
 * set through the setters between calls.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace IxneMex.General
{
    public class Logger
    {
        private string logFileName;
        private int maxFileLength;
        private bool dateStampOnNewLine = true;
        private bool verbose;
        private string prefix;
        private bool backupOnMaxFileLengthReached = true;
        /// <summary>
        /// A limit of 0 turns size checks off, since recordMsg only rotates when maxFileLength is
        /// greater than zero.
        /// </summary>
        public Logger(string logFilename)
            : this(logFilename, 0)
        { }

        public Logger(string logFilename, int maxFileLength)
        {
            this.logFileName = logFilename;
            this.maxFileLength = maxFileLength;

            if (this.logFileName == null || this.logFileName.Equals(""))
                this.logFileName = @"C:\ErrorLog.txt";

        }

        public Logger(string logFilename, int maxFileLength, bool backupOnMaxFileLengthReached)
        {
            this.backupOnMaxFileLengthReached = backupOnMaxFileLengthReached;
            this.logFileName = logFilename;
            this.maxFileLength = maxFileLength;

            if (this.logFileName == null || this.logFileName.Equals(""))
                this.logFileName = @"C:\ErrorLog.txt";
        }


        /// <summary>
        /// Synchronized locks on this instance, so concurrent calls on one Logger write one message
        /// at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void recordMsg(string msg)
        {
            StreamWriter create;

            if (!File.Exists(this.logFileName))
                create = File.CreateText(this.logFileName);
            else
            {
                FileInfo fi = new FileInfo(this.logFileName);
                // The size is checked before writing, so the file can exceed the limit by the last
                // message; rotation waits for the following call.
                if (maxFileLength > 0 && fi.Length > maxFileLength)
                {
                    if (this.backupOnMaxFileLengthReached)
                        File.Move(this.logFileName, fi.DirectoryName + "\\" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + fi.Name);
                    else
                        File.Delete(this.logFileName);
                    create = File.CreateText(this.logFileName);
                }
                else
                    create = File.AppendText(this.logFileName);
            }

            // By default the timestamp sits on its own line above the message; otherwise it leads
            // the message's line, followed by a space.
            if (dateStampOnNewLine)
            {
                create.WriteLine("[" + string.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now) + "]");
            }
            else create.Write("[" + string.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now) + "] ");

            if (this.prefix != null)
                msg = prefix + " " + msg;

            create.WriteLine(msg);
            create.Close();

            if (verbose)
            {
                // The trace gets the prefixed message without the timestamp.
                System.Diagnostics.Trace.WriteLine(msg);
            }

        }

        /// <summary>
        /// Swallows every exception from recordMsg, including file access failures, so a failed
        /// write returns normally.
        /// </summary>
        public void recordMsgSafe(string msg)
        {
            try
            {
                this.recordMsg(msg);
            }
            catch
            { }
        }

        public bool isDateStampOnNewLine()
        {
            return dateStampOnNewLine;
        }

        public void setDateStampOnNewLine(bool dateStampOnNewLine)
        {
            this.dateStampOnNewLine = dateStampOnNewLine;
        }

        public bool isVerbose()
        {
            return this.verbose;
        }

        public void setVerbose(bool verbose)
        {
            this.verbose = verbose;
        }

        public void setPrefix(string prefix)
        {
            this.prefix = prefix;
        }
    }
}
