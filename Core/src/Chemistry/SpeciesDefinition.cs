using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// What kind of ion species (or species list entry) a definition is. Several names stand for
    /// the same kind, as different parts of the program call it.
    /// </summary>
    public enum SpeciesType
    {
        /// <summary>No charge and no modifier: (M).</summary>
        Neutral = 0,
        /// <summary>A modifier is added: (M+H)+, (M+Na)+, (M+Cl)-.</summary>
        Modifier = 1,
        ProtonAdduct = Modifier,
        ProtonMultimer = Modifier,
        /// <summary>A modifier is taken away: (M-H)-.</summary>
        Neutralizer = 2,
        ProtonLoss = Neutralizer,
        ProtonRemover = Neutralizer,
        /// <summary>Charged by electrons alone (radical ion): M*+.</summary>
        Electron = 3,
        BaseIonization = Electron,
        NaturalCharge = Electron,
        /// <summary>Several molecules and nothing else: (2M).</summary>
        Multimer = 4,
        /// <summary>An entry that names a neutral loss.</summary>
        NeutralLoss = 5,
    }

    /// <summary>
    /// The composition of an ion species: BaseCount molecules M, ModifierCount times the modifier
    /// formula (negative: taken away), ElectronCount electrons (negative: removed, so the charge is
    /// -ElectronCount), less the neutral loss.
    /// </summary>
    public interface IIonSpeciesDetails
    {
        /// <summary>How many molecules M (2 for a dimer).</summary>
        int BaseCount { get; set; }
        /// <summary>Electrons added (positive) or removed (negative); the charge is -ElectronCount.</summary>
        int ElectronCount { get; set; }
        /// <summary>How many modifiers are added (positive) or taken away (negative).</summary>
        int ModifierCount { get; set; }
        /// <summary>Formula of the modifier ("H", "Na", "NH4").</summary>
        string ModifierFormula { get; set; }
        /// <summary>Formula of a neutral loss ("H2O"), or empty.</summary>
        string NeutralLoss { get; set; }
    }

    /// <summary>
    /// An ion species as the species lists, searches and calculators use it.
    /// </summary>
    public interface ISpeciesDefinition : IIonSpeciesDetails
    {
        /// <summary>Whether the species is selected in its list.</summary>
        bool Active { get; set; }
        /// <summary>The kind of species.</summary>
        SpeciesType SpeciesType { get; }
        /// <summary>The species in short notation: "(M+H)+", "(M-2H)-2", "M*+".</summary>
        string ShorthandSpeciesFormula { get; }
        /// <summary>Formula of the ion made from the given neutral formula (Hill order).</summary>
        string MolecularFormula(string neutralFormula);
        /// <summary>Monoisotopic neutral mass of M for an observed m/z of this species.</summary>
        double NeutralMassOfM(double mz);
        /// <summary>A copy.</summary>
        ISpeciesDefinition Clone();
        /// <summary>True when every formula of the species parses and BaseCount is at least 1.</summary>
        bool IsValid();
    }

    /// <summary>
    /// An ion species: BaseCount, ElectronCount, ModifierCount, modifier formula, neutral loss.
    /// SpeciesDefinition(1, -1, 1, "H", true) is (M+H)+; (1, 1, -1, "H") is (M-H)-;
    /// (1, -1, 0, "") is the radical M*+; (2, -1, 1, "Na") is (2M+Na)+.
    /// </summary>
    [Serializable]
    public class SpeciesDefinition : ISpeciesDefinition
    {
        #region Fields
        private int m_baseCount = 1;
        private int m_electronCount;
        private int m_modifierCount;
        private string m_modifierFormula = string.Empty;
        private string m_neutralLoss = string.Empty;
        private bool m_active;

        private static readonly Regex s_chargeAfter = new Regex(@"^(?<body>.*?)(?<sign>[+-]+)(?<n>\d*)$");
        private static readonly Regex s_chargeBefore = new Regex(@"^(?<body>.*[\)\]])(?<n>\d+)(?<sign>[+-])$");
        private static readonly Regex s_body = new Regex(@"^(?<n>\d*)M(?<star>\*?)(?<terms>([+-]\d*[A-Z\[][A-Za-z0-9\[\]]*)*)$");
        private static readonly Regex s_term = new Regex(@"(?<sign>[+-])(?<n>\d*)(?<formula>[A-Z\[][A-Za-z0-9\[\]]*)");
        #endregion

        #region Constructors
        /// <summary>
        /// The neutral molecule (M).
        /// </summary>
        public SpeciesDefinition()
        {
        }

        /// <summary>
        /// A species with no modifier formula, not active.
        /// </summary>
        public SpeciesDefinition(int baseCount, int electronCount, int modifierCount)
            : this(baseCount, electronCount, modifierCount, null, false)
        {
        }

        /// <summary>
        /// A species, not active.
        /// </summary>
        public SpeciesDefinition(int baseCount, int electronCount, int modifierCount, string modifierFormula)
            : this(baseCount, electronCount, modifierCount, modifierFormula, false)
        {
        }

        /// <summary>
        /// A species of these counts and modifier.
        /// </summary>
        public SpeciesDefinition(int baseCount, int electronCount, int modifierCount, string modifierFormula, bool active)
        {
            m_baseCount = baseCount;
            m_electronCount = electronCount;
            m_modifierCount = modifierCount;
            ModifierFormula = modifierFormula;
            m_active = active;
        }

        /// <summary>
        /// A copy of another species.
        /// </summary>
        public SpeciesDefinition(ISpeciesDefinition other)
            : this(other.BaseCount, other.ElectronCount, other.ModifierCount, other.ModifierFormula, other.Active)
        {
            NeutralLoss = other.NeutralLoss;
        }
        #endregion

        #region Properties
        public int BaseCount
        {
            get { return m_baseCount; }
            set { m_baseCount = value; }
        }

        public int ElectronCount
        {
            get { return m_electronCount; }
            set { m_electronCount = value; }
        }

        public int ModifierCount
        {
            get { return m_modifierCount; }
            set { m_modifierCount = value; }
        }

        public string ModifierFormula
        {
            get { return m_modifierFormula; }
            set { m_modifierFormula = value ?? string.Empty; }
        }

        public string NeutralLoss
        {
            get { return m_neutralLoss; }
            set { m_neutralLoss = value ?? string.Empty; }
        }

        public bool Active
        {
            get { return m_active; }
            set { m_active = value; }
        }

        /// <summary>
        /// A neutral loss entry first, then by the modifier count's sign (a modifier with count 0
        /// counts as an adduct carrier), then electrons only, then a bare multimer.
        /// </summary>
        public SpeciesType SpeciesType
        {
            get
            {
                if (m_neutralLoss.Length > 0)
                {
                    return SpeciesType.NeutralLoss;
                }
                if (m_modifierCount > 0 || (m_modifierCount == 0 && m_modifierFormula.Length > 0))
                {
                    return SpeciesType.Modifier;
                }
                if (m_modifierCount < 0)
                {
                    return SpeciesType.Neutralizer;
                }
                if (m_electronCount != 0)
                {
                    return SpeciesType.Electron;
                }
                return m_baseCount > 1 ? SpeciesType.Multimer : SpeciesType.Neutral;
            }
        }

        public string ShorthandSpeciesFormula
        {
            get
            {
                StringBuilder text = new StringBuilder();
                string molecules = (m_baseCount == 1 ? string.Empty : m_baseCount.ToString(CultureInfo.InvariantCulture)) + "M";
                int charge = -m_electronCount;
                if (m_modifierCount == 0 || m_modifierFormula.Length == 0)
                {
                    if (charge == 0)
                    {
                        text.Append("(").Append(molecules).Append(")");
                    }
                    else
                    {
                        text.Append(molecules).Append("*");
                    }
                }
                else
                {
                    int count = Math.Abs(m_modifierCount);
                    text.Append("(").Append(molecules).Append(m_modifierCount > 0 ? "+" : "-");
                    if (count != 1)
                    {
                        text.Append(count.ToString(CultureInfo.InvariantCulture));
                    }
                    text.Append(m_modifierFormula).Append(")");
                }
                if (charge != 0)
                {
                    text.Append(charge > 0 ? "+" : "-");
                    if (Math.Abs(charge) != 1)
                    {
                        text.Append(Math.Abs(charge).ToString(CultureInfo.InvariantCulture));
                    }
                }
                if (m_neutralLoss.Length > 0)
                {
                    text.Append("[-").Append(m_neutralLoss).Append("]");
                }
                return text.ToString();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads a species in short notation: "(M+H)+", "[M+2H]2+", "[M+2H]++", "(2M-H)-",
        /// "[4M-3H]-3", "M*+", "M+", "(M)", "M+H" (no charge written: the charge follows the
        /// modifier count), with any "[-H2O]" neutral loss after it. An empty text is (M). Throws
        /// FormatException when the text is none of these.
        /// </summary>
        public static SpeciesDefinition Parse(string species)
        {
            SpeciesDefinition definition = new SpeciesDefinition();
            string text = Molecule.CompactFormula(species ?? string.Empty);
            if (text.Length == 0)
            {
                return definition;
            }

            // Neutral losses written after the species: (M+H)+[-H2O]
            string losses = string.Empty;
            int lossStart;
            while (text.EndsWith("]", StringComparison.Ordinal) && (lossStart = text.LastIndexOf("[-", StringComparison.Ordinal)) > 0)
            {
                losses = text.Substring(lossStart + 2, text.Length - lossStart - 3) + losses;
                text = text.Substring(0, lossStart);
            }

            bool chargeGiven = false;
            int charge = 0;
            Match match = s_chargeBefore.Match(text);
            if (!match.Success)
            {
                match = s_chargeAfter.Match(text);
            }
            if (match.Success && match.Groups["body"].Length > 0)
            {
                string signs = match.Groups["sign"].Value;
                int size = match.Groups["n"].Length > 0 ? int.Parse(match.Groups["n"].Value, CultureInfo.InvariantCulture) : signs.Length;
                if (signs.Replace(signs.Substring(0, 1), string.Empty).Length > 0)
                {
                    throw BadSpecies(species);
                }
                charge = signs[0] == '+' ? size : -size;
                chargeGiven = true;
                text = match.Groups["body"].Value;
            }

            if ((text.StartsWith("(", StringComparison.Ordinal) && text.EndsWith(")", StringComparison.Ordinal))
                || (text.StartsWith("[", StringComparison.Ordinal) && text.EndsWith("]", StringComparison.Ordinal)))
            {
                text = text.Substring(1, text.Length - 2);
            }
            Match body = s_body.Match(text);
            if (!body.Success)
            {
                throw BadSpecies(species);
            }
            if (body.Groups["n"].Length > 0)
            {
                definition.m_baseCount = int.Parse(body.Groups["n"].Value, CultureInfo.InvariantCulture);
            }

            foreach (Match term in s_term.Matches(body.Groups["terms"].Value))
            {
                int count = term.Groups["n"].Length > 0 ? int.Parse(term.Groups["n"].Value, CultureInfo.InvariantCulture) : 1;
                string formula = term.Groups["formula"].Value;
                if (term.Groups["sign"].Value == "-")
                {
                    count = -count;
                }
                if (definition.m_modifierFormula.Length == 0 || definition.m_modifierFormula == formula)
                {
                    definition.m_modifierFormula = formula;
                    definition.m_modifierCount += count;
                }
                else if (count < 0)
                {
                    // A second, different group taken away is a neutral loss: (M+H-H2O)+
                    for (int i = 0; i < -count; i++)
                    {
                        losses += formula;
                    }
                }
                else
                {
                    throw BadSpecies(species);
                }
            }

            definition.m_electronCount = chargeGiven ? -charge : -definition.m_modifierCount;
            definition.NeutralLoss = losses;
            if (!definition.IsValid())
            {
                throw BadSpecies(species);
            }
            return definition;
        }

        public string MolecularFormula(string neutralFormula)
        {
            return IonMolecule(Molecule.Parse(neutralFormula)).HillFormula;
        }

        public double NeutralMassOfM(double mz)
        {
            int charge = Math.Abs(m_electronCount);
            double ionMass = mz * (charge == 0 ? 1 : charge);
            double mass = ionMass - m_electronCount * ElementTable.ElectronMass;
            if (m_modifierCount != 0 && m_modifierFormula.Length > 0)
            {
                mass -= m_modifierCount * Molecule.Parse(m_modifierFormula).MonoisotopicMass;
            }
            if (m_neutralLoss.Length > 0)
            {
                mass += Molecule.Parse(m_neutralLoss).MonoisotopicMass;
            }
            return mass / m_baseCount;
        }

        public ISpeciesDefinition Clone()
        {
            return new SpeciesDefinition(this);
        }

        public bool IsValid()
        {
            if (m_baseCount < 1)
            {
                return false;
            }
            if ((m_modifierCount != 0 || m_modifierFormula.Length > 0) && !MSCalculator.FormulaIsValid(m_modifierFormula))
            {
                return false;
            }
            return m_neutralLoss.Length == 0 || MSCalculator.FormulaIsValid(m_neutralLoss);
        }

        /// <summary>
        /// Species are equal when their counts, modifier and neutral loss are (Active aside).
        /// </summary>
        public override bool Equals(object obj)
        {
            ISpeciesDefinition other = obj as ISpeciesDefinition;
            return other != null
                && other.BaseCount == m_baseCount
                && other.ElectronCount == m_electronCount
                && other.ModifierCount == m_modifierCount
                && (other.ModifierFormula ?? string.Empty) == m_modifierFormula
                && (other.NeutralLoss ?? string.Empty) == m_neutralLoss;
        }

        public override int GetHashCode()
        {
            return ShorthandSpeciesFormula.GetHashCode();
        }

        public override string ToString()
        {
            return ShorthandSpeciesFormula;
        }

        /// <summary>
        /// The ion's composition made from the neutral molecule: BaseCount times M, plus
        /// ModifierCount modifiers, less the neutral loss (electrons aside). Throws
        /// ArgumentException when more is taken away than the molecule holds.
        /// </summary>
        internal static Molecule IonMolecule(Molecule neutral, IIonSpeciesDetails species)
        {
            Molecule ion = new Molecule();
            ion.Add(neutral, species.BaseCount);
            string modifier = species.ModifierFormula;
            if (species.ModifierCount != 0 && !string.IsNullOrEmpty(modifier))
            {
                ion.Add(Molecule.Parse(modifier), species.ModifierCount);
            }
            if (!string.IsNullOrEmpty(species.NeutralLoss))
            {
                ion.Add(Molecule.Parse(species.NeutralLoss), -1);
            }
            return ion;
        }

        private Molecule IonMolecule(Molecule neutral)
        {
            return IonMolecule(neutral, this);
        }

        private static FormatException BadSpecies(string species)
        {
            return new FormatException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid ion species.", species));
        }
        #endregion
    }
}
