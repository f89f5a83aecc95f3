using System;
using System.Linq;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
  {
  public class DataItemQueryBuilder : MarshalByRefObject, IDataItemQueryGenerator
    {
    // This is the root DataItem tag (e.g. 'mh:DataItem', since there is a namespace prefix as well)
    private const string sDATA_ITEM = "DataItem";

    private DataItemXMLAttrs[] m_attrs;
    private CompareOptions[] m_compareOptions;
    private object[] m_values;
    private int m_numOfConditionsSet;
    private bool m_OrConditions;
    public bool OrConditions 
      { 
      get { return m_OrConditions; } 
      set { m_OrConditions = value; } 
      }
    /// <summary>
    /// Fixed capacity; AddCondition throws once ten conditions are set until ClearConditions is
    /// called.
    /// </summary>
    private int m_maxConditions = 10;

    public static readonly string UsageKeySeparator = "#";

    public DataItemQueryBuilder()
      {
      ClearConditions();
      }
    public void ClearConditions()
      {
      m_attrs = new DataItemXMLAttrs[m_maxConditions];
      m_compareOptions = new CompareOptions[m_maxConditions];
      m_values = new object[m_maxConditions];
      m_numOfConditionsSet = 0;
      }
    public void AddCondition(DataItemXMLAttrs attribute, CompareOptions compareOption, object value)
      {
      if (m_numOfConditionsSet == m_maxConditions)
        {
        Exception ex = new Exception("Maximum number of conditions reached.");
        throw ex;
        }

      if (attribute == DataItemXMLAttrs.DI_ATTR_USAGE_KEYS)
        {
        // Usage keys are wrapped in separators, so a Substring search for "#K#" matches the whole
        // key K and not a key that merely contains it.
        value = UsageKeySeparator + value + UsageKeySeparator;
        }

      m_attrs[m_numOfConditionsSet] = attribute;
      m_compareOptions[m_numOfConditionsSet] = compareOption;
      m_values[m_numOfConditionsSet] = value;

      m_numOfConditionsSet++;
      }
    public string GenerateQuery()
      {
      int parentItemValueIndex = -1;
      StringBuilder stringBuilder;
      StringBuilder sbuilder_right_side = new StringBuilder("//" + sDATA_ITEM + "[");

      // This searches all slots, so an unused slot still holding the enum's default value could
      // match if that default is the parent-item attribute.
      if (!m_attrs.Contains(DataItemXMLAttrs.DI_ATTR_PARENT_ITEM_ID))
        {
        stringBuilder = sbuilder_right_side;
        }
      else // left side of the string
        {
        parentItemValueIndex = Array.IndexOf<DataItemXMLAttrs>(m_attrs, DataItemXMLAttrs.DI_ATTR_PARENT_ITEM_ID);
        // A parent-item condition makes the query select children of the DataItem with that ID,
        // e.g. //DataItem[@ID='5']//DataItem[...].
        stringBuilder = new StringBuilder("//" + sDATA_ITEM + "[@" + DataItemXMLAttrs.DI_ATTR_ID + "=" + ToXPathLiteral(m_values[parentItemValueIndex].ToString()) + "]" + sbuilder_right_side);
        }

      // Conditions flagged Or form one group joined by "or"; the group counts as one condition
      // among the others.
      System.Collections.Generic.List<string> conditions = new System.Collections.Generic.List<string>();
      System.Collections.Generic.List<string> orConditions = new System.Collections.Generic.List<string>();
      for (int i = 0; i < m_numOfConditionsSet; i++)
        {
        if (i == parentItemValueIndex)
          continue; // don't generate conditions for Parent_Item_Id		

        string condition;
        if ((m_compareOptions[i] & ~CompareOptions.Or) == CompareOptions.Substring)
          {
          condition = "contains(@" + m_attrs[i] + "," + ToXPathLiteral(m_values[i].ToString()) + ")";
          }
        else
          {
          condition = "@" + m_attrs[i] + GetCompareOptionsXMLString(m_compareOptions[i]) + ToXPathLiteral(m_values[i].ToString());
          }
        // Not negates the comparison, so an item that lacks the attribute matches a "not equal".
        if ((m_compareOptions[i] & CompareOptions.Not) != 0)
          condition = "not(" + condition + ")";
        if ((m_compareOptions[i] & CompareOptions.Or) != 0)
          orConditions.Add(condition);
        else
          conditions.Add(condition);
        }
      if (orConditions.Count > 0)
        {
        conditions.Add("(" + string.Join(" or ", orConditions.ToArray()) + ")");
        }
      stringBuilder.Append(string.Join(m_OrConditions ? " or " : " and ", conditions.ToArray()));

      // With no other conditions the predicate is "true()", so every DataItem matches.
      if (conditions.Count == 0)
        stringBuilder.Append("true()");
      stringBuilder.Append("]");
      return (stringBuilder.ToString());
      }

    // Quotes a value as an XPath string literal, so that quotes inside the value cannot alter the query
    private static string ToXPathLiteral(string value)
      {
      if (!value.Contains("'"))
        return "'" + value + "'";
      if (!value.Contains("\""))
        return "\"" + value + "\"";
      // A value holding both quote kinds is split at each apostrophe, so a'b"c becomes concat('a',
      // "'", 'b"c').
      return "concat('" + value.Replace("'", "', \"'\", '") + "')";
      }

    private string GetCompareOptionsXMLString(CompareOptions compareOption)
      {
      StringBuilder cOptString = new StringBuilder();

      // Flags combine in this order, so GreaterThan|Equal gives ">="; Not is applied by the caller.
      if ((compareOption & CompareOptions.GreaterThan) != 0)
        cOptString.Append(">");

      if ((compareOption & CompareOptions.LessThan) != 0)
        cOptString.Append("<");

      if ((compareOption & CompareOptions.Equal) != 0)
        cOptString.Append("=");

      return (cOptString.ToString());
      }
    }
  }
