/*
 * Three small structs each pair an integer Number with one item: a castle item, a strategy item or
 * an opening pair. The strategy and opening structs also have a static Add that tags every element
 * of a sequence with the same number. Add then appends one record per element to the caller's
 * list.
 */
namespace Classify
{
    using System.Collections.Generic;

    internal struct CastleDebugData
    {
        public int Number { get; set; }
        public SCastleItem CastleItem { get; set; }

        public CastleDebugData(int number, SCastleItem data)
        {
            this.Number = number;
            this.CastleItem = data;
        }
    }

    internal struct StrategyDebugData
    {
        public int Number { get; set; }
        public SStrategyItem StrategyItem { get; set; }

        public StrategyDebugData(int number, SStrategyItem data)
        {
            this.Number = number;
            this.StrategyItem = data;
        }

        /// <summary>
        /// Mutates the given list in place in enumeration order; an empty sequence adds nothing.
        /// </summary>
        public static void Add(List<StrategyDebugData> debug, int number, IEnumerable<SStrategyItem> items)
        {
            foreach (var item in items)
            {
                debug.Add(new StrategyDebugData(number, item));
            }
        }
    }

    internal struct OpeningDebugData
    {
        public int Number { get; set; }
        public OpeningPair OpeningPair { get; set; }

        public OpeningDebugData(int number, OpeningPair data)
        {
            this.Number = number;
            this.OpeningPair = data;
        }

        /// <summary>
        /// Same pattern as StrategyDebugData.Add: one record per element, each stamped with the
        /// given number.
        /// </summary>
        public static void Add(List<OpeningDebugData> debug, int number, IEnumerable<OpeningPair> datalist)
        {
            foreach (var data in datalist)
            {
                debug.Add(new OpeningDebugData(number, data));
            }
        }
    }
}
