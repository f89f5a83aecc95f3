// Stand-in for the outside sequence selection library: reads the sequences of FASTA files (records
// each starting with a ">" description line, the sequence on the lines below) and of plain text
// files (the whole file is one sequence), and names sequences and modification profiles for import.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Agilent.MassSpectrometry.SequenceAndModProfileSelection
{
    /// <summary>
    /// Reads FASTA and plain text sequence files. A description line is handed out and taken back
    /// without its leading "&gt;".
    /// </summary>
    public static class FastaParser
    {
        /// <summary>The description lines of the file's records, in file order (none for a plain text file).</summary>
        public static List<string> GetDescriptionLines(string filename)
        {
            List<string> lines = new List<string>();
            foreach (string line in File.ReadAllLines(filename))
            {
                if (line.StartsWith(">", StringComparison.Ordinal))
                {
                    lines.Add(line.Substring(1).Trim());
                }
            }
            return lines;
        }

        /// <summary>
        /// The sequence of the record with the given description line; with no description line,
        /// the first record's, or the whole text of a file without records. Residue letters are
        /// kept (upper case); spaces, digits and the "*" end mark are dropped. Throws
        /// ArgumentException when no record has the description line.
        /// </summary>
        public static string GetSequenceFromFastaFormatFileOrTextFile(string filename, string descriptionLine)
        {
            string[] lines = File.ReadAllLines(filename);
            bool hasRecords = Array.Exists(lines, line => line.StartsWith(">", StringComparison.Ordinal));
            StringBuilder sequence = new StringBuilder();
            bool inRecord = !hasRecords;
            bool found = !hasRecords;
            foreach (string line in lines)
            {
                if (line.StartsWith(">", StringComparison.Ordinal))
                {
                    if (found && sequence.Length > 0)
                    {
                        break;
                    }
                    inRecord = string.IsNullOrEmpty(descriptionLine) ? !found : line.Substring(1).Trim() == descriptionLine.Trim();
                    found |= inRecord;
                    continue;
                }
                if (inRecord)
                {
                    foreach (char c in line)
                    {
                        if (char.IsLetter(c))
                        {
                            sequence.Append(char.ToUpperInvariant(c));
                        }
                    }
                }
            }
            if (!found)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "No sequence '{0}' in {1}.", descriptionLine, filename));
            }
            return sequence.ToString();
        }

        /// <summary>The identifier of a description line: its first word ("sp|P02769|ALBU_BOVIN Serum albumin" gives "sp|P02769|ALBU_BOVIN").</summary>
        public static string ParseIdentifierFromDescriptionLine(string descriptionLine)
        {
            string text = (descriptionLine ?? string.Empty).Trim().TrimStart('>').Trim();
            int end = text.IndexOfAny(new[] { ' ', '\t' });
            return end < 0 ? text : text.Substring(0, end);
        }
    }

    /// <summary>A sequence to import: a file, and for a file of several records the description line of one.</summary>
    public class SequenceIdentifier
    {
        private string m_fileName;
        private string m_descriptionLine;

        public void SetByFileName(string fileName)
        {
            m_fileName = fileName;
            m_descriptionLine = null;
        }

        public void SetByFileNameAndDescriptionLine(string fileName, string descriptionLine)
        {
            m_fileName = fileName;
            m_descriptionLine = descriptionLine;
        }

        /// <summary>The file, with a folder: a bare name is looked for in the current folder.</summary>
        public string GetFullFileName()
        {
            return Path.GetFullPath(m_fileName);
        }

        /// <summary>The record's description line, or null for the file's only (or first) sequence.</summary>
        public string GetDescriptionLine()
        {
            return m_descriptionLine;
        }
    }

    /// <summary>What a modification profile identifier names.</summary>
    public enum IdentifierType
    {
        /// <summary>One modification, by name.</summary>
        Modification,

        /// <summary>A modification profile (a named group of modifications).</summary>
        Group,
    }

    /// <summary>A modification, or a profile of modifications, to apply to imported sequences.</summary>
    public class ModificationProfileIdentifier
    {
        public ModificationProfileIdentifier(string name, IdentifierType idType)
        {
            Name = name;
            IdType = idType;
        }

        public string Name { get; private set; }

        public IdentifierType IdType { get; private set; }
    }

    /// <summary>
    /// Reads the sequences and modification profiles a worklist names. The text is a list of items
    /// separated by ";": "profile=Name" names a modification profile, "mod=Name" one modification,
    /// "file|description line" one record of a FASTA file, and any other item a sequence file.
    /// </summary>
    public static class Converters
    {
        public static void ConvertFromString(string text, out List<SequenceIdentifier> sequences, out List<ModificationProfileIdentifier> profiles)
        {
            sequences = new List<SequenceIdentifier>();
            profiles = new List<ModificationProfileIdentifier>();
            foreach (string part in (text ?? string.Empty).Split(';'))
            {
                string item = part.Trim();
                if (item.Length == 0)
                {
                    continue;
                }
                if (item.StartsWith("profile=", StringComparison.OrdinalIgnoreCase))
                {
                    profiles.Add(new ModificationProfileIdentifier(item.Substring(8).Trim(), IdentifierType.Group));
                }
                else if (item.StartsWith("mod=", StringComparison.OrdinalIgnoreCase))
                {
                    profiles.Add(new ModificationProfileIdentifier(item.Substring(4).Trim(), IdentifierType.Modification));
                }
                else
                {
                    SequenceIdentifier sequence = new SequenceIdentifier();
                    int bar = item.IndexOf('|');
                    if (bar < 0)
                    {
                        sequence.SetByFileName(item);
                    }
                    else
                    {
                        sequence.SetByFileNameAndDescriptionLine(item.Substring(0, bar).Trim(), item.Substring(bar + 1).Trim());
                    }
                    sequences.Add(sequence);
                }
            }
        }
    }
}
