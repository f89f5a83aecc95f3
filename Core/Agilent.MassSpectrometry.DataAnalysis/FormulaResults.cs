/*
 * Holds the results of molecular formula generation as a three-level tree. A results collection
 * holds one FormulaList per m/z, each list holds its candidate Formula objects, and each formula
 * holds its isotope-peak items plus a separate list of explained MS/MS fragments. Every level
 * keeps its attribute values in a ResultAttributeValueDictionary bound to static
 * AttributeDefinitions, and the definitions chain through NextLevel so tables can be built level
 * by level. A list marks at most one formula as best and mirrors that choice in its BestHit
 * attribute; the results collection pushes a chosen formula into every list and highlights it.
 * Copy constructors clone down the tree, and custom serialization stores each level's values under
 * fixed names and rebinds the static definitions on load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// One formula generated for an m/z: the neutral formula with its mass errors and scores; its
    /// items are the isotope peaks of its ion.
    /// </summary>
    public interface IFormula : ICoreList<IFormulaMsDetail>, IResultAttributes
    {
        /// <summary>
        /// For Formula an unset ID reads as 0, and FormulaList numbers such formulas when they are
        /// added.
        /// </summary>
        int ID { get; set; }

        string MolecularFormula { get; set; }

        /// <summary>Score of the mass and isotope match (0 to 100).</summary>
        double MatchScore { get; set; }

        /// <summary>Overall score, the MS/MS fragments included when they were scored (0 to 100).</summary>
        double OverallMatchScore { get; set; }

        /// <summary>
        /// SetAsBest leaves this true for at most one formula per list.
        /// </summary>
        bool Best { get; set; }

        bool Highlighted { get; set; }

        /// <summary>The MS/MS fragments the formula explains.</summary>
        ICoreList<FormulaMsMsDetail> MsMsDetails { get; }

        /// <summary>The MS/MS fragments as a table.</summary>
        DataSet MsMsDataSet { get; }
    }

    /// <summary>
    /// The formulas generated for one m/z (one ion species), best first.
    /// </summary>
    public interface IFormulaList : ICoreList<IFormula>, IResultAttributes
    {
        int ID { get; set; }

        double Mz { get; set; }

        string IonSpecies { get; set; }

        double Abundance { get; set; }

        /// <summary>The formula of the best formula (empty when none is best).</summary>
        string MolecularFormula { get; }

        /// <summary>The best formula, or null.</summary>
        IFormula BestFormula { get; }

        /// <summary>
        /// Returns the first formula with that number, or null.
        /// </summary>
        IFormula GetById(int id);

        /// <summary>Marks the formula as best (an empty formula clears the mark).</summary>
        void SetAsBest(string molecularFormula);

        /// <summary>
        /// If the removed formula was the best, the list afterwards has no best formula; none is
        /// promoted.
        /// </summary>
        void RemoveFormula(IFormula formula);
    }

    /// <summary>
    /// The results of molecular formula generation on a spectrum or compound: one formula list per
    /// m/z.
    /// </summary>
    public interface IFormulaCalculatorResults : ICoreList<IFormulaList>, IResult, ICalculatorResults
    {
        /// <summary>The formula an identification chose for the molecule.</summary>
        string BestIDMolecularFormula { get; set; }

        /// <summary>
        /// Returns the first list with that number, or null.
        /// </summary>
        IFormulaList GetById(int id);

        /// <summary>
        /// SetAsHighlighted does not reset earlier highlights, so call this first when only one
        /// formula should be highlighted.
        /// </summary>
        void ClearHighlights();

        /// <summary>Highlights the formulas of that formula in every list.</summary>
        void SetAsHighlighted(string molecularFormula);

        /// <summary>Makes that formula the best of every list that holds it, and highlights it.</summary>
        void SetAsSelected(string molecularFormula);

        /// <summary>
        /// Returns a deep copy typed as IFormulaCalculatorResults, hiding the Clone inherited
        /// through the base interfaces.
        /// </summary>
        new IFormulaCalculatorResults Clone();
    }

    /// <summary>
    /// The formulas of the fragment peaks of a spectrum, all sub-formulas of the molecule's
    /// formula.
    /// </summary>
    public interface IFragmentFormulaCalculatorResults : ICoreList<IFormulaList>, IResult
    {
        /// <summary>The molecule's formula the fragments were explained by.</summary>
        string BestIDMolecularFormula { get; set; }

        /// <summary>The list of the most abundant fragment with a best formula, or null.</summary>
        IFormulaList GetBest();
    }

    /// <summary>
    /// One MS/MS fragment explained by a formula: measured and calculated m/z and the fragment's
    /// formula.
    /// </summary>
    [Serializable]
    public class FormulaMsMsDetail : IResultAttributes, ICloneable
    {
        /// <summary>
        /// One definition set is shared by all fragments; each instance keeps only its values.
        /// </summary>
        private static readonly AttributeDefinitions s_attrDefs = CreateAttributeDefinitions();
        private ResultAttributeValueDictionary m_values;

        /// <summary>
        /// Declares which attributes a fragment can hold and their types; Formula.MsMsDataSet
        /// builds one column per attribute declared here, typed as declared.
        /// </summary>
        private static AttributeDefinitions CreateAttributeDefinitions()
        {
            AttributeDefinitions attrDefs = new AttributeDefinitions("FormulaMsMsDetail");
            attrDefs.Add(ResultAttribute.ID, typeof(int), DataValueType.None, false, true, true);
            attrDefs.Add(ResultAttribute.Mz, typeof(double), DataValueType.MassToChargeRatio);
            attrDefs.Add(ResultAttribute.CalculatedMz, typeof(double), DataValueType.MassToChargeRatio);
            attrDefs.Add(ResultAttribute.Height, typeof(double), DataValueType.AbsoluteIntensity);
            attrDefs.Add(ResultAttribute.IonFormula, typeof(string));
            attrDefs.Add(ResultAttribute.RelativeDifference, typeof(double));
            return attrDefs;
        }

        /// <summary>The attributes of the fragments.</summary>
        public static IResultAttributeDefinitions ResultAttributeDefinitions
        {
            get { return s_attrDefs; }
        }

        public FormulaMsMsDetail()
        {
            // OwningClass takes the runtime type name, so a subclass reports its own name.
            m_values = new ResultAttributeValueDictionary(s_attrDefs);
            m_values.OwningClass = GetType().Name;
        }

        public FormulaMsMsDetail(double mz, double height, string ionFormula, double calculatedMz)
            : this()
        {
            m_values[ResultAttribute.Mz] = mz;
            m_values[ResultAttribute.Height] = height;
            m_values[ResultAttribute.IonFormula] = ionFormula;
            m_values[ResultAttribute.CalculatedMz] = calculatedMz;
            // The relative difference is in parts per million. For example, mz 200.002 against
            // calculatedMz 200.000 gives 0.002 / 200 × 1e6 = 10, and a measured value below the
            // calculated one gives a negative result. A calculatedMz of 0 yields an infinite or
            // NaN value rather than an exception, because the arithmetic is in double.
            m_values[ResultAttribute.RelativeDifference] = (mz - calculatedMz) / calculatedMz * 1.0e6;
        }

        /// <summary>
        /// Builds a new dictionary from the source's values instead of sharing the source's
        /// dictionary, and does not run the parameterless constructor.
        /// </summary>
        public FormulaMsMsDetail(FormulaMsMsDetail source)
        {
            m_values = new ResultAttributeValueDictionary(source.m_values);
        }

        /// <summary>
        /// Static fields are not serialized, so after loading, the values are bound again to the
        /// shared definitions.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            m_values.AttrDefDictionary = s_attrDefs;
        }

        public object Clone()
        {
            return new FormulaMsMsDetail(this);
        }

        public void ClearAllValues() { m_values.ClearAllValues(); }
        public void ClearValues(ResultAttribute attribute) { m_values.ClearValues(attribute); }
        public bool HasValue(ResultAttribute attribute) { return m_values.HasValue(attribute); }
        public object RoundedValue(ResultAttribute attribute) { return m_values.RoundedValue(attribute); }
        public IUnitsAndPrecision UnitsAndPrecision(DataValueType dvType) { return m_values.UnitsAndPrecision(dvType); }
        public object Value(ResultAttribute attribute) { return m_values.Value(attribute); }
        public string ValueString(ResultAttribute attribute) { return m_values.ValueString(attribute); }
        public List<ResultAttribute> ValuedAttributes { get { return m_values.ValuedAttributes; } }
    }

    /// <summary>
    /// One formula generated for an m/z.
    /// </summary>
    [Serializable]
    public class Formula : CoreList<IFormulaMsDetail>, IFormula, IResultAttributeDefinitions, ICloneable
    {
        /// <summary>Name of the data set column that marks the highlighted formula.</summary>
        public static readonly string HilightedColName = ResultAttribute.Highlighted.ToString();

        /// <summary>
        /// These definitions are shared by all formulas; FormulaList points its NextLevel here and
        /// uses them as its table columns.
        /// </summary>
        private static readonly AttributeDefinitions s_attrDefs = CreateAttributeDefinitions();
        private ResultAttributeValueDictionary m_values;
        /// <summary>
        /// The explained fragments are kept apart from the isotope-peak items of the list itself;
        /// the list is created empty, so a new formula never exposes null.
        /// </summary>
        private CoreList<FormulaMsMsDetail> m_msMsDetails = new CoreList<FormulaMsMsDetail>();

        private static AttributeDefinitions CreateAttributeDefinitions()
        {
            AttributeDefinitions attrDefs = new AttributeDefinitions("Formula");
            attrDefs.Add(ResultAttribute.ID, typeof(int), DataValueType.None, false, true, true);
            attrDefs.Add(ResultAttribute.MolecularFormula, typeof(string), DataValueType.None, true, false, true);
            attrDefs.Add(ResultAttribute.IonFormula, typeof(string));
            attrDefs.Add(ResultAttribute.IonSpecies, typeof(string));
            attrDefs.Add(ResultAttribute.Mz, typeof(double), DataValueType.MassToChargeRatio);
            attrDefs.Add(ResultAttribute.CalculatedMz, typeof(double), DataValueType.MassToChargeRatio);
            attrDefs.Add(ResultAttribute.CalculatedMass, typeof(double), DataValueType.Mass);
            attrDefs.Add(ResultAttribute.MassDifference, typeof(double));
            attrDefs.Add(ResultAttribute.RelativeDifference, typeof(double));
            attrDefs.Add(ResultAttribute.OverallMatchScore, typeof(double), DataValueType.Score);
            attrDefs.Add(ResultAttribute.MatchScore, typeof(double), DataValueType.Score);
            attrDefs.Add(ResultAttribute.MassMatchProbability, typeof(double), DataValueType.Score);
            attrDefs.Add(ResultAttribute.IsotopeAbundanceMatchProbability, typeof(double), DataValueType.Score);
            attrDefs.Add(ResultAttribute.IsotopeSpacingMatchProbability, typeof(double), DataValueType.Score);
            attrDefs.Add(ResultAttribute.FragmentMatchScore, typeof(double), DataValueType.Score);
            attrDefs.Add(ResultAttribute.Mass_Actual, typeof(double), DataValueType.Mass);
            attrDefs.Add(ResultAttribute.Difference, typeof(double));
            attrDefs.Add(ResultAttribute.SigmaMassAccuracy, typeof(double), DataValueType.Score);
            attrDefs.Add(ResultAttribute.SigmaIsotopeAbundance, typeof(double), DataValueType.Score);
            attrDefs.Add(ResultAttribute.SigmaRdbE, typeof(double));
            attrDefs.Add(ResultAttribute.Best, typeof(bool));
            attrDefs.Add(ResultAttribute.Highlighted, typeof(bool));
            return attrDefs;
        }

        /// <summary>The attributes of a formula.</summary>
        public static IResultAttributeDefinitions AttrDefInterface
        {
            get { return s_attrDefs; }
        }

        public Formula()
        {
            m_values = new ResultAttributeValueDictionary(s_attrDefs);
            m_values.OwningClass = GetType().Name;
            // Best and Highlighted start false because their getters cast the stored value to bool
            // without a HasValue check.
            m_values[ResultAttribute.Best] = false;
            m_values[ResultAttribute.Highlighted] = false;
        }

        /// <summary>
        /// base(source) handles the isotope-peak items. The fragments are copied one by one with
        /// the FormulaMsMsDetail copy constructor, so the copy owns its own fragment objects.
        /// </summary>
        public Formula(Formula source)
            : base(source)
        {
            m_values = new ResultAttributeValueDictionary(source.m_values);
            m_msMsDetails = new CoreList<FormulaMsMsDetail>();
            foreach (FormulaMsMsDetail detail in source.m_msMsDetails)
            {
                m_msMsDetails.Add(new FormulaMsMsDetail(detail));
            }
        }

        /// <summary>
        /// Reads the values and the fragment list under the same names VGetObjectData writes, so
        /// renaming either side stops stored results from loading. The definitions are reattached
        /// because the static field is not part of the stored data.
        /// </summary>
        protected Formula(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            m_values = (ResultAttributeValueDictionary)info.GetValue("Formula+m_values", typeof(ResultAttributeValueDictionary));
            m_values.AttrDefDictionary = s_attrDefs;
            m_msMsDetails = (CoreList<FormulaMsMsDetail>)info.GetValue("Formula+m_msMsDetails", typeof(CoreList<FormulaMsMsDetail>));
        }

        /// <summary>
        /// Writes the base data first, then this class's two members under names carrying the class
        /// prefix.
        /// </summary>
        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.VGetObjectData(info, context);
            info.AddValue("Formula+m_values", m_values, typeof(ResultAttributeValueDictionary));
            info.AddValue("Formula+m_msMsDetails", m_msMsDetails, typeof(CoreList<FormulaMsMsDetail>));
        }

        protected override object VMakeClone()
        {
            return new Formula(this);
        }

        /// <summary>Sets an attribute of the formula.</summary>
        public void SetValue(ResultAttribute attribute, object value)
        {
            m_values[attribute] = value;
        }

        /// <summary>
        /// Returns NaN for an unset value, so callers must test with double.IsNaN: every comparison
        /// with NaN is false.
        /// </summary>
        private double GetDouble(ResultAttribute attribute)
        {
            return m_values.HasValue(attribute) ? Convert.ToDouble(m_values[attribute]) : double.NaN;
        }

        public int ID
        {
            // An unset ID reads as 0, which FormulaList.VAddingItem treats as not yet numbered.
            get { return m_values.HasValue(ResultAttribute.ID) ? Convert.ToInt32(m_values[ResultAttribute.ID]) : 0; }
            set { m_values[ResultAttribute.ID] = value; }
        }

        public string MolecularFormula
        {
            // An unset formula reads as empty, never null, so the string comparisons in
            // FormulaList and FormulaCalculatorResults meet no null from a Formula.
            get { return m_values.HasValue(ResultAttribute.MolecularFormula) ? (string)m_values[ResultAttribute.MolecularFormula] : string.Empty; }
            set { m_values[ResultAttribute.MolecularFormula] = value; }
        }

        public double MatchScore
        {
            get { return GetDouble(ResultAttribute.MatchScore); }
            set { m_values[ResultAttribute.MatchScore] = value; }
        }

        public double OverallMatchScore
        {
            get { return GetDouble(ResultAttribute.OverallMatchScore); }
            set { m_values[ResultAttribute.OverallMatchScore] = value; }
        }

        public bool Best
        {
            get { return (bool)m_values[ResultAttribute.Best]; }
            set { m_values[ResultAttribute.Best] = value; }
        }

        public bool Highlighted
        {
            get { return (bool)m_values[ResultAttribute.Highlighted]; }
            set { m_values[ResultAttribute.Highlighted] = value; }
        }

        public ICoreList<FormulaMsMsDetail> MsMsDetails
        {
            // Returns the live list, not a copy; fragments added to it show up in MsMsDataSet and
            // are copied by the copy constructor.
            get { return m_msMsDetails; }
        }

        public DataSet MsMsDataSet
        {
            get
            {
                // Builds a new DataSet on every read and copies values into its rows, so edits to
                // the table do not flow back into the fragments.
                DataSet dataSet = new DataSet("FormulaMsMsDetails");
                DataTable table = dataSet.Tables.Add("FormulaMsMsDetail");
                List<ResultAttribute> columns = FormulaMsMsDetail.ResultAttributeDefinitions.SupportedAttributes;
                foreach (ResultAttribute attribute in columns)
                {
                    // One column per attribute that FormulaMsMsDetail declares, typed by its
                    // declaration.
                    table.Columns.Add(attribute.ToString(), FormulaMsMsDetail.ResultAttributeDefinitions.Type(attribute));
                }
                int id = 1;
                foreach (FormulaMsMsDetail detail in m_msMsDetails)
                {
                    DataRow row = table.NewRow();
                    foreach (ResultAttribute attribute in columns)
                    {
                        // The ID column gets a running number and ignores any ID stored in a
                        // fragment, so three fragments give rows 1, 2 and 3. Other attributes are
                        // copied only when the fragment has a value, so missing ones stay DBNull
                        // in the row.
                        if (attribute == ResultAttribute.ID)
                        {
                            row[attribute.ToString()] = id++;
                        }
                        else if (detail.HasValue(attribute))
                        {
                            row[attribute.ToString()] = detail.Value(attribute);
                        }
                    }
                    table.Rows.Add(row);
                }
                // With no fragments, the table still has its columns but no rows.
                return dataSet;
            }
        }

        #region IResultAttributes Members

        public void ClearAllValues() { m_values.ClearAllValues(); }
        public void ClearValues(ResultAttribute attribute) { m_values.ClearValues(attribute); }
        public bool HasValue(ResultAttribute attribute) { return m_values.HasValue(attribute); }
        public object RoundedValue(ResultAttribute attribute) { return m_values.RoundedValue(attribute); }
        public IUnitsAndPrecision UnitsAndPrecision(DataValueType dvType) { return m_values.UnitsAndPrecision(dvType); }
        public object Value(ResultAttribute attribute) { return m_values.Value(attribute); }
        public string ValueString(ResultAttribute attribute) { return m_values.ValueString(attribute); }
        public List<ResultAttribute> ValuedAttributes { get { return m_values.ValuedAttributes; } }

        #endregion

        #region IResultAttributeDefinitions Members

        /// <summary>
        /// These explicit members forward to the shared static definitions, letting any Formula
        /// instance stand in for the formula column definitions.
        /// </summary>
        string IResultAttributeDefinitions.AbbreviatedName(ResultAttribute attribute) { return s_attrDefs.AbbreviatedName(attribute); }
        ResultAttribute IResultAttributeDefinitions.AttributeFromDisplayName(string name) { return s_attrDefs.AttributeFromDisplayName(name); }
        ResultAttribute IResultAttributeDefinitions.AttributeFromAbbreviatedName(string name) { return s_attrDefs.AttributeFromAbbreviatedName(name); }
        string IResultAttributeDefinitions.Category(ResultAttribute attribute) { return s_attrDefs.Category(attribute); }
        DataValueType IResultAttributeDefinitions.DataValueType(ResultAttribute attribute) { return s_attrDefs.DataValueType(attribute); }
        string IResultAttributeDefinitions.Description(ResultAttribute attribute) { return s_attrDefs.Description(attribute); }
        string IResultAttributeDefinitions.DisplayName(ResultAttribute attribute, StringCasing casing) { return s_attrDefs.DisplayName(attribute, casing); }
        bool IResultAttributeDefinitions.IsSupported(ResultAttribute attribute) { return s_attrDefs.IsSupported(attribute); }
        IResultAttributeDefinitions IResultAttributeDefinitions.NextLevel { get { return s_attrDefs.NextLevel; } }
        bool IResultAttributeDefinitions.SuitableForObjectLabel(ResultAttribute attribute) { return s_attrDefs.SuitableForObjectLabel(attribute); }
        bool IResultAttributeDefinitions.SuitableForTable(ResultAttribute attribute) { return s_attrDefs.SuitableForTable(attribute); }
        List<ResultAttribute> IResultAttributeDefinitions.SupportedAttributes { get { return s_attrDefs.SupportedAttributes; } }
        Type IResultAttributeDefinitions.Type(ResultAttribute attribute) { return s_attrDefs.Type(attribute); }
        string IResultAttributeDefinitions.ResourceAssembly(ResultAttribute attribute, StringType stringType) { return s_attrDefs.ResourceAssembly(attribute, stringType); }

        #endregion
    }

    /// <summary>
    /// The formulas generated for one m/z, best first.
    /// </summary>
    [Serializable]
    public class FormulaList : CoreList<IFormula>, IFormulaList, ITableDefinition
    {
        private static readonly AttributeDefinitions s_attrDefs = CreateAttributeDefinitions();
        private ResultAttributeValueDictionary m_values;

        private static AttributeDefinitions CreateAttributeDefinitions()
        {
            AttributeDefinitions attrDefs = new AttributeDefinitions("FormulaList");
            attrDefs.Add(ResultAttribute.ID, typeof(int), DataValueType.None, false, true, true);
            attrDefs.Add(ResultAttribute.Mz, typeof(double), DataValueType.MassToChargeRatio, true, false, true);
            attrDefs.Add(ResultAttribute.IonSpecies, typeof(string), DataValueType.None, true, false, true);
            attrDefs.Add(ResultAttribute.Abundance, typeof(double), DataValueType.AbsoluteIntensity);
            attrDefs.Add(ResultAttribute.BestHit, typeof(string));
            // Links the list level to the formula definitions, so the definitions of a list lead
            // to those of its formulas.
            attrDefs.NextLevel = Formula.AttrDefInterface;
            return attrDefs;
        }

        /// <summary>The attributes of a formula list (its formulas' are one level down).</summary>
        public static IResultAttributeDefinitions AttrDefInterface
        {
            get { return s_attrDefs; }
        }

        public FormulaList()
        {
            m_values = new ResultAttributeValueDictionary(s_attrDefs);
            m_values.OwningClass = GetType().Name;
        }

        /// <summary>
        /// Does not call base(source). The formulas are added one by one as clones, so the copy
        /// shares no Formula with the source. The clones keep their IDs, since VAddingItem numbers
        /// only items with an ID of 0 or less.
        /// </summary>
        public FormulaList(FormulaList source)
        {
            m_values = new ResultAttributeValueDictionary(source.m_values);
            foreach (IFormula formula in source)
            {
                Add((IFormula)formula.Clone());
            }
        }

        protected FormulaList(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the values under the name VGetObjectData writes and rebinds them to the static
            // definitions.
            m_values = (ResultAttributeValueDictionary)info.GetValue("FormulaList+m_values", typeof(ResultAttributeValueDictionary));
            m_values.AttrDefDictionary = s_attrDefs;
        }

        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.VGetObjectData(info, context);
            info.AddValue("FormulaList+m_values", m_values, typeof(ResultAttributeValueDictionary));
        }

        protected override object VMakeClone()
        {
            return new FormulaList(this);
        }

        /// <summary>Numbers a formula added without a number.</summary>
        protected override bool VAddingItem(IFormula item)
        {
            // Takes the largest ID in the list and adds one: IDs 1, 2 and 5 give 6, and an empty
            // list gives 1. An item that already carries a positive ID keeps it even when another
            // formula has the same one, and true is always returned, so no item is refused. After
            // the formula with the largest ID is removed, that ID can be handed out again: in a
            // list numbered 1, 2, 3, removing 3 and adding an unnumbered formula gives it 3.
            if (item.ID <= 0)
            {
                int id = 0;
                foreach (IFormula formula in this)
                {
                    id = Math.Max(id, formula.ID);
                }
                item.ID = id + 1;
            }
            return true;
        }

        public int ID
        {
            get { return m_values.HasValue(ResultAttribute.ID) ? Convert.ToInt32(m_values[ResultAttribute.ID]) : 0; }
            set { m_values[ResultAttribute.ID] = value; }
        }

        public double Mz
        {
            // An unset m/z reads as NaN; Abundance has no such default.
            get { return m_values.HasValue(ResultAttribute.Mz) ? Convert.ToDouble(m_values[ResultAttribute.Mz]) : double.NaN; }
            set { m_values[ResultAttribute.Mz] = value; }
        }

        public string IonSpecies
        {
            get { return m_values.HasValue(ResultAttribute.IonSpecies) ? (string)m_values[ResultAttribute.IonSpecies] : string.Empty; }
            set { m_values[ResultAttribute.IonSpecies] = value; }
        }

        /// <summary>The abundance of the m/z; reading it when it was never set throws.</summary>
        public double Abundance
        {
            get { return Convert.ToDouble(m_values[ResultAttribute.Abundance]); }
            set { m_values[ResultAttribute.Abundance] = value; }
        }

        public string MolecularFormula
        {
            get
            {
                // Derived from the Best flags on each read, not from the stored BestHit value; the
                // two agree only while the best mark is changed through SetAsBest and
                // RemoveFormula.
                IFormula best = BestFormula;
                return best == null ? string.Empty : best.MolecularFormula;
            }
        }

        public IFormula BestFormula
        {
            get
            {
                // The first formula with Best set wins; SetAsBest leaves at most one, but flags
                // set directly on formulas can leave several.
                foreach (IFormula formula in this)
                {
                    if (formula.Best)
                    {
                        return formula;
                    }
                }
                return null;
            }
        }

        public IFormula GetById(int id)
        {
            foreach (IFormula formula in this)
            {
                if (formula.ID == id)
                {
                    return formula;
                }
            }
            return null;
        }

        public void SetAsBest(string molecularFormula)
        {
            bool found = false;
            foreach (IFormula formula in this)
            {
                // Only the first formula whose text equals the argument becomes best, and every
                // other formula, earlier or later, is reset. With formulas A, B, A and the
                // argument A, the flags become true, false, false. A null or empty argument, or a
                // formula not in the list, clears every flag.
                formula.Best = !found && !string.IsNullOrEmpty(molecularFormula) && formula.MolecularFormula == molecularFormula;
                found |= formula.Best;
            }
            // BestHit mirrors the result: it holds the formula text when one was marked and is
            // removed otherwise.
            if (found)
            {
                m_values[ResultAttribute.BestHit] = molecularFormula;
            }
            else
            {
                m_values.ClearValues(ResultAttribute.BestHit);
            }
        }

        public void RemoveFormula(IFormula formula)
        {
            // The flag is read before removal to know whether BestHit must be cleared; a null
            // formula counts as not best and leaves BestHit alone.
            bool wasBest = formula != null && formula.Best;
            Remove(formula);
            if (wasBest)
            {
                m_values.ClearValues(ResultAttribute.BestHit);
            }
        }

        #region IResultAttributes Members

        public void ClearAllValues() { m_values.ClearAllValues(); }
        public void ClearValues(ResultAttribute attribute) { m_values.ClearValues(attribute); }
        public bool HasValue(ResultAttribute attribute) { return m_values.HasValue(attribute); }
        public object RoundedValue(ResultAttribute attribute) { return m_values.RoundedValue(attribute); }
        public IUnitsAndPrecision UnitsAndPrecision(DataValueType dvType) { return m_values.UnitsAndPrecision(dvType); }
        public object Value(ResultAttribute attribute) { return m_values.Value(attribute); }
        public string ValueString(ResultAttribute attribute) { return m_values.ValueString(attribute); }
        public List<ResultAttribute> ValuedAttributes { get { return m_values.ValuedAttributes; } }

        #endregion

        #region ITableDefinition Members

        /// <summary>The formulas are the rows.</summary>
        IResultAttributeDefinitions ITableDefinition.ColumnDefinitions
        {
            // The columns are the formula attributes, so each formula is one row.
            get { return Formula.AttrDefInterface; }
        }

        ResultAttribute ITableDefinition.KeyAttribute
        {
            get { return ResultAttribute.ID; }
        }

        ITableDefinition ITableDefinition.NextLevel
        {
            // Formulas are the lowest table level, so there is nothing below.
            get { return null; }
        }

        List<IResultAttributes> ITableDefinition.RowValues
        {
            get
            {
                // A new list is built on each read; changing it does not change this list, though
                // the rows are the formula objects themselves.
                List<IResultAttributes> rows = new List<IResultAttributes>();
                foreach (IFormula formula in this)
                {
                    rows.Add(formula);
                }
                return rows;
            }
        }

        string ITableDefinition.TableName
        {
            get { return "Formula"; }
        }

        #endregion
    }

    /// <summary>
    /// The results of molecular formula generation: one formula list per m/z.
    /// </summary>
    [Serializable]
    public class FormulaCalculatorResults : CoreList<IFormulaList>, IFormulaCalculatorResults, ITableDefinition
    {
        /// <summary>
        /// Starts empty, and the setter turns null into empty.
        /// </summary>
        private string m_bestIDMolecularFormula = string.Empty;

        public FormulaCalculatorResults()
        {
        }

        /// <summary>
        /// Clones each list, so the copy shares no lists or formulas with the source; it does not
        /// call base(source).
        /// </summary>
        public FormulaCalculatorResults(FormulaCalculatorResults source)
        {
            foreach (IFormulaList list in source)
            {
                Add((IFormulaList)list.Clone());
            }
            m_bestIDMolecularFormula = source.m_bestIDMolecularFormula;
        }

        protected FormulaCalculatorResults(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Read under the name VGetObjectData writes.
            m_bestIDMolecularFormula = info.GetString("FormulaCalculatorResults+m_bestIDMolecularFormula");
        }

        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.VGetObjectData(info, context);
            info.AddValue("FormulaCalculatorResults+m_bestIDMolecularFormula", m_bestIDMolecularFormula);
        }

        protected override object VMakeClone()
        {
            return new FormulaCalculatorResults(this);
        }

        /// <summary>Numbers a list added without a number.</summary>
        protected override bool VAddingItem(IFormulaList item)
        {
            // Numbers lists the same way FormulaList numbers formulas: the largest list ID plus
            // one, or 1 for an empty collection.
            if (item.ID <= 0)
            {
                int id = 0;
                foreach (IFormulaList list in this)
                {
                    id = Math.Max(id, list.ID);
                }
                item.ID = id + 1;
            }
            return true;
        }

        public string BestIDMolecularFormula
        {
            get { return m_bestIDMolecularFormula; }
            set { m_bestIDMolecularFormula = value ?? string.Empty; }
        }

        public IFormulaList GetById(int id)
        {
            foreach (IFormulaList list in this)
            {
                if (list.ID == id)
                {
                    return list;
                }
            }
            return null;
        }

        public void ClearHighlights()
        {
            foreach (IFormulaList list in this)
            {
                foreach (IFormula formula in list)
                {
                    formula.Highlighted = false;
                }
            }
        }

        /// <summary>
        /// Adds highlights without clearing earlier ones, so highlighting two formulas in turn
        /// leaves both marked. The same formula is highlighted in every list that holds it. With
        /// Formula items, an empty argument matches formulas whose formula was never set, since
        /// those read as empty.
        /// </summary>
        public void SetAsHighlighted(string molecularFormula)
        {
            foreach (IFormulaList list in this)
            {
                foreach (IFormula formula in list)
                {
                    if (formula.MolecularFormula == molecularFormula)
                    {
                        formula.Highlighted = true;
                    }
                }
            }
        }

        /// <summary>
        /// For each list holding the formula, SetAsBest makes it best and sets BestHit; lists
        /// without it keep their current best. The break stops the scan of a list once a match is
        /// found, because SetAsBest already settles duplicates. Highlights are then added, not
        /// replaced.
        /// </summary>
        public void SetAsSelected(string molecularFormula)
        {
            foreach (IFormulaList list in this)
            {
                foreach (IFormula formula in list)
                {
                    if (formula.MolecularFormula == molecularFormula)
                    {
                        list.SetAsBest(molecularFormula);
                        break;
                    }
                }
            }
            SetAsHighlighted(molecularFormula);
        }

        /// <summary>
        /// Both explicit Clone members return a full copy through the copy constructor.
        /// </summary>
        IFormulaCalculatorResults IFormulaCalculatorResults.Clone()
        {
            return new FormulaCalculatorResults(this);
        }

        #region ICalculatorResults Members

        public DataSet DataSet
        {
            get { return CoreUtilities.CreateDataSet("FormulaCalculatorResults", this); }
        }

        /// <summary>
        /// The items are formula lists, so their definitions describe this collection's items; the
        /// formula definitions follow through NextLevel.
        /// </summary>
        public IResultAttributeDefinitions ItemAttributeDefinitions
        {
            get { return FormulaList.AttrDefInterface; }
        }

        ICalculatorResults ICalculatorResults.Clone()
        {
            return new FormulaCalculatorResults(this);
        }

        #endregion

        #region IResult Members

        /// <summary>The compound's formula comes with the combined identification results.</summary>
        void IResult.SynchronizeCompoundResultAttributes(ICompound compound)
        {
        }

        /// <summary>
        /// Empty, like SynchronizeCompoundResultAttributes, so the compound is left unchanged.
        /// </summary>
        void IResult.ClearCompoundResultAttributes(ICompound compound)
        {
        }

        bool IResult.ContainIDResult()
        {
            // Returns true as soon as one list has a best formula; an empty collection, or lists
            // with no best, give false.
            foreach (IFormulaList list in this)
            {
                if (list.BestFormula != null)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region ITableDefinition Members

        /// <summary>The formula lists are the rows, their formulas the rows below.</summary>
        IResultAttributeDefinitions ITableDefinition.ColumnDefinitions
        {
            get { return FormulaList.AttrDefInterface; }
        }

        ResultAttribute ITableDefinition.KeyAttribute
        {
            get { return ResultAttribute.ID; }
        }

        ITableDefinition ITableDefinition.NextLevel
        {
            // Uses the first list as the next-level table definition, or a new empty FormulaList
            // when there is none, so the formula level is described even for empty results.
            get { return (Count > 0 ? this[0] : new FormulaList()) as ITableDefinition; }
        }

        List<IResultAttributes> ITableDefinition.RowValues
        {
            get
            {
                List<IResultAttributes> rows = new List<IResultAttributes>();
                foreach (IFormulaList list in this)
                {
                    rows.Add(list);
                }
                return rows;
            }
        }

        string ITableDefinition.TableName
        {
            get { return "FormulaList"; }
        }

        #endregion
    }

    /// <summary>
    /// The formulas of the fragment peaks of a spectrum.
    /// </summary>
    [Serializable]
    public class FragmentFormulaCalculatorResults : CoreList<IFormulaList>, IFragmentFormulaCalculatorResults
    {
        private string m_bestIDMolecularFormula = string.Empty;

        public FragmentFormulaCalculatorResults()
        {
        }

        /// <summary>
        /// Clones every list as FormulaCalculatorResults does, but this class does not override
        /// VAddingItem, so it adds no numbering of its own.
        /// </summary>
        public FragmentFormulaCalculatorResults(FragmentFormulaCalculatorResults source)
        {
            foreach (IFormulaList list in source)
            {
                Add((IFormulaList)list.Clone());
            }
            m_bestIDMolecularFormula = source.m_bestIDMolecularFormula;
        }

        protected FragmentFormulaCalculatorResults(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Read under the name VGetObjectData writes.
            m_bestIDMolecularFormula = info.GetString("FragmentFormulaCalculatorResults+m_bestIDMolecularFormula");
        }

        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.VGetObjectData(info, context);
            info.AddValue("FragmentFormulaCalculatorResults+m_bestIDMolecularFormula", m_bestIDMolecularFormula);
        }

        protected override object VMakeClone()
        {
            return new FragmentFormulaCalculatorResults(this);
        }

        public string BestIDMolecularFormula
        {
            get { return m_bestIDMolecularFormula; }
            set { m_bestIDMolecularFormula = value ?? string.Empty; }
        }

        public IFormulaList GetBest()
        {
            // Among lists with a best formula, keeps the one with the highest abundance. The first
            // such list is taken at once, and a later one replaces it only when both have an
            // abundance and the later one is strictly larger. For example, L1 (best, 100), L2 (no
            // best, 500) and L3 (best, 300) give L3. Equal abundances keep the earlier list, and a
            // first pick without an abundance is never replaced. The HasValue checks come before
            // the comparison because reading an unset Abundance throws.
            IFormulaList best = null;
            foreach (IFormulaList list in this)
            {
                if (list.BestFormula != null
                    && (best == null || (list.HasValue(ResultAttribute.Abundance) && best.HasValue(ResultAttribute.Abundance) && list.Abundance > best.Abundance)))
                {
                    best = list;
                }
            }
            return best;
        }

        #region IResult Members

        /// <summary>
        /// Both IResult members are empty, so these results never change a compound.
        /// </summary>
        void IResult.SynchronizeCompoundResultAttributes(ICompound compound)
        {
        }

        void IResult.ClearCompoundResultAttributes(ICompound compound)
        {
        }

        bool IResult.ContainIDResult()
        {
            // Always false: fragment formulas do not count as an identification result, even when
            // a list has a best formula.
            return false;
        }

        #endregion
    }
}
