/*
 * Holds how spectra draw the markers for the MS selected ion and the MS/MS precursor ion, and
 * whether a structure is shown and in what colour. Each marker has a fill flag and a colour. The
 * structure has a show flag, a flag to take the plot's colour, and a fixed colour. The constructor
 * registers these seven values under string keys, using PSetParameters.Bool for flags and
 * ColorParameter objects for colours. Each property passes straight to PSetParameters.Get and Set.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>How spectra mark the selected ions and show structures.</summary>
    public interface IPSetMSAnnotation : IParameterSet
    {
        bool MsSelectedIonSymbolFill { get; set; }

        System.Drawing.Color MsSelectedIonSymbolColor { get; set; }

        bool MsMsSelectedIonSymbolFill { get; set; }

        System.Drawing.Color MsMsSelectedIonSymbolColor { get; set; }

        bool ShowStructure { get; set; }

        bool UsePlotColorForStrcture { get; set; }

        System.Drawing.Color StructureColor { get; set; }
    }

    /// <summary>How spectra mark the selected ions and show structures.</summary>
    [Serializable]
    public class PSetMSAnnotation : ParameterSet, IPSetMSAnnotation
    {
        public static readonly string KeyMsSelectedIonSymbolFill = "MsSelectedIonSymbolFill";
        public static readonly string KeyMsSelectedIonSymbolColor = "MsSelectedIonSymbolColor";
        public static readonly string KeyMsMsSelectedIonSymbolFill = "MsMsSelectedIonSymbolFill";
        public static readonly string KeyMsMsSelectedIonSymbolColor = "MsMsSelectedIonSymbolColor";
        public static readonly string KeyShowStructure = "ShowStructure";
        /// <summary>
        /// Lookups match this text exactly as spelled, so UsePlotColorForStrcture depends on it
        /// staying as written.
        /// </summary>
        public static readonly string KeyUsePlotColorForStrcture = "UsePlotColorForStrcture";
        public static readonly string KeyStructureColor = "StructureColor";

        public PSetMSAnnotation()
        {
            PSetParameters.Put(this, KeyMsSelectedIonSymbolFill, PSetParameters.Bool(true), "Fill MS selected ion symbol");
            // Colours are registered as ColorParameter objects rather than through a
            // PSetParameters factory. Red marks the MS selected ion and blue the MS/MS precursor.
            PSetParameters.Put(this, KeyMsSelectedIonSymbolColor, new ColorParameter(System.Drawing.Color.Red), "MS selected ion colour");
            PSetParameters.Put(this, KeyMsMsSelectedIonSymbolFill, PSetParameters.Bool(true), "Fill MS/MS precursor ion symbol");
            PSetParameters.Put(this, KeyMsMsSelectedIonSymbolColor, new ColorParameter(System.Drawing.Color.Blue), "MS/MS precursor ion colour");
            // Structures start hidden (false), while the plot colour flag starts true and the
            // structure colour starts black.
            PSetParameters.Put(this, KeyShowStructure, PSetParameters.Bool(false), "Show structure");
            PSetParameters.Put(this, KeyUsePlotColorForStrcture, PSetParameters.Bool(true), "Use plot colour for structure");
            // StructureColor is kept even while UsePlotColorForStrcture is true. The set stores
            // both and leaves the choice between them to whoever reads them.
            PSetParameters.Put(this, KeyStructureColor, new ColorParameter(System.Drawing.Color.Black), "Structure colour");
        }

        public PSetMSAnnotation(PSetMSAnnotation source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMSAnnotation(this);
        }

        public bool MsSelectedIonSymbolFill
        {
            get { return PSetParameters.Get<bool>(this, KeyMsSelectedIonSymbolFill); }
            set { PSetParameters.Set<bool>(this, KeyMsSelectedIonSymbolFill, value); }
        }

        /// <summary>
        /// The colour properties pass System.Drawing.Color as the type argument, so Get and Set
        /// expect the ColorParameter registered under these keys. The other keys hold booleans.
        /// </summary>
        public System.Drawing.Color MsSelectedIonSymbolColor
        {
            get { return PSetParameters.Get<System.Drawing.Color>(this, KeyMsSelectedIonSymbolColor); }
            set { PSetParameters.Set<System.Drawing.Color>(this, KeyMsSelectedIonSymbolColor, value); }
        }

        public bool MsMsSelectedIonSymbolFill
        {
            get { return PSetParameters.Get<bool>(this, KeyMsMsSelectedIonSymbolFill); }
            set { PSetParameters.Set<bool>(this, KeyMsMsSelectedIonSymbolFill, value); }
        }

        public System.Drawing.Color MsMsSelectedIonSymbolColor
        {
            get { return PSetParameters.Get<System.Drawing.Color>(this, KeyMsMsSelectedIonSymbolColor); }
            set { PSetParameters.Set<System.Drawing.Color>(this, KeyMsMsSelectedIonSymbolColor, value); }
        }

        public bool ShowStructure
        {
            get { return PSetParameters.Get<bool>(this, KeyShowStructure); }
            set { PSetParameters.Set<bool>(this, KeyShowStructure, value); }
        }

        public bool UsePlotColorForStrcture
        {
            get { return PSetParameters.Get<bool>(this, KeyUsePlotColorForStrcture); }
            set { PSetParameters.Set<bool>(this, KeyUsePlotColorForStrcture, value); }
        }

        public System.Drawing.Color StructureColor
        {
            get { return PSetParameters.Get<System.Drawing.Color>(this, KeyStructureColor); }
            set { PSetParameters.Set<System.Drawing.Color>(this, KeyStructureColor, value); }
        }
    }
}
