using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Represents a collection of IActionItems
    /// </summary>
    public interface IActionItemCollection
    {
        #region Public Methods

        /// <summary>
        /// Gets the ActionItem at the specified index.
        /// </summary>
        /// <param name="index">The index of the ActionItem object to be returned.</param>
        /// <returns>An ActionItem object</returns>
        IActionItem ActionItem(int index);

        /// <summary>
        /// Free-form object the caller may attach to the collection.
        /// </summary>
        Object Tag { get; set; }

        /// <summary>
        /// Filters the collection to the given data view.
        /// </summary>
        void SetDataViewFilter(DataView activeView);

        /// <summary>
        /// Messages gathered for the user while the collection was built.
        /// </summary>
        List<IUserMessage> UserMessages { get; }

        #endregion Public Methods
    }
}
