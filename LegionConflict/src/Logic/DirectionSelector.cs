/*
 * Lets the player choose which of an attack card's directions to use, and highlights the range it
 * covers. Initialize records the indices of the card's down, right and left vectors. Update
 * switches the selection on A/Left, D/Right or S/Down when that direction exists, and raises
 * SelectionFinished on Enter or Space. While Active, Draw outlines the covered blocks in red and
 * then draws the card.
 */
using GameEngine;
using LegionConflict.Logic.CardEffects;
using SFML.Graphics;
using SFML.System;

using static SFML.Window.Keyboard;

namespace LegionConflict.Logic;

public class DirectionSelector : GameObject, ISelector
{
    public event Action? SelectionFinished;
    private readonly GameSettings _settings;
    private readonly AttackCardType _attackCard;
    private readonly InputManager _inputManager = InputManager.Instance;
    private int _selectedDirectionIndex;

    /// <summary>
    /// Null when the card has no such direction, which disables the matching keys; if a direction
    /// appears twice, its last index wins.
    /// </summary>
    private int? _downIndex;
    private int? _leftIndex;
    private int? _rightIndex;

    private Vector2f[] Directions => _attackCard.Directions;
    public int SelectedDirectionIndex => _selectedDirectionIndex;
    public bool Active { get; set; } = true;

    public DirectionSelector(GameSettings settings, AttackCardType attackCard)
    {
        _settings = settings;
        _attackCard = attackCard;
    }
    
    public override void Initialize()
    {
        for (var i = 0; i < Directions.Length; i++)
        {
            var direction = Directions[i];
            switch (direction.X)
            {
                case 0 when direction.Y > 0:
                    _downIndex = i;
                    // Here continue and break both move on to the next direction.
                    continue;
                case > 0 when direction.Y == 0:
                    _rightIndex = i;
                    continue;
                case < 0 when direction.Y == 0:
                    _leftIndex = i;
                    break;
            }
        }
    }

    /// <summary>
    /// If several direction keys go down in the same frame, down wins over right, and right over
    /// left, because the later checks overwrite the earlier ones; index 0 stays selected until a
    /// key changes it.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (!Active)
        {
            return;
        }
        
        if (_leftIndex.HasValue)
        {
            if (_inputManager.GetKeyDown(Key.A) || _inputManager.GetKeyDown(Key.Left))
            {
                _selectedDirectionIndex = _leftIndex.Value;
            }
        }

        if (_rightIndex.HasValue)
        {
            if (_inputManager.GetKeyDown(Key.D) || _inputManager.GetKeyDown(Key.Right))
            {
                _selectedDirectionIndex = _rightIndex.Value;
            }
        }

        if (_downIndex.HasValue)
        {
            if (_inputManager.GetKeyDown(Key.S) || _inputManager.GetKeyDown(Key.Down))
            {
                _selectedDirectionIndex = _downIndex.Value;
            }
        }

        if (_inputManager.GetKeyDown(Key.Enter) || _inputManager.GetKeyDown(Key.Space))
        {
            SelectionFinished?.Invoke();
        }
    }

    public override void Draw(RenderWindow window)
    {
        if (!Active)
        {
            return;
        }
        
        var direction = _attackCard.Directions[_selectedDirectionIndex];
        var range = _attackCard.Range;
        var blockSize = _settings.BlockSize;

        // The highlight is one block wide across the direction and range blocks long along it; for
        // example, range 3 with 50-pixel blocks going right gives 150 by 50.
        var (rectXSize, rectYSize) = direction.Y != 0 
            ? (blockSize.X, range * blockSize.Y) 
            : (range * blockSize.X, blockSize.Y);

        // Rectangles going left or up end at the source block, and those going right or down start
        // one block past it, so the source block is never covered except by a zero direction.
        var position = direction switch
        {
            { X: 0, Y: 0 } => _attackCard.EffectSource.Position,
            { X: 0, Y: < 0 } => _attackCard.EffectSource.Position - new Vector2f(0, rectYSize),
            { X: 0, Y: > 0 } => _attackCard.EffectSource.Position + new Vector2f(0, blockSize.Y),
            { X: > 0, Y: 0 } => _attackCard.EffectSource.Position + new Vector2f(blockSize.X, 0),
            { X: < 0, Y: 0 } => _attackCard.EffectSource.Position - new Vector2f(rectXSize, 0),
            _ => _attackCard.EffectSource.Position
        };

        // Growing the rectangle by 5 and shifting it back by 2.5 centers the outline around the
        // covered blocks.
        position -= new Vector2f(2.5f, 2.5f);

        window.DrawRectangle(position, (int)(rectXSize + 5), (int)(rectYSize + 5), Color.Red);
        
        _attackCard.Draw(window);
    }

    /// <summary>
    /// Sets the selection back to the first direction for the next use.
    /// </summary>
    public void Reset() => _selectedDirectionIndex = 0;
}
