/*
 * Possible states of a smell; each new SmellItem starts as Identified.
 */
namespace Wellarex.ActionHub
{
    public enum SmellStatus
    {
        Identified,
        Drop,
        Wrong,
        Refactor,
        Refactored
    }
}
