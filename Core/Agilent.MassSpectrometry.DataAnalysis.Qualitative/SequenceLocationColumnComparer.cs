/*
 * Orders grid cells that hold sequence location text such as C(1-7) so a grid column can be
 * sorted. Each cell value is turned into text, and empty text sorts before non-empty text.
 * Non-empty values are split into a leading letter, a start number and an end number, which are
 * compared in that order.
 */
using System;
using System.Collections;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public class SequenceLocationColumnComparer : IComparer
    {
        /// <summary>
        /// Returns a negative, zero or positive value as x sorts before, with or after y; both
        /// arguments are cast to UltraGridCell.
        /// </summary>
        int IComparer.Compare(object x, object y)
        {
            try
            {
                UltraGridCell c1 = (UltraGridCell)x;
                UltraGridCell c2 = (UltraGridCell)y;
                object cell1Value = c1.Value;
                object cell2Value = c2.Value;
                string stringCell1Value = cell1Value.ToString();
                string stringCell2Value = cell2Value.ToString();

                if ((string.IsNullOrEmpty(stringCell1Value)) && (string.IsNullOrEmpty(stringCell2Value)))
                {
                    return 0;
                }

                if (!(string.IsNullOrEmpty(stringCell1Value)) && (string.IsNullOrEmpty(stringCell2Value)))
                {
                    return 1;
                }

                if (string.IsNullOrEmpty(stringCell1Value) && !(string.IsNullOrEmpty(stringCell2Value)))
                {
                    return -1;
                }

                if (!(string.IsNullOrEmpty(stringCell1Value)) && !(string.IsNullOrEmpty(stringCell2Value)))
                {
                    //export results formart C(1-7)
                    string strC1 = stringCell1Value.Substring(0, 1);
                    // The letter comes from index 0 and the start number from index 2 up to the
                    // dash, so one character must come before the opening bracket; for C(1-7) the
                    // dash is at 3 and ")" at 5, giving a start of "1" and an end of "7".
                    int indC1 = stringCell1Value.IndexOf("-");
                    int edindC1 = stringCell1Value.IndexOf(")");
                    string strC2 = stringCell1Value.Substring(2, indC1 - 2);
                    string strC3 = stringCell1Value.Substring(indC1 + 1, edindC1 - (indC1 + 1));
                    // The numbers are compared as integers, so C(12-20) sorts after C(3-9) even
                    // though it would come first as text.
                    int intC2 = int.Parse(strC2);
                    int intC3 = int.Parse(strC3);

                    string strC11 = stringCell2Value.Substring(0, 1);
                    int indC11 = stringCell2Value.IndexOf("-");
                    int edindC11 = stringCell2Value.IndexOf(")");
                    string strC12 = stringCell2Value.Substring(2, indC11 - 2);
                    string strC13 = stringCell2Value.Substring(indC11 + 1, edindC11 - (indC11 + 1));
                    int intC12 = int.Parse(strC12);
                    int intC13 = int.Parse(strC13);

                    // string.Compare is culture-sensitive, and its result is returned unchanged
                    // when the letters differ, so only its sign matters.
                    int i = string.Compare(strC1, strC11);
                    if (i == 0)
                    {
                        if (intC2 != intC12)
                        {
                            if (intC2 > intC12)
                            {
                                return 1;
                            }
                            else
                            {
                                return -1;
                            }
                        }
                        else
                        {
                            // With the same letter and start, the end number decides, and equal
                            // ends make the cells equal.
                            if (intC3 > intC13)
                                return 1;
                            else if (intC3 < intC13)
                                return -1;
                            else
                                return 0;
                        }
                    }
                    return i;
                }
                return -1;
            }
            catch (Exception)
            {
                // A failed cast, a null cell value, a missing dash or bracket, or a non-numeric
                // part ends up here and sorts x before y.
                return -1;
            }
        }


    }


}
