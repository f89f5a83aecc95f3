/*
 * Keeps four link templates as keyed string parameters, one for each kind of compound database id,
 * read and written through PSetParameters. Each default is a web address with a single {0}
 * placeholder where the id goes. This class only stores the text and adds no check on it.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The web addresses compound database ids link to ({0} stands for the id).</summary>
    public interface IPSetURLSettings : IParameterSet
    {
        string CasId { get; set; }

        string KeggId { get; set; }

        string HmpId { get; set; }

        string LipidId { get; set; }
    }

    /// <summary>The web addresses compound database ids link to ({0} stands for the id).</summary>
    [Serializable]
    public class PSetURLSettings : ParameterSet, IPSetURLSettings
    {
        public static readonly string KeyCasId = "CasId";
        public static readonly string KeyKeggId = "KeggId";
        public static readonly string KeyHmpId = "HmpId";
        public static readonly string KeyLipidId = "LipidId";

        public PSetURLSettings()
        {
            // CasId, KeggId, HmpId and LipidId hold address templates, not ids, despite their
            // names.
            PSetParameters.Put(this, KeyCasId, PSetParameters.Str("http://www.commonchemistry.org/ChemicalDetail.aspx?ref={0}"), "CAS");
            PSetParameters.Put(this, KeyKeggId, PSetParameters.Str("http://www.genome.jp/dbget-bin/www_bget?cpd:{0}"), "KEGG");
            PSetParameters.Put(this, KeyHmpId, PSetParameters.Str("http://www.hmdb.ca/metabolites/{0}"), "HMP");
            PSetParameters.Put(this, KeyLipidId, PSetParameters.Str("http://www.lipidmaps.org/data/LMSDRecord.php?LMID={0}"), "LIPID MAPS");
        }

        /// <summary>
        /// All four templates live in the base set's parameters, so the copy constructor has
        /// nothing of its own to copy.
        /// </summary>
        public PSetURLSettings(PSetURLSettings source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetURLSettings(this);
        }

        /// <summary>
        /// Returns the stored template text as it is; no id is put in here.
        /// </summary>
        public string CasId
        {
            get { return PSetParameters.Get<string>(this, KeyCasId); }
            set { PSetParameters.Set<string>(this, KeyCasId, value); }
        }

        public string KeggId
        {
            get { return PSetParameters.Get<string>(this, KeyKeggId); }
            set { PSetParameters.Set<string>(this, KeyKeggId, value); }
        }

        public string HmpId
        {
            get { return PSetParameters.Get<string>(this, KeyHmpId); }
            set { PSetParameters.Set<string>(this, KeyHmpId, value); }
        }

        public string LipidId
        {
            get { return PSetParameters.Get<string>(this, KeyLipidId); }
            set { PSetParameters.Set<string>(this, KeyLipidId, value); }
        }
    }
}
