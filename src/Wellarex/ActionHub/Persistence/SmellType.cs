/*
 * Categories of a smell, passed in when a SmellItem is constructed.
 */
namespace Wellarex.ActionHub.Persistence
{
    public enum SmellType
    {
        Arch,
        Design,
        Impl
    }
}
