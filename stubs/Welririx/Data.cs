// Stand-in for the Welririx applet framework (not served anywhere): the data layer. In place of the database
// server it queries an in-memory DataSet read from the data file that the appSettings key "DataFile" names.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Configuration;
using System.Web.Hosting;

namespace Welririx.Core.Data
{
    public enum ComparisonOperator
    {
        EqualTo,
        Like,
        IsNull,
    }

    /// <summary>
    /// A column ("Table.Column") under an alias, with the condition that it must meet.
    /// </summary>
    public class IDOperative
    {
        public IDOperative(string alias, string name)
            : this(alias, name, ComparisonOperator.EqualTo, null)
        {
        }

        public IDOperative(string alias, string name, ComparisonOperator comparison, object value)
        {
            Alias = alias;
            Name = name;
            Comparison = comparison;
            Value = value;
        }

        public string Alias { get; set; }
        public string Name { get; set; }
        public ComparisonOperator Comparison { get; set; }
        public object Value { get; set; }

        public string Table
        {
            get { return Name.Split('.')[0]; }
        }

        public string Column
        {
            get { return Name.Split('.')[1]; }
        }

        /// <summary>
        /// Whether the row meets the condition: Like takes % for any run and _ for one character.
        /// </summary>
        public bool Matches(DataRow row)
        {
            object cell = row.Table.Columns.Contains(Column) ? row[Column] : DBNull.Value;
            switch (Comparison)
            {
                case ComparisonOperator.IsNull:
                    return cell == DBNull.Value;
                case ComparisonOperator.Like:
                    string pattern = "^" + Regex.Escape(Value.ToString()).Replace("%", ".*").Replace("_", ".") + "$";
                    return Regex.IsMatch(Convert.ToString(cell), pattern);
                default:
                    return Convert.ToString(cell) == Convert.ToString(Value);
            }
        }
    }

    public class IDOperativeByCommonID : IDOperative
    {
        public IDOperativeByCommonID(string alias, string name)
            : base(alias, name)
        {
        }

        public IDOperativeByCommonID(string alias, string name, ComparisonOperator comparison, object value)
            : base(alias, name, comparison, value)
        {
        }
    }

    public class DBOperativeCollection : List<IDOperative>
    {
    }

    /// <summary>
    /// The data, read once from the data file.
    /// </summary>
    public static class Database
    {
        private static DataSet s_Data;

        private static DataSet Data
        {
            get
            {
                if (s_Data == null)
                {
                    DataSet data = new DataSet();
                    data.ReadXml(HostingEnvironment.MapPath(WebConfigurationManager.AppSettings["DataFile"]));
                    s_Data = data;
                }
                return s_Data;
            }
        }

        /// <summary>
        /// The rows of the table that meet all the conditions.
        /// </summary>
        public static DataRow[] Select(string table, DBOperativeCollection where)
        {
            return Data.Tables[table].Rows.Cast<DataRow>().Where(row => where.All(op => op.Matches(row))).ToArray();
        }
    }
}

namespace Welririx.Core.Data.Paging
{
    /// <summary>
    /// The rows that a search found.
    /// </summary>
    public class DataSetPager
    {
        public DataSetPager(DataTable table)
        {
            Table = table;
        }

        public DataTable Table { get; private set; }
    }
}
