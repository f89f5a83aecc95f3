/*
 * Supplies element data for mass calculations. A table of isotope masses and natural abundances is
 * parsed once, when the type is first used, into ElementData objects keyed by symbol. Find looks
 * an element up by its exact symbol. ElementData derives the lightest, most abundant and average
 * masses from its isotope list, and IsotopeData holds one isotope's numbers, none of which change
 * after loading.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// One isotope of an element: its mass number, exact mass (u) and natural abundance (fraction).
    /// </summary>
    internal sealed class IsotopeData
    {
        public IsotopeData(int massNumber, double mass, double abundance)
        {
            MassNumber = massNumber;
            Mass = mass;
            Abundance = abundance;
        }

        /// <summary>
        /// Set only by the constructor, so an isotope's numbers never change after loading.
        /// </summary>
        public int MassNumber { get; private set; }
        public double Mass { get; private set; }
        public double Abundance { get; private set; }
    }

    /// <summary>
    /// An element with its isotopes in ascending mass.
    /// </summary>
    internal sealed class ElementData
    {
        public ElementData(string symbol, int atomicNumber, IsotopeData[] isotopes)
        {
            // The isotope array must hold at least one entry, since Lightest and MostAbundant read
            // index 0.
            Symbol = symbol;
            AtomicNumber = atomicNumber;
            Isotopes = isotopes;
        }

        public string Symbol { get; private set; }
        public int AtomicNumber { get; private set; }
        public IsotopeData[] Isotopes { get; private set; }

        /// <summary>Mass of the lightest isotope.</summary>
        public IsotopeData Lightest { get { return Isotopes[0]; } }

        /// <summary>The most abundant isotope (the monoisotopic one).</summary>
        public IsotopeData MostAbundant
        {
            get
            {
                // Starts from the first isotope and replaces it only on a strictly greater
                // abundance, so a tie keeps the lighter one. For Br (0.5069 against 0.4931) the
                // result is mass number 79.
                IsotopeData best = Isotopes[0];
                foreach (IsotopeData iso in Isotopes)
                {
                    if (iso.Abundance > best.Abundance)
                    {
                        best = iso;
                    }
                }
                return best;
            }
        }

        /// <summary>Abundance-weighted mean mass.</summary>
        public double AverageMass
        {
            get
            {
                // Divides by the summed abundances, so a row whose abundances do not add up to
                // exactly 1 still gives a true mean. For Cl, 34.968852682 × 0.7576 + 36.965902602
                // × 0.2424 gives about 35.4529 over a weight of 1. If every abundance were zero,
                // the result would be NaN.
                double sum = 0, weight = 0;
                foreach (IsotopeData iso in Isotopes)
                {
                    sum += iso.Mass * iso.Abundance;
                    weight += iso.Abundance;
                }
                return sum / weight;
            }
        }

        public IsotopeData Isotope(int massNumber)
        {
            // Linear search by mass number; returns null when the element has no such isotope, for
            // example mass number 14 for C.
            foreach (IsotopeData iso in Isotopes)
            {
                if (iso.MassNumber == massNumber)
                {
                    return iso;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Element masses and natural isotope abundances (IUPAC representative isotopic compositions;
    /// atomic masses from the atomic mass evaluation). Elements with no stable isotope carry their
    /// longest-lived isotope at abundance 1.
    /// </summary>
    internal static class ElementTable
    {
        /// <summary>Mass of the electron (u).</summary>
        public const double ElectronMass = 0.000548579909;

        // Symbol, then pairs of exact mass and abundance, lightest isotope first.
        private static readonly string[] s_data = new string[]
        {
            "H 1.00782503223 0.999885 2.01410177812 0.000115",
            "He 3.0160293201 0.00000134 4.00260325413 0.99999866",
            "Li 6.0151228874 0.0759 7.0160034366 0.9241",
            "Be 9.012183065 1",
            "B 10.01293695 0.199 11.00930536 0.801",
            "C 12 0.9893 13.00335483507 0.0107",
            "N 14.00307400443 0.99636 15.00010889888 0.00364",
            "O 15.99491461957 0.99757 16.9991317565 0.00038 17.99915961286 0.00205",
            "F 18.99840316273 1",
            "Ne 19.9924401762 0.9048 20.993846685 0.0027 21.991385114 0.0925",
            "Na 22.989769282 1",
            "Mg 23.985041697 0.7899 24.985836976 0.1 25.982592968 0.1101",
            "Al 26.98153853 1",
            "Si 27.97692653465 0.92223 28.9764946649 0.04685 29.973770136 0.03092",
            "P 30.97376199842 1",
            "S 31.9720711744 0.9499 32.9714589098 0.0075 33.967867004 0.0425 35.96708071 0.0001",
            "Cl 34.968852682 0.7576 36.965902602 0.2424",
            "Ar 35.967545105 0.003336 37.96273211 0.000629 39.9623831237 0.996035",
            "K 38.9637064864 0.932581 39.963998166 0.000117 40.9618252579 0.067302",
            "Ca 39.962590863 0.96941 41.95861783 0.00647 42.95876644 0.00135 43.95548156 0.02086 45.953689 0.00004 47.95252276 0.00187",
            "Sc 44.95590828 1",
            "Ti 45.95262772 0.0825 46.95175879 0.0744 47.94794198 0.7372 48.94786568 0.0541 49.94478689 0.0518",
            "V 49.94715601 0.0025 50.94395704 0.9975",
            "Cr 49.94604183 0.04345 51.94050623 0.83789 52.94064815 0.09501 53.93887916 0.02365",
            "Mn 54.93804391 1",
            "Fe 53.93960899 0.05845 55.93493633 0.91754 56.93539284 0.02119 57.93327443 0.00282",
            "Co 58.93319429 1",
            "Ni 57.93534241 0.68077 59.93078588 0.26223 60.93105557 0.011399 61.92834537 0.036346 63.92796682 0.009255",
            "Cu 62.92959772 0.6915 64.9277897 0.3085",
            "Zn 63.92914201 0.4917 65.92603381 0.2773 66.92712775 0.0404 67.92484455 0.1845 69.9253192 0.0061",
            "Ga 68.9255735 0.60108 70.92470258 0.39892",
            "Ge 69.92424875 0.2057 71.922075826 0.2745 72.923458956 0.0775 73.921177761 0.365 75.921402726 0.0773",
            "As 74.92159457 1",
            "Se 73.922475934 0.0089 75.919213704 0.0937 76.919914154 0.0763 77.91730928 0.2377 79.9165218 0.4961 81.9166995 0.0873",
            "Br 78.9183376 0.5069 80.9162897 0.4931",
            "Kr 77.92036494 0.00355 79.91637808 0.02286 81.91348273 0.11593 82.91412716 0.115 83.9114977282 0.56987 85.9106106269 0.17279",
            "Rb 84.9117897379 0.7217 86.909180531 0.2783",
            "Sr 83.9134191 0.0056 85.9092606 0.0986 86.9088775 0.07 87.9056125 0.8258",
            "Y 88.9058403 1",
            "Zr 89.9046977 0.5145 90.9056396 0.1122 91.9050347 0.1715 93.9063108 0.1738 95.9082714 0.028",
            "Nb 92.906373 1",
            "Mo 91.90680796 0.1453 93.9050849 0.0915 94.90583877 0.1584 95.90467612 0.1667 96.90601812 0.096 97.90540482 0.2439 99.9074718 0.0982",
            "Tc 97.9072124 1",
            "Ru 95.90759025 0.0554 97.9052868 0.0187 98.9059341 0.1276 99.9042143 0.126 100.9055769 0.1706 101.9043441 0.3155 103.9054275 0.1862",
            "Rh 102.905498 1",
            "Pd 101.9056022 0.0102 103.9040305 0.1114 104.9050796 0.2233 105.9034804 0.2733 107.9038916 0.2646 109.9051722 0.1172",
            "Ag 106.9050916 0.51839 108.9047553 0.48161",
            "Cd 105.9064599 0.0125 107.9041834 0.0089 109.90300661 0.1249 110.90418287 0.128 111.90276287 0.2413 112.90440813 0.1222 113.90336509 0.2873 115.90476315 0.0749",
            "In 112.90406184 0.0429 114.903878776 0.9571",
            "Sn 111.90482387 0.0097 113.9027827 0.0066 114.903344699 0.0034 115.9017428 0.1454 116.90295398 0.0768 117.90160657 0.2422 118.90331117 0.0859 119.90220163 0.3258 121.9034438 0.0463 123.9052766 0.0579",
            "Sb 120.903812 0.5721 122.9042132 0.4279",
            "Te 119.9040593 0.0009 121.9030435 0.0255 122.9042698 0.0089 123.9028171 0.0474 124.9044299 0.0707 125.9033109 0.1884 127.90446128 0.3174 129.906222748 0.3408",
            "I 126.9044719 1",
            "Xe 123.905892 0.000952 125.9042983 0.00089 127.903531 0.019102 128.9047808611 0.264006 129.903509349 0.04071 130.90508406 0.212324 131.9041550856 0.269086 133.90539466 0.104357 135.907214484 0.088573",
            "Cs 132.905451961 1",
            "Ba 129.9063207 0.00106 131.9050611 0.00101 133.90450818 0.02417 134.90568838 0.06592 135.90457573 0.07854 136.90582714 0.11232 137.905247 0.71698",
            "La 137.9071149 0.0008881 138.9063563 0.9991119",
            "Ce 135.90712921 0.00185 137.905991 0.00251 139.9054431 0.8845 141.9092504 0.11114",
            "Pr 140.9076576 1",
            "Nd 141.907729 0.27152 142.90982 0.12174 143.910093 0.23798 144.9125793 0.08293 145.9131226 0.17189 147.9168993 0.05756 149.9209022 0.05638",
            "Pm 144.9127559 1",
            "Sm 143.9120065 0.0307 146.9149044 0.1499 147.9148292 0.1124 148.9171921 0.1382 149.9172829 0.0738 151.9197397 0.2675 153.9222169 0.2275",
            "Eu 150.9198578 0.4781 152.921238 0.5219",
            "Gd 151.9197995 0.002 153.9208741 0.0218 154.9226305 0.148 155.9221312 0.2047 156.9239686 0.1565 157.9241123 0.2484 159.9270624 0.2186",
            "Tb 158.9253547 1",
            "Dy 155.9242847 0.00056 157.9244159 0.00095 159.9252046 0.02329 160.9269405 0.18889 161.9268056 0.25475 162.9287383 0.24896 163.9291819 0.2826",
            "Ho 164.9303288 1",
            "Er 161.9287884 0.00139 163.9292088 0.01601 165.9302995 0.33503 166.9320546 0.22869 167.9323767 0.26978 169.9354702 0.1491",
            "Tm 168.9342179 1",
            "Yb 167.9338896 0.00123 169.9347664 0.02982 170.9363302 0.1409 171.9363859 0.2168 172.9382151 0.16103 173.9388664 0.32026 175.9425764 0.12996",
            "Lu 174.9407752 0.97401 175.9426897 0.02599",
            "Hf 173.9400461 0.0016 175.9414076 0.0526 176.9432277 0.186 177.9437058 0.2728 178.9458232 0.1362 179.946557 0.3508",
            "Ta 179.9474648 0.0001201 180.9479958 0.9998799",
            "W 179.9467108 0.0012 181.94820394 0.265 182.95022275 0.1431 183.95093092 0.3064 185.9543628 0.2843",
            "Re 184.9529545 0.374 186.9557501 0.626",
            "Os 183.9524885 0.0002 185.953835 0.0159 186.9557474 0.0196 187.9558352 0.1324 188.9581442 0.1615 189.9584437 0.2626 191.961477 0.4078",
            "Ir 190.9605893 0.373 192.9629216 0.627",
            "Pt 189.9599297 0.00012 191.9610387 0.00782 193.9626809 0.3286 194.9647917 0.3378 195.96495209 0.2521 197.9678949 0.07356",
            "Au 196.96656879 1",
            "Hg 195.9658326 0.0015 197.9667686 0.0997 198.96828064 0.1687 199.96832659 0.231 200.97030284 0.1318 201.9706434 0.2986 203.97349398 0.0687",
            "Tl 202.9723446 0.2952 204.9744278 0.7048",
            "Pb 203.973044 0.014 205.9744657 0.241 206.9758973 0.221 207.9766525 0.524",
            "Bi 208.9803991 1",
            "Po 208.9824308 1",
            "At 209.9871479 1",
            "Rn 222.0175782 1",
            "Fr 223.019736 1",
            "Ra 226.0254103 1",
            "Ac 227.0277523 1",
            "Th 232.0380558 1",
            "Pa 231.0358842 1",
            "U 234.0409523 0.000054 235.0439301 0.007204 238.0507884 0.992742",
        };

        /// <summary>
        /// Built by the static initializer on first use of the class. It must stay declared after
        /// s_data, because static field initializers run in textual order and Load would otherwise
        /// see a null array.
        /// </summary>
        private static readonly Dictionary<string, ElementData> s_elements = Load();

        private static Dictionary<string, ElementData> Load()
        {
            // Ordinal comparison makes lookups case-sensitive: "Co" finds cobalt, while "CO" and
            // "co" find nothing.
            Dictionary<string, ElementData> elements = new Dictionary<string, ElementData>(StringComparer.Ordinal);
            // The row index plus one is taken as the atomic number, so rows must stay in
            // atomic-number order with no gap. Inserting or removing a row renumbers every later
            // element.
            for (int z = 0; z < s_data.Length; z++)
            {
                // Fields are separated by single spaces; a doubled space would yield an empty
                // field and make the parse throw.
                string[] parts = s_data[z].Split(' ');
                // Integer division pairs the numbers after the symbol: the O row has 7 fields,
                // giving 3 isotopes, and a stray unpaired number would be dropped.
                IsotopeData[] isotopes = new IsotopeData[(parts.Length - 1) / 2];
                for (int i = 0; i < isotopes.Length; i++)
                {
                    // InvariantCulture keeps the decimal separator a point whatever the current
                    // locale is.
                    double mass = double.Parse(parts[1 + 2 * i], CultureInfo.InvariantCulture);
                    // The abundance is read as a fraction, not a percent: Be's sole isotope reads
                    // 1.
                    double abundance = double.Parse(parts[2 + 2 * i], CultureInfo.InvariantCulture);
                    // The mass number is the exact mass rounded to the nearest integer:
                    // 2.01410177812 gives 2, and 12 gives 12.
                    isotopes[i] = new IsotopeData((int)Math.Round(mass), mass, abundance);
                }
                // Add throws on a repeated symbol, which would fail the initialization of the
                // whole type rather than a single lookup.
                elements.Add(parts[0], new ElementData(parts[0], z + 1, isotopes));
            }
            return elements;
        }

        /// <summary>The element of this symbol (case-sensitive), or null.</summary>
        public static ElementData Find(string symbol)
        {
            ElementData element;
            // The null test comes first because Dictionary.TryGetValue throws on a null key; a
            // null or unknown symbol returns null.
            if (symbol != null && s_elements.TryGetValue(symbol, out element))
            {
                return element;
            }
            return null;
        }
    }
}
