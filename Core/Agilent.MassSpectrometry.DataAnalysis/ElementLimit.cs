/*
 * Describes how many atoms of one element a formula may hold, as a parameter set. The default
 * constructor registers three parameters through PSetParameters under the static keys: a string
 * created as C, and two longs built with LongAtLeast(0, 0) and LongAtLeast(100, 0). The properties
 * keep no fields of their own; they read and write those parameters by key, so the base set owns
 * every value and the copy constructor and MakeClone need nothing more. Validate adds the rule
 * that the maximum is not below the minimum to the base checks and stores the outcome in IsValid.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>How many atoms of an element a generated formula may hold.</summary>
    public interface IElementLimit : IParameterSet
    {
        string Element { get; set; }

        long MinimumNumber { get; set; }

        long MaximumNumber { get; set; }
    }

    /// <summary>How many atoms of an element a generated formula may hold.</summary>
    [Serializable]
    public class ElementLimit : ParameterSet, IElementLimit
    {
        /// <summary>
        /// Each key links a property to the parameter the constructor registers under it. The
        /// strings must match in both places, because Get and Set look the parameter up by them.
        /// </summary>
        public static readonly string KeyElement = "Element";
        public static readonly string KeyMinimumNumber = "MinimumNumber";
        public static readonly string KeyMaximumNumber = "MaximumNumber";

        public ElementLimit()
        {
            PSetParameters.Put(this, KeyElement, PSetParameters.Str("C"), "Element");
            PSetParameters.Put(this, KeyMinimumNumber, PSetParameters.LongAtLeast(0, 0), "Minimum");
            PSetParameters.Put(this, KeyMaximumNumber, PSetParameters.LongAtLeast(100, 0), "Maximum");
        }

        public ElementLimit(ElementLimit source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new ElementLimit(this);
        }

        public string Element
        {
            get { return PSetParameters.Get<string>(this, KeyElement); }
            set { PSetParameters.Set<string>(this, KeyElement, value); }
        }

        public long MinimumNumber
        {
            get { return PSetParameters.Get<long>(this, KeyMinimumNumber); }
            set { PSetParameters.Set<long>(this, KeyMinimumNumber, value); }
        }

        public long MaximumNumber
        {
            get { return PSetParameters.Get<long>(this, KeyMaximumNumber); }
            set { PSetParameters.Set<long>(this, KeyMaximumNumber, value); }
        }

        /// <summary>
        /// this() registers the parameters before the setters below run, since each setter writes
        /// to a parameter found by its key.
        /// </summary>
        public ElementLimit(string element, long minimumNumber, long maximumNumber)
            : this()
        {
            Element = element;
            MinimumNumber = minimumNumber;
            MaximumNumber = maximumNumber;
        }

        /// <summary>Checks the counts; the maximum must not be below the minimum.</summary>
        public override bool Validate()
        {
            bool valid = base.Validate();
            // Example: minimum 5 and maximum 3 fail with "C: the maximum must not be below the
            // minimum."; minimum 3 and maximum 3 pass. The &= keeps any failure already found by
            // base.Validate.
            valid &= PSetParameters.Check(this, KeyMaximumNumber, MaximumNumber >= MinimumNumber,
                string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}: the maximum must not be below the minimum.", Element));
            IsValid = valid;
            return valid;
        }
    }
}
