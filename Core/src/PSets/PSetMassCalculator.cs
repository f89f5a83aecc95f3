using System;
using System.Collections.Generic;
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// An input of the mass calculator window, kept on the program settings' stack of its inputs:
    /// the formula, the ion species to calculate (each at 1 to NumberOfCharges times its charge),
    /// and an m/z to compare the calculated ones with.
    /// </summary>
    [Serializable]
    public class PSetMassCalculator : ParameterSet
    {
        public static readonly string KeyBaseFormula = "BaseFormula";
        public static readonly string KeySpeciesToCalculate = "SpeciesToCalculate";
        public static readonly string KeyNumberOfCharges = "NumberOfCharges";
        public static readonly string KeyMassComparison = "MassComparison";
        public static readonly string KeyComparisonMz = "ComparisonMz";

        public PSetMassCalculator()
        {
            StringParameter formula = new StringParameter();
            formula.DisplayName = Properties.Resources.MassCalculatorParametersUIControl_BaseFormula;
            SetParameter(KeyBaseFormula, formula);
            StringCollectionParameter species = new StringCollectionParameter(new CoreList<string>(new string[] { "(M+H)+" }), new CoreList<string>(new string[] { "(M+H)+" }));
            species.DisplayName = Properties.Resources.MassCalculatorParametersUIControl_SpeciesToCalculate;
            SetParameter(KeySpeciesToCalculate, species);
            LongParameter charges = new LongParameter(1, 1, DataValueType.Long, DataUnit.Dimensionless);
            charges.SetLimits(new LongParameterLimit(1, 0, LimitType.Inclusive, LimitType.None));
            charges.DisplayName = Properties.Resources.MassCalculatorParametersUIControl_NumberOfCharges;
            SetParameter(KeyNumberOfCharges, charges);
            BoolParameter comparison = new BoolParameter();
            comparison.DisplayName = Properties.Resources.MassCalculatorParametersUIControl_MassComparison;
            SetParameter(KeyMassComparison, comparison);
            DoubleParameter mz = new DoubleParameter(0.0, 0.0, DataValueType.Mz, DataUnit.MZ, DisplayPrecisionType.DigitsAfterDecimal, 4);
            mz.DisplayName = Properties.Resources.MassCalculatorParametersUIControl_ComparisonMZ;
            SetParameter(KeyComparisonMz, mz);
        }

        public PSetMassCalculator(PSetMassCalculator source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMassCalculator(this);
        }

        /// <summary>The neutral formula of M ("C6H12O6").</summary>
        public string BaseFormula
        {
            get { return ((IStringParameter)this[KeyBaseFormula]).Value; }
            set { ((IStringParameter)this[KeyBaseFormula]).Value = value; }
        }

        /// <summary>The ion species in short notation ("(M+H)+", "(M-H)-", "M*+").</summary>
        public ICoreList<string> SpeciesToCalculate
        {
            get { return ((IStringCollectionParameter)this[KeySpeciesToCalculate]).Value; }
            set { ((IStringCollectionParameter)this[KeySpeciesToCalculate]).Value = value; }
        }

        /// <summary>Each species is calculated at 1 to this many times its charge.</summary>
        public long NumberOfCharges
        {
            get { return ((ILongParameter)this[KeyNumberOfCharges]).Value; }
            set { ((ILongParameter)this[KeyNumberOfCharges]).Value = value; }
        }

        /// <summary>Whether the calculated m/z values are compared with ComparisonMz.</summary>
        public bool MassComparison
        {
            get { return ((IBoolParameter)this[KeyMassComparison]).Value; }
            set { ((IBoolParameter)this[KeyMassComparison]).Value = value; }
        }

        public double ComparisonMz
        {
            get { return ((IDoubleParameter)this[KeyComparisonMz]).Value; }
            set { ((IDoubleParameter)this[KeyComparisonMz]).Value = value; }
        }
    }

    /// <summary>
    /// The results of the mass calculator window's last run: table "Mass" (the band the window's
    /// table layout names), one row per ion species and charge, with the columns of that layout in its order.
    /// </summary>
    public class MassCalculatorResults : ICalculatorResults, IMassCalculatorResults
    {
        public const string TableName = "Mass";

        private DataSet m_dataSet = new DataSet("MassCalculatorResults");
        private AttributeDefinitions m_definitions = new AttributeDefinitions("MassCalculator");

        /// <summary>No rows (nothing calculated yet).</summary>
        public MassCalculatorResults()
        {
            DataTable table = m_dataSet.Tables.Add(TableName);
            AddColumn(table, "CalculatedMz", ResultAttribute.CalculatedMz, typeof(double));
            AddColumn(table, "Difference", ResultAttribute.Difference, typeof(double));
            AddColumn(table, "RelativeDifference", ResultAttribute.RelativeDifference, typeof(double));
            table.Columns.Add("MassDefect", typeof(double));
            table.Columns.Add("MonoisotopicMz", typeof(double));
            AddColumn(table, "Mz", ResultAttribute.Mz, typeof(double));
            AddColumn(table, "IonSpecies", ResultAttribute.IonSpecies, typeof(string));
        }

        /// <summary>
        /// The masses of the input: for each species and each charge multiple z (1 to
        /// NumberOfCharges; a neutral species once) the ion of the base formula, with the m/z of
        /// its tallest isotope peak (CalculatedMz), its monoisotopic m/z, mass defect (m/z less its
        /// nearest whole number) and, with mass comparison on, the comparison m/z less the
        /// calculated one (mDa and ppm). No formula gives no rows. Throws FormatException for a
        /// species and ArgumentException for a formula that does not parse.
        /// </summary>
        public MassCalculatorResults(PSetMassCalculator input)
            : this()
        {
            string formula = (input.BaseFormula ?? string.Empty).Trim();
            if (formula.Length == 0)
            {
                return;
            }
            double neutralMass = Molecule.Parse(formula).MonoisotopicMass;
            DataTable table = m_dataSet.Tables[TableName];
            foreach (string text in input.SpeciesToCalculate)
            {
                SpeciesDefinition species = SpeciesDefinition.Parse(text);
                long charges = species.ElectronCount == 0 ? 1 : Math.Max(1, input.NumberOfCharges);
                for (int z = 1; z <= charges; z++)
                {
                    SpeciesDefinition ion = new SpeciesDefinition(species.BaseCount, species.ElectronCount * z, species.ModifierCount * z, species.ModifierFormula);
                    ion.NeutralLoss = species.NeutralLoss;
                    DataRow row = table.NewRow();
                    double calculated = MSCalculator.CalculateIsotopePattern(formula, ion).MZAtClusterMaxHeight;
                    row["IonSpecies"] = ion.ShorthandSpeciesFormula;
                    row["CalculatedMz"] = calculated;
                    row["MonoisotopicMz"] = MSCalculator.CalculateMonoisotopicMZ(neutralMass, ion);
                    row["MassDefect"] = calculated - Math.Round(calculated);
                    if (input.MassComparison)
                    {
                        double difference = input.ComparisonMz - calculated;
                        row["Mz"] = input.ComparisonMz;
                        row["Difference"] = difference * 1000.0;
                        row["RelativeDifference"] = difference / calculated * 1.0e6;
                    }
                    table.Rows.Add(row);
                }
            }
        }

        /// <summary>A column keyed as the table layout names it (the attribute's other names would not match it).</summary>
        private void AddColumn(DataTable table, string key, ResultAttribute attribute, Type type)
        {
            table.Columns.Add(key, type);
            m_definitions.Add(attribute, type);
        }

        public DataSet DataSet
        {
            get { return m_dataSet; }
        }

        public IResultAttributeDefinitions ItemAttributeDefinitions
        {
            get { return m_definitions; }
        }

        public ICalculatorResults Clone()
        {
            MassCalculatorResults copy = new MassCalculatorResults();
            copy.m_dataSet = m_dataSet.Copy();
            return copy;
        }
    }
}
