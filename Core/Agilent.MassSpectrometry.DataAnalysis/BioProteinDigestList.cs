/*
 * Exposes a list of protein-digest rows as a table whose columns come from BioProteinDigest's
 * static attribute definitions. The rows are keyed by BioProteinDigestID.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{

    /// <summary>
    /// This class is the implementation of generic collection for BioProteinDigest,
    /// used as parameter for methods
    /// </summary>
    public class BioProteinDigestList : CoreList<IResultAttributes>, ICloneable, ITableDefinition
    {
        #region Ctors

        public BioProteinDigestList() : base()
        {
        }

        public BioProteinDigestList(BioProteinDigestList source) : base(source)
        {
        }
        #endregion

        #region ITableDefinition Members

        /// <summary>
        /// Every instance returns the same static definitions, so the columns are fixed by
        /// BioProteinDigest, not by the rows held.
        /// </summary>
        IResultAttributeDefinitions ITableDefinition.ColumnDefinitions
        {
            get
            {
                return BioProteinDigest.AttributeDefinitions();
            }
        }

        ResultAttribute ITableDefinition.KeyAttribute
        {
            get
            {
                return ResultAttribute.BioProteinDigestID;
            }
        }

        /// <summary>
        /// A single-level table with no child table.
        /// </summary>
        ITableDefinition ITableDefinition.NextLevel
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a new list on each call, so changes to the returned list do not alter this
        /// collection.
        /// </summary>
        System.Collections.Generic.List<IResultAttributes> ITableDefinition.RowValues
        {
            get
            {
                System.Collections.Generic.List<IResultAttributes> resultStr = new System.Collections.Generic.List<IResultAttributes>();
                foreach (IResultAttributes item in this)
                {
                    resultStr.Add((IResultAttributes)item);
                }
                return resultStr;
            }
        }


        string ITableDefinition.TableName
        {
            get
            {
                return "BioProteinDigestList";
            }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Copies through the copy constructor, which passes the source list to CoreList.
        /// </summary>
        object ICloneable.Clone()
        {
            return new BioProteinDigestList(this);
        }

        #endregion
    }
}
