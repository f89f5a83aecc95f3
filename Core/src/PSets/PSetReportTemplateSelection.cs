using System;
using System.IO;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The folder that holds the report templates a method can choose from.</summary>
    public interface IPSetAvailableReportTemplates : IParameterSet
    {
        /// <summary>The folder of the templates.</summary>
        string Path { get; set; }
    }

    /// <summary>The folder that holds the report templates a method can choose from.</summary>
    [Serializable]
    public class PSetAvailableReportTemplates : ParameterSet, IPSetAvailableReportTemplates
    {
        public static readonly string KeyPath = "Path";

        /// <summary>
        /// The templates of this program version for letter paper, under the customer's home
        /// folder (the folder a method of the first version pointed at is moved there on reading).
        /// </summary>
        public PSetAvailableReportTemplates()
        {
            string path = CoreUtilities.GetCustomerHomePath() + System.IO.Path.DirectorySeparatorChar + "Report Templates"
                + System.IO.Path.DirectorySeparatorChar + "Qual" + System.IO.Path.DirectorySeparatorChar + QualUtilities.GetQualVersion()
                + System.IO.Path.DirectorySeparatorChar + "Letter";
            PSetParameters.Put(this, KeyPath, PSetParameters.Str(path), "Template folder");
        }

        public PSetAvailableReportTemplates(PSetAvailableReportTemplates source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetAvailableReportTemplates(this);
        }

        public string Path
        {
            get { return PSetParameters.Get<string>(this, KeyPath); }
            set { PSetParameters.Set<string>(this, KeyPath, value); }
        }
    }

    /// <summary>The report templates a method chooses its reports from.</summary>
    public interface IPSetReportTemplateSelection : IParameterSet
    {
        /// <summary>The templates to choose from (a copy: set it back to keep a change).</summary>
        IPSetAvailableReportTemplates PSetAvailableReportTemplates { get; set; }

        /// <summary>The folder of the templates.</summary>
        string ReportTemplateFolderPath { get; }
    }

    /// <summary>The report templates a method chooses its reports from.</summary>
    [Serializable]
    public class PSetReportTemplateSelection : ParameterSet, IPSetReportTemplateSelection
    {
        public static readonly string KeyAvailableReportTemplates = "AvailableReportTemplates";

        public PSetReportTemplateSelection()
        {
            PSetParameters.Put(this, KeyAvailableReportTemplates, new PSetAvailableReportTemplates(), "Report templates");
        }

        public PSetReportTemplateSelection(PSetReportTemplateSelection source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetReportTemplateSelection(this);
        }

        public IPSetAvailableReportTemplates PSetAvailableReportTemplates
        {
            get { return (IPSetAvailableReportTemplates)this[KeyAvailableReportTemplates].Clone(); }
            set { SetParameter(KeyAvailableReportTemplates, value); }
        }

        public string ReportTemplateFolderPath
        {
            get { return ((IPSetAvailableReportTemplates)this[KeyAvailableReportTemplates]).Path; }
        }
    }
}
