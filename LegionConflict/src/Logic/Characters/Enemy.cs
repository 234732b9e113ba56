/*
 * Non-player character in the legion grid; the kinds differ only by sprite key and starting
 * Defense.
 */
using GameEngine;
using SFML.Graphics;
using SFML.System;

namespace LegionConflict.Logic.Characters
{
    // looks like the player character but is not controllable and the settings need to be adapted
    public class Enemy : Character
    {
        public override Vector2f Position
        {
            get => base.Position;
            set
            {
                base.Position = value;
                // The sprite is inset by half the offset margin. For example, a 64-px block and
                // 0.2 give 6.4 px, which centres the sprite, scaled to 80% of the tile, inside the
                // tile.
                Sprite.Position = Position + new Vector2f(GameSettings.BlockSize.X * OffsetPercentage / 2,
                    GameSettings.BlockSize.Y * OffsetPercentage / 2);
            }
        }

        public override FloatRect CollisionRect => Sprite.GetGlobalBounds();

        // set defense inside static builder methods

        public Enemy(GameSettings gameSettings, string spriteName) : base(gameSettings, spriteName, .2f)
        {
        }

        public override string ToString()
        {
            // Returns the asset key, for example "character:knight".
            return SpriteName;
        }

        /// <summary>
        /// Defense stays at the base default of 1, while Samurai starts at 2 and Knight at 3.
        /// </summary>
        public static Enemy BlackNinja(GameSettings gameSettings) => new(gameSettings, "character:black_ninja");
        public static Enemy Knight(GameSettings gameSettings) => new(gameSettings, "character:knight") { Defense = 3 };
        public static Enemy Samurai(GameSettings gameSettings) => new(gameSettings, "character:samurai") { Defense = 2};
    }
}
