/*
 * Tag categories with explicit numbers, so reordering members keeps each number unchanged.
 */
using SQLite;

namespace ShogiExplorer.Domain
{
    public enum TagType
    {
        Other = 0,
        Strategy = 1,
        Castle = 2,
        Opening = 3
    }
}
