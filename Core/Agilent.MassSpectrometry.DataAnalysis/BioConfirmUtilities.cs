/*
 * Parses chain-location text such as "A(1-10) + B(5-20)" into a chain name and a start and end
 * position for each chain. GetSequenceLocationInfoNew returns one entry per '+'-separated segment.
 * The obsolete GetSequenceLocationInfo reads only the first segment into scalar values. Both take
 * the numbers between the first "(" and the last character, so each segment must end with ")".
 */
using Agilent.MassSpectrometry.DataAnalysis.Parser.PSQ;
using Agilent.MassSpectrometry.DataAnalysis;

using System;
using Agilent.ProteinTools.DataDictionary_Sequence;
using Agilent.ProteinTools.PeptideServer;
using Agilent.ProteinTools.DataStructure;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public static class BioConfirmUtilities
    {
        /// <summary>
        /// Gathers results in lists and passes them through ToArray on every exit, so the out
        /// arrays are always assigned, even when parsing stops early.
        /// </summary>
        public static void GetSequenceLocationInfoNew(string strLocation, out string[] chainName, out int[] seqStartPos, out int[] seqEndPos)
        {
            var chainNameList = new System.Collections.Generic.List<string>();
            var seqStartPosList = new System.Collections.Generic.List<int>();
            var seqEndPosList = new System.Collections.Generic.List<int>();

            string[] arrLocStr = strLocation.Split(new char[] { '+' });
            foreach (var chain in arrLocStr)
            {
                string locStr = chain.Trim();
                // Empty segments, such as those left by a trailing '+', are skipped rather than
                // stopping the parse.
                if (string.IsNullOrEmpty(locStr))
                    continue;

                int lIndex1, lIndex2, lLength;
                string[] strLocLine1 = new string[2];

                lIndex1 = locStr.IndexOf("(", StringComparison.Ordinal);
                // A segment without "(" ends parsing, and only the segments before it are
                // returned.
                if (lIndex1 == -1)
                {
                    ToArray(out chainName, out seqStartPos, out seqEndPos, chainNameList, seqStartPosList, seqEndPosList);
                    return;
                }

                chainNameList.Add(locStr.Substring(0, lIndex1));

                lIndex2 = locStr.IndexOf(")", StringComparison.Ordinal);
                if (lIndex2 == -1)
                {
                    ToArray(out chainName, out seqStartPos, out seqEndPos, chainNameList, seqStartPosList, seqEndPosList);
                    return;
                }

                // Assumes ")" is the last character: for "A(1-10)" the length is 7 - 2 - 1 = 4, so
                // Substring(2, 4) gives "1-10".
                lLength = locStr.Length - (lIndex1 + 1) - 1;
                strLocLine1 = locStr.Substring(lIndex1 + 1, lLength).Split(new char[] { '-' });

                // A range without '-' throws IndexOutOfRangeException at [1], and non-numeric text
                // throws FormatException from Convert.ToInt32.
                seqStartPosList.Add(Convert.ToInt32(strLocLine1[0]));
                seqEndPosList.Add(Convert.ToInt32(strLocLine1[1]));
            }

            ToArray(out chainName, out seqStartPos, out seqEndPos, chainNameList, seqStartPosList, seqEndPosList);
        }

        /// <summary>
        /// Turns the three lists into the out arrays; shared by every return path of
        /// GetSequenceLocationInfoNew.
        /// </summary>
        private static void ToArray(out string[] chainName, out int[] seqStartPos, out int[] seqEndPos, System.Collections.Generic.List<string> chainNameList, System.Collections.Generic.List<int> seqStartPosList, System.Collections.Generic.List<int> seqEndPosList)
        {
            chainName = chainNameList.ToArray();
            seqStartPos = seqStartPosList.ToArray();
            seqEndPos = seqEndPosList.ToArray();
        }


        /// <summary>
        /// Keeps only the first '+' segment and defaults to an empty name and -1 positions; an
        /// empty location leaves those defaults, since IndexOf(")") on "" returns -1.
        /// </summary>
        [Obsolete]
        public static void GetSequenceLocationInfo(string strLocation, out string chainName, out int seqStartPos, out int seqEndPos)
        {
            string[] arrLocStr = strLocation.Split(new char[] { '+' });
            int iLength = arrLocStr.Length;
            if (iLength > 1)
                strLocation = arrLocStr[0].Trim();

            int lIndex1 = -1, lIndex2 = -1;
            string[] strLocLine1 = new string[2];
            chainName = string.Empty;
            seqStartPos = -1;
            seqEndPos = -1;

            if (!String.IsNullOrEmpty(strLocation))
            {
                lIndex1 = strLocation.IndexOf("(");
                if (lIndex1 == -1)
                    return;
                else
                    chainName = strLocation.Substring(0, lIndex1);
            }

            lIndex2 = strLocation.IndexOf(")");
            if (lIndex2 == -1)
                return;

            int lLength = strLocation.Length - (lIndex1 + 1) - 1;
            strLocLine1 = strLocation.Substring(lIndex1 + 1, lLength).Split(new char[] { '-' });
            if (strLocLine1 != null)
            {
                seqStartPos = Convert.ToInt32(strLocLine1[0]);
                seqEndPos = Convert.ToInt32(strLocLine1[1]);
            }
        }
    }
}
