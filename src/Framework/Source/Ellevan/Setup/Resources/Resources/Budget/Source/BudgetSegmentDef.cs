/*
 * Describes the segments of budget numbers and loads every definition from the BudgetSegmentDef
 * table into a list ordered by position. The collection is a List, so callers count it and
 * enumerate it directly after loading. Each load empties the list first, so repeated loads never
 * pile up entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Resources
{
    /// <summary>
    /// The definition of a segment of the budget numbers: its position, its length and the separator after it.
    /// </summary>
    public interface IBudgetSegmentDef
    {
        int Position { get; }
        int Length { get; }
        string Separator { get; }
    }

    public interface IBudgetSegmentDefCollection : IComponent, IEnumerable
    {
        int Count { get; }
        Result LoadCollectionInPositionOrder();
    }

    public class BudgetSegmentDef : IBudgetSegmentDef
    {
        public int Position { get; set; }
        public int Length { get; set; }
        public string Separator { get; set; }
    }

    /// <summary>
    /// The segment definitions, loaded from the BudgetSegmentDef table.
    /// </summary>
    public class BudgetSegmentDefCollection : List<IBudgetSegmentDef>, IBudgetSegmentDefCollection
    {
        /// <summary>
        /// Reads a public property by name through reflection, as BudgetNumber does.
        /// </summary>
        public object GetProperty(string name)
        {
            return GetType().GetProperty(name).GetValue(this);
        }

        public Result LoadCollectionInPositionOrder()
        {
            // Emptying first makes a second load replace the list rather than add to it.
            Clear();
            // An empty filter selects every row; OrderBy is stable, so definitions with the same
            // position keep table order, and with no rows the list stays empty but the result is
            // still Success.
            AddRange(Database.Select("BudgetSegmentDef", new DBOperativeCollection())
                .Select(row => new BudgetSegmentDef
                {
                    Position = Convert.ToInt32(row["Position"]),
                    Length = Convert.ToInt32(row["Length"]),
                    Separator = Convert.ToString(row["Separator"]),
                })
                .OrderBy(def => def.Position));
            return Result.Success;
        }
    }
}
