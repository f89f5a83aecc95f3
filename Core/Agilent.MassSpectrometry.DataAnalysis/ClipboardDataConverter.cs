/*
 * Turns the text on the Windows clipboard into one list string joined with the current culture's
 * list separator. CreateRangeValueString reads the clipboard and tries three splits in turn: a
 * tab-and-newline grid, then tabs only, then spaces. Each split's pieces go to
 * ConvertToRangeString, which puts the separator after every piece, and the first split that
 * yields any text wins. The separator and split characters live in static fields that each call
 * refreshes, so the static entry point works without an instance.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class ClipboardDataConverter
    {
        #region Private members

        /// <summary>
        /// column separator to be used. (Obtained from CurrentCulture)
        /// </summary>
        private static string m_QualListSeparator;

        /// <summary>
        /// Text seperater for rows in case of Excel
        /// </summary>
        static private char[] m_ExcelRowSeparator;

        /// <summary>
        /// Column seperater for columns in case of Excel
        /// </summary>
        static private char[] m_ExcelColumnSeparator;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ClipboardDataConverter()
        {
            // Initialize the members.
            m_QualListSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to convert data into Range String
        /// </summary>
        public static string GetConvertedDataForRange()
        {
            return CreateRangeValueString();
        }

        /// <summary>
        /// Method to Construct the string in range format
        /// </summary>
        private static string CreateRangeValueString()
        {
            // Variable to store the return value.
            string returnValue = string.Empty;

            // Re-read on every call so the static path does not depend on the constructor having
            // run.
            m_QualListSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

            m_ExcelColumnSeparator = new char[] { '\t' };
            m_ExcelRowSeparator = new char[] { '\r', '\n' };
            IDataObject cbData = Clipboard.GetDataObject();
            if (cbData != null && cbData.GetDataPresent(DataFormats.StringFormat))
            {
                string clipContent = cbData.GetData(DataFormats.StringFormat) as string;

                // Example: with list separator "," the text "100\t200\r\n300" gives rows
                // "100\t200" and "300", then cells 100, 200 and 300, and "100,200,300" after the
                // final trim. RemoveEmptyEntries drops the blank entry that each \r\n pair would
                // otherwise create.
                string[] clipContentRows = clipContent.Split(m_ExcelRowSeparator, StringSplitOptions.RemoveEmptyEntries);

                // 1) Try Excel case
                if (clipContentRows.Length > 0)
                {
                    string[] rowValueArray;
                    foreach (string cbRow in clipContentRows)
                    {
                        rowValueArray = cbRow.Split(m_ExcelColumnSeparator, StringSplitOptions.RemoveEmptyEntries);

                        string convertData = ConvertToRangeString(rowValueArray);

                        if (convertData != string.Empty)
                        {
                            returnValue += convertData;
                        }
                    }
                }

                // 2) Try Column seperator case
                if (returnValue == string.Empty)
                {
                    // Reached only when the grid pass produced no text; the whole content is split
                    // on tabs alone and handled as one row.
                    clipContentRows = clipContent.Split(m_ExcelColumnSeparator, StringSplitOptions.RemoveEmptyEntries);
                    if (clipContentRows.Length > 0)
                    {
                        string convertData = ConvertToRangeString(clipContentRows);
                        if (convertData != string.Empty)
                        {
                            returnValue += convertData;
                        }
                    }
                }
                // 3) try space seperator case
                if (returnValue == string.Empty)
                {
                    // Last attempt, splitting on single spaces and again handling the pieces as
                    // one row.
                    clipContentRows = clipContent.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (clipContentRows.Length > 0)
                    {
                        string convertData = ConvertToRangeString(clipContentRows);
                        if (convertData != string.Empty)
                        {
                            returnValue += convertData;
                        }
                    }
                }
                // update the return value
                if (returnValue == string.Empty)
                {
                    returnValue = clipContent;
                }
                else
                {
                    // To remove the last ','(comma)
                    returnValue = returnValue.Substring(0, returnValue.Length - 1);
                }
            }
            // Stays empty when the clipboard holds no string-format data.
            return returnValue;
        }

        /// <summary>
        /// Puts the separator after every value, so a non-empty input yields text ending in the
        /// separator, which the caller trims. An empty array yields an empty string, which the
        /// caller takes as a failed split.
        /// </summary>
        private static string ConvertToRangeString(string[] cbDataArray)
        {
            string returnValue = string.Empty;
            foreach (string colValue in cbDataArray)
            {
                try
                {
                    returnValue += colValue + m_QualListSeparator;
                }
                catch
                {
                    continue;
                }
            }
            return returnValue;
        }

        #endregion

    }
}
