/*
 * Defines a read-only contract for named game, win and loss statistics with CSV output, plus enums
 * choosing a sort direction and the sort key.
 */
namespace ShogiExplorer.Domain
{
    public interface IStatsInfo
    {
        string Name { get; }
        int Games { get; }
        int Win { get; }
        int Loss { get; }
        float WinRate { get; }

        string ToCsvString();
    }

    public enum StatsSortOrder
    {
        None,
        Ascending,
        Descending
    }

    public enum StatsSortType
    {
        Games,
        WinGames,
        LossGames,
        WinRate
    }
}
