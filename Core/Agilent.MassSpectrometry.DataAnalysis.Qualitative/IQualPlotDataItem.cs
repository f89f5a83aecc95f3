namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// An item of data shown in a plot.
    /// </summary>
    public interface IQualPlotDataItem
    {
        /// <summary>
        /// Gets or sets the item id.
        /// </summary>
        int ItemId
        {
            // Implementations must provide both getter and setter for every member here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the data object.
        /// </summary>
        object DataObj
        {
            // Typed as object, so callers must cast it to the type they expect.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the display preferences.
        /// </summary>
        IDisplayPreferences DisplayPreferences
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the contained data item.
        /// </summary>
        IDataItem ContainedDataItem
        {
            get;
            set;
        }
    }
}
