/*
 * Scrolls a view-sized background upward without gaps. Initialize stretches the texture to the
 * view size, and Update moves the position up by moveSpeed pixels per second. Draw paints the
 * sprite twice, once at the position and once a sprite height below, so the lower copy fills the
 * space the upper one leaves. Once the upper copy has scrolled fully off the top, the position
 * snaps back to the origin.
 */
using GameEngine;
using SFML.Graphics;
using SFML.System;

namespace LegionConflict;

public class BackgroundDrawer : GameObject
{
    private readonly Sprite _sprite = new Sprite();
    private readonly Vector2f _viewSize;
    private readonly float _moveSpeed;

    public new Vector2f Position
    {
        get => base.Position;
        set => _sprite.Position = base.Position = value;
    }

    public BackgroundDrawer(Vector2f viewSize, float moveSpeed)
    {
        _viewSize = viewSize;
        _moveSpeed = moveSpeed;
    }

    public override void Initialize()
    {
        var texture = AssetManager.Instance.Textures["land:simple"];
        _sprite.Texture = texture;
        _sprite.Scale = new Vector2f(_viewSize.X / texture.Size.X, _viewSize.Y / texture.Size.Y);
    }

    public override void Update(float deltaTime)
    {
        var spriteBounds = _sprite.GetGlobalBounds();
        Position -= new Vector2f(0, 1) * _moveSpeed * deltaTime;
        if (Position.Y + spriteBounds.Height < 0)
        {
            Position = new Vector2f();
        }
    }

    public override void Draw(RenderWindow window)
    {
        window.Draw(_sprite);
        var spriteBounds = _sprite.GetGlobalBounds();
        _sprite.Position += new Vector2f(0, spriteBounds.Height);
        window.Draw(_sprite);
        // Puts the sprite back at the tracked position after the shifted second draw, so the next
        // frame starts from the unshifted copy.
        _sprite.Position = Position;
    }
}
