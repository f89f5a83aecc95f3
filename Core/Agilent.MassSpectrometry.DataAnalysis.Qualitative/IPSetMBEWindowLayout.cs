using System;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Interface IPSetMBEWindowLayout defines the members required to access the MBE Window Layout
    /// parameters
    /// </summary>
    public interface IPSetMBEWindowLayout : IParameterSet
    {
        /// <summary>
        /// Chromatrogram overlaid 
        /// </summary>
        [PSetMember(Index = 0)]
        bool ChromOverlaid { get; set; }

        /// <summary>
        /// Is chromatogram start at top and growto lower value or is it the default c=b  b.
        /// </summary>
        [PSetMember(Index = 1)]
        bool ChromMirror { get; set; }

        /// <summary>
        /// Autoscale for chromatogram
        /// </summary>
        [PSetMember(Index = 2)]
        bool ChromAutoscaleBoxZoom { get; set; }

        /// <summary>
        /// Linked axis for Chromatogram
        /// </summary>
        [PSetMember(Index = 3)]
        bool ChromLinkedYAxis { get; set; }
        
        /// <summary>
        /// Overlay tandem spectra
        /// </summary>
        [PSetMember(Index = 4)]
        bool MsMsSpectraOverlaid { get; set; }

        /// <summary>
        /// Autoscaling box zoom for tandem spectra
        /// </summary>
        [PSetMember(Index = 5)]
        bool MsMsSpectraAutoscaleBoxZoom { get; set; }

        /// <summary>
        /// Whether to link the axis for tandem spectra
        /// </summary>
        [PSetMember(Index = 6)]
        bool MsMsSpectraLinkedYAxis { get; set; }

        /// <summary>
        /// Draw the isotope pattern for the compound on the associated spectra
        /// </summary>
        [PSetMember(Index = 7)]
        bool MsMsSpectraIsotopePattern { get; set; }
        
        /// <summary>
        /// To overlay the spectra(s) or not
        /// </summary>
        [PSetMember(Index = 8)]
        bool SpectraOverlaid { get; set; }

        /// <summary>
        /// To enable autoscale when box-zoom is used
        /// </summary>
        [PSetMember(Index = 9)]
        bool SpectraAutoscaleBoxZoom { get; set; }

        /// <summary>
        /// To link the axis and zoom the same amount for scaling
        /// </summary>
        [PSetMember(Index = 10)]
        bool SpectraLinkedYAxis { get; set; }

        /// <summary>
        /// To show the theoretical isotope distribution of the selected compound.
        /// </summary>
        [PSetMember(Index = 11)]
        bool SpectraIsotopePattern { get; set; }

        /// <summary>
        /// To automatically scale upon box zoom
        /// </summary>
        [PSetMember(Index = 12)]
        bool DifferenceAutoscaleBoxZoom { get; set; }

        /// <summary>
        /// To zoom exactly the same amount for the y axis before and after a box zoom
        /// </summary>
        [PSetMember(Index = 13)]
        bool DifferenceLinkedYAxis { get; set; }

        /// <summary>
        /// The name of the dock manager layout.
        /// </summary>
        [PSetMember(Index = 14)]
        string WindowLayout { get; set; }

        /// <summary>
        /// The layout of the main toolbar in Base64 String format.
        /// </summary>
        [PSetMember(Index = 15)]
        string MainToolbarLayout { get; set; }

        /// <summary>
        /// The layout of the chrom scope toolbar in Base64 String format.
        /// </summary>
        [PSetMember(Index = 16)]
        string ChromToolbarLayout { get; set; }

        /// <summary>
        /// The layout of the spectra scope toolbar in Base64 String format.
        /// </summary>
        [PSetMember(Index = 17)]
        string SpectraToolbarLayout { get; set; }

        /// <summary>
        /// The layout of the settings editor toolbar in Base64 String format.
        /// </summary>
        [PSetMember(Index = 18)]
        string SettingsEditorToolbarLayout { get; set; }

        /// <summary>
        /// The layout of the Key Compounds table in Base64 String format.
        /// </summary>
        [PSetMember(Index = 19)]
        string CompoundGroupTableLayout { get; set; }

        /// <summary>
        /// The layout of the Compound Detatils table in Base64 String format.
        /// </summary>
        [PSetMember(Index = 20)]
        string CompoundDetailsTableLayout { get; set; }

        /// <summary>
        /// A flag indicating whether the Key Compounds table columns should be AutoSized.
        /// </summary>
        [PSetMember(Index = 21)]
        bool CompoundGroupTableAutoShowColumns { get; set; }

        /// <summary>
        /// A flag indicating whether the Compound Details table columns should be AutoSized.
        /// </summary>
        [PSetMember(Index = 22)]
        bool CompoundDetailsTableAutoShowColumns { get; set; }

        /// <summary>
        /// "new" hides the base Clone so that callers get the typed parameter set back. The
        /// PSetMember indexes above fix the member order.
        /// </summary>
        new IPSetMBEWindowLayout Clone();
        bool Equals(IPSetMBEWindowLayout other);
    }
}
