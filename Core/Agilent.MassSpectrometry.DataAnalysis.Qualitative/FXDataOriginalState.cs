/*
 * Snapshots part of an IFXData object before a DataAction runs so that the action can be undone.
 * The constructor saves the XY processing history and then, depending on the action, stores a
 * cloned result, a value or an array in OriginalState. RestoreOriginalState reads that stored
 * shape back through a matching switch and finally puts the history back. Every action must
 * therefore appear with matching storage in both switches, and unsupported actions throw
 * ArgumentException in each.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    //This class will store it's fxdata's original state for a particular DataAction that
    //will later be used when we have to restore the object back to it's original state
    //for the case when we have to undo the data action!

    internal class FXDataOriginalState
    {
        /// <summary>
        /// Processing history captured at construction and written back after every supported
        /// restore.
        /// </summary>
        private IXYProcessingHistory m_originalProcessingHistory;
        /// <summary>
        /// Holds a different shape for each action: a cloned result or null, a four-slot array for
        /// PeakMatch, the delay time for ShiftDelayTime, or a label string for EditCompoundLabel.
        /// </summary>
        private object m_originalState;
        private DataAction m_dataAction;

        public FXDataOriginalState( IFXData fxData,DataAction dataAction)
        {
            // Taken before the switch, so it is captured for every action, including one that then
            // throws.
            this.OriginalProcessingHistory = fxData.XYProcessingHistory;

            this.DataAction = dataAction;

            switch (this.DataAction)
            {
                case DataAction.CalcNormalization:
                    this.OriginalState = null;
                    if (fxData.NormalizationInfo != null)
                    {
                        // A null normalization info is stored as null and passed as-is to
                        // CopyNormalizationInfoFrom on restore.
                        this.OriginalState = fxData.NormalizationInfo.Clone();
                    }
                    break;

                case DataAction.FindPeaks:
                    this.OriginalState = null;
                    if (fxData.NoiseResult != null)
                    {
                        this.OriginalState = fxData.NoiseResult.Clone();
                    }
                    break;

                // PeakMatch changes several parts at once, so four are kept in fixed slots: 0 is
                // the noise result, 1 the peak list, 2 the formula calculator results and 3 the
                // combined ID results. Restore reads the same slots.
                case DataAction.PeakMatch:
                    // array of object which holds four object!
                    object[] values = new object[4];
                    // The noise result and the formula results in slot 2 are stored as the current
                    // references. The peak list and combined ID results are stored via Clone().
                    values[0] = fxData.NoiseResult;

                    if (fxData.PeakList != null)
                    {
                        values[1] = fxData.PeakList.Clone();
                    }
                    else
                    {
                        values[1] = fxData.PeakList;
                    }
                    values[2] = fxData.ResultList.ResultOfType(typeof(IFormulaCalculatorResults)) as IFormulaCalculatorResults;
                    ICombinedIDResultsPlus cIDRes = fxData.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                    if( cIDRes != null)
                    {
                        values[3] = cIDRes.Clone();
                    }

                    this.OriginalState = values;
                    break;

                case DataAction.FindCpdsByFormulaCombined:
                case DataAction.FindCpdsDatabaseOnRequest:
                    {
                        object original = fxData.ResultList.ResultOfType(typeof(ICpdDbSearchResults));
                        ICpdDbSearchResults results = original as ICpdDbSearchResults;
                        // A missing result is saved as null. That tells RestoreOriginalResult to
                        // remove whatever result of that type exists at undo time.
                        this.OriginalState = results == null ? null : results.Clone();
                    }
                    break;

                case DataAction.FindCpdsByFormulaGeneration:
                case DataAction.FindCpdsByFormulaReconcile:
                case DataAction.FindCpdsByFormulaMarkDuplicates:
                    //This data action only affects the formula calculator result and nothing else
                    //so save formula calc results.
                    {
                        object original = fxData.ResultList.ResultOfType(typeof(IFormulaCalculatorResults));
                        IFormulaCalculatorResults results = original as IFormulaCalculatorResults;
                        this.OriginalState = results == null ? null : results.Clone();
                    }
                    break;

                    //Shift delay time
                case DataAction.ShiftDelayTime:
                    // The delay time is stored boxed, and restore unboxes it with a cast to
                    // double.
                    this.OriginalState = fxData.DelayTime;
                    break;

                case DataAction.LibrarySearch:
                case DataAction.LibrarySearchForDsNoisePeakRmvdSpectra:
                case DataAction.LibrarySearchMarkDuplicates:
                    {
                        object original = fxData.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult));
                        ISpectralLibrarySearchResult results = original as ISpectralLibrarySearchResult;
                        this.OriginalState = results == null ? null : results.Clone();
                    }
                    break;

                case DataAction.FindCpdsStrucDatabaseOnRequest:
                case DataAction.FindCpdsStrucDatabaseReconcile:
                case DataAction.FindCpdsStrucDatabaseMarkDuplicates:
                    {
                        object original = fxData.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus));
                        ICombinedIDResultsPlus results = original as ICombinedIDResultsPlus;
                        this.OriginalState = results == null ? null : results.Clone();
                    }
                    break;

                case DataAction.EditCompoundLabel:
                    // An absent or empty label is saved as string.Empty, so the ToString call on
                    // restore always has a non-null object.
                    if (fxData.Compoundlabel != null && fxData.Compoundlabel != string.Empty)
                    {
                        this.OriginalState = fxData.Compoundlabel.Clone();
                    }
                    else
                    {
                        this.OriginalState = string.Empty;
                    }
                    break;

                default:
                    // Any action not listed is rejected here, so no snapshot object is created for
                    // it.
                    throw new ArgumentException(dataAction.ToString());
            }
        }

        /// <summary>
        /// Reverses the captured action on fxData. It relies on OriginalState having the shape the
        /// constructor stored for that action, such as an object[] for PeakMatch.
        /// </summary>
        public void RestoreOriginalState(IFXData fxData)
        {
            switch (this.DataAction)
            {
                case DataAction.CalcNormalization:
                    INormalizationInfo normInfo = OriginalState as INormalizationInfo;
                    fxData.CopyNormalizationInfoFrom(normInfo);
                    break;

                case DataAction.FindPeaks:
                    fxData.NoiseResult = OriginalState as INoiseResult;
                    break;

                case DataAction.PeakMatch:
                    // cast iot object[]
                    object[] values = (object[])OriginalState;

                    // four object we are storing, so retrive in same order we stored
                    fxData.NoiseResult = values[0] as INoiseResult;
                    
                    // Handles each saved result the same way. A non-null value is added back to
                    // the result list. A null one means none existed before, so the current result
                    // of that type is removed.
                    IFormulaCalculatorResults oldFormulaCalcRes = values[2] as IFormulaCalculatorResults;
                    if (oldFormulaCalcRes != null)
                    {
                        // old data has a formula calc results add back
                        fxData.ResultList.Add(oldFormulaCalcRes);
                    }
                    else
                    {
                        IFormulaCalculatorResults  currentFormCalcRes = fxData.ResultList.ResultOfType(typeof(IFormulaCalculatorResults)) as IFormulaCalculatorResults;
                        if( currentFormCalcRes != null )
                        {
                            fxData.ResultList.Remove(currentFormCalcRes);
                        }
                    }
                    ICombinedIDResultsPlus oldCidResult = values[3] as ICombinedIDResultsPlus;
                    if (oldCidResult != null)
                    {
                        fxData.ResultList.Add(oldCidResult);
                    }
                    else
                    {
                        // Need to delete this result
                        ICombinedIDResultsPlus currentCidRes = fxData.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                        if (currentCidRes != null)
                        {
                            fxData.ResultList.Remove(currentCidRes);
                        }
                    }
                    
                    // Slot 1 may be null, which leaves the item without a peak list, as it was
                    // before the action.
                    fxData.PeakList = values[1] as IPeakList;
                    break;

                case DataAction.FindCpdsByFormulaCombined:
                case DataAction.FindCpdsDatabaseOnRequest:
                    // RestoreOriginalResult does the add-or-remove for the result type this action
                    // touched.
                    RestoreOriginalResult(fxData.ResultList, typeof(ICpdDbSearchResults), this.OriginalState as IResult);
                    break;

                case DataAction.FindCpdsByFormulaGeneration:
                case DataAction.FindCpdsByFormulaReconcile:
                case DataAction.FindCpdsByFormulaMarkDuplicates:
                    RestoreOriginalResult(fxData.ResultList, typeof(IFormulaCalculatorResults), this.OriginalState as IResult);
                    break;

                //Shift delay time
                case DataAction.ShiftDelayTime:
                    // The cast throws InvalidCastException unless the stored value is a boxed
                    // double.
                    fxData.DelayTime = ((double)OriginalState);
                    break;

                case DataAction.LibrarySearch:
                case DataAction.LibrarySearchForDsNoisePeakRmvdSpectra:
                case DataAction.LibrarySearchMarkDuplicates:
                    RestoreOriginalResult(fxData.ResultList, typeof(ISpectralLibrarySearchResult), this.OriginalState as IResult);
                    break;

                case DataAction.FindCpdsStrucDatabaseOnRequest:
                case DataAction.FindCpdsStrucDatabaseReconcile:
                case DataAction.FindCpdsStrucDatabaseMarkDuplicates:
                    RestoreOriginalResult(fxData.ResultList, typeof(ICombinedIDResultsPlus), this.OriginalState as IResult);
                    break;

                case DataAction.EditCompoundLabel:
                    // Restores the label from the saved string, which is empty if there was no
                    // label before.
                    fxData.Compoundlabel = OriginalState.ToString();
                    break;

                default:
                    throw new ArgumentException(this.DataAction.ToString());
            }

            // Runs after every supported case. The default case throws first, so for an
            // unsupported action the history is left as is.
            fxData.XYProcessingHistory = this.OriginalProcessingHistory;
        }

        /// <summary>
        /// Private properties wrap the three fields. DataAction selects the case in both switches.
        /// </summary>
        DataAction DataAction
        {
            get { return m_dataAction; }
            set { m_dataAction = value; }
        }

        IXYProcessingHistory OriginalProcessingHistory
        {
            get { return m_originalProcessingHistory; }
            set { m_originalProcessingHistory = value; }
        }

        object OriginalState
        {
            get { return m_originalState; }
            set { m_originalState = value; }
        }

        /// <summary>
        /// A null origResults removes the current result of resultType if one exists, and does
        /// nothing if none exists. Otherwise the saved result is handed to resultList.Add.
        /// </summary>
        internal static void RestoreOriginalResult(IResultList resultList, Type resultType, IResult origResults)
        {
            if (origResults == null)
            {
                // no original result, remove the current one
                IResult currentResult = resultList.ResultOfType(resultType);
                if (currentResult != null)
                {
                    resultList.Remove(currentResult);
                }
            }
            else
            {
                resultList.Add(origResults);
            }
        }
    }
}
