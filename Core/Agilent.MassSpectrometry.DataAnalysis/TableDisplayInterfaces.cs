using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A result table bound to one data item (peak lists, identification results, digests).
    /// </summary>
    public interface IUIBoundTableDisplay
    {
        /// <summary>The data item whose results the table shows.</summary>
        IDataItem DataItem { get; }

        /// <summary>Shows the headers of the peak columns.</summary>
        void ShowPeakHeaders();
    }

    /// <summary>
    /// A table of formula or compound identification results: tells of the result the user picked.
    /// </summary>
    public interface IUIFormulaResultsDisplay
    {
        /// <summary>Raised when the user picks another (best or highlighted) result.</summary>
        event UIFormulaSelectedChangedEventHandler ChangeSelectedFormulaEvent;

        /// <summary>Ids of the highlighted top level results.</summary>
        int[] HighlightedMassData { get; }
    }

    /// <summary>
    /// The digest table: shows the digest of one sequence of the sequence list.
    /// </summary>
    public interface IUISequenceTableDisplay
    {
        /// <summary>Usage key of the sequence shown.</summary>
        string CurrentSequence { get; set; }

        /// <summary>The data item holding the sequence list.</summary>
        IDataItem DataItem { get; }
    }

    /// <summary>
    /// A compound table the user steps through compound by compound.
    /// </summary>
    public interface IUICompoundTableNavigation
    {
        /// <summary>Raised when the user picks a fragment ion of a compound.</summary>
        event UIFragmentIonChangeHighlightEventHandler FragmentIonChangeHighlight;

        bool IsNextCompoundAvailable { get; }

        bool IsPreviousCompoundAvailable { get; }

        /// <summary>Activates the next compound.</summary>
        void NextCompound();

        /// <summary>Activates the previous compound.</summary>
        void PreviousCompound();
    }

    /// <summary>The table of mass sub-sequence results.</summary>
    public interface IUIMassSubsequenceTableDisplay
    {
    }

    /// <summary>The heat map of compounds over several data files.</summary>
    public interface IHeatmapControl
    {
    }

    /// <summary>The user picked another result in a formula or compound results table.</summary>
    public class UIFormulaSelectedChangedEventArgs : EventArgs
    {
        /// <summary>What kind of choice the user made.</summary>
        public enum ChangeCategoryFlag
        {
            BestItemChange,
            HighlightedItemChange,
            CollisionEnergyChange,
            LibraryHitRow,
            CECompoundMSDescriptors,
            // The user chose a hit as the best: the compound id table sends All, the compound list None
            // (a click on the hit's best cell), the spectrum id table FormulaChanged; the window reads BestItemChange.
            All = BestItemChange, None = BestItemChange, FormulaChanged = BestItemChange,
        }

        private readonly IDataItem m_dataItem;
        private readonly ChangeCategoryFlag m_changeCategory;
        private readonly int[] m_ids;

        public UIFormulaSelectedChangedEventArgs(IDataItem dataItem, ChangeCategoryFlag changeCategory, int[] ids)
        {
            m_dataItem = dataItem;
            m_changeCategory = changeCategory;
            m_ids = ids;
        }

        /// <summary>The data item the results belong to, when the table has one.</summary>
        public IDataItem DataItem
        {
            get { return m_dataItem; }
        }

        public ChangeCategoryFlag ChangeCategory
        {
            get { return m_changeCategory; }
        }

        /// <summary>The top level id followed by the id of the result picked.</summary>
        public int[] Ids
        {
            get { return m_ids; }
        }
    }

    public delegate void UIFormulaSelectedChangedEventHandler(object sender, UIFormulaSelectedChangedEventArgs e);

    /// <summary>The user picked a fragment ion of a compound.</summary>
    public class UIFragmentIonChangeHighlightEventArgs : EventArgs
    {
        private readonly int m_dataItemId;
        private readonly double m_fragmentIonMz;

        public UIFragmentIonChangeHighlightEventArgs(int dataItemId, double fragmentIonMz)
        {
            m_dataItemId = dataItemId;
            m_fragmentIonMz = fragmentIonMz;
        }

        /// <summary>Id of the compound's data item.</summary>
        public int DataItemID
        {
            get { return m_dataItemId; }
        }

        /// <summary>m/z of the fragment ion.</summary>
        public double FragementIonMZ
        {
            get { return m_fragmentIonMz; }
        }
    }

    public delegate void UIFragmentIonChangeHighlightEventHandler(object sender, UIFragmentIonChangeHighlightEventArgs e);
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>How the actuals table shows a row of the MS actuals (the row's DisplayEffectType column).</summary>
    public enum DisplayEffectType
    {
        /// <summary>Shown as it is.</summary>
        None = 0,
        /// <summary>Not shown.</summary>
        HiddenRow,
        /// <summary>Shown in bold.</summary>
        HighlightedRow,
    }
}
