/*
 * Copies a data object's default drawing choices and its axis description into plot preferences.
 * InitializePlotPreferences sets the drawing mode and the negative-value suppression, then calls
 * InitializePlotAxisLabels. That method reads the X and Y value kinds and units from the data's
 * store, turns each kind into a label and each unit into its abbreviation, and copies the store's
 * display precision.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial interface IXYData
    {
        /// <summary>Gives plot preferences the data's own drawing choices and axis labels.</summary>
        void InitializePlotPreferences(IPlotPreferences prefs);
    }

    public abstract partial class FXDataBase
    {
        /// <summary>
        /// A null preference object is ignored, so callers may pass whatever they hold without
        /// checking it first.
        /// </summary>
        public void InitializePlotPreferences(IPlotPreferences prefs)
        {
            if (prefs == null)
            {
                return;
            }
            prefs.DrawingMode = DefaultDrawingMode;
            prefs.SuppressNegative = DefaultSuppressNegativeYValues;
            InitializePlotAxisLabels(prefs);
        }

        /// <summary>Axis labels and units from the data's kinds of values; the X display precision.</summary>
        public void InitializePlotAxisLabels(IPlotPreferences prefs)
        {
            IFXStore store = XYStore;
            // Without a store nothing is changed, not even the precision, so any labels already in
            // prefs stay as they were.
            if (prefs == null || store == null)
            {
                return;
            }
            IDataUnits units = store.DataUnits;
            prefs.XAxisLabel = AxisLabel(units.XValueType);
            prefs.XAxisUnitLabel = BaseUtilities.GetUnitAbbreviation(units.XUnit);
            prefs.YAxisLabel = AxisLabel(units.YValueType);
            prefs.YAxisUnitLabel = BaseUtilities.GetUnitAbbreviation(units.YUnit);
            prefs.PrecisionType = store.PrecisionType;
            prefs.PrecisionDigits = store.PrecisionDigits;
        }

        private static string AxisLabel(DataValueType type)
        {
            switch (type)
            {
                case DataValueType.RetentionTime:
                    return "Acquisition Time";
                case DataValueType.MassToChargeRatio:
                    return "Mass-to-Charge";
                case DataValueType.Mass:
                    return "Mass";
                // Every other kind of value, plain numbers included, is labelled "Counts", so a
                // new kind of axis needs its own case here.
                default:
                    return "Counts";
            }
        }
    }
}
