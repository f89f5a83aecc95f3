using System;
using System.Diagnostics.CodeAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// A set of scripts that should be run against an analysis
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification="ISSUE - once parameters are shared between Method and Workspaces, all code will change anyway")]
    [Serializable]
    public class PSetScriptCollection : ParameterSet, IPSetScriptCollection
    {
        /// <summary>
        /// Scripts starts as an empty list, so an empty collection passes the per-script check
        /// below.
        /// </summary>
        private readonly int m_version = 0;

        /// <summary>
        /// PSetScriptCollection constructor
        /// </summary>
        public PSetScriptCollection()
        {
            StringCollectionParameter strColPar = new StringCollectionParameter();
            this.SetParameter(KeyScripts, strColPar);

            strColPar = GetParameter(KeyScripts) as StringCollectionParameter;
            ICoreList<string> tempVal = new CoreList<string>();
            strColPar.Value = tempVal;
            // DefaultValue gets its own clone, so editing Value in place does not change the
            // default.
            strColPar.DefaultValue = tempVal.Clone();
		}

		/// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">designate what parameterset to copy from</param>
        public PSetScriptCollection(PSetScriptCollection source)
            : base(source)
        {
        }

        /// <summary>
        /// Virtual MakeClone method, creates a copy of its class
        /// </summary>
        /// <returns>cloned object</returns>
        protected override IParameter MakeClone()
        {
            return new PSetScriptCollection(this);
        }

        /// <summary>
        /// Validates a script collection parameter by checking if all of the scripts actually exist
        /// </summary>
        /// <returns>true if all scripts are valid, false otherwise</returns>
        public override bool Validate()
        {
            lock (this)
            {
                // Scripts are only checked against the store when the base validation has passed.
                bool isValid = base.Validate();
                if (isValid)
                {
                    // Now check the validity of each script in the container against the script store
                    var param = this[KeyScripts] as IStringCollectionParameter;
                    ICoreList<string> scripts = param.Value;
                    // Stops at the first script the store does not have; one missing script makes
                    // the whole set invalid.
                    foreach (string script in scripts)
                    {
                        if (!QualScriptStore.IsScriptAvailable(script))
                        {
                            isValid = false;
                            break;
                        }
                    }
                }
                // IsValid is set whatever the outcome, so a set that was valid before can become
                // invalid when a script leaves the store.
                base.IsValid = isValid;
                return isValid;
            }
        }

        #region IPSetScriptCollection Members

        /// <summary>
        /// Returns a clone of this parameter set
        /// </summary>
        /// <returns>a non-deep clone</returns>
        public IPSetScriptCollection Clone()
        {
            return MakeClone() as IPSetScriptCollection;
        }
       
		/// <summary>
        /// Checks to see if another script collection is equal to this one
        /// </summary>
        /// <param name="other">compared script collection</param>
        /// <returns>true if other is equal to this one</returns>
        public bool Equals(IPSetScriptCollection other)
        {
            return base.Equals(other);
        }
    
		/// <summary>
        /// Property to get or set script list
        /// </summary>
        public ICoreList<string> Scripts
        {
            get
            {
                var param = this[KeyScripts] as IStringCollectionParameter;
                return param.Value;
            }
            set
            {
                var param = this[KeyScripts] as IStringCollectionParameter;
                param.Value = value;
            }
        }
        //Key value used to serialize/deserialize the Scripts member
        /// <summary>Key value used to serialize/deserialize the Scripts member</summary>
        public static readonly string KeyScripts = "Scripts";

        #endregion
    }
}
