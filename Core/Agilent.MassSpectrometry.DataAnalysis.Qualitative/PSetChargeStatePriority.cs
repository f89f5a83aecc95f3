/*
 * Holds one charge-state and priority pair as a parameter set. The charge state is a string and
 * the priority is a long, each stored as a named parameter under the public key strings and read
 * or written through typed properties. The default constructor registers both parameters with
 * their defaults, and the copy constructor builds from an existing instance; both then mark the
 * two parameters reportable. Cloning goes through MakeClone, and equality and validation defer to
 * the base parameter set.
 */
using System;
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [Serializable]
    public class PSetChargeStatePriority : ParameterSet, IPSetChargeStatePriority
    {
        #region private member variables
        private readonly int m_version;
        public static readonly String KeyChargeState = "ChargeState";
        public static readonly String KeyPriority = "Priority";

        #endregion private member variables

        #region constructors
        /// <summary>
        /// The default constructor.
        /// </summary>
        public PSetChargeStatePriority()
        {
            // Each parameter is registered under its key and then fetched back from the set by
            // that key, so the defaults and display name are applied to the instance the set
            // returns for that key. The charge state is kept as text with a default of "1".
            StringParameter sp = new StringParameter();
            SetParameter(KeyChargeState, sp);
            sp = GetParameter(KeyChargeState) as StringParameter;
            sp.DefaultValue = "1";
            sp.Value = "1";
            sp.DisplayName = BaseUtilities.GetResourceString("PSetChargeStatePriority_ChargeState", true);

            LongParameter lp = new LongParameter();
            SetParameter(KeyPriority, lp);
            lp = GetParameter(KeyPriority) as LongParameter;
            lp.DefaultValue = 0;
            lp.Value = 0;
            lp.DisplayName = BaseUtilities.GetResourceString("PSetChargeStatePriority_Priority", true);
            // This runs after both parameters exist, because it indexes the set by each key.
            UpdateReportableFlags();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">Source object to copy from.</param>
        public PSetChargeStatePriority(PSetChargeStatePriority source)
            : base(source)
        {
            // Reportable flags are set again on the new instance after the base copy.
            UpdateReportableFlags();
        }
        #endregion constructors

        #region IPSetChargeStatePriority Members

        /// <summary>
        /// ChargeState
        /// </summary>
        public string ChargeState
        {
            get
            {
                // The as-cast yields null if the key holds another parameter type, and the access
                // that follows would then throw; the constructors register the matching types.
                IStringParameter val = this[KeyChargeState] as IStringParameter;
                return val.Value;
            }

            set
            {
                IStringParameter val = this[KeyChargeState] as IStringParameter;
                val.Value = value;
            }
        }

        /// <summary>
        /// Priority
        /// </summary>
        public long Priority
        {
            get
            {
                ILongParameter val = this[KeyPriority] as ILongParameter;
                return val.Value;
            }

            set
            {
                ILongParameter val = this[KeyPriority] as ILongParameter;
                val.Value = value;
            }
        }
        #endregion IPSetChargeStatePriority Members

        #region public overrides
        /// <summary>
        /// Clone parameter object
        /// </summary>
        /// <returns>clone of this</returns>
        protected override IParameter MakeClone()
        {
            return new PSetChargeStatePriority(this);
        }

        public override bool Validate()
        {
            bool validOut;

            // synchronize access
            lock (this)
            {
                // Base validation and the IsValid update both run while the lock on this instance
                // is held.
                validOut = base.Validate();
                IsValid = validOut;
            }

            return validOut;
        }
        #endregion public overrides

        #region private

        private void UpdateReportableFlags()
        {
            this[KeyChargeState].IsReportable = true;
            this[KeyPriority].IsReportable = true;
        }
        #endregion private

        #region IPSetChargeStatePriority Members

        /// <summary>
        /// Clones Instance
        /// </summary>
        /// <returns>clone of this object</returns>
        public IPSetChargeStatePriority Clone()
        {
            return MakeClone() as IPSetChargeStatePriority;
        }

        /// <summary>
        /// Compares to a similar object
        /// </summary>
        /// <param name="other">this object</param>
        /// <returns>equality test</returns>
        public bool Equals(IPSetChargeStatePriority other)
        {
            return this.Equals((IParameterSet)other);
        }
        #endregion
    }
}
