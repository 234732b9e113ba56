/*
 * Draws a three-layer card stack and hands out card types from a pool of ten factories, shuffled
 * once in Initialize and then cycled in order. StartDrawAnimation places a card on the stack,
 * gives it the next type and moves it toward a target on each Update. When the card arrives, the
 * deck raises DrawAnimationFinished and forgets the card. Initialize must run before ScaleTo or
 * GetNextCardType, which rely on the texture and the pool it sets up.
 */
using LegionConflict.Logic.CardEffects;
using LegionConflict.Logic.Characters;
using GameEngine;
using SFML.Graphics;
using SFML.System;

namespace LegionConflict.Cards;

public class Deck : GameObject
{
    const int DrawingCardSpeed = 400;
    
    private readonly Sprite _sprite = new();
    private readonly GameSettings _gameSettings;
    private readonly Player _player;
    private readonly List<Func<CardType>> _cardTypes = new();
    private Card? _drawingCard;
    private Vector2f? _finalCardPosition;
    /// <summary>
    /// Starts at -1 so the first call advances to index 0. With ten factories, the eleventh call
    /// returns to index 0 and repeats the same shuffled order.
    /// </summary>
    private int _cardTypeProviderIndex = -1;

    /// <summary>
    /// Widens the sprite by 30 px, covering the copies that Draw offsets up to 20 px to the right
    /// plus a further 10 px.
    /// </summary>
    public float PixelWidth => _sprite.GetGlobalBounds().Width + 30;

    public new Vector2f Position
    {
        get => base.Position;
        set => _sprite.Position = base.Position = value;
    }

    public event Action<Card> DrawAnimationFinished;

    public Deck(GameSettings gameSettings, Player player)
    {
        _gameSettings = gameSettings;
        _player = player;
    }
    
    public override void Initialize()
    {
        _sprite.Texture = AssetManager.Instance.Textures["card:simple"];
        _sprite.Position = Position;
        
        _cardTypes.Add(() => UpgradeCardType.CreateDefenseUpgrader(_gameSettings, _player, 1));
        _cardTypes.Add(AttackCardFactory(1, 2));
        _cardTypes.Add(AttackCardFactory(2, 1));
        _cardTypes.Add(() => UpgradeCardType.CreateProtectionUpgrader(_gameSettings, _player, 1));
        _cardTypes.Add(AttackCardFactory(2, 1));
        _cardTypes.Add(AttackCardFactory(1, 1));
        _cardTypes.Add(() => UpgradeCardType.CreateDefenseUpgrader(_gameSettings, _player, 1));
        _cardTypes.Add(() => UpgradeCardType.CreateDefenseUpgrader(_gameSettings, _player, 1));
        _cardTypes.Add(AttackCardFactory(1, 1));
        _cardTypes.Add(AttackCardFactory(1, 2));
        _cardTypes.Sort((a, b) => s_random.Next(100) - 50);

        // Each call builds a new AttackCardType, so cards drawn from the same slot get separate
        // type objects.
        Func<CardType> AttackCardFactory(int damage, int range) => () => new AttackCardType(_gameSettings, Directions.AllThree, damage, range, _player);
    }
    
    public override void Update(float deltaTime)
    {
        if (_drawingCard is null)
            return;

        // The card moves at a constant 400 px/s toward the target; the last step stops on it, so
        // a step longer than the finish distance cannot overshoot.
        _drawingCard.Position += Utils.Normalize(_finalCardPosition!.Value - _drawingCard.Position) *
                                 MathF.Min(DrawingCardSpeed * deltaTime, Utils.Distance(_drawingCard.Position, _finalCardPosition.Value));

        // Finishes within about 3.2 px, since the squared distance must be under 10.
        if (Utils.SqrMagnitude(_drawingCard.Position - _finalCardPosition.Value) < 10)
        {
            DrawAnimationFinished?.Invoke(_drawingCard);
            _drawingCard = null;
            _finalCardPosition = null;
        }
    }

    public void StartDrawAnimation(Card card, Vector2f targetPosition)
    {
        _drawingCard = card;
        // The card starts on top of the stack. Calling this while another card is in flight
        // replaces that card, and no finish event is raised for it.
        _drawingCard.Position = Position;
        _drawingCard.Type = GetNextCardType();
        _finalCardPosition = targetPosition;
    }
    
    public CardType GetNextCardType()
    {
        _cardTypeProviderIndex = (_cardTypeProviderIndex + 1) % _cardTypes.Count;
        return _cardTypes[_cardTypeProviderIndex]();
    }

    public override void Draw(RenderWindow window)
    {
        // The stack is drawn back to front, so the copy at the deck's own position ends up on top.
        _sprite.Position = Position + new Vector2f(20, 0);
        window.Draw(_sprite);
        _sprite.Position = Position + new Vector2f(10, 0);
        window.Draw(_sprite);
        _sprite.Position = Position;
        window.Draw(_sprite);

        _drawingCard?.Draw(window);
    }

    public void ScaleTo(float height)
    {
        // Scales uniformly by texture height: a 200-px-tall texture scaled to 100 gets a ratio of
        // 0.5 on both axes.
        float ratio = height / _sprite.Texture!.Size.Y;
        _sprite.Scale = new Vector2f(ratio, ratio);
    }

    private static class Directions
    {
        public static readonly Vector2f[] AllThree =
        {
            new(0, 1),
            new(1, 0),
            new(-1, 0),
        };
    }

    private static Random s_random = new();
}
