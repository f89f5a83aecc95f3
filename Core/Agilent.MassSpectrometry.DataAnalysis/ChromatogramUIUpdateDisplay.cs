/*
 * Chromatogram plot control that turns walk-spectra mode on and off and widens flat Y auto-scale
 * ranges. Walk-spectra mode is kept in the event context's manipulator stack. When the base
 * auto-scale gives equal Y minimum and maximum, GetAutoScaleRangeY checks each series'
 * preferences. It then picks a nonzero span that depends on whether negatives are suppressed.
 */
using System;

using Agilent.MassSpectrometry.EventManipulating;
using Agilent.MassSpectrometry.EventManipulating.Model;
using Agilent.MassSpectrometry.GUI.Plot;
using Agilent.MassSpectrometry.GUI.Plot.Events;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class ChromatogramUIUpdateDisplay : UIUpdateDisplayPlotControlBase
    {
        public ChromatogramUIUpdateDisplay()
        {
            InitializeComponene();
        }

        private void InitializeComponene()
        {
        }

        #region UIUpdateDisplayPlotControlBase implementation

        public override void ChangeWalkSpectrumMode(bool mode)
        {
            if (mode)
            {
                // With exactly one manipulator on the stack, a walk-spectra manipulator is pushed.
                // Otherwise the request is accepted only if one is already on top, and any other
                // top throws.
                if (1 == EventContext.StackCount)
                {
                    WalkSpectraEventManipulator walkSpecEvtMan = new WalkSpectraEventManipulator(EventContext);
                    walkSpecEvtMan.Push();
                }
                else
                {
                    bool manipulator = EventContext.Top is WalkSpectraEventManipulator;

                    if (!manipulator)
                    {
                        throw new InvalidOperationException("Walk spectra mode is not available right now.");
                    }
                }
            }
            else
            {
                // Turning the mode off pops the top only when it is a walk-spectra manipulator;
                // anything else is left as it is.
                if(EventContext.Top is WalkSpectraEventManipulator)
                {
                    EventContext.Pop(EventContext.Top);
                }
            }
        }
        public override PlotRange GetAutoScaleRangeY(Pane pane, double minX, double maxX)
        {
            PlotRange plotRange = base.GetAutoScaleRangeY(pane, minX, maxX);

            // Only a flat range, with Min equal to Max, is changed; any other range is returned as
            // the base computed it.
            if (plotRange.Min == plotRange.Max)
            {
                bool allDataPostiveOnly = false;

                DataItemPlotDataBase dataItems = pane.PlotData as DataItemPlotDataBase;

                if (null != dataItems)
                {
                    int seriesCount = pane.PlotData.GetSeriesCount();
                    int i = 0;

                    // A normalized item clears the flag and stops the scan. After an item that
                    // suppresses negatives sets the flag, any later item that does not suppress
                    // them clears it and stops.
                    for (; i < seriesCount; i++)
                    {
                        DAPlotDataItem item = dataItems.GetDataItem(i);
                        if (null != item)
                        {
                            IPlotPreferences iPlotPref = item.IPlotPreferences;
                            if (null != iPlotPref)
                            {
                                INormalizationInfo iNormInfo = item.INormalizationInfo;
                                //if the data is normalized
                                if (null != iNormInfo)
                                {
                                    if (iNormInfo.NormalizationMode != NormalizationModes.None)
                                    {
                                        allDataPostiveOnly = false;
                                        break;
                                    }
                                }

                                if (iPlotPref.SuppressNegative)
                                {
                                    allDataPostiveOnly = true;
                                }
                                else if (allDataPostiveOnly)
                                {
                                    allDataPostiveOnly = false;
                                    break;
                                }
                            }
                        }
                    }

                    // A flat range at zero becomes 0 to 1 when negatives are suppressed, and -1 to
                    // 1 otherwise.
                    if (0 == plotRange.Min)
                    {
                        if (allDataPostiveOnly)
                        {
                            plotRange.Min = 0;
                            plotRange.Max = 1;
                        }
                        else
                        {
                            plotRange.Min = -1;
                            plotRange.Max = 1;
                        }
                    }
                    else if (allDataPostiveOnly)
                    {
                        // With negatives suppressed and a value such as 200, the range becomes 0
                        // to 300; a negative flat value is left flat here.
                        if (plotRange.Min >= 0)
                        {
                            plotRange.Min = 0;
                            plotRange.Max *= 1.5;
                        }
                    }
                    else
                    {
                        // Otherwise the value is spread by half on each side: 200 gives 100 to
                        // 300, and -200 gives -300 to -100, so Min stays below Max.
                        if (plotRange.Min >= 0)
                        {
                            plotRange.Min *= .5;
                            plotRange.Max *= 1.5;
                        }
                        else
                        {
                            plotRange.Min *= 1.5;
                            plotRange.Max *= 0.5;
                        }
                    }
                }
            }

            return plotRange;
        }

       
        #endregion


        public override void InitPane(Pane pane)
        {
            base.InitPane(pane);
            //Take back some space from the pane because the sliders
            //take up too much space on the Insight data view.
            pane.PlotArea.BottomMargin = 3;
        }
    }
}
