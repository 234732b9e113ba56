/*
 * Displays one playable card: a texture chosen from the card's type, with the type's text centred
 * near the bottom. Hovering brightens the sprite and draws the type's own preview under it.
 * Selecting starts an animation in Update that lifts the card 50 pixels and fades it, then raises
 * SelectionMovementFinished and resets itself. Changes to position, scale and type each re-run the
 * text layout, so the label stays on the sprite.
 */
using System;
using GameEngine;
using LegionConflict.Logic.CardEffects;
using LegionConflict.Logic.Characters;
using SFML.Graphics;
using SFML.System;

namespace LegionConflict.Cards
{
    public class Card : GameObject
    {
        /// <summary>
        /// Grey tint multiplies the texture colours down to about 47% while the card is not
        /// hovered.
        /// </summary>
        private static readonly Color s_unhoveredColor = new (120, 120, 120);
        private readonly Sprite _sprite = new();
        /// <summary>
        /// Opacity used during the selection fade; 255 is fully opaque and is restored after the
        /// animation.
        /// </summary>
        private byte _alpha = 255;
        private readonly Text _amountText = new();
        private bool _isSelected = false;
        private bool _isHovered = false;
        private Vector2f _targetPosition;
        private CardType _type = null;
        public CardType Type
        {
            get => _type;
            set
            {
                _type = value;
                // Texture and label are refreshed together, so a card given another type shows the
                // new picture and value at once.
                _sprite.Texture = GetCardTypeTexture(Type);
                _amountText.DisplayedString = Type.CardText;
            }
        }

        public bool IsHovered
        {
            get => _isHovered;
            set
            {
                _isHovered = value;
                // White leaves texture colours unchanged, so hovering shows the card at full
                // brightness.
                _sprite.Color = value ? Color.White : s_unhoveredColor;
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                // The target is fixed 50 pixels above where the card stands at the moment of
                // selection, and Update moves toward it.
                _targetPosition = Position - new Vector2f(0, 50);
            }
        }
        public new Vector2f Position
        {
            get => base.Position;
            set
            {
                // The label is moved after the sprite because its layout reads Position.
                base.Position = (_sprite.Position = value);
                ReorderText();
            }
        }

        public FloatRect GlobalBounds => _sprite.GetGlobalBounds();

        public event Action<Card>? SelectionMovementFinished;

        public override void Initialize()
        {
            // A null Type falls through to the discard arm of GetCardTypeTexture and gets the
            // simple texture; only the label needs the explicit null check below.
            _sprite.Texture = GetCardTypeTexture(Type);
            _sprite.Position = Position;
            _sprite.Color = s_unhoveredColor;

            _amountText.Font = AssetManager.Instance.Fonts["font"];
            if (_type != null) _amountText.DisplayedString = Type.CardText;
            _amountText.CharacterSize = 12;
            ReorderText();
        }

        // reorders text to center at bottom of image
        private void ReorderText()
        {
            FloatRect spriteBounds = _sprite.GetGlobalBounds();
            FloatRect textBounds = _amountText.GetGlobalBounds();
            // Example: a sprite 100 px wide and a label 20 px wide give an X offset of 40, and Y
            // sits at 72% of the sprite height; global bounds include the current scale.
            _amountText.Position = Position + new Vector2f(spriteBounds.Width / 2 - textBounds.Width / 2,  // Center X
                spriteBounds.Height * .72f);
        }

        // retrieves card type texture based on card type
        private static Texture GetCardTypeTexture(CardType cardType)
        {
            // first find attack texture, otherwise we know its a upgrader
            return cardType switch
            {
                AttackCardType => AssetManager.Instance.Textures["card:attack"],
                UpgradeCardType { TargetProperty: nameof(ICharacter.Protection) } =>
                    AssetManager.Instance.Textures["card:protection"],
                UpgradeCardType { TargetProperty: nameof(ICharacter.Defense) } =>
                    AssetManager.Instance.Textures["card:defense"],
                _ => AssetManager.Instance.Textures["card:simple"]
            };
        }

        public override void Update(float deltaTime)
        {
            if (!IsSelected) return;

            // we move card up and fade it out until we reach the target
            Position = Utils.Lerp(Position, _targetPosition, .1f);
            // _alpha is widened to int before subtracting, so it clamps at 0 instead of wrapping;
            // from 255 it reaches 0 on the 26th frame.
            _alpha = (byte)Math.Max(0, _alpha - 10);
            _sprite.Color = _sprite.Color with { A = _alpha };
            // A squared distance below 10 means the card is within about 3.2 pixels of the target.
            if (Utils.SqrMagnitude(Position - _targetPosition) < 10)
            {
                // Handlers run before alpha and selection are reset, so they see the card still
                // lifted and faded.
                SelectionMovementFinished?.Invoke(this);
                _alpha = 255;
                _sprite.Color = _sprite.Color with { A = _alpha };
                IsSelected = false;
            }
        }

        // every card always has to be drawn
        public override void Draw(RenderWindow window)
        {
            // The preview is drawn first so the card sprite and label paint over it.
            if (IsHovered)
                Type.Draw(window);
            window.Draw(_sprite);
            window.Draw(_amountText);
        }

        public void ScaleTo(float height)
        {
            // A uniform scale keeps the aspect ratio: a 300-px-tall texture asked for 150 gets 0.5
            // on both axes. A texture must already be set through Type.
            var scale = height / _sprite.Texture.Size.Y;
            _sprite.Scale = new Vector2f(scale, scale);
            ReorderText();
        }
    }
}
