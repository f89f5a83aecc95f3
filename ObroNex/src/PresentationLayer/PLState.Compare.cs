namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System.Collections.Generic;

    /// <summary>
    /// The compare viewer's nodes of the data tree: the compare results (differential analyses)
    /// loaded for a sample, their differential compounds, and the chromatograms and spectra
    /// extracted under a compare result or compound.
    /// </summary>
    public partial class PLState
    {
        /// <summary>The compare results of the data tree (one compound compare table each).</summary>
        public IDataItem[] WindowNodes_CompareCompoundTable()
        {
            return FindNodes(delegate(IDataItem item) { return item.ItemType == ItemType.DifferentialResultData; });
        }

        /// <summary>The highlighted compare result (the sample shown).</summary>
        public IDataItem[] GetCompareAnalysisNode()
        {
            return FindNodes(delegate(IDataItem item) { return item.ItemType == ItemType.DifferentialResultData && IsHighlighted(item); });
        }

        /// <summary>The highlighted differential compounds (the compound shown).</summary>
        public IDataItem[] GetHighlightedCompareCompounds()
        {
            return FindNodes(delegate(IDataItem item) { return item.ItemType == ItemType.DifferentialCompound && IsHighlighted(item); });
        }

        /// <summary>The chromatograms directly under a compare result or compound.</summary>
        public IDataItem[] WindowNodes_CompareChromResults(int parentId)
        {
            return ChildNodes(parentId, IsChromatogram);
        }

        /// <summary>The spectra directly under a compare result or compound.</summary>
        public IDataItem[] WindowNodes_CompareSpectrumResults(int parentId)
        {
            return ChildNodes(parentId, IsSpectrum);
        }

        private IDataItem[] ChildNodes(int parentId, System.Predicate<IDataItem> match)
        {
            List<IDataItem> found = new List<IDataItem>();
            List<IDataItem> children = m_appState.GetChildDataItems(parentId);
            if (children != null)
            {
                foreach (IDataItem child in children)
                {
                    if (child != null && match(child))
                    {
                        found.Add(child);
                    }
                }
            }
            return found.ToArray();
        }
    }
}
