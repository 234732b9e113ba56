/*
 * Lays out the player's hand as a row centred in the area left of the deck, which sits flush with
 * the right edge. It starts the hand with three cards from the deck and shares that list with its
 * CardSelector. When a chosen card finishes its selection movement, it raises CardSelected with
 * the card's type and removes the card on the next Update. DrawNewCard sends a fresh card from the
 * deck toward the end of the row and switches the selector off. When the deck reports the
 * animation finished, the card joins the hand and selection resumes.
 */
using LegionConflict.Logic.CardEffects;
using LegionConflict.Logic.Characters;
using GameEngine;
using SFML.Audio;
using SFML.Graphics;
using SFML.System;

namespace LegionConflict.Cards;

public class CardView : GameObject, ISelectorProvider
{
    readonly List<Card> _cards = new();
    private readonly GameSettings _gameSettings;
    private readonly List<Card> _removedCards = new(1);
    private readonly Player _player;
    private readonly CardSelector _selector;
    private readonly float _margin;
    private Deck? _deck;
    private Card? _toRemove;
    private Vector2f _viewArea;
    public Vector2f ViewArea
    {
        get => _viewArea;
        set
        {
            _viewArea = value;
            Rescale();
            ReorderCards();
        }
    }

    public ISelector Selector => _selector;

    public event Action<CardType>? CardSelected;
    
    public CardView(
        GameSettings gameSettings,
        Vector2f viewArea,
        Player player,
        float margin = 10f)
    {
        _gameSettings = gameSettings;
        _viewArea = viewArea;
        _player = player;
        _selector = new CardSelector(_cards);
        _margin = margin;
    }

    public override void Initialize()
    {
        _deck = new Deck(_gameSettings, _player);
        _deck.Initialize();
        _deck.ScaleTo(_viewArea.Y);
        _deck.Position = Position + new Vector2f(_viewArea.X - _deck.PixelWidth, 0);
        _deck.DrawAnimationFinished += card =>
        {
            _cards.Add(card);
            _selector.Active = true;
            ReorderCards();
        };

        for (int i = 0; i < 3; ++i)
        {
            var card = new Card { Type = _deck.GetNextCardType() };
            card.Initialize();
            card.ScaleTo(_viewArea.Y);
            card.SelectionMovementFinished += OnCardSelectionMovementFinished;
            _cards.Add(card);
        }

        _selector.Initialize();
        ReorderCards();
    }

    private void OnCardSelectionMovementFinished(Card card)
    {
        _toRemove = card;
        
        CardSelected?.Invoke(card.Type);
    }
    
    public override void Update(float deltaTime)
    {
        _deck!.Update(deltaTime);
        foreach (var card in _cards)
            card.Update(deltaTime);

        _selector.Update(deltaTime);

        // The removal waits until the foreach over _cards above has finished, so the list is not
        // changed while it is being enumerated. Reset then moves the highlight back to the first
        // card if the selector is on.
        if (_toRemove is not null)
        {
            _cards.Remove(_toRemove);
            _toRemove = null;
            
            _selector.Reset();
            ReorderCards();
        }
    }

    public void DrawNewCard()
    {
        var card = new Card();
        card.Initialize();
        card.ScaleTo(_viewArea.Y);
        card.SelectionMovementFinished += OnCardSelectionMovementFinished;
        
        // Measures _cards[0], so at least one card must be in hand. The target is the right edge
        // of the current row: for two 100-px cards with a 10-px margin, the row is 210 px wide.
        float allCardsWidth = _cards[0].GlobalBounds.Width * _cards.Count + (_cards.Count - 1) * _margin;
        
        _deck!.StartDrawAnimation(card, Position + new Vector2f((_viewArea.X - _deck.PixelWidth) / 2 + allCardsWidth / 2, 0));
        _selector.Active = false;
        new Sound(AssetManager.Instance.Sounds["sound:draw"]) {Volume = 100}.Play();
    }

    public override void Draw(RenderWindow window)
    {
        _deck!.Draw(window);
        foreach (var card in _cards)
            card.Draw(window);

        _selector.Draw(window);
    }

    private void Rescale()
    {
        foreach (var card in _cards)
            card.ScaleTo(_viewArea.Y);
    }

    private void ReorderCards()
    {
        if (_cards.Count == 0)
            return;

        var singleCardBounds = _cards[0].GlobalBounds;
        float allCardsWidth = singleCardBounds.Width * _cards.Count + (_cards.Count - 1) * _margin;

        // Centres the row within the width left of the deck, assuming every card is as wide as the
        // first. Example: an 800-px area, a 130-px deck and three 100-px cards with a 10-px margin
        // give allCardsWidth = 320, so the row starts at 670 / 2 - 160 = 175.
        var startPos = Position + new Vector2f((_viewArea.X - _deck!.PixelWidth) / 2 - allCardsWidth / 2, 0);

        for (int i = 0; i < _cards.Count; ++i)
            _cards[i].Position = startPos + i * new Vector2f(singleCardBounds.Width + _margin, 0);
    }
}
