using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Chromatogram peak filters whose panel switches between height and area filters: besides
    /// the filters in use it keeps the filters of the other kind (to restore them on the next
    /// switch) and which kind is in use.
    /// </summary>
    [Serializable]
    public class PSetChromPeakFilter2 : PSetChromPeakFilter
    {
        public static readonly string KeyLastPeakFilter = "LastPeakFilter";
        public static readonly string KeyPeakFilterHeight = "PeakFilterHeight";

        public PSetChromPeakFilter2()
        {
            PSetParameters.Put(this, KeyLastPeakFilter, PSetParameters.Enum<PeakFilterType>(PeakFilterType.AbsolutePeakArea), "Filters of the other kind");
            PSetParameters.Put(this, KeyPeakFilterHeight, PSetParameters.Bool(true), "Filter on height");
        }

        public PSetChromPeakFilter2(PSetChromPeakFilter2 source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetChromPeakFilter2(this);
        }

        /// <summary>The filters of the kind (height or area) not in use.</summary>
        public PeakFilterType LastPeakFilter
        {
            get { return PSetParameters.Get<PeakFilterType>(this, KeyLastPeakFilter); }
            set { PSetParameters.Set<PeakFilterType>(this, KeyLastPeakFilter, value); }
        }

        /// <summary>True when the height filters are in use, false for the area filters.</summary>
        public bool PeakFilterHeight
        {
            get { return PSetParameters.Get<bool>(this, KeyPeakFilterHeight); }
            set { PSetParameters.Set<bool>(this, KeyPeakFilterHeight, value); }
        }
    }
}
