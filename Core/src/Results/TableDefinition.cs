using System;
using System.Collections.Generic;
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Results that show as a table: its columns (the attribute definitions), its key column,
    /// its rows, and the table nested below each row (rows that are themselves table
    /// definitions give its rows).
    /// </summary>
    public interface ITableDefinition
    {
        IResultAttributeDefinitions ColumnDefinitions { get; }

        ResultAttribute KeyAttribute { get; }

        ITableDefinition NextLevel { get; }

        List<IResultAttributes> RowValues { get; }

        string TableName { get; }
    }

    /// <summary>Builds data sets (for reports and exports) from results that show as tables.</summary>
    internal static class TableDataSets
    {
        internal const string ParentKeyColumn = "ParentKey";

        internal static DataSet Create(string dataSetName, string externalKeyName, object externalID, ITableDefinition definition, DataSet existing, int limitOnRows)
        {
            DataSet dataSet = existing ?? new DataSet(dataSetName);
            if (dataSet.Tables.Count == 0 && !string.IsNullOrEmpty(dataSetName))
            {
                dataSet.DataSetName = dataSetName;
            }
            BuildTables(dataSet, definition, externalKeyName, null);
            Fill(dataSet, definition, definition.RowValues, externalKeyName, externalID, null, limitOnRows);
            return dataSet;
        }

        internal static void Refresh(string externalKeyName, object externalID, ITableDefinition definition, DataSet dataSet, int limitOnRows)
        {
            for (ITableDefinition level = definition; level != null; level = level.NextLevel)
            {
                DataTable table = dataSet.Tables[TableName(level)];
                if (table == null)
                {
                    continue;
                }
                List<DataRow> stale = new List<DataRow>();
                foreach (DataRow row in table.Rows)
                {
                    if (externalKeyName == null || Equals(row[externalKeyName], externalID))
                    {
                        stale.Add(row);
                    }
                }
                foreach (DataRow row in stale)
                {
                    table.Rows.Remove(row);
                }
            }
            BuildTables(dataSet, definition, externalKeyName, null);
            Fill(dataSet, definition, definition.RowValues, externalKeyName, externalID, null, limitOnRows);
        }

        private static string TableName(ITableDefinition definition)
        {
            return string.IsNullOrEmpty(definition.TableName) ? "Table" : definition.TableName;
        }

        private static List<ResultAttribute> Columns(ITableDefinition definition)
        {
            List<ResultAttribute> columns = new List<ResultAttribute>();
            IResultAttributeDefinitions defs = definition.ColumnDefinitions;
            if (defs == null)
            {
                return columns;
            }
            foreach (ResultAttribute attribute in defs.SupportedAttributes)
            {
                if (attribute == definition.KeyAttribute || defs.SuitableForTable(attribute))
                {
                    columns.Add(attribute);
                }
            }
            return columns;
        }

        private static Type ColumnType(IResultAttributeDefinitions defs, ResultAttribute attribute)
        {
            Type type = defs.Type(attribute) ?? typeof(object);
            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                type = underlying;
            }
            return type.IsEnum ? typeof(string) : type;
        }

        private static void BuildTables(DataSet dataSet, ITableDefinition definition, string externalKeyName, ITableDefinition parent)
        {
            string name = TableName(definition);
            DataTable table = dataSet.Tables[name];
            if (table == null)
            {
                table = dataSet.Tables.Add(name);
                if (externalKeyName != null)
                {
                    table.Columns.Add(externalKeyName, typeof(int));
                }
                if (parent != null)
                {
                    table.Columns.Add(ParentKeyColumn, typeof(object));
                }
                foreach (ResultAttribute attribute in Columns(definition))
                {
                    string column = attribute.ToString();
                    if (!table.Columns.Contains(column))
                    {
                        table.Columns.Add(column, ColumnType(definition.ColumnDefinitions, attribute));
                    }
                }
            }
            if (definition.NextLevel != null)
            {
                BuildTables(dataSet, definition.NextLevel, externalKeyName, definition);
            }
        }

        private static void Fill(DataSet dataSet, ITableDefinition definition, List<IResultAttributes> rows, string externalKeyName, object externalID, object parentKey, int limitOnRows)
        {
            if (rows == null)
            {
                return;
            }
            DataTable table = dataSet.Tables[TableName(definition)];
            List<ResultAttribute> columns = Columns(definition);
            int count = 0;
            foreach (IResultAttributes values in rows)
            {
                if (limitOnRows > 0 && count >= limitOnRows)
                {
                    break;
                }
                count++;
                DataRow row = table.NewRow();
                if (externalKeyName != null)
                {
                    row[externalKeyName] = externalID;
                }
                if (parentKey != null)
                {
                    row[ParentKeyColumn] = parentKey;
                }
                foreach (ResultAttribute attribute in columns)
                {
                    if (values.HasValue(attribute))
                    {
                        object value = values.Value(attribute);
                        row[attribute.ToString()] = value == null ? DBNull.Value : (value is Enum ? BaseUtilities.GetEnumString(value, true) : value);
                    }
                }
                table.Rows.Add(row);
                ITableDefinition nested = values as ITableDefinition;
                if (definition.NextLevel != null && nested != null)
                {
                    object key = values.HasValue(definition.KeyAttribute) ? values.Value(definition.KeyAttribute) : count;
                    Fill(dataSet, definition.NextLevel, nested.RowValues, externalKeyName, externalID, key, 0);
                }
            }
        }
    }
}
