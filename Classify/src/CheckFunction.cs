/*
 * Boolean test signature taking a strategy item, two groups and a position.
 */
namespace Classify
{
    delegate bool CheckFunction(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos);
}
