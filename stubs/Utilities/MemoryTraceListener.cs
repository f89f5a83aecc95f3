// Stand-in for the outside utilities library: a trace listener that keeps the latest trace lines
// in memory and writes them to a log file (or a zip archive of it) on demand. It is active once an instance has been added
// to the trace listeners (in code, or in the <system.diagnostics> section of a program's config).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Agilent.MassSpectrometry.Utilities
{
    /// <summary>
    /// Keeps the last lines written to the trace in memory; DumpLog writes them to a file.
    /// </summary>
    public class MemoryTraceListener : TraceListener
    {
        private const int MaxLines = 10000;

        private static readonly object s_lock = new object();
        private static string s_lastWrittenLogFile = string.Empty;
        private static string s_lastWrittenCompressedLogFile = string.Empty;

        private readonly Queue<string> m_lines = new Queue<string>();
        private readonly StringBuilder m_current = new StringBuilder();

        /// <summary>True when a MemoryTraceListener is among the trace listeners.</summary>
        public static bool IsActive()
        {
            return Active != null;
        }

        /// <summary>The file the last DumpLog wrote (empty before the first).</summary>
        public static string LastWrittenLogFile
        {
            get { return s_lastWrittenLogFile; }
        }

        /// <summary>
        /// Writes the lines held by the active listener to a new file in the temporary folder;
        /// does nothing when no listener is active.
        /// </summary>
        public static void DumpLog()
        {
            MemoryTraceListener listener = Active;
            if (listener == null)
            {
                return;
            }
            string path = Path.Combine(Path.GetTempPath(), "MemoryTrace_" +
                DateTime.Now.ToString("yyyyMMdd_HHmmss_fff", CultureInfo.InvariantCulture) + ".log");
            lock (s_lock)
            {
                using (StreamWriter writer = new StreamWriter(path))
                {
                    foreach (string line in listener.m_lines)
                    {
                        writer.WriteLine(line);
                    }
                    if (listener.m_current.Length > 0)
                    {
                        writer.WriteLine(listener.m_current.ToString());
                    }
                }
                s_lastWrittenLogFile = path;
            }
        }

        /// <summary>The compressed file the last DumpCompressedLog wrote (empty before the first).</summary>
        public static string LastWrittenCompressedLogFile
        {
            get { return s_lastWrittenCompressedLogFile; }
        }

        /// <summary>
        /// Writes the lines held by the active listener (as DumpLog does) and packs the file into
        /// a zip archive beside it; does nothing when no listener is active.
        /// </summary>
        public static void DumpCompressedLog()
        {
            if (Active == null)
            {
                return;
            }
            DumpLog();
            lock (s_lock)
            {
                string zipPath = Path.ChangeExtension(s_lastWrittenLogFile, ".zip");
                using (FileStream stream = new FileStream(zipPath, FileMode.Create))
                using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    ZipArchiveEntry entry = archive.CreateEntry(Path.GetFileName(s_lastWrittenLogFile));
                    using (Stream entryStream = entry.Open())
                    using (FileStream log = File.OpenRead(s_lastWrittenLogFile))
                    {
                        log.CopyTo(entryStream);
                    }
                }
                s_lastWrittenCompressedLogFile = zipPath;
            }
        }

        private static MemoryTraceListener Active
        {
            get
            {
                foreach (TraceListener listener in Trace.Listeners)
                {
                    MemoryTraceListener memory = listener as MemoryTraceListener;
                    if (memory != null)
                    {
                        return memory;
                    }
                }
                return null;
            }
        }

        public override void Write(string message)
        {
            lock (s_lock)
            {
                m_current.Append(message);
            }
        }

        public override void WriteLine(string message)
        {
            lock (s_lock)
            {
                m_current.Append(message);
                m_lines.Enqueue(DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + m_current.ToString());
                m_current.Length = 0;
                while (m_lines.Count > MaxLines)
                {
                    m_lines.Dequeue();
                }
            }
        }
    }
}
