/*
 * Moves a highlight across a list of cards it shares with its owner, using A/D or the arrow keys
 * and wrapping at both ends. On Enter or Space it marks the hovered card selected, plays a sound,
 * switches itself off and raises SelectionFinished.
 */
using GameEngine;
using SFML.Audio;
using SFML.Graphics;
using SFML.Window;

namespace LegionConflict.Cards;

public class CardSelector : GameObject, ISelector
{
    private readonly InputManager _inputManager = InputManager.Instance;
    private readonly List<Card> _cards;
    private int _selectedCardIndex = 0;
    private bool _active = true;

    public bool Active
    {
        get => _active;
        set
        {
            // Turning the selector on or off also shows or hides the highlight on the current
            // card, so an inactive selector leaves no card hovered.
            if (_cards.Count > 0)
                _cards[_selectedCardIndex].IsHovered = value;
                
            _active = value;
        }
    }
    
    public event Action? SelectionFinished;

    public CardSelector(List<Card> cards)
    {
        _cards = cards;
    }

    public override void Initialize()
    {
        if (_cards.Count <= 0)
            return;

        _cards[_selectedCardIndex].IsHovered = true;
    }

    public override void Update(float deltaTime)
    {
        if (_cards.Count <= 0 || !_active)
            return;

        int direction = default;
        if (_inputManager.GetKeyDown(Keyboard.Key.A) || _inputManager.GetKeyDown(Keyboard.Key.Left))
            direction = -1;
        if (_inputManager.GetKeyDown(Keyboard.Key.D) || _inputManager.GetKeyDown(Keyboard.Key.Right))
            direction = 1;
            
        _cards[_selectedCardIndex].IsHovered = false;

        // Adding Count before the modulo keeps the index non-negative when moving left from the
        // first card: with 3 cards, (0 - 1 + 3) % 3 = 2, the last card.
        _selectedCardIndex = (_selectedCardIndex + direction + _cards.Count) % _cards.Count;
        _cards[_selectedCardIndex].IsHovered = true;

        if (_inputManager.GetKeyDown(Keyboard.Key.Enter) || _inputManager.GetKeyDown(Keyboard.Key.Space))
        {
            new Sound(AssetManager.Instance.Sounds["sound:collect"]) { Volume = 25 }.Play();
            _cards[_selectedCardIndex].IsSelected = true;
            // Takes no further selection until the game turns it back on once the card's effect
            // is done; the field keeps the rising card hovered.
            _active = false;
            
            SelectionFinished?.Invoke();
        }
    }

    public override void Draw(RenderWindow window)
    {
    }

    public void Reset()
    {
        _selectedCardIndex = 0;
        if (_cards.Count > 0 && _active)
            _cards[_selectedCardIndex].IsHovered = true;
    }
}
