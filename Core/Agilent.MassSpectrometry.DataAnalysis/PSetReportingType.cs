/*
 * Holds one keyed parameter, starting at XSL, that chooses the report template engine. The Engine
 * property reads and writes it through PSetParameters under KeyEngine, and MakeClone copies
 * through the copy constructor so the clone keeps this type.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The report engine reports are made with.</summary>
    public interface IPSetReportingType : IParameterSet
    {
        ReportTemplateEngine Engine { get; set; }
    }

    /// <summary>The report engine reports are made with.</summary>
    [Serializable]
    public class PSetReportingType : ParameterSet, IPSetReportingType
    {
        public static readonly string KeyEngine = "Engine";

        public PSetReportingType()
        {
            PSetParameters.Put(this, KeyEngine, PSetParameters.Enum<ReportTemplateEngine>(ReportTemplateEngine.XSL), "Report engine");
        }

        /// <summary>
        /// Has nothing of its own to copy, since the engine choice lives in the base set's
        /// parameters.
        /// </summary>
        public PSetReportingType(PSetReportingType source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetReportingType(this);
        }

        public ReportTemplateEngine Engine
        {
            get { return PSetParameters.Get<ReportTemplateEngine>(this, KeyEngine); }
            set { PSetParameters.Set<ReportTemplateEngine>(this, KeyEngine, value); }
        }
    }
}
