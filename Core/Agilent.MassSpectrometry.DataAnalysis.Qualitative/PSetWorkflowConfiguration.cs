using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This parameter set contains settings for optional Qual Workflow steps
    /// </summary>
    [Serializable]
    public class PSetWorkflowConfiguration : ParameterSet, IPSetWorkflowConfiguration
    {
        /// <summary>Key value used to serialize/deserialize the UseCurrentMethod member</summary>
        public static readonly string KeyUseCurrentMethod = "UseCurrentMethod";
        /// <summary>Key value used to serialize/deserialize the SaveCurrentMethod member</summary>
        public static readonly string KeySaveCurrentMethod = "SaveCurrentMethod";
        /// <summary>Key value used to serialize/deserialize the UseCurrentLayout member</summary>
        public static readonly string KeyUseCurrentLayout = "UseCurrentLayout";

        /// <summary>
        /// Tells whether or not the current method differs from the Method in the PMF
        /// </summary>
        public bool m_IsCurrentMethodDirty = false;

        /// <summary>
        /// PSetWorkflowConfiguration default constructor
        /// </summary>
        public PSetWorkflowConfiguration()
        {
            // Each bool is stored, then fetched back so defaults are set on the instance the set
            // holds under the key.
            var useCurrentMethodParam = new BoolParameter();
            this.SetParameter(PSetWorkflowConfiguration.KeyUseCurrentMethod, useCurrentMethodParam);
            useCurrentMethodParam = this.GetParameter(PSetWorkflowConfiguration.KeyUseCurrentMethod) as BoolParameter;
            // Use and save current method default to true; use current layout, below, defaults to
            // false.
            useCurrentMethodParam.DefaultValue = true;
            useCurrentMethodParam.Value = true;
            // Display names come from resources, unlike PSetFileLocations which uses fixed
            // strings.
            useCurrentMethodParam.DisplayName = Resources.PSetWorkflowConfiguration_UseCurrentMethod;

            var saveCurrentMethodParam = new BoolParameter();
            this.SetParameter(PSetWorkflowConfiguration.KeySaveCurrentMethod, saveCurrentMethodParam);
            saveCurrentMethodParam = this.GetParameter(PSetWorkflowConfiguration.KeySaveCurrentMethod) as BoolParameter;
            saveCurrentMethodParam.DefaultValue = true;
            saveCurrentMethodParam.Value = true;
            saveCurrentMethodParam.DisplayName = Resources.PSetWorkflowConfiguration_SaveCurrentMethod;

            var useCurrentLayoutParam = new BoolParameter();
            this.SetParameter(PSetWorkflowConfiguration.KeyUseCurrentLayout, useCurrentLayoutParam);
            useCurrentLayoutParam = this.GetParameter(PSetWorkflowConfiguration.KeyUseCurrentLayout) as BoolParameter;
            useCurrentLayoutParam.DefaultValue = false;
            useCurrentLayoutParam.Value = false;
            useCurrentLayoutParam.DisplayName = Resources.PSetWorkflowConfiguration_UseCurrentLayout;

            // All three parameters must already exist here; the indexer lookups in
            // UpdateReportableFlags use their keys.
            UpdateReportableFlags();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">designate what parameterset to copy from</param>
        public PSetWorkflowConfiguration(PSetWorkflowConfiguration source)
            : base(source)
        {
            // The dirty flag is not a parameter, so the base copy does not carry it and it is
            // copied here.
            IsCurrentMethodDirty = source.m_IsCurrentMethodDirty;
            // The reportable flags are set again on the copy so the clone keeps all three marked
            // reportable.
            UpdateReportableFlags();
        }
        #region Properties
        ///<summary>Property to get and set the UseCurrentMethod field</summary>
        public bool UseCurrentMethod
        {
            get
            {
                var param = this[KeyUseCurrentMethod] as IBoolParameter;
                return param.Value;
            }
            set
            {
                var param = this[KeyUseCurrentMethod] as IBoolParameter;
                param.Value = value;
            }
        }

        ///<summary>Property to get and set the SaveCurrentMethod field</summary>
        public bool SaveCurrentMethod
        {
            get
            {
                var param = this[KeySaveCurrentMethod] as IBoolParameter;
                return param.Value;
            }
            set
            {
                var param = this[KeySaveCurrentMethod] as IBoolParameter;
                param.Value = value;
            }
        }

        ///<summary>Property to get and set the UseCurrentLayout field</summary>
        public bool UseCurrentLayout
        {
            get
            {
                var param = this[KeyUseCurrentLayout] as IBoolParameter;
                return param.Value;
            }
            set
            {
                var param = this[KeyUseCurrentLayout] as IBoolParameter;
                param.Value = value;
            }
        }

        ///<summary>Tells you whether or not the current method differs from the Method in the PMF</summary>
        public bool IsCurrentMethodDirty
        {
            get { return m_IsCurrentMethodDirty; }
            set { m_IsCurrentMethodDirty = value; }
        }
        #endregion

        #region ParameterSet overrides

        /// <summary>
        /// Called by Clone method, returns a copy
        /// </summary>
        /// <returns>cloned object</returns>
        protected override IParameter MakeClone()
        {
            return new PSetWorkflowConfiguration(this);
        }

        /// <summary>
        /// Checks the ParameterSet contents for validity
        /// </summary>
        /// <returns>True if parameterset consists of valid objects; false otherwise</returns>
        public override bool Validate()
        {
            lock (this)
            {
                bool result = base.Validate();

                base.IsValid = result;
                return result;
            }
        }
      
        #endregion 

        #region private members
        
        /// <summary>
        /// Marks all three workflow options as reportable; called from both constructors.
        /// </summary>
        private void UpdateReportableFlags()
        {
            base[KeyUseCurrentMethod].IsReportable = true;
            base[KeySaveCurrentMethod].IsReportable = true;
            base[KeyUseCurrentLayout].IsReportable = true;
        }
        #endregion  
      
        #region IPSetWorkflowConfiguration Members

        /// <summary>
        /// Returns a clone of this parameter set
        /// </summary>
        /// <returns>a non-deep clone</returns>
        public new IPSetWorkflowConfiguration Clone()
        {
            // MakeClone goes through the copy constructor, so the clone keeps the dirty flag.
            return this.MakeClone() as IPSetWorkflowConfiguration;
        }

        /// <summary>
        /// Checks to see if another workflow configuration param is equal to this one
        /// </summary>
        /// <param name="other">compared workflow configuration param</param>
        /// <returns>true if other is equal to this one</returns>
        public new bool Equals(IPSetWorkflowConfiguration other)
        {
            // Only the base comparison runs, so IsCurrentMethodDirty plays no part in equality.
            return base.Equals(other);
        }
        #endregion
    }
}
