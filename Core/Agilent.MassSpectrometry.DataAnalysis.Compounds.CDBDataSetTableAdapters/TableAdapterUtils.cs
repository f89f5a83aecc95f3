/*
 * Builds SQL Server Compact command text and parameters for table adapters from parameter
 * collections and column mappings. CreateParamater turns a DataColumn into a Current-version
 * parameter named "@p" plus the column name. Collections of such parameters feed GetInsertCommand
 * and GetUpdateCommand, which write the parameter names as placeholders in collection order.
 * GetIndexOfParameter finds a parameter by source column and row version, the same pair that
 * decides whether GetUpdateCommand puts a parameter in SET or WHERE. Each builder returns an empty
 * string for an empty collection.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSetTableAdapters
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlServerCe;

    /// <summary>
    /// Helper class containing code common to the table adapters.
    /// </summary>
    public class TableAdapterUtils
    {
        /// <summary>
        /// Get the index in a SqlCeParameterCollection of a particular parameter specified by column name and data
        /// version. Returns -1 if no such parameter exists in the collection. 
        /// </summary>
        /// <param name="paramColl">The parameter collection.</param>
        /// <param name="columnName">The column name.</param>
        /// <param name="rowVersion">The data version.</param>
        /// <returns>The index of the parameter specified or -1 if not found.</returns>
        public static int GetIndexOfParameter(SqlCeParameterCollection paramColl, string columnName, DataRowVersion rowVersion)
        {
            for (int i = 0; i < paramColl.Count; i++)
            {
                // Both column and version must match, so a column with Current and Original copies
                // has two distinct indexes. The first match in collection order wins.
                if (paramColl[i].SourceColumn == columnName && paramColl[i].SourceVersion == rowVersion)
                {
                    return i;
                }
            }

            return -1;
        }

        public static string GetInsertCommand(SqlCeParameterCollection paramColl, string tableName)
        {
            if (paramColl.Count <= 0)
            {
                return string.Empty;
            }

            string strInsertCmd = string.Format("INSERT INTO [{0}] (", tableName);
            // The last column is written after the loop so no trailing comma is left. With Id and
            // Name in table T the result is INSERT INTO [T] ([Id], [Name]) VALUES (@pId, @pName).
            for (int i = 0; i < paramColl.Count - 1; i++)
            {
                strInsertCmd = string.Format("{0}[{1}], ", strInsertCmd, paramColl[i].SourceColumn);
            }

            strInsertCmd = string.Format("{0}[{1}]) VALUES (", strInsertCmd, paramColl[paramColl.Count - 1].SourceColumn);
            // Placeholders follow the same order as the column list, so each value lines up with
            // its column by position.
            for (int i = 0; i < paramColl.Count - 1; i++)
            {
                strInsertCmd = string.Format("{0}{1}, ", strInsertCmd, paramColl[i].ParameterName);
            }

            strInsertCmd = string.Format("{0}{1})", strInsertCmd, paramColl[paramColl.Count - 1].ParameterName);
            Console.WriteLine(strInsertCmd);
            return strInsertCmd;
        }

        public static string GetUpdateCommand(SqlCeParameterCollection paramColl, string tableName)
        {
            if (paramColl.Count <= 0)
            {
                return string.Empty;
            }

            List<int> inOriginalList = new List<int>();
            string strUpdateCmd = string.Format("UPDATE [{0}] SET ", tableName);
            int i;
            for (i = 0; i < paramColl.Count; i++)
            {
                // Only Current-version parameters go to SET, and every other version becomes a
                // WHERE condition. With Name as Current and Id as Original in T, the result is
                // UPDATE [T] SET [Name] = @pName WHERE (([Id] = @pId)).
                if (paramColl[i].SourceVersion == DataRowVersion.Current)
                {
                    strUpdateCmd = string.Format("{0}[{1}] = {2}, ", strUpdateCmd, paramColl[i].SourceColumn, paramColl[i].ParameterName);
                }
                else
                {
                    inOriginalList.Add(i);
                }
            }

            // Removes the comma and space left after the last SET item.
            strUpdateCmd = strUpdateCmd.TrimEnd(new[] { ',', ' ' });
            strUpdateCmd = string.Format("{0} WHERE (", strUpdateCmd);
            if (inOriginalList.Count > 0)
            {
                for (i = 0; i < inOriginalList.Count - 1; i++)
                {
                    strUpdateCmd = string.Format("{0}([{1}] = {2}) AND ", strUpdateCmd, paramColl[inOriginalList[i]].SourceColumn, paramColl[inOriginalList[i]].ParameterName);
                }

                strUpdateCmd = string.Format("{0}([{1}] = {2}))", strUpdateCmd, paramColl[inOriginalList[inOriginalList.Count - 1]].SourceColumn, paramColl[inOriginalList[inOriginalList.Count - 1]].ParameterName);
            }
            else
            {
                // With no non-Current parameters the clause is closed empty, giving WHERE ().
                strUpdateCmd = string.Format("{0})", strUpdateCmd);
            }

            Console.WriteLine(strUpdateCmd);
            return strUpdateCmd;
        }

        public static string GetSelectCommand(DataColumnMappingCollection columnMappings, string tableName)
        {
            if (columnMappings.Count <= 0)
            {
                return string.Empty;
            }

            string strSelectCmd = string.Format("SELECT ");
            for (int i = 0; i < columnMappings.Count - 1; i++)
            {
                strSelectCmd = string.Format("{0}[{1}], ", strSelectCmd, columnMappings[i].SourceColumn);
            }

            // Column names come from each mapping's SourceColumn and are bracketed, but the table
            // name is appended as given, e.g. SELECT [Id], [Name] FROM T.
            strSelectCmd = string.Format("{0}[{1}] FROM {2}", strSelectCmd, columnMappings[columnMappings.Count - 1].SourceColumn, tableName);
            return strSelectCmd;
        }

        public static SqlCeParameter CreateParamater(DataColumn column)
        {
            SqlCeParameter param = new SqlCeParameter();
            // This "@p" name is the placeholder the insert and update builders write into the SQL,
            // and the Current version puts the parameter in GetUpdateCommand's SET list.
            param.ParameterName = string.Format("@p{0}", column.ColumnName);
            param.IsNullable = true;
            param.SourceColumn = column.ColumnName;
            param.SourceVersion = DataRowVersion.Current;
            TypeConverter converter = new TypeConverter();
            // The converter for the DbType enum parses the CLR type name, so a column of type
            // Int32 maps to DbType.Int32. A type name with no matching DbType member throws, the
            // exception is swallowed, and the parameter keeps the DbType it already had.
            converter = TypeDescriptor.GetConverter(param.DbType);
            try
            {
                param.DbType = (DbType)converter.ConvertFrom(column.DataType.Name);
            }
            catch (Exception)
            {
            }

            return param;
        }
    }
}
