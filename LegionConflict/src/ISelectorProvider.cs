/*
 * Exposes the selector an object uses for its input.
 */
namespace LegionConflict
{
    public interface ISelectorProvider
    {
        public ISelector Selector { get; }
    }
}
