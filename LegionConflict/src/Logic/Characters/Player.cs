/*
 * Player character whose drawing and animation can be switched off through Active. It shows a
 * translucent circular shield while Protection is above zero, and it rescales its sprite whenever
 * the shared settings report a BlockSize change.
 */
using GameEngine;
using SFML.Graphics;
using SFML.System;

namespace LegionConflict.Logic.Characters
{
    // player character with drawable shield
    public class Player : Character
    {
        private const float ShieldScale = 1.2f;
        /// <summary>
        /// SFML colour subtraction works on each component, including alpha, so the colour stays
        /// cyan but its alpha drops to 135.
        /// </summary>
        private static readonly Color LightBluishColor = Color.Cyan - new Color(0, 0, 0, 120);

        public override Vector2f Position
        {
            get => base.Position;
            set
            {
                base.Position = value;
                // Same inset as Enemy, so the sprite stays centred after every move.
                Sprite.Position = Position + new Vector2f(GameSettings.BlockSize.X * OffsetPercentage / 2,
                    GameSettings.BlockSize.Y * OffsetPercentage / 2);
            }
        }

        public override FloatRect CollisionRect => Sprite.GetGlobalBounds();

        private readonly ShieldDrawer _shieldDrawer;
        public bool Active { get; set; } = true;

        public Player(GameSettings gameSettings)
            : base(gameSettings, "character:green_ninja", .2f)
        {
            // Subscribed once in the constructor; the handler filters by property name.
            GameSettings.GameSettingsChanged += OnGameSettingsChanged;
            _shieldDrawer = new ShieldDrawer(gameSettings.BlockSize, ShieldScale, LightBluishColor);
        }

        public override void Update(float deltaTime)
        {
            // An inactive player neither animates nor draws.
            if (!Active) return;
            base.Update(deltaTime);
        }

        public override void Draw(RenderWindow window)
        {
            if (!Active) return;
            base.Draw(window);
            // The shield is drawn after the sprite so it overlays the character.
            if (IsProtected)
                _shieldDrawer.DrawAt(Position, window);
        }

        private void OnGameSettingsChanged(object? gameSettings, string property)
        {
            if (property == nameof(GameSettings.BlockSize)) ScaleToBlockSize();
        }

        private readonly struct ShieldDrawer
        {
            private readonly Vector2f _blockSize;
            private readonly float _scale;
            private readonly Color _color;

            public ShieldDrawer(Vector2f blockSize, float scale, Color color)
            {
                _blockSize = blockSize;
                _scale = scale;
                _color = color;
            }
            public void DrawAt(Vector2f position, RenderWindow window)
            {
                // Passes the centre of the player's tile and half the block width times 1.2 (38
                // for a 64-px block), so the shield reaches past the tile.
                window.DrawCircle(position + new Vector2f(_blockSize.X / 2, _blockSize.Y / 2),
                    (int)(_blockSize.X / 2 * _scale), _color);
            }
        }
    }
}
