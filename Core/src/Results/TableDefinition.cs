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
        internal static DataSet Create(string dataSetName, string externalKeyName, object externalID, ITableDefinition definition, DataSet existing, int limitOnRows)
        {
            DataSet dataSet = existing ?? new DataSet(dataSetName);
            if (dataSet.Tables.Count == 0 && !string.IsNullOrEmpty(dataSetName))
            {
                dataSet.DataSetName = dataSetName;
            }
            if (externalKeyName != null)
            {
                BuildTables(dataSet, definition, externalKeyName, null, null);
                Fill(dataSet, definition, definition.RowValues, externalKeyName, externalID, null, null, limitOnRows);
                return dataSet;
            }
            // Read alone, the levels hang together through relations named Parent_to_Child; results
            // that hold values of their own give the top table (one row, named as the data set).
            IResultAttributes own = definition as IResultAttributes;
            DataTable root = null;
            if (own != null && !string.IsNullOrEmpty(dataSetName))
            {
                root = dataSet.Tables.Add(dataSetName);
                root.PrimaryKey = new DataColumn[] { root.Columns.Add(definition.KeyAttribute.ToString(), typeof(int)) };
                IResultAttributeDefinitions defs = definition as IResultAttributeDefinitions;
                DataRow row = root.NewRow();
                row[root.PrimaryKey[0]] = 1;
                foreach (ResultAttribute attribute in defs == null ? new List<ResultAttribute>() : defs.SupportedAttributes)
                {
                    if (defs.SuitableForTable(attribute) && !root.Columns.Contains(attribute.ToString()))
                    {
                        root.Columns.Add(attribute.ToString(), ColumnType(defs, attribute));
                        SetValue(row, attribute, own);
                    }
                }
                root.Rows.Add(row);
            }
            BuildTables(dataSet, definition, null, null, root);
            Fill(dataSet, definition, definition.RowValues, null, null, root == null ? null : LinkColumn(root), root == null ? null : (object)1, limitOnRows);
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
            BuildTables(dataSet, definition, externalKeyName, null, null);
            Fill(dataSet, definition, definition.RowValues, externalKeyName, externalID, null, null, limitOnRows);
        }

        /// <summary>Column of the rows below a table holding their parent row's key (the key of a nested parent too).</summary>
        private static string LinkColumn(DataTable parent)
        {
            return parent.TableName + "_Id";
        }

        private static void SetValue(DataRow row, ResultAttribute attribute, IResultAttributes values)
        {
            if (values.HasValue(attribute))
            {
                object value = values.Value(attribute);
                row[attribute.ToString()] = value == null ? DBNull.Value : (value is Enum ? BaseUtilities.GetEnumString(value, true) : value);
            }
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

        /// <summary>
        /// Adds the table of a level (and of the levels below it). Below a parent table, the table
        /// is the child of a relation from the parent's key (the top table's Id, else a row number),
        /// in a caller's data set (an external key) too.
        /// </summary>
        private static void BuildTables(DataSet dataSet, ITableDefinition definition, string externalKeyName, ITableDefinition parent, DataTable parentTable)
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
                foreach (ResultAttribute attribute in Columns(definition))
                {
                    string column = attribute.ToString();
                    if (!table.Columns.Contains(column))
                    {
                        table.Columns.Add(column, ColumnType(definition.ColumnDefinitions, attribute));
                    }
                }
            }
            if (parentTable != null && !dataSet.Relations.Contains(parentTable.TableName + "_to_" + name))
            {
                if (parentTable.PrimaryKey.Length == 0)
                {
                    // Numbers the parent's rows (over every external key's rows: a refresh removes some).
                    DataColumn link = new DataColumn(LinkColumn(parentTable), typeof(int)) { AutoIncrement = true, AutoIncrementSeed = 1 };
                    parentTable.Columns.Add(link);
                    parentTable.PrimaryKey = new DataColumn[] { link };
                }
                table.Columns.Add(LinkColumn(parentTable), typeof(int));
                dataSet.Relations.Add(parentTable.TableName + "_to_" + name, parentTable.PrimaryKey[0], table.Columns[LinkColumn(parentTable)]);
            }
            if (definition.NextLevel != null)
            {
                BuildTables(dataSet, definition.NextLevel, externalKeyName, definition, table);
            }
        }

        private static void Fill(DataSet dataSet, ITableDefinition definition, List<IResultAttributes> rows, string externalKeyName, object externalID, string parentColumn, object parentKey, int limitOnRows)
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
                if (parentColumn != null)
                {
                    row[parentColumn] = parentKey;
                }
                foreach (ResultAttribute attribute in columns)
                {
                    SetValue(row, attribute, values);
                }
                object key = values.HasValue(definition.KeyAttribute) ? values.Value(definition.KeyAttribute) : count;
                string link = LinkColumn(table);
                // In a caller's data set (an external key) the link numbers the rows of every key; a
                // row keeps its number below its parent.
                if (table.Columns.Contains(link) && externalKeyName == null)
                {
                    key = table.Rows.Count + 1;
                    row[link] = key;
                }
                // A row whose values hold no key is keyed by its number (the tables read each row's key).
                if (table.Columns.Contains(definition.KeyAttribute.ToString()) && row.IsNull(definition.KeyAttribute.ToString()))
                {
                    row[definition.KeyAttribute.ToString()] = key;
                }
                table.Rows.Add(row);
                ITableDefinition nested = values as ITableDefinition;
                if (definition.NextLevel != null && nested != null)
                {
                    Fill(dataSet, definition.NextLevel, nested.RowValues, externalKeyName, externalID, link, table.Columns.Contains(link) ? row[link] : key, 0);
                }
            }
        }
    }
}
