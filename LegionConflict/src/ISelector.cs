/*
 * Contract for a selector that can be toggled, updated, drawn and reset, and that reports finished
 * selections.
 */
using SFML.Graphics;

namespace LegionConflict
{
    public interface ISelector
    {
        bool Active { get; set; }
        event Action? SelectionFinished;
        
        void Initialize();
        void Update(float deltaTime);
        void Draw(RenderWindow window);

        void Reset();
    }
}
