using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The elemental composition of a molecule, read from a molecular formula such as "C6H12O6",
    /// "C6 H12 O6" or "[13C]C5H12O6" (a bracketed mass number fixes one isotope; "D" is [2H]).
    /// </summary>
    public class Molecule
    {
        #region Fields
        /// <summary>Atom counts keyed by element symbol ("C") or fixed isotope ("[13C]").</summary>
        private Dictionary<string, int> m_atoms = new Dictionary<string, int>(StringComparer.Ordinal);
        #endregion

        #region Constructors
        /// <summary>
        /// An empty molecule.
        /// </summary>
        public Molecule()
        {
        }
        #endregion

        #region Parsing and formatting of formula strings
        /// <summary>
        /// Parses a plain formula: element symbols or bracketed isotopes, each followed by an
        /// optional count; spaces are ignored. Throws ArgumentException when the text is empty or
        /// holds anything else.
        /// </summary>
        public static Molecule Parse(string formula)
        {
            return ParseFormula(formula, false);
        }

        /// <summary>
        /// Parses a formula that may also hold parenthesized groups with a count, "(CH3)2", and
        /// dot-separated parts with a leading count, "CuSO4.5H2O".
        /// </summary>
        public static Molecule ParseComplex(string formula)
        {
            return ParseFormula(formula, true);
        }

        /// <summary>
        /// The formula with all white space removed ("C6 H12 O6" gives "C6H12O6"); null stays null.
        /// Nothing is checked.
        /// </summary>
        public static string CompactFormula(string formula)
        {
            if (formula == null)
            {
                return null;
            }
            StringBuilder compact = new StringBuilder(formula.Length);
            foreach (char c in formula)
            {
                if (!char.IsWhiteSpace(c))
                {
                    compact.Append(c);
                }
            }
            return compact.ToString();
        }

        /// <summary>
        /// The formula with one space before each element ("C6H12O6" gives "C6 H12 O6"), the order
        /// kept as written; null stays null. Nothing is checked.
        /// </summary>
        public static string SpacedFormula(string formula)
        {
            string compact = CompactFormula(formula);
            if (compact == null)
            {
                return null;
            }
            StringBuilder spaced = new StringBuilder(compact.Length * 2);
            bool inBracket = false;
            foreach (char c in compact)
            {
                bool startsElement = !inBracket && (char.IsUpper(c) || c == '[' || c == '(');
                if (startsElement && spaced.Length > 0 && spaced[spaced.Length - 1] != '(')
                {
                    spaced.Append(' ');
                }
                if (c == '[')
                {
                    inBracket = true;
                }
                else if (c == ']')
                {
                    inBracket = false;
                }
                spaced.Append(c);
            }
            return spaced.ToString();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The formula in Hill order (carbon, hydrogen, then the others alphabetically; all
        /// alphabetical when there is no carbon), compact: "C6H12O6".
        /// </summary>
        public string HillFormula
        {
            get
            {
                List<string> keys = new List<string>(m_atoms.Keys);
                bool hasCarbon = m_atoms.ContainsKey("C") || HasIsotopeOf("C");
                keys.Sort(delegate(string a, string b) { return CompareHill(a, b, hasCarbon); });
                StringBuilder formula = new StringBuilder();
                foreach (string key in keys)
                {
                    formula.Append(key);
                    if (m_atoms[key] != 1)
                    {
                        formula.Append(m_atoms[key].ToString(CultureInfo.InvariantCulture));
                    }
                }
                return formula.ToString();
            }
        }

        /// <summary>
        /// The molecule's formula (Hill order, compact).
        /// </summary>
        public string Formula
        {
            get { return HillFormula; }
        }

        /// <summary>
        /// Sum of the masses of each element's most abundant isotope (fixed isotopes at their own
        /// mass). C6H12O6 gives 180.06339.
        /// </summary>
        public double MonoisotopicMass
        {
            get { return SumMasses(delegate(ElementData e) { return e.MostAbundant.Mass; }); }
        }

        /// <summary>
        /// Sum of the masses of each element's lightest isotope (fixed isotopes at their own mass).
        /// </summary>
        public double LowestIsotopeMass
        {
            get { return SumMasses(delegate(ElementData e) { return e.Lightest.Mass; }); }
        }

        /// <summary>
        /// Sum of the abundance-weighted mean atomic masses (fixed isotopes at their own mass).
        /// </summary>
        public double AverageMass
        {
            get { return SumMasses(delegate(ElementData e) { return e.AverageMass; }); }
        }

        /// <summary>
        /// True when the molecule holds no atom.
        /// </summary>
        public bool IsEmpty
        {
            get { return m_atoms.Count == 0; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// How many times the given element (or formula) is held: GetAtomCountOf("H") of C6H12O6
        /// is 12; for a formula, the number of whole copies of it ("H2O" in C6H12O6 gives 6).
        /// </summary>
        public int GetAtomCountOf(string formula)
        {
            Molecule part = Parse(formula);
            int copies = int.MaxValue;
            foreach (KeyValuePair<string, int> atom in part.m_atoms)
            {
                int held;
                m_atoms.TryGetValue(atom.Key, out held);
                copies = Math.Min(copies, held / atom.Value);
            }
            return copies == int.MaxValue ? 0 : copies;
        }

        /// <summary>
        /// Adds count copies of the other molecule (a negative count takes them away). Throws
        /// ArgumentException, leaving this molecule unchanged, when an atom count would fall below
        /// zero.
        /// </summary>
        public void Add(Molecule other, int count)
        {
            Dictionary<string, int> result = new Dictionary<string, int>(m_atoms, StringComparer.Ordinal);
            foreach (KeyValuePair<string, int> atom in other.m_atoms)
            {
                int held;
                result.TryGetValue(atom.Key, out held);
                int now = held + atom.Value * count;
                if (now < 0)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                        "Cannot remove {0} {1} from {2}", -atom.Value * count, atom.Key, HillFormula));
                }
                if (now == 0)
                {
                    result.Remove(atom.Key);
                }
                else
                {
                    result[atom.Key] = now;
                }
            }
            m_atoms = result;
        }

        /// <summary>
        /// A copy of this molecule.
        /// </summary>
        public Molecule Clone()
        {
            Molecule copy = new Molecule();
            copy.m_atoms = new Dictionary<string, int>(m_atoms, StringComparer.Ordinal);
            return copy;
        }

        /// <summary>
        /// The atoms as (element, fixed mass number or 0, count).
        /// </summary>
        internal IEnumerable<KeyValuePair<ElementData, KeyValuePair<int, int>>> Atoms
        {
            get
            {
                foreach (KeyValuePair<string, int> atom in m_atoms)
                {
                    int massNumber;
                    ElementData element = ElementOf(atom.Key, out massNumber);
                    yield return new KeyValuePair<ElementData, KeyValuePair<int, int>>(element, new KeyValuePair<int, int>(massNumber, atom.Value));
                }
            }
        }

        public override bool Equals(object obj)
        {
            Molecule other = obj as Molecule;
            if (other == null || other.m_atoms.Count != m_atoms.Count)
            {
                return false;
            }
            foreach (KeyValuePair<string, int> atom in m_atoms)
            {
                int count;
                if (!other.m_atoms.TryGetValue(atom.Key, out count) || count != atom.Value)
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return HillFormula.GetHashCode();
        }

        public static bool operator ==(Molecule a, Molecule b)
        {
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }
            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return false;
            }
            return a.Equals(b);
        }

        public static bool operator !=(Molecule a, Molecule b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return HillFormula;
        }
        #endregion

        #region Private helpers
        private delegate double MassOf(ElementData element);

        private double SumMasses(MassOf massOf)
        {
            double mass = 0;
            foreach (KeyValuePair<string, int> atom in m_atoms)
            {
                int massNumber;
                ElementData element = ElementOf(atom.Key, out massNumber);
                double atomMass = massNumber == 0 ? massOf(element) : element.Isotope(massNumber).Mass;
                mass += atomMass * atom.Value;
            }
            return mass;
        }

        private bool HasIsotopeOf(string symbol)
        {
            foreach (string key in m_atoms.Keys)
            {
                int massNumber;
                if (key[0] == '[' && ElementOf(key, out massNumber).Symbol == symbol)
                {
                    return true;
                }
            }
            return false;
        }

        private static int CompareHill(string a, string b, bool hasCarbon)
        {
            int massA, massB;
            ElementData ea = ElementOf(a, out massA);
            ElementData eb = ElementOf(b, out massB);
            int result = HillRank(ea.Symbol, hasCarbon).CompareTo(HillRank(eb.Symbol, hasCarbon));
            if (result == 0)
            {
                result = string.CompareOrdinal(ea.Symbol, eb.Symbol);
            }
            if (result == 0)
            {
                result = massA.CompareTo(massB);
            }
            return result;
        }

        private static int HillRank(string symbol, bool hasCarbon)
        {
            if (hasCarbon && symbol == "C")
            {
                return 0;
            }
            if (hasCarbon && symbol == "H")
            {
                return 1;
            }
            return 2;
        }

        /// <summary>
        /// The element of a key, with the fixed mass number ("[13C]" gives C and 13; "C" gives 0).
        /// </summary>
        private static ElementData ElementOf(string key, out int massNumber)
        {
            massNumber = 0;
            if (key[0] != '[')
            {
                return ElementTable.Find(key);
            }
            int i = 1;
            while (char.IsDigit(key[i]))
            {
                i++;
            }
            massNumber = int.Parse(key.Substring(1, i - 1), CultureInfo.InvariantCulture);
            return ElementTable.Find(key.Substring(i, key.Length - i - 1));
        }

        private static Molecule ParseFormula(string formula, bool complex)
        {
            string text = CompactFormula(formula);
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentException("The formula is empty.");
            }
            int pos = 0;
            Molecule molecule = new Molecule();
            if (complex)
            {
                // Dot-separated parts, each with an optional leading count: CuSO4.5H2O
                foreach (string part in text.Split('.', '\u00B7'))
                {
                    int p = 0;
                    int copies = ReadCount(part, ref p, 1);
                    Molecule piece = new Molecule();
                    ParseGroup(part, ref p, piece, true, formula);
                    if (p != part.Length || piece.IsEmpty)
                    {
                        throw BadFormula(formula);
                    }
                    molecule.Add(piece, copies);
                }
                return molecule;
            }
            ParseGroup(text, ref pos, molecule, false, formula);
            if (pos != text.Length || molecule.IsEmpty)
            {
                throw BadFormula(formula);
            }
            return molecule;
        }

        private static void ParseGroup(string text, ref int pos, Molecule molecule, bool complex, string formula)
        {
            while (pos < text.Length && text[pos] != ')')
            {
                char c = text[pos];
                if (complex && c == '(')
                {
                    pos++;
                    Molecule group = new Molecule();
                    ParseGroup(text, ref pos, group, true, formula);
                    if (pos >= text.Length || text[pos] != ')')
                    {
                        throw BadFormula(formula);
                    }
                    pos++;
                    molecule.Add(group, ReadCount(text, ref pos, 1));
                    continue;
                }
                string key = ReadAtom(text, ref pos, formula);
                int count = ReadCount(text, ref pos, 1);
                if (count > 0)
                {
                    int held;
                    molecule.m_atoms.TryGetValue(key, out held);
                    molecule.m_atoms[key] = held + count;
                }
            }
        }

        private static string ReadAtom(string text, ref int pos, string formula)
        {
            if (text[pos] == '[')
            {
                int close = text.IndexOf(']', pos);
                if (close < 0)
                {
                    throw BadFormula(formula);
                }
                string inner = text.Substring(pos + 1, close - pos - 1);
                int i = 0;
                while (i < inner.Length && char.IsDigit(inner[i]))
                {
                    i++;
                }
                ElementData element = ElementTable.Find(inner.Substring(i));
                if (i == 0 || element == null
                    || element.Isotope(int.Parse(inner.Substring(0, i), CultureInfo.InvariantCulture)) == null)
                {
                    throw BadFormula(formula);
                }
                pos = close + 1;
                return "[" + inner + "]";
            }
            if (!char.IsUpper(text[pos]))
            {
                throw BadFormula(formula);
            }
            int start = pos++;
            while (pos < text.Length && char.IsLower(text[pos]))
            {
                pos++;
            }
            string symbol = text.Substring(start, pos - start);
            if (symbol == "D")
            {
                return "[2H]";
            }
            if (ElementTable.Find(symbol) == null)
            {
                throw BadFormula(formula);
            }
            return symbol;
        }

        private static int ReadCount(string text, ref int pos, int none)
        {
            int start = pos;
            while (pos < text.Length && char.IsDigit(text[pos]))
            {
                pos++;
            }
            if (pos == start)
            {
                return none;
            }
            return int.Parse(text.Substring(start, pos - start), CultureInfo.InvariantCulture);
        }

        private static ArgumentException BadFormula(string formula)
        {
            return new ArgumentException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid formula.", formula));
        }
        #endregion
    }
}
