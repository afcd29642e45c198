/*
 * Wraps a StrategyItem, passing its read-only properties and IsMatch straight through to it, and
 * adds a settable Used flag that lives only in this wrapper. Equality is decided by the wrapped
 * item.
 */
using System;

namespace Classify
{
    class SStrategyItem
    {
        StrategyItem data;

        /// <summary>
        /// Keeps the given item itself rather than a copy; Used starts false.
        /// </summary>
        public SStrategyItem(StrategyItem item)
        {
            data = item;
        }

        /// <summary>
        /// Builds a fresh StrategyItem from the source's data and carries over its Used flag.
        /// </summary>
        public SStrategyItem(SStrategyItem item)
        {
            data = new StrategyItem(item.data);
            Used = item.Used;
        }

        public int No { get { return data.No; } }
        public StrategyItem Data { get { return data; } }

        public bool Used { get; set; }

        public string Name { get { return data.Name; } }
        public string Group { get { return data.Group; } }
        public int MatchGroup { get { return data.MatchGroup; } }
        public int Priority { get { return data.Priority; } }
        public int Side { get { return data.Side; } }

        public StrategyDataType Type { get { return data.Type; } }

        public string Usi { get { return data.Usi; } }

        public FunctionNo FunctionNo { get { return data.FunctionNo; } }
        public int Number { get { return data.Number; } }

        public bool IsMatch(Position pos)
        {
            return data.IsMatch(pos);
        }

        public override bool Equals(object obj)
        {
            return Equals((SStrategyItem)obj);
        }
        public override int GetHashCode()
        {
            // Hashes on Usi alone, while Equals compares the wrapped items.
            return Usi.GetHashCode();
        }
        public bool Equals(SStrategyItem item)
        {
            return data.Equals(item.data);
        }
        public override string ToString()
        {
            return data.ToString();
        }
    }
}
