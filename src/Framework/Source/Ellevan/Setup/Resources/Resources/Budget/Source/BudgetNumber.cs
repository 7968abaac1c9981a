/*
 * Holds a budget number's key, code and fifteen segment codes, loads them from the BudgetNumber
 * table by key or by code, and tells whether they have changed since. Clear and a successful Load
 * both store the current values as a snapshot string, and IsDirty compares the present values with
 * it. The constructor calls Clear, so a new object has key 1, empty codes, is not loaded and is
 * not dirty. The segments are fifteen read-only properties over one array, so callers change a
 * segment's Code in place.
 */
using System;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Resources
{
    #region IBudgetNumber interface
    /// <summary>
    /// A budget number: its key, its code and the codes of its segments.
    /// </summary>
    public interface IBudgetNumber : IComponent
    {
        int BudgetNumberKey { get; set; }
        string Code { get; set; }
        BudgetSegment Segment1 { get; }
        BudgetSegment Segment2 { get; }
        BudgetSegment Segment3 { get; }
        BudgetSegment Segment4 { get; }
        BudgetSegment Segment5 { get; }
        BudgetSegment Segment6 { get; }
        BudgetSegment Segment7 { get; }
        BudgetSegment Segment8 { get; }
        BudgetSegment Segment9 { get; }
        BudgetSegment Segment10 { get; }
        BudgetSegment Segment11 { get; }
        BudgetSegment Segment12 { get; }
        BudgetSegment Segment13 { get; }
        BudgetSegment Segment14 { get; }
        BudgetSegment Segment15 { get; }
        bool IsLoaded { get; }
        Result LoadByKey();
        Result LoadByID();
        Result Clear();
        bool IsDirty();
    }
    #endregion

    /// <summary>
    /// One segment of a budget number.
    /// </summary>
    public class BudgetSegment
    {
        public string Code { get; set; }
    }

    #region BudgetNumber class
    /// <summary>
    /// A budget number loaded from the BudgetNumber table.
    /// </summary>
    public class BudgetNumber : IBudgetNumber
    {
        /// <summary>
        /// Exactly fifteen segments; index i backs Segment(i+1).
        /// </summary>
        private BudgetSegment[] m_Segments = Enumerable.Range(0, 15).Select(i => new BudgetSegment()).ToArray();
        private string m_strLoadedValues;

        public BudgetNumber()
        {
            Clear();
        }

        #region properties
        public int BudgetNumberKey { get; set; }
        public string Code { get; set; }
        public bool IsLoaded { get; private set; }
        public BudgetSegment Segment1 { get { return m_Segments[0]; } }
        public BudgetSegment Segment2 { get { return m_Segments[1]; } }
        public BudgetSegment Segment3 { get { return m_Segments[2]; } }
        public BudgetSegment Segment4 { get { return m_Segments[3]; } }
        public BudgetSegment Segment5 { get { return m_Segments[4]; } }
        public BudgetSegment Segment6 { get { return m_Segments[5]; } }
        public BudgetSegment Segment7 { get { return m_Segments[6]; } }
        public BudgetSegment Segment8 { get { return m_Segments[7]; } }
        public BudgetSegment Segment9 { get { return m_Segments[8]; } }
        public BudgetSegment Segment10 { get { return m_Segments[9]; } }
        public BudgetSegment Segment11 { get { return m_Segments[10]; } }
        public BudgetSegment Segment12 { get { return m_Segments[11]; } }
        public BudgetSegment Segment13 { get { return m_Segments[12]; } }
        public BudgetSegment Segment14 { get { return m_Segments[13]; } }
        public BudgetSegment Segment15 { get { return m_Segments[14]; } }
        #endregion

        /// <summary>
        /// Reads any public property by name through reflection; an unknown name gets null from
        /// GetProperty and the call then throws.
        /// </summary>
        public object GetProperty(string name)
        {
            return GetType().GetProperty(name).GetValue(this);
        }

        /// <summary>
        /// Loads the budget number of BudgetNumberKey.
        /// </summary>
        public Result LoadByKey()
        {
            return Load("BudgetNumber.BudgetNumberKey", BudgetNumberKey);
        }

        /// <summary>
        /// Loads the budget number whose code is Code.
        /// </summary>
        public Result LoadByID()
        {
            return Load("BudgetNumber.Code", Code);
        }

        /// <summary>
        /// Empties it: key 1 stands for no budget number.
        /// </summary>
        public Result Clear()
        {
            // Key 1 is the empty budget number, not 0.
            BudgetNumberKey = 1;
            Code = "";
            foreach (BudgetSegment segment in m_Segments)
            {
                segment.Code = "";
            }
            IsLoaded = false;
            // Taking the snapshot after clearing keeps a freshly cleared number from being dirty.
            m_strLoadedValues = Values();
            return Result.Success;
        }

        /// <summary>
        /// True once a value differs from what was loaded.
        /// </summary>
        public bool IsDirty()
        {
            // The key is not part of the values, so changing BudgetNumberKey alone never makes it
            // dirty; after Clear the values are fifteen "|" characters, and setting Segment2.Code
            // to "A" makes them differ.
            return Values() != m_strLoadedValues;
        }

        private string Values()
        {
            // The code first, then the fifteen segment codes, all separated by "|".
            return Code + "|" + string.Join("|", m_Segments.Select(segment => segment.Code));
        }

        /// <summary>
        /// Filters on one column equal to the value and takes the first row found; with no row it
        /// returns NoDataFound and leaves every field and the snapshot as they were.
        /// </summary>
        private Result Load(string column, object value)
        {
            DBOperativeCollection where = new DBOperativeCollection();
            where.Add(new IDOperativeByCommonID("Resources", column, ComparisonOperator.EqualTo, value));
            DataRow[] rows = Database.Select("BudgetNumber", where);
            if (rows.Length == 0)
            {
                return Result.NoDataFound;
            }
            DataRow row = rows[0];
            BudgetNumberKey = Convert.ToInt32(row["BudgetNumberKey"]);
            Code = Convert.ToString(row["Code"]);
            for (int i = 0; i < m_Segments.Length; i++)
            {
                string name = "Segment" + (i + 1);
                // A table without a SegmentN column gives that segment an empty code.
                m_Segments[i].Code = row.Table.Columns.Contains(name) ? Convert.ToString(row[name]) : "";
            }
            IsLoaded = true;
            // The snapshot is taken from the loaded row, so a just-loaded number is not dirty.
            m_strLoadedValues = Values();
            return Result.Success;
        }
    }
    #endregion
}
