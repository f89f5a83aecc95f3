/*
 * Holds the group of parameter sets a sample-purity run reads: purity settings, excluded masses,
 * device delay info, four peak filters (Chrom, UV, ADC, TWC) and four integrator selections (MS,
 * UV, ADC, TWC). Every property is an explicit interface implementation, so the values are
 * reachable only through an ISamplePuritySetting reference, not through a variable typed as
 * SamplePuritySetting. Each property is a plain get/set over its own field with no checks or
 * copying, and every field starts null, so reading a property that was never assigned yields null.
 */
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Parameter Set wrapper class to support SampPurity wrapper.
    /// </summary>
    public class SamplePuritySetting : Agilent.MassSpectrometry.DataAnalysis.ISamplePuritySetting
    {
        /// <summary>
        /// Backing field for the purity parameter set; assigning through the interface stores the
        /// reference as given.
        /// </summary>
        private Agilent.MassSpectrometry.DataAnalysis.IPSetSamplePurity m_psetSamplePurity;
        Agilent.MassSpectrometry.DataAnalysis.IPSetSamplePurity Agilent.MassSpectrometry.DataAnalysis.ISamplePuritySetting.PSetSamplePurity
        {
            get { return m_psetSamplePurity; }
            set { m_psetSamplePurity = value; }
        }

        /// <summary>
        /// Backing field for the excluded-mass parameter set, exposed only through the interface
        /// property below.
        /// </summary>
        private Agilent.MassSpectrometry.DataAnalysis.IPSetExcludeMass m_psetExcludeMass;
        Agilent.MassSpectrometry.DataAnalysis.IPSetExcludeMass Agilent.MassSpectrometry.DataAnalysis.ISamplePuritySetting.PSetExcludeMass
        {
            get { return m_psetExcludeMass; }
            set { m_psetExcludeMass = value; }
        }

        /// <summary>
        /// Backing field for the device delay parameter set; like the others it stays null until
        /// assigned.
        /// </summary>
        private Agilent.MassSpectrometry.DataAnalysis.IPSetDeviceDelayInfo m_psetDeviceDelayInfo;
        Agilent.MassSpectrometry.DataAnalysis.IPSetDeviceDelayInfo Agilent.MassSpectrometry.DataAnalysis.ISamplePuritySetting.PSetDeviceDelayInfo
        {
            get { return m_psetDeviceDelayInfo; }
            set { m_psetDeviceDelayInfo = value; }
        }

        /// <summary>
        /// The Chrom, UV, ADC and TWC filters share the IPSetPeakFilter type, so the compiler will
        /// not catch a property wired to another filter's field; keep each property paired with its
        /// own field.
        /// </summary>
        private Agilent.MassSpectrometry.DataAnalysis.IPSetPeakFilter m_psetChromFilter;
        Agilent.MassSpectrometry.DataAnalysis.IPSetPeakFilter Agilent.MassSpectrometry.DataAnalysis.ISamplePuritySetting.PSetChromFilter
        {
            get { return m_psetChromFilter; }
            set { m_psetChromFilter = value; }
        }

        private Agilent.MassSpectrometry.DataAnalysis.IPSetPeakFilter m_psetUVFilter;
        Agilent.MassSpectrometry.DataAnalysis.IPSetPeakFilter Agilent.MassSpectrometry.DataAnalysis.ISamplePuritySetting.PSetUVFilter
        {
            get { return m_psetUVFilter; }
            set { m_psetUVFilter = value; }
        }

        private Agilent.MassSpectrometry.DataAnalysis.IPSetPeakFilter m_psetADCFilter;
        Agilent.MassSpectrometry.DataAnalysis.IPSetPeakFilter Agilent.MassSpectrometry.DataAnalysis.ISamplePuritySetting.PSetADCFilter
        {
            get { return m_psetADCFilter; }
            set { m_psetADCFilter = value; }
        }

        private Agilent.MassSpectrometry.DataAnalysis.IPSetPeakFilter m_psetTWCFilter;
        Agilent.MassSpectrometry.DataAnalysis.IPSetPeakFilter Agilent.MassSpectrometry.DataAnalysis.ISamplePuritySetting.PSetTWCFilter
        {
            get { return m_psetTWCFilter; }
            set { m_psetTWCFilter = value; }
        }

        /// <summary>
        /// The MS, UV, ADC and TWC integrator selections all share IPSetIntegratorSelection, so the
        /// same pairing rule holds for these four fields and properties.
        /// </summary>
        private Agilent.MassSpectrometry.DataAnalysis.IPSetIntegratorSelection m_psetIntegratorMS;
        Agilent.MassSpectrometry.DataAnalysis.IPSetIntegratorSelection Agilent.MassSpectrometry.DataAnalysis.ISamplePuritySetting.PSetIntegratorMS
        {
            get { return m_psetIntegratorMS; }
            set { m_psetIntegratorMS = value; }
        }

        private Agilent.MassSpectrometry.DataAnalysis.IPSetIntegratorSelection m_psetIntegratorUV;
        Agilent.MassSpectrometry.DataAnalysis.IPSetIntegratorSelection Agilent.MassSpectrometry.DataAnalysis.ISamplePuritySetting.PSetIntegratorUV
        {
            get { return m_psetIntegratorUV; }
            set { m_psetIntegratorUV = value; }
        }

        private Agilent.MassSpectrometry.DataAnalysis.IPSetIntegratorSelection m_psetIntegratorADC;
        Agilent.MassSpectrometry.DataAnalysis.IPSetIntegratorSelection Agilent.MassSpectrometry.DataAnalysis.ISamplePuritySetting.PSetIntegratorADC
        {
            get { return m_psetIntegratorADC; }
            set { m_psetIntegratorADC = value; }
        }

        /// <summary>
        /// Last of the integrator selections; its property below is, like all the others, only
        /// reachable through the interface.
        /// </summary>
        private Agilent.MassSpectrometry.DataAnalysis.IPSetIntegratorSelection m_psetIntegratorTWC;
        Agilent.MassSpectrometry.DataAnalysis.IPSetIntegratorSelection Agilent.MassSpectrometry.DataAnalysis.ISamplePuritySetting.PSetIntegratorTWC
        {
            get { return m_psetIntegratorTWC; }
            set { m_psetIntegratorTWC = value; }
        }
    }

}
