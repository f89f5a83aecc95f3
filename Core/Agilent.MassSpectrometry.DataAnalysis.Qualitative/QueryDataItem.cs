namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using Agilent.MassSpectrometry.DataAnalysis;

    /// <summary>
    /// This class is used to build a set of XPath queries used while querying
    /// the data-items.
    /// </summary>
    public class QueryDataItem : IDataItemQueryGenerator
    {
        #region Constants
        /// <summary>Xml tag for a dataitem.</summary>
        private const string sDATA_ITEM = "DataItem";            

        #endregion

        /// <summary>
        /// Only provide get and set so that a property sheet can be used to
        /// set these properties using reflection. A new instance of
        /// this is class is created before querying each time and property sheets
        /// are used to set the desired values.
        /// </summary>
        #region Private members

        private bool m_bHighlight;
        /// <summary>
        /// Each value is paired with a query flag that its setter turns on. Only properties that
        /// were assigned become conditions, even when assigned their default value.
        /// </summary>
        private bool m_bQueryHighlight;
        private bool m_bLeafNode;
        private bool m_bQueryLeafNode;
        private int m_dataItemId;
        private bool m_bQueryDataItemId;
        private ItemGroup m_Group;
        private bool m_bQueryGroup;
        private ItemType m_Type;            // Node type
        private bool m_queryType;
        private bool m_Exhibit;
        private bool m_queryExhibit;
        #endregion

        #region Public methods/properties

        /// <summary>
        /// Gets or sets whether leaf node data-item is queried.
        /// </summary>
        public bool LeafNode
        {
            set
            {
                m_bLeafNode = value;
                this.m_bQueryLeafNode = true;
            }
            get
            {
                return m_bLeafNode;
            }
        }

        /// <summary>
        /// Gets or sets ItemGroup queried.
        /// </summary>
        public ItemGroup ItemGroup
        {
            set
            {
                m_Group = value;
                this.m_bQueryGroup = true;
            }
            get
            {
                return m_Group;
            }
        }

        /// <summary>
        /// Gets or sets whether data item for querying highlighted or not.
        /// </summary>
        public bool Highlight
        {
            set
            {
                m_bHighlight = value;
                this.m_bQueryHighlight = true;
            }
            get
            {
                return m_bHighlight;
            }
        }

        /// <summary>
        /// Gets or sets DataItemId for querying.
        /// </summary>
        public int DataItemId
        {
            set
            {
                m_dataItemId = value;
                this.m_bQueryDataItemId = true;
            }
            get
            {
                return m_dataItemId;
            }
        }

        /// <summary>
        /// Gets or sets data-item type for querying.
        /// </summary>
        public ItemType ItemType
        {
            set
            {
                m_Type = value;
                m_queryType = true;
            }
            get
            {
                return m_Type;
            }
        }

        /// <summary>
        /// Gets or sets whether data-item to be queried is exhibited or not.
        /// </summary>
        public bool Exhibit
        {
            set
            {
                m_Exhibit = value;
                m_queryExhibit = true;
            }
            get
            {
                return m_Exhibit;
            }
        }
        #endregion

        #region Private methods.
        /// <summary>
        /// Builds the XPath based on the attributes selected.
        /// </summary>
        /// <returns></returns>
        private String GetXPathQuery()
        {
            // Builds a query such as //DataItem[@DI_ATTR_IS_HIGHLIGHTED='True' and
            // @DI_ATTR_ID='5']. Conditions are joined with "and" in the fixed order below.
            string query = "//" + sDATA_ITEM + "[";
            bool bQuery = false;

            if (this.m_bQueryHighlight)
            {
                // Attribute names come from the enum member names via ToString(), so renaming a
                // DataItemXMLAttrs member changes the attribute that is queried.
                query += "@" + DataItemXMLAttrs.DI_ATTR_IS_HIGHLIGHTED.ToString() +
                         "='" + m_bHighlight.ToString() +
                         "'";
                bQuery = true;
            }

            if (this.m_bQueryLeafNode)
            {
                if (bQuery)
                {
                    query += " and ";
                }
                query += "@" + DataItemXMLAttrs.DI_ATTR_IS_LEAF.ToString() +
                         "='" + m_bLeafNode.ToString() +
                         "'";
                bQuery = true;
            }

            if (this.m_bQueryDataItemId)
            {
                if (bQuery)
                {
                    query += " and ";
                }
                query += "@" + DataItemXMLAttrs.DI_ATTR_ID.ToString() +
                         "='" + m_dataItemId.ToString() +
                         "'";
                bQuery = true;
            }

            if (this.m_bQueryGroup)
            {
                if (bQuery)
                {
                    query += " and ";
                }

                query += "@" + DataItemXMLAttrs.DI_ATTR_GROUP.ToString() +
                         "='" + m_Group.ToString() +
                         "'";
                bQuery = true;
            }

            if (this.m_queryType)
            {
                if (bQuery)
                {
                    query += " and ";
                }

                query += "@" + DataItemXMLAttrs.DI_ATTR_TYPE.ToString() +
                         "='" + m_Type.ToString() +
                         "'";
                bQuery = true;
            }

            if (this.m_queryExhibit)
            {
                if (bQuery)
                {
                    query += " and ";
                }

                query += "@" + DataItemXMLAttrs.DI_ATTR_IS_EXHIBIT_ON.ToString() +
                         "='" + m_Exhibit.ToString() +
                         "'";
                bQuery = true;
            }

            query += "]";
            return query;
        }
        #endregion

        #region Interface Implementation: IDataItemQueryGenerator

        /// <summary>
        /// Builds a new query string from the current flags on every call.
        /// </summary>
        public string GenerateQuery()
        {
            return this.GetXPathQuery();
        }
        #endregion
    }
}
