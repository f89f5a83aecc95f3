namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using System.Diagnostics;
    using Agilent.MassSpectrometry.DataAnalysis;
    using Agilent.MassSpectrometry.DataAnalysis.Plotters;
    using Agilent.MassSpectrometry.DataAnalysis.Properties;
    using System.Globalization;
    using Agilent.MassSpectrometry;
    using Infragistics.Win.UltraWinToolTip;
    using System.Diagnostics.CodeAnalysis;
    using System.Security.Permissions;


    /// <summary>
    /// Class used to Hold Common Methods used in the UI for validation of mass ranges , mass range comparision , Clearing UIcontrol Icons
    /// Setting the error Provider ,Editvalidated Event and other miscelaneous
    /// </summary>
    public class UIControlUtilities
    {
        // Tracing support
        private static TraceSwitch ts = new TraceSwitch("UIControlUtilities", "UIControlUtilities debugging");

        private UIControlUtilities()
        {

        }

        /// <summary>
        /// Defines The Color Assigned For Error
        /// </summary>
        /// <returns></returns>      
        public static Color GetErrorColor()
        {
            // These values are the fill colors for the error, change and normal states.
            return Color.FromArgb(252, 192, 192);
        }
        /// <summary>
        /// Defines The Color Assigned For change
        /// </summary>
        /// <returns></returns>
        /// <remarks>TFS 50480. Updated Change Color to Yellow Cell Color</remarks>
        public static Color GetChangeColor()
        {
            return Color.FromArgb(255, 255, 153);
        }
        /// <summary>
        /// Defines The Color Assigned For Normal State
        /// </summary>
        /// <returns></returns>
        public static Color GetNormalColor()
        {
            return Color.White;
        }

        /// <summary>
        /// Check whether the given range collection has empty range or  
        /// is empty range collection
        /// </summary>
        /// <param name="rangeColl"></param>
        /// <returns>returns True if the collection or any of its ranges is empty, false otherwise</returns>
        public static bool CheckForEmptyRanges(RangeCollection rangeColl)
        {
            // The collection's own empty check comes first so an empty collection returns true
            // before any range is looked at.
            if (rangeColl.IsEmpty())
            {
                return true;
            }
            else
            {
                for (int index = 0; index < rangeColl.Count; index++)
                {
                    if (rangeColl[index].IsEmpty())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Constructs Mass String based on  Range Collection 
        /// </summary>
        /// <param name="rangeColl"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Interoperability", "CA1416:DoNotUseUnicodeEncodingsWhereNotNeeded", MessageId = "System.Object.GetType", Justification = "GetType is reasonably efficient, and in most cases, the performance gain yielded by using the more efficient object.Type pattern, such as reduced working set, is not worth the risk of direct member access.")]
        public static string PrepareStringForMassRange(RangeCollection rangeColl)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                StringBuilder builder = new StringBuilder();

                // The first empty MinMax or center range stops the loop, so later ranges are
                // dropped and a trailing separator may already be written.
                for (int index = 0; index < rangeColl.Count; index++)
                {
                    // Only the exact types tested here are written, so any other range type adds
                    // no text but still gets a separator.
                    if (rangeColl[index].GetType() == typeof(MinMaxRange))
                    {
                        if (rangeColl[index].IsEmpty())
                        {
                            builder.Append("");
                            break;
                        }
                        // Values use the default double-to-string conversion of the current
                        // culture, not the range's own precision.
                        builder.Append(rangeColl[index].Start);
                        builder.Append("-");
                        builder.Append(rangeColl[index].End);
                    }
                    else if (rangeColl[index].GetType() == typeof(CenterWidthRange))
                    {
                        CenterWidthRange cr = (CenterWidthRange)rangeColl[index];
                        if (rangeColl[index].IsEmpty())
                        {
                            builder.Append("");
                            break;
                        }
                        builder.Append(cr.Center);
                    }
                    else if (rangeColl[index].GetType() == typeof(CenterWidthPpmRange))
                    {
                        CenterWidthPpmRange ppmRange = (CenterWidthPpmRange)rangeColl[index];
                        if (rangeColl[index].IsEmpty())
                        {
                            builder.Append("");
                            break;
                        }
                        builder.Append(ppmRange.Center);
                    }
                    else if (rangeColl[index].GetType() == typeof(AsymmetricRange))
                    {
                        AsymmetricRange asymmRange = (AsymmetricRange)rangeColl[index];
                        if (rangeColl[index].IsEmpty())
                        {
                            builder.Append("");
                            break;
                        }
                        builder.Append(asymmRange.Center);
                    }
                    // The culture's list separator follows each entry but the last, which is
                    // what CreateRangeCollection splits on.
                    if (index < rangeColl.Count - 1)
                    {
                        builder.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                    }
                }
                return builder.ToString();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Constructs Mass String based on  Range Collection with the given Precision and number of digits
        /// </summary>
        /// <param name="rangeColl"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Interoperability", "CA1416:DoNotUseUnicodeEncodingsWhereNotNeeded", MessageId = "System.Object.GetType", Justification = "GetType is reasonably efficient, and in most cases, the performance gain yielded by using the more efficient object.Type pattern, such as reduced working set, is not worth the risk of direct member access.")]
        public static string PrepareStringForMassRange(RangeCollection rangeColl, DisplayPrecisionType precisionType, long numDigits)
        {
            StringBuilder builder = new StringBuilder();

            for (int index = 0; index < rangeColl.Count; index++)
            {
                // This overload formats only MinMax and center-width ranges, so ppm and asymmetric
                // ranges add just a separator.
                if (rangeColl[index].GetType() == typeof(MinMaxRange))
                {
                    if (rangeColl[index].IsEmpty())
                    {
                        builder.Append("");
                        break;
                    }
                    builder.Append(BaseUtilities.FormatDouble(rangeColl[index].Start, precisionType, numDigits));
                    builder.Append("-");
                    builder.Append(BaseUtilities.FormatDouble(rangeColl[index].End, precisionType, numDigits));
                }
                else if (rangeColl[index].GetType() == typeof(CenterWidthRange))
                {
                    CenterWidthRange cr = (CenterWidthRange)rangeColl[index];
                    if (rangeColl[index].IsEmpty())
                    {
                        builder.Append("");
                        break;
                    }
                    builder.Append(BaseUtilities.FormatDouble(cr.Center, precisionType, numDigits));
                }
                if (index < rangeColl.Count - 1)
                {
                    builder.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Sets the Unit and precision values on the rangeToSet
        /// </summary>
        /// <param name="rangeToSet"></param>
        /// <param name="rangeFromSet"></param>

        private static void SetUnitAndPrecision(IRange rangeToSet, RangeCollection rangeFromSet)
        {
            ((IUnitsAndPrecision)rangeToSet).DataUnit = rangeFromSet.DataUnit;
            ((IUnitsAndPrecision)rangeToSet).DataValueType = rangeFromSet.DataValueType;
            ((IUnitsAndPrecision)rangeToSet).PrecisionDigits = rangeFromSet.PrecisionDigits;
            ((IUnitsAndPrecision)rangeToSet).PrecisionType = rangeFromSet.PrecisionType;
        }

        /// <summary>
        /// Update the Ranges when switching between 'm/z Expansion' Modes 
        /// and 'm/z Range Expansion Mode' is changed to m/z,PPM or Assymteric 
        /// </summary>
        public static void UpdateMassesOnExpansionModeChange(RangeCollection rangeColl, SingleMzExpansionMode mode, double singleMzWidth, double singlePpmWidth, double asymmHigh, double asymmLow)
        {//Case 1 : m/z Range Expansion Mode is changed to m/z 
            // Only center-based ranges are converted, while MinMaxRange entries and ranges already
            // of the target type are kept as they are.
            if (mode == SingleMzExpansionMode.MZ)//case 3a :user gave m/z as expansion mode
            {
                for (int index = 0; index < rangeColl.Count; index++)
                {
                    if (rangeColl[index].GetType() == typeof(CenterWidthPpmRange))
                    {
                        CenterWidthPpmRange cr = rangeColl[index] as CenterWidthPpmRange;
                        // The new width is twice the single width, so a single width of 0.5 gives
                        // a width of 1.0 around the same center.
                        CenterWidthRange newRange = new CenterWidthRange(cr.Center, singleMzWidth * 2);
                        // Unit and precision are copied from the collection so the new range
                        // formats like the one it replaces.
                        SetUnitAndPrecision(newRange, rangeColl);
                        rangeColl[index] = newRange;
                    }
                    else if (rangeColl[index].GetType() == typeof(AsymmetricRange))
                    {

                        AsymmetricRange asymRange = rangeColl[index] as AsymmetricRange;
                        CenterWidthRange newRange = new CenterWidthRange(asymRange.Center, singleMzWidth * 2);
                        SetUnitAndPrecision(newRange, rangeColl);
                        rangeColl[index] = newRange;
                    }
                }
            }
            //Case 2 : m/z Range Expansion Mode is changed to PPM 
            else if (mode == SingleMzExpansionMode.PPM)//case 2a :user gave PPM as expansion mode
            {

                for (int index = 0; index < rangeColl.Count; index++)
                {
                    if (rangeColl[index].GetType() == typeof(CenterWidthRange))
                    {
                        CenterWidthRange cr = rangeColl[index] as CenterWidthRange;
                        // The ppm width is doubled the same way, so 10 ppm becomes 20 ppm around
                        // the kept center.
                        CenterWidthPpmRange newRange = new CenterWidthPpmRange(cr.Center, singlePpmWidth * 2);
                        SetUnitAndPrecision(newRange, rangeColl);
                        rangeColl[index] = newRange;
                    }
                    else if (rangeColl[index].GetType() == typeof(AsymmetricRange))
                    {
                        AsymmetricRange asymRange = rangeColl[index] as AsymmetricRange;
                        CenterWidthPpmRange newRange = new CenterWidthPpmRange(asymRange.Center, singlePpmWidth * 2);
                        SetUnitAndPrecision(newRange, rangeColl);
                        rangeColl[index] = newRange;
                    }
                }
            }
            //Case 3 : m/z Range Expansion Mode is changed to Assymetric                
            else if (mode == SingleMzExpansionMode.Asymmetric) //case 1a :user gave Asymetric as expansion mode
            {
                for (int index = 0; index < rangeColl.Count; index++)
                {
                    if (rangeColl[index].GetType() == typeof(CenterWidthRange))
                    {
                        CenterWidthRange cr = rangeColl[index] as CenterWidthRange;
                        // The low width is passed before the high width, the reverse of this
                        // method's parameter order.
                        AsymmetricRange newRange = new AsymmetricRange(cr.Center, asymmLow, asymmHigh);
                        SetUnitAndPrecision(newRange, rangeColl);
                        rangeColl[index] = newRange;
                    }
                    else if (rangeColl[index].GetType() == typeof(CenterWidthPpmRange))
                    {
                        CenterWidthPpmRange ppmRange = rangeColl[index] as CenterWidthPpmRange;
                        AsymmetricRange newRange = new AsymmetricRange(ppmRange.Center, asymmLow, asymmHigh);
                        SetUnitAndPrecision(newRange, rangeColl);
                        rangeColl[index] = newRange;
                    }
                }
            }
        }

        /// <summary>
        /// Create and return range collection based on the mass + specified expansionMode
        /// </summary>
        /// <param name="strMass">String of Masses split off by , or MinMax masses</param>
        /// <param name="dWidth">The expansion value to be applied for creating the range</param>
        /// <param name="widthLow">If CenterWidthrange, the width to be applied to the lower bound</param>
        /// <param name="widthHigh">If CenterWidthrange, the width to be applied to the upper bound</param>
        /// <param name="expansionMode">The type of range to create, e..g CenterWidthrange or CenterWidthPPMRange</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Interoperability", "CA1416:DoNotUseUnicodeEncodingsWhereNotNeeded", MessageId = "System.Convert.ToDouble(System.String,System.IFormatProvider)", Justification = "Known specific behavior - it's okay to use current culture")]
        public static RangeCollection CreateRangeCollection(string strMass, double dWidth, double widthLow, double widthHigh, SingleMzExpansionMode expansionMode)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                RangeCollection rangeColl = new RangeCollection();
                // The list separator comes from the current culture but only its first character
                // is used, so a multi-character separator is cut to one character.
                char[] seps = { Convert.ToChar(CultureInfo.CurrentCulture.TextInfo.ListSeparator, CultureInfo.CurrentUICulture) };

                // Empty entries are dropped, so "100,,200" yields two ranges and an empty or
                // separator-only string yields an empty collection.
                string[] massArray = strMass.Split(seps, StringSplitOptions.RemoveEmptyEntries);
                for (int index = 0; index < massArray.Length; index++)
                {
                    // The split is capped at two parts, so "100-200-300" gives a start of "100"
                    // and an end of "200-300", which then fails to convert.
                    string[] massValStrArray = massArray[index].Split(new char[] { '-' }, 2, StringSplitOptions.None);
                    // Each entry with one dash becomes a MinMaxRange whatever the expansion mode,
                    // and the width arguments are then not used for it.
                    if (massValStrArray.Length == 2)
                    {
                        // Parsing uses the UI culture, so the decimal mark must match it, and a
                        // bad number throws FormatException out of this method.
                        double startMass = Convert.ToDouble(massValStrArray[0], CultureInfo.CurrentUICulture);
                        double endMass = Convert.ToDouble(massValStrArray[1], CultureInfo.CurrentUICulture);
                        IMinMaxRange range = new MinMaxRange(startMass, endMass);
                        rangeColl.Add(range);
                    }
                    else
                    {
                        double strMassVal = Convert.ToDouble(massValStrArray[0], CultureInfo.CurrentUICulture);
                        // A single value becomes a range of the mode's type, and a mode other than
                        // these three adds nothing for that entry.
                        if (expansionMode == SingleMzExpansionMode.MZ)
                        {
                            // The width is passed unchanged here, while the expansion-mode update
                            // passes twice the single width.
                            ICenterWidthRange cwRange = new CenterWidthRange(strMassVal, dWidth);
                            rangeColl.Add(cwRange);
                        }
                        else if (expansionMode == SingleMzExpansionMode.PPM)
                        {
                            ICenterWidthPpmRange ppmRange = new CenterWidthPpmRange(strMassVal, dWidth);
                            rangeColl.Add(ppmRange);
                        }
                        else if (expansionMode == SingleMzExpansionMode.Asymmetric)
                        {
                            IAsymmetricRange asymmetricRange = new AsymmetricRange(strMassVal, widthLow, widthHigh);
                            rangeColl.Add(asymmetricRange);
                        }

                    }
                }
                return rangeColl;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Check both Mass ranges have same centers
        /// </summary>
        /// <param name="rangeColl1"></param>
        /// <param name="rangeColl2"></param>
        /// <param name="rangeIndex"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Interoperability", "CA1416:DoNotUseUnicodeEncodingsWhereNotNeeded", MessageId = "System.Object.GetType", Justification = "GetType is reasonably efficient, and in most cases, the performance gain yielded by using the more efficient object.Type pattern, such as reduced working set, is not worth the risk of direct member access.")]

        private static bool CheckCenters(RangeCollection rangeColl1, RangeCollection rangeColl2, int rangeIndex)
        {
            // MassRange Cases to be handled
            // Center Width Mode , Center PPM Mode , Center + Assymetric Mode

            if ((rangeColl1[rangeIndex].GetType() == typeof(CenterWidthRange) && rangeColl2[rangeIndex].GetType() == typeof(CenterWidthPpmRange)))
            {
                CenterWidthRange cr1 = rangeColl1[rangeIndex] as CenterWidthRange;
                CenterWidthPpmRange ppmRange = rangeColl2[rangeIndex] as CenterWidthPpmRange;
                // A pair with an empty range on either side counts as different centers.
                if (!cr1.IsEmpty() && !ppmRange.IsEmpty())
                {
                    if (cr1.Center != ppmRange.Center)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                return false;
            }
            else if ((rangeColl1[rangeIndex].GetType() == typeof(CenterWidthPpmRange) && rangeColl2[rangeIndex].GetType() == typeof(CenterWidthRange)))
            {
                CenterWidthPpmRange ppmRange = rangeColl1[rangeIndex] as CenterWidthPpmRange;
                CenterWidthRange cwRange = rangeColl2[rangeIndex] as CenterWidthRange;
                if (!ppmRange.IsEmpty() && !cwRange.IsEmpty())
                {
                    if (ppmRange.Center != cwRange.Center)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                return false;
            }
            else if ((rangeColl1[rangeIndex].GetType() == typeof(AsymmetricRange) && rangeColl2[rangeIndex].GetType() == typeof(CenterWidthRange)))
            {
                AsymmetricRange asymRange = rangeColl1[rangeIndex] as AsymmetricRange;
                CenterWidthRange cwRange = rangeColl2[rangeIndex] as CenterWidthRange;
                if (!asymRange.IsEmpty() && !cwRange.IsEmpty())
                {
                    if (asymRange.Center != cwRange.Center)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                return false;
            }
            else if ((rangeColl1[rangeIndex].GetType() == typeof(AsymmetricRange) && rangeColl2[rangeIndex].GetType() == typeof(CenterWidthPpmRange)))
            {
                AsymmetricRange asymRange = rangeColl1[rangeIndex] as AsymmetricRange;
                CenterWidthPpmRange ppmRange = rangeColl2[rangeIndex] as CenterWidthPpmRange;
                if (!asymRange.IsEmpty() && !ppmRange.IsEmpty())
                {
                    if (asymRange.Center != ppmRange.Center)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                return false;
            }
            else if ((rangeColl2[rangeIndex].GetType() == typeof(AsymmetricRange) && rangeColl1[rangeIndex].GetType() == typeof(CenterWidthRange)))
            {
                AsymmetricRange asymRange = rangeColl2[rangeIndex] as AsymmetricRange;
                CenterWidthRange cwRange = rangeColl1[rangeIndex] as CenterWidthRange;
                if (!cwRange.IsEmpty() && !asymRange.IsEmpty())
                {
                    if (cwRange.Center != asymRange.Center)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                return false;
            }
            else if ((rangeColl2[rangeIndex].GetType() == typeof(AsymmetricRange) && rangeColl1[rangeIndex].GetType() == typeof(CenterWidthPpmRange)))
            {
                AsymmetricRange asymRange = rangeColl2[rangeIndex] as AsymmetricRange;
                CenterWidthPpmRange ppmRange = rangeColl1[rangeIndex] as CenterWidthPpmRange;
                if (!ppmRange.IsEmpty() && !asymRange.IsEmpty())
                {
                    if (ppmRange.Center != asymRange.Center)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                return false;
            }
            // Type pairs not listed here, such as any pairing with a MinMaxRange, count as
            // different.
            return false;
        }

        /// <summary>
        /// Check both mass ranges are equal
        /// </summary>
        /// <param name="rangeColl1"></param>
        /// <param name="rangeColl2"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Interoperability", "CA1416:DoNotUseUnicodeEncodingsWhereNotNeeded", MessageId = "System.Object.GetType", Justification = "GetType is reasonably efficient, and in most cases, the performance gain yielded by using the more efficient object.Type pattern, such as reduced working set, is not worth the risk of direct member access.")]
        public static bool AreMassRangesEqual(RangeCollection rangeColl1, RangeCollection rangeColl2)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // The name reads as "changed", but true means the collections are taken as equal,
                // and only the false branches below clear it.
                bool massRangesChanged = true;
                //Case 1 : If Number of Ranges Are Not Equal Rturn Bool Value as False
                if (rangeColl1.Count == rangeColl2.Count)
                {
                    for (int index = 0; index < rangeColl1.Count; index++)
                    {
                        if (rangeColl1[index].GetType() == rangeColl2[index].GetType())
                        {
                            // Case 2.
                            // If Both Ranges are Of Type CenterWidthRange , compare the Center Value of 
                            // both the Ranges , if they are not equal Return Bool value as False else 
                            // continue loop
                            if (rangeColl1[index].GetType() == typeof(CenterWidthRange))
                            {
                                CenterWidthRange cr1 = rangeColl1[index] as CenterWidthRange;
                                CenterWidthRange cr2 = rangeColl2[index] as CenterWidthRange;
                                // If either center-width range is empty the centers are not
                                // compared and the pair counts as equal.
                                if (!(cr1.IsEmpty() || cr2.IsEmpty()))
                                {
                                    if (cr1.Center != cr2.Center)
                                    {
                                        massRangesChanged = false;
                                        break;
                                    }
                                }

                            }
                            //Case 3 :
                            //If Both Ranges are Of type CenterPPMRange , comapre the Center Value 
                            // of both the Ranges , if they are not equal return bool value as 
                            // false else continue loop
                            else if (rangeColl1[index].GetType() == typeof(CenterWidthPpmRange))
                            {
                                CenterWidthPpmRange ppmRange = rangeColl1[index] as CenterWidthPpmRange;
                                CenterWidthPpmRange ppmRange1 = rangeColl2[index] as CenterWidthPpmRange;
                                if (!(ppmRange.IsEmpty() || ppmRange1.IsEmpty()))
                                {
                                    if (ppmRange.Center != ppmRange1.Center)
                                    {
                                        massRangesChanged = false;
                                        break;
                                    }
                                }
                            }
                            //Case 4 :
                            //If Both Ranges are Of Type Asymmetric , compare the Center Value of 
                            // both the Ranges , if they are not equal Return Bool value as False else
                            // continue loop
                            else if (rangeColl1[index].GetType() == typeof(AsymmetricRange))
                            {
                                AsymmetricRange asymRange = rangeColl1[index] as AsymmetricRange;
                                AsymmetricRange asymRange1 = rangeColl2[index] as AsymmetricRange;
                                if (!(asymRange.IsEmpty() || asymRange1.IsEmpty()))
                                {
                                    if (asymRange.Center != asymRange1.Center)
                                    {
                                        massRangesChanged = false;
                                        break;
                                    }
                                }
                            }
                            else if (!rangeColl1[index].Equals(rangeColl2[index]))
                            {
                                massRangesChanged = false;
                                break;
                            }
                        }
                        else
                        {
                            // When the types differ the result is always false, whether or not the
                            // centers match.
                            if (!CheckCenters(rangeColl1, rangeColl2, index))
                            {
                                massRangesChanged = false;
                                break;
                            }
                            else
                            {
                                massRangesChanged = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Collections with different counts are never equal, and two empty collections
                    // are equal.
                    massRangesChanged = false;
                }
                return massRangesChanged;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Clears UI Controls Icons i.e sets Error Provider,
        /// Change Provider and warning provider icons to null.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="errorProvider"></param>
        /// <param name="changeProvider"></param>
        /// <param name="warningProvider"></param>
        /// <param name="toolTip"></param>
        public static void ClearIcons(Control control, CoreUIErrorProvider errorProvider,
            CoreUIErrorProvider changeProvider, CoreUIErrorProvider warningProvider, object toolTip)
        {
            errorProvider.SetError(control, string.Empty);
            changeProvider.SetError(control, string.Empty);
            warningProvider.SetError(control, string.Empty);
            SetToolTip(toolTip, control, string.Empty);
        }

        /// <summary>
        /// Resets the Error Provider For specified set of UIControls.
        /// </summary>
        /// <param name="controls"></param>
        /// <param name="errorProvider"></param>
        public static void ResetErrorState(Control[] controls, CoreUIErrorProvider errorProvider)
        {
            for (int index = 0; index < controls.Length; index++)
            {
                errorProvider.SetError(controls[index], string.Empty);
            }
        }

        /// <summary>
        /// Sets the Error and Warning Provider for the given set of Controls
        /// Based on the Parameter Limits set for them
        /// </summary>
        /// <param name="m_ListOfKeys"></param>
        /// <param name="m_ListOfControls"></param>
        /// <param name="errorProvider"></param>
        /// <param name="warningProvider"></param>
        public static void SetErrorAndWarningProviderForControls(List<string> m_ListOfKeys, List<Control> m_ListOfControls,
           CoreUIErrorProvider errorProvider, CoreUIErrorProvider warningProvider)
        {
            for (int keyIndex = 0; keyIndex < m_ListOfKeys.Count; keyIndex++)
            {
                Control control = UIControlUtilities.GetControlFromTag(m_ListOfControls, m_ListOfKeys[keyIndex]);
                if (control != null)
                {
                    errorProvider.SetError(control, "");
                    warningProvider.SetError(control, "");
                }
            }
        }


       /// <summary>
       /// Assigns the Parameter to Controls Tag
       /// </summary>
       /// <param name="currentPSet"></param>
       /// <param name="control"></param>
        [SuppressMessage("Microsoft.Interoperability", "CA1416:DoNotUseUnicodeEncodingsWhereNotNeeded", MessageId = "System.Convert.ToDouble(System.String,System.IFormatProvider)", Justification = "Known specific behavior - it's okay to use current culture")]
        public static double AssignDoubleParameter(IParameterSet currentPSet, Control control)
        {

            // Only an exact TextBox is accepted, so a subclass of TextBox also throws.
            if (control.GetType() == typeof(TextBox))
            {
                // The text is parsed before the parameter is looked up, so a FormatException or
                // OverflowException leaves the parameter unchanged.
                double Value = Convert.ToDouble(control.Text, CultureInfo.CurrentUICulture);
                // The control's Tag must hold the parameter key, and a key that is not a double
                // parameter makes dblParam null.
                IDoubleParameter dblParam = currentPSet[control.Tag.ToString()] as IDoubleParameter;
                dblParam.Value = Value;
                return Value;
            }
            throw new Exception("Control is not TextBox");
        }

        /// <summary>
        /// Assigns the Long Parameter to control's tag
        /// </summary>
        /// <param name="currentPSet"></param>
        /// <param name="control"></param>      
        [SuppressMessage("Microsoft.Interoperability", "CA1416:DoNotUseUnicodeEncodingsWhereNotNeeded", MessageId = "System.Convert.ToInt64(System.String,System.IFormatProvider)", Justification = "Known specific behavior - it's okay to use current culture")]
        public static long AssignLongParameter(IParameterSet currentPSet, Control control)
        {

            if (control.GetType() == typeof(TextBox))
            {
                long Value = Convert.ToInt64(control.Text, CultureInfo.CurrentUICulture);
                ILongParameter longParam = currentPSet[control.Tag.ToString()] as ILongParameter;
                longParam.Value = Value;
                return Value;
            }
            throw new Exception("Control is not TextBox");
        }
        /// <summary>
        /// Displays the Display names of Parameter based on Tag
        /// </summary>
        /// <param name="paramSet"></param>
        /// <param name="controls"></param>
        public static void DisplayLabels(IParameterSet paramSet, Control[] controls)
        {
            for (int index = 0; index < controls.Length; index++)
            {
                // Only exact Label controls get a display name, and each must have a Tag that
                // names a parameter in the set.
                if (controls[index].GetType() == typeof(Label))
                {
                    controls[index].Text = paramSet[controls[index].Tag.ToString()].DisplayName;
                }
            }
        }

        /// <summary>
        /// Handles the warnings.
        /// </summary>
        /// <param name="timer">The timer.</param>
        /// <param name="warningProvider">The warning provider.</param>
        /// <param name="control">The control.</param>
        /// <returns>success or failure of handling warnings</returns>
        public static bool HandleWarnings(Timer timer, CoreUIErrorProvider warningProvider, Control control)
        {
            bool success = true;
            // A warning clears only after the timer has stopped, so while it runs the caller gets
            // false and the warning stays.
            if (warningProvider.GetError(control) != string.Empty)
            {
                if (!timer.Enabled)
                {
                    warningProvider.SetError(control, string.Empty);
                    success = true;
                }
                else
                {
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Updates the control state if input from user is an invalid token
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="errorProvider">The error provider.</param>
        /// <param name="changeProvider">The change provider.</param>
        /// <param name="warningProvider">The warning provider.</param>
        /// <param name="timer">The timer.</param>
        /// <param name="exceptionMsg">The exception MSG.</param>
        /// <param name="toolTip">The tool tip.</param>
        public static void UpdateControlStateOnException(Control control, CoreUIErrorProvider errorProvider, CoreUIErrorProvider changeProvider,
CoreUIErrorProvider warningProvider, Timer timer, string exceptionMsg, object toolTip)
        {
            // All icons are cleared first so the warning shown next is the only icon on the
            // control.
            ClearIcons(control, errorProvider, changeProvider, warningProvider, toolTip);
            string toolTipText;
            if (control.Text.Trim().Length != 0)
            {
                // Blank or whitespace-only text gets the fixed "must not be blank" message in
                // place of the echoed text.
                toolTipText = control.Text + string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotAValidValue) + exceptionMsg;
            }
            else
            {
                toolTipText = strEmptyValMsg + exceptionMsg;
            }
            warningProvider.SetError(control, toolTipText);
            SetToolTip(toolTip, control, toolTipText);
            // Starting the timer holds the warning, as HandleWarnings and AssignValueToParameter
            // refuse to clear it until the timer is stopped.
            timer.Enabled = true;
            timer.Start();
        }


       /// <summary>
       /// Checks for any change in the parameter and sets the icon accordingly.
       /// </summary>
       /// <param name="currentPSet">Current param set.</param>
       /// <param name="orginalPSet">Oiriginal param set</param>
       /// <param name="control">Control.</param>
       /// <param name="errorProvider">Error provider.</param>
       /// <param name="changeProvider">Change provider.</param>
       /// <param name="warningProvider">Warning provider.</param>
       /// <param name="originalStr">Original string.</param>
       /// <param name="toolTip">Tool tip.</param>
        public static void CheckForChangedParamAndSetIcon(IParameterSet currentPSet, IParameterSet orginalPSet, Control control, CoreUIErrorProvider errorProvider,
          CoreUIErrorProvider changeProvider, CoreUIErrorProvider warningProvider, string originalStr, object toolTip)
        {
            // Parameters are compared by their own Equals, and the change icon stays set until the
            // value equals the original again.
            if (!currentPSet[control.Tag.ToString()].Equals(orginalPSet[control.Tag.ToString()]))
            {
                //When we have an invalid numericUpDown control and the user changes a different 
                //control, the invalid numericUpDown error icon goes away and the change icon is shown. 
                //Bug Fix: 32987
                ClearIcons(control, errorProvider, changeProvider, warningProvider, toolTip);
                changeProvider.SetError(control, string.Format(CultureInfo.CurrentUICulture,
                    Properties.Resources.ValueChangedOriginalValue_0, new object[] { originalStr }));
                //Modified for MassHunter 4.0 
                //TFS Item # 40267. 
                SetToolTip(toolTip, control, string.Format(CultureInfo.CurrentUICulture,
                    Properties.Resources.ValueChangedOriginalValue_0, new object[] { originalStr }));
            }
            else
            {
                changeProvider.SetError(control, string.Empty);
                //Modified for MassHunter 4.0 
                //TFS Item # 40267. 
                SetToolTip(toolTip, control, string.Empty);
            }
        }


     /// <summary>
     /// Processes an invalid parameter by displaying the appropriate icon.
     /// </summary>
     /// <param name="currentPSet">Current param set.</param>
     /// <param name="control">Control.</param>
     /// <param name="errorProvider">Error provider.</param>
     /// <param name="changeProvider">Change provider.</param>
     /// <param name="warningProvider">Warning provider.</param>
     /// <param name="errorInfo">Error info.</param>
     /// <param name="toolTip">Tool tip.</param>
        public static void ProcessInvalidParameter(IParameterSet currentPSet, Control control, CoreUIErrorProvider errorProvider,
             CoreUIErrorProvider changeProvider, CoreUIErrorProvider warningProvider, ref string errorInfo, object toolTip)
        {
            // Nothing is changed when the parameter is valid, so errorInfo keeps its old value and
            // existing icons stay.
            if (!currentPSet[control.Tag.ToString()].IsValid)
            {
                errorInfo = currentPSet[control.Tag.ToString()].ValidationMessage;
                ClearIcons(control, errorProvider, changeProvider, warningProvider, toolTip);
                errorProvider.SetError(control, errorInfo);
                //Modified for MassHunter 4.0 
                //TFS Item # 40267. 
                SetToolTip(toolTip, control, errorInfo);

            }
        }

   /// <summary>
   /// Process an invalid parameter
   /// </summary>
   /// <param name="param">Param.</param>
   /// <param name="control">Control.</param>
   /// <param name="errorProvider">Error provider.</param>
   /// <param name="changeProvider">Change Provider.</param>
   /// <param name="warningProvider">Warning provider.</param>
   /// <param name="errorInfo">Error info.</param>
   /// <param name="toolTip">Tool tip.</param>
        public static void ProcessInvalidParameter(IParameter param, Control control, CoreUIErrorProvider errorProvider,
             CoreUIErrorProvider changeProvider, CoreUIErrorProvider warningProvider, ref string errorInfo, object toolTip)
        {
            if (!param.IsValid)
            {
                errorInfo = param.ValidationMessage;
                ClearIcons(control, errorProvider, changeProvider, warningProvider, toolTip);
                errorProvider.SetError(control, errorInfo);
                //Modified for MassHunter 4.0 
                //TFS Item # 40267. 
                SetToolTip(toolTip, control, errorInfo);

            }
        }

        /// <summary>
        /// Handles the timer event.
        /// </summary>
        /// <param name="timer">The timer.</param>
        public static void HandleTimerEvent(Timer timer)
        {
            // Stopping the timer lets the next validation clear the warning held by the timer.
            timer.Stop();
            timer.Enabled = false;
        }

        /// <summary>
        /// Handles the controls Display values based on the given Param Set
        /// </summary>
        /// <param name="controls"></param>
        /// <param name="paramSet"></param>
        public static void PopulateUIControls(Control[] controls, IParameterSet paramSet)
        {
            for (int index = 0; index < controls.Length; index++)
            {
                if (controls[index].GetType() == typeof(TextBox))
                {
                    string tagValue = controls[index].Tag.ToString();
                    // The parameter's ToString output is shown, so it must match what the text box
                    // parsing accepts.
                    controls[index].Text = paramSet[tagValue].ToString();
                }
            }
        }

        /// <summary>
        /// Sets the Change Icon for Controls 
        /// </summary>
        /// <param name="radioBtns"></param>
        /// <param name="errorProvider"></param>
        /// <param name="changeProvider"></param>
        /// <param name="warningProvider"></param>
        /// <param name="originalStr"></param>
        public static void SetChangeIconForCheckedRadioBtns(RadioButton[] radioBtns, CoreUIErrorProvider errorProvider,
          CoreUIErrorProvider changeProvider, CoreUIErrorProvider warningProvider, string originalStr, object toolTip)
        {
            // Only checked buttons get the change icon, and buttons that are not checked keep
            // their icons.
            for (int index = 0; index < radioBtns.Length; index++)
            {
                if (radioBtns[index].Checked)
                {
                    ClearIcons(radioBtns[index], errorProvider, changeProvider, warningProvider, toolTip);
                    changeProvider.SetError(radioBtns[index], String.Format(CultureInfo.CurrentUICulture,
                        Properties.Resources.ValueChangedOriginalValue_0, new object[] { originalStr }));
                    //Modified for MassHunter 4.0 
                    //TFS Item # 40267. 
                    SetToolTip(toolTip, radioBtns[index], String.Format(CultureInfo.CurrentUICulture,
                        Properties.Resources.ValueChangedOriginalValue_0, new object[] { originalStr }));
                }
            }
        }

        /// <summary>
        /// Method Which handles the Paramter Changed Event like Enabling and Disabling the required Controls
        /// </summary>
        /// <param name="args"></param>
        /// <param name="controls"></param>
        /// <param name="currentPSet"></param>
        /// <param name="errorProvider"></param>
        /// <param name="changeProvider"></param>
        /// <param name="warningProvider"></param>
        public static void HandleParameterChangedEvent(ParameterChangedEventArgs args, Control[] controls, IParameterSet currentPSet,
       CoreUIErrorProvider errorProvider, CoreUIErrorProvider changeProvider, CoreUIErrorProvider warningProvider, object toolTip)
        {

            string[] changedParamKeyArr = args.ChangedParameterUsageKeys;
            for (int countKey = 0; countKey < changedParamKeyArr.Length; countKey++)
            {
                for (int countControl = 0; countControl < controls.Length; countControl++)
                {
                    // Every control must have a Tag, and a null Tag throws here.
                    string controlTag = controls[countControl].Tag.ToString();
                    if (changedParamKeyArr[countKey] == controlTag)
                    {
                        //TFS BUG FIX : 51059
                        if (currentPSet[controlTag].Applicable)
                        {
                            controls[countControl].Enabled = true;
                        }
                        else
                        {
                            ClearIcons(controls[countControl], errorProvider, changeProvider, warningProvider, toolTip);
                            controls[countControl].Enabled = false;
                        }

                        // Only the first control with a matching tag is updated for each changed
                        // key.
                        break;
                    }
                }
            }
        }



        /// <summary>
        /// Sets Text on ToolTips in DataAnalysis list, for Microsoft and Infragistics tooltip tools. 
        /// </summary>
        /// <param name="toolTip"></param>
        /// <param name="control"></param>
        /// <param name="toolTipText"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", MessageId = "Agilent.MassSpectrometry.DataAnalysis.UIControlUtilities.SetToolTip(System.Object,System.Windows.Forms.Control,System.String)", Justification = "This method has lots of if statements and conditionals that mathematically compute to a high number. However most of those boil down to simple if null check statementss and are easy to read")]
        public static void SetToolTip(object toolTip, Control control, string toolTipText)
        {
            // Only a WinForms ToolTip or an UltraToolTipManager is accepted, and anything else,
            // including null, throws InvalidCastException.
            if (toolTip is ToolTip)
            {
                SetToolTip(toolTip as ToolTip, control, toolTipText);
            }
            else if (toolTip is UltraToolTipManager)
            {
                SetToolTip(toolTip as UltraToolTipManager, control, toolTipText);
            }
            else
            {
                throw new InvalidCastException();
            }
        }

        /// <summary>
        /// Sets Text on ToolTips in DataAnalysis list, for Microsoft tooltip tools. 
        /// </summary>
        /// <param name="toolTip"></param>
        /// <param name="control"></param>
        /// <param name="toolTipText"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", MessageId = "Agilent.MassSpectrometry.DataAnalysis.UIControlUtilities.SetToolTip(System.Object,System.Windows.Forms.Control,System.String)", Justification = "This method has lots of if statements and conditionals that mathematically compute to a high number. However most of those boil down to simple if null check statementss and are easy to read")]
        private static void SetToolTip(ToolTip toolTip, Control control,
            string toolTipText)
        {

            // For a NumericUpDown an empty text turns off the whole ToolTip component instead of
            // setting empty text, which affects every control sharing it.
            if (control is NumericUpDown && toolTipText == "")
            {
                toolTip.Active = false;
                return;
            }

            toolTip.Active = true;
            toolTip.SetToolTip(control, toolTipText);
        }

        /// <summary>
        /// The same for callers that hand the error text by reference (it is not changed here).
        /// </summary>
        public static bool AssignValueToParameter(object sender, IParameterSet pSet,
            CoreUIErrorProvider warningProvider, Timer timer, CoreUIErrorProvider changeProvider, CoreUIErrorProvider errorProvider, ref string errorString,
            System.ComponentModel.CancelEventArgs e, object toolTip)
        {
            return AssignValueToParameter(sender, pSet, warningProvider, timer, changeProvider, errorProvider, errorString, e, toolTip);
        }

        /// <summary>
        /// Sets Text on ToolTips in DataAnalysis list, for Infragistics tooltip tools. 
        /// </summary>
        /// <param name="toolTip"></param>
        /// <param name="control"></param>
        /// <param name="toolTipText"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", MessageId = "Agilent.MassSpectrometry.DataAnalysis.UIControlUtilities.SetToolTip(System.Object,System.Windows.Forms.Control,System.String)", Justification = "This method has lots of if statements and conditionals that mathematically compute to a high number. However most of those boil down to simple if null check statementss and are easy to read")]
        private static void SetToolTip(UltraToolTipManager toolTip, Control control,
            string toolTipText)
        {
            // A new tooltip info object is set on every call, so an empty text replaces the old
            // tip.
            UltraToolTipInfo tInfo = new UltraToolTipInfo();
            tInfo.ToolTipText = toolTipText;
            toolTip.SetUltraToolTip((Control)control, tInfo);
        }

        [SecurityPermission(SecurityAction.Demand, ControlAppDomain = true)]
        public static bool AssignValueToParameter(object sender, IParameterSet pSet,
 CoreUIErrorProvider warningProvider, Timer timer, CoreUIErrorProvider changeProvider, CoreUIErrorProvider errorProvider, string errorString
 , System.ComponentModel.CancelEventArgs e, object toolTip)
        {

            bool success = false;
            if (pSet != null)
            {
                TextBox TextBoxControl = sender as TextBox;
                if (TextBoxControl != null)
                {
                    //The min and max details are taken from the params defined for e.g. the CB Dialog's Solvent_n EEI controls
                    //and not the CBdlg_min and CBDlg_maxparams
                    IParameter param = pSet[TextBoxControl.Tag.ToString()] as ILongParameter;
                    if (param == null)
                    {
                        param = pSet[TextBoxControl.Tag.ToString()] as IDoubleParameter;

                    }

                    if (param != null)
                    {
                        String tmp = TextBoxControl.Text;
                        try
                        {
                            if (param is ILongParameter)
                            {
                                (param as ILongParameter).Value = Convert.ToInt64(TextBoxControl.Text, CultureInfo.CurrentUICulture);
                            }
                            else
                            {
                                (param as IDoubleParameter).Value = Convert.ToDouble(TextBoxControl.Text, CultureInfo.CurrentUICulture);
                            }

                            // The warning clears only when the parameter's own value string
                            // matches the typed text.
                            if (pSet[TextBoxControl.Tag.ToString()].ValueString == TextBoxControl.Text)
                            {
                                //clear provider if the newly entered value is correct
                                string existingWarningError = warningProvider.GetError(sender as Control);
                                if (existingWarningError != "")//<=> if error exists
                                {
                                    // While the warning timer is running the edit is cancelled and
                                    // focus stays, so a fast retry cannot clear the warning.
                                    if (timer.Enabled)//Invalid input. so stop event processing.
                                    {
                                        e.Cancel = true;
                                        return (false);
                                    }
                                    ClearProvider(sender as Control, warningProvider);
                                    UIControlUtilities.SetToolTip(toolTip, sender as Control, "");
                                }
                            }
                            success = true;
                        }
                        catch (FormatException)
                        {
                            // On a parse failure the parameter and text are reset from the set,
                            // the edit is cancelled and the timer starts before the message is
                            // built.
                            UpdateParameterOnException(TextBoxControl.Tag.ToString(), param, TextBoxControl, e, pSet, timer);
                            string unitSpecificError = pSet[TextBoxControl.Tag.ToString()].LimitString(true);
                            string toolTipText = string.Empty;
                            // The message uses the text saved before the reset, since the reset
                            // replaces the control's text.
                            if (tmp.Trim().Length != 0)
                            {
                                toolTipText = tmp + string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValMustBe) + unitSpecificError;
                            }
                            else
                            {
                                toolTipText = strEmptyValMsg + string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueMustBe) + unitSpecificError;
                            }
                            UpdateControlStateOnException(TextBoxControl, toolTipText, changeProvider, errorProvider, warningProvider, errorString);
                            //Modified for MassHunter 4.0 
                            //TFS Item # 40267. 
                            UIControlUtilities.SetToolTip(toolTip, TextBoxControl, toolTipText);
                        }
                        catch (ArgumentException argExp)
                        {
                            UpdateParameterOnException(TextBoxControl.Tag.ToString(), param, TextBoxControl, e, pSet, timer);
                            UpdateControlStateOnException(TextBoxControl, tmp + string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotAValidValue) + argExp.Message, changeProvider, errorProvider, warningProvider, errorString);
                            //Modified for MassHunter 4.0 
                            //TFS Item # 40267. 
                            UIControlUtilities.SetToolTip(toolTip, TextBoxControl, tmp + string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotAValidValue) + argExp.Message);
                        }
                        catch (OverflowException)
                        {
                            UpdateParameterOnException(TextBoxControl.Tag.ToString(), param, TextBoxControl, e, pSet, timer);
                            string unitSpecificError = param.LimitString(true);
                            UpdateControlStateOnException(TextBoxControl, tmp + string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValMustBe) + unitSpecificError, changeProvider, errorProvider, warningProvider, errorString);
                            //Modified for MassHunter 4.0 
                            //TFS Item # 40267. 
                            UIControlUtilities.SetToolTip(toolTip, TextBoxControl, tmp + string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValMustBe) + unitSpecificError);
                        }
                    }
                }
            }
            // Any failure path returns false, and success is true only when the value was
            // assigned.
            return success;
        }
        public static void ClearProvider(Control editControl, CoreUIErrorProvider provider)
        {
            if (editControl != null)
            {
                provider.SetError(editControl, string.Empty);
            }
        }
        public static void UpdateParameterOnException(string tagValue, IParameter param, TextBox textBox,
            System.ComponentModel.CancelEventArgs e, IParameterSet pSet, Timer timer)
        {
            // The value is read back from the set under the same key, so the rollback restores
            // what the set already holds.
            ILongParameter longParam = pSet[tagValue] as ILongParameter;
            if (longParam != null)
            {
                (param as ILongParameter).Value = longParam.Value;
            }
            else
            {
                IDoubleParameter doubPar = pSet[tagValue] as IDoubleParameter;
                (param as IDoubleParameter).Value = doubPar.Value;
            }
            textBox.Text = param.ValueString;
            // Cancelling the validating event keeps focus on the text box until the entry is
            // valid.
            e.Cancel = true;

            timer.Enabled = true;
            timer.Start();
        }
        /// <summary>
        /// Updates the control's State and displays a error message.
        /// </summary>
        /// <param name="ControlToUpdate">The control to update.</param>
        /// <param name="MessageToUpdate">The message to update.</param>
        /// <param name="changeProvider">The change provider.</param>
        /// <param name="errorProvider">The error provider.</param>
        /// <param name="warningProvider">The warning provider.</param>
        /// <param name="errorString">The error string.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "There isn't any way around this with current due to design")]
        public static void UpdateControlStateOnException(Control ControlToUpdate, string MessageToUpdate, CoreUIErrorProvider changeProvider,
            CoreUIErrorProvider errorProvider, CoreUIErrorProvider warningProvider, string errorString)
        {
            errorProvider.SetError(ControlToUpdate, string.Empty);
            changeProvider.SetError(ControlToUpdate, string.Empty);
            warningProvider.SetError(ControlToUpdate, MessageToUpdate);
            // errorString is a value parameter, so this assignment is not seen by the caller.
            errorString = MessageToUpdate;
        }

        /// <summary>
        /// Get the Control from the given Tag
        /// </summary>
        /// <param name="ControlList"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static Control GetControlFromTag(List<Control> ControlList, string tag)
        {
            Control control = null;
            for (int iCount = 0; iCount < ControlList.Count; iCount++)
            {
                Control cntl = ControlList[iCount];
                // Controls without a Tag are skipped, and a missing tag returns null.
                if (cntl.Tag != null)
                {
                    if (cntl.Tag.ToString() == tag)
                    {
                        control = cntl;
                        break;
                    }
                }
            }
            return control;
        }

        /// <summary>
        /// Handles the minimum and maximum double values for up down control.
        /// </summary>
        /// <param name="currentPSet">The current PSet.</param>
        /// <param name="key">The key.</param>
        /// <param name="lastGoodValue">The last good value.</param>
        /// <param name="increment">The increment.</param>
        /// <param name="upDownCtrl">The up down CTRL.</param>
        /// <returns></returns>
        /// <remarks></remarks>
        public static bool HandleMinMaxDoubleValForUpDownControl(IParameterSet currentPSet, string key, double lastGoodValue, double increment, NumericUpDown upDownCtrl)
        {
            double minVal = (currentPSet[key] as DoubleParameter).Limits.Minimum;
            double maxVal = (currentPSet[key] as DoubleParameter).Limits.Maximum;
            LimitType minXmlValueType = (currentPSet[key] as DoubleParameter).MinimumLimitType;
            LimitType maxXmlValueType = (currentPSet[key] as DoubleParameter).MaximumLimitType;

            //For certain extreme cases, set it to min/max
            if (minXmlValueType != LimitType.NotApplicable && upDownCtrl.Value < Convert.ToDecimal(minVal) && ((lastGoodValue < (minVal + increment))))
            {
                upDownCtrl.Value = Convert.ToDecimal(minVal);
                return true;
            }
            // The maximum works the same way, e.g. max 10, step 1, last 9.5 and value 10.5 gives
            // 10.
            if (maxXmlValueType != LimitType.NotApplicable && upDownCtrl.Value > Convert.ToDecimal(maxVal) && ((lastGoodValue > maxVal - increment)))
            {
                upDownCtrl.Value = Convert.ToDecimal(maxVal);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles the minimum and maximum Long values for up down control.
        /// </summary>
        /// <param name="currentPSet">The current PSet.</param>
        /// <param name="key">The key.</param>
        /// <param name="lastGoodValue">The last good value.</param>
        /// <param name="increment">The increment.</param>
        /// <param name="upDownCtrl">The up down CTRL.</param>
        /// <returns></returns>
        /// <remarks></remarks>
        public static bool HandleMinMaxLongValForUpDownControl(IParameterSet currentPSet, string key, long lastGoodValue, long increment, NumericUpDown upDownCtrl)
        {
            long minVal = (currentPSet[key] as LongParameter).Limits.Minimum;
            long maxVal = (currentPSet[key] as LongParameter).Limits.Maximum;
            LimitType minXmlValueType = (currentPSet[key] as LongParameter).MinimumLimitType;
            LimitType maxXmlValueType = (currentPSet[key] as LongParameter).MaximumLimitType;
           
            //For certain extreme cases, set it to min/max
            if (minXmlValueType != LimitType.NotApplicable && upDownCtrl.Value < minVal && ((lastGoodValue < (minVal + increment))))
            {
               
                upDownCtrl.Value = minVal;
                
                return true;
            }
            if (maxXmlValueType != LimitType.NotApplicable && upDownCtrl.Value > maxVal && ((lastGoodValue > maxVal - increment)))
            {
               
                upDownCtrl.Value = maxVal;
                
                return true;
            }
            return false;
        }

        /// <remarks>TFS 50480, Updated Error messages to a constant string for all UIControls </remarks>
        public static readonly string strEmptyValMsg = Properties.Resources.FieldNotBlank;


    }
}
