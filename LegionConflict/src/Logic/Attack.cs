/*
 * Moves a character and an axe sprite together in one direction at 200 pixels per second. Once the
 * character is farther from its start than the target is, the character is snapped to the last
 * block boundary it passed and AttackFinished is raised. ForceFinish ends the attack the same way
 * at once. While the attack is active, the axe is drawn one sprite size ahead of the character and
 * rotated to match the direction.
 */
using GameEngine;
using LegionConflict.Logic.Characters;
using SFML.Graphics;
using SFML.System;

namespace LegionConflict.Logic;

public class Attack : GameObject
{
    public Vector2f Direction { get; set; }
    public Vector2f Target { get; set; }
    public Character AttackSource { get; }

    public FloatRect CollisionRect => new FloatRect(Position, _blockSize);
    public event Action<Attack>? AttackFinished;

    private const int AttackSpeed = 200;

    private readonly Vector2f _blockSize;
    private readonly Sprite _sprite;
    private bool _finished;
    private Vector2f _positionOfCurrentBlock;
    private Vector2f _startPosition;

    public Attack(Vector2f blockSize, Vector2f direction, Vector2f target, Character attackSource)
    {
        _sprite = new Sprite();
        _blockSize = blockSize;
        Direction = direction;
        Target = target;
        AttackSource = attackSource;
        _startPosition = _positionOfCurrentBlock = Position = attackSource.Position;
    }

    public override void Initialize()
    {
        _sprite.Texture = AssetManager.Instance.Textures["weapon:axe"];
        var initialBounds = _sprite.GetGlobalBounds();
        
        // A purely leftward direction turns the axe 90 degrees and a purely rightward one −90; any
        // other direction leaves it unrotated.
        _sprite.Rotation = Direction.X < 0 && Direction.Y == 0
            ? 90
            : Direction.X > 0 && Direction.Y == 0
                ? -90
                : 0;
        
        // Uses the bounds measured before rotation, so the axe fills one block.
        _sprite.Scale = new Vector2f(_blockSize.X / initialBounds.Width, _blockSize.Y / initialBounds.Height);
        
        AttackSource.LookToward(Direction);
    }

    public override void Update(float deltaTime)
    {
        if (_finished)
        {
            return;
        }

        AttackSource.Position += Direction * AttackSpeed * deltaTime;
        _sprite.Position = Position += Direction * AttackSpeed * deltaTime;
        // _positionOfCurrentBlock advances one block each time the attack gets more than a block
        // width past it; with 50-pixel blocks, 120 pixels of travel steps it twice, to 100.
        if (Utils.Magnitude(Position - _positionOfCurrentBlock) > _blockSize.X)
        {
            _positionOfCurrentBlock += new Vector2f(Direction.X * _blockSize.X, Direction.Y * _blockSize.Y);
        }
        
        // Compares squared distances, so no square root is needed; the attack ends on the first
        // frame the source is strictly farther from the start than the target is.
        if (Utils.SqrMagnitude(AttackSource.Position - _startPosition) > Utils.SqrMagnitude(Target - _startPosition))
        {
            AttackSource.LookToward(new Vector2f(0, 1));
            AttackFinished?.Invoke(this);
            _finished = true;
            AttackSource.Position = _positionOfCurrentBlock;
        }
    }

    public void ForceFinish()
    {
        AttackSource.LookToward(new Vector2f(0, 1));
        AttackFinished?.Invoke(this);
        _finished = true;
        AttackSource.Position = _positionOfCurrentBlock;
    }

    public override void Draw(RenderWindow window)
    {
        if (_finished)
        {
            return;
        }
        
        var spriteBounds = _sprite.GetGlobalBounds();
        _sprite.Position = AttackSource.Position + new Vector2f(spriteBounds.Width * Direction.X, spriteBounds.Height * Direction.Y);
        
        // Horizontal directions get extra offsets that line up the rotated sprite, because
        // rotation turns it around its origin.
        if (Direction is { X: > 0, Y: 0 })
        {
            _sprite.Position += new Vector2f(0, _blockSize.Y);
        }
        
        if (Direction is { X: < 0, Y: 0 })
        {
            _sprite.Position += new Vector2f(_blockSize.X, 0);
        }
        
        window.Draw(_sprite);
        // Puts the sprite back at the attack's own position after drawing it relative to the
        // source.
        _sprite.Position = Position;
    }
}
