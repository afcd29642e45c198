/*
 * Delegate shapes: group and item checks over two strategy groups and a position, and a match over
 * a position list.
 */
using System.Collections.Generic;

namespace Classify
{
    // 合法手以外での条件で使用する関数の型

    delegate bool GroupCheckFunc(OpeningGroup group,OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos);

    delegate bool ItemCheckFunc(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos);

    delegate bool MatchFunc(List<Position> posList, Position pos, bool ignoreTurn);
}
