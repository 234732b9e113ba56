/*
 * Base for scene objects; GameBase calls Initialize once, then Update and Draw every frame.
 */
using SFML.Graphics;

namespace GameEngine;

public abstract class GameObject : Transformable
{
    public abstract void Initialize();
    public abstract void Update(float deltaTime);
    public abstract void Draw(RenderWindow window);

    protected GameObject() {}
}
