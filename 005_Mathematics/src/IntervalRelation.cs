/*
 * Enumerates the possible placements of one interval relative to another, ordered from IsBefore to
 * IsAfter, plus an Undefined case.
 */
namespace Mathematics
{
    public enum IntervalRelation
    {
        IsBefore,
        JoinsLower,
        OverlappsLower,
        StartsAtLower,
        IsWithin,
        IsEqual,
        IsSuperimposed,
        EndsAtUpper,
        OverlappsUpper,
        JoinsUpper,
        IsAfter,
        Undefined
    }
}
