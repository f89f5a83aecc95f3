/*
 * Compound's side of the attribute-definition interface. Every member hands the call on unchanged
 * to the definitions object that all compounds share, so each compound answers exactly as the
 * shared definitions do.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Compound: a compound defines its attributes to the tables that show it (the compound
    /// definitions all compounds share).
    /// </summary>
    public partial class Compound
    {
        #region IResultAttributeDefinitions wrappers to the shared definitions
        /// <summary>
        /// These are explicit interface members, so they can be reached only through an
        /// IResultAttributeDefinitions reference, not from a Compound variable. The same holds for
        /// all the members below.
        /// </summary>
        string IResultAttributeDefinitions.AbbreviatedName(ResultAttribute attribute)
        {
            return s_definitions.AbbreviatedName(attribute);
        }

        ResultAttribute IResultAttributeDefinitions.AttributeFromDisplayName(string name)
        {
            return s_definitions.AttributeFromDisplayName(name);
        }

        ResultAttribute IResultAttributeDefinitions.AttributeFromAbbreviatedName(string name)
        {
            return s_definitions.AttributeFromAbbreviatedName(name);
        }

        string IResultAttributeDefinitions.Category(ResultAttribute attribute)
        {
            return s_definitions.Category(attribute);
        }

        DataValueType IResultAttributeDefinitions.DataValueType(ResultAttribute attribute)
        {
            return s_definitions.DataValueType(attribute);
        }

        string IResultAttributeDefinitions.Description(ResultAttribute attribute)
        {
            return s_definitions.Description(attribute);
        }

        string IResultAttributeDefinitions.DisplayName(ResultAttribute attribute, StringCasing casing)
        {
            return s_definitions.DisplayName(attribute, casing);
        }

        bool IResultAttributeDefinitions.IsSupported(ResultAttribute attribute)
        {
            return s_definitions.IsSupported(attribute);
        }

        /// <summary>
        /// Gives the shared definitions' next level as it is, so the chain of definitions is the
        /// same for every compound.
        /// </summary>
        IResultAttributeDefinitions IResultAttributeDefinitions.NextLevel
        {
            get { return s_definitions.NextLevel; }
        }

        bool IResultAttributeDefinitions.SuitableForObjectLabel(ResultAttribute attribute)
        {
            return s_definitions.SuitableForObjectLabel(attribute);
        }

        bool IResultAttributeDefinitions.SuitableForTable(ResultAttribute attribute)
        {
            return s_definitions.SuitableForTable(attribute);
        }

        /// <summary>
        /// The list from the shared definitions is returned directly, not a copy, so every compound
        /// hands out that same list.
        /// </summary>
        List<ResultAttribute> IResultAttributeDefinitions.SupportedAttributes
        {
            get { return s_definitions.SupportedAttributes; }
        }

        Type IResultAttributeDefinitions.Type(ResultAttribute attribute)
        {
            return s_definitions.Type(attribute);
        }

        string IResultAttributeDefinitions.ResourceAssembly(ResultAttribute attribute, StringType stringType)
        {
            return s_definitions.ResourceAssembly(attribute, stringType);
        }
        #endregion
    }
}
