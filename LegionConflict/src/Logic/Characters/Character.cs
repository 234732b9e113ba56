using GameEngine;
using SFML.Graphics;
using SFML.System;

namespace LegionConflict.Logic.Characters
{
    // base for player & enemy; adds defense & sprite-sheet animation logic
    public abstract class Character : GameObject, ICharacter
    {
        protected readonly string SpriteName;
        protected readonly GameSettings GameSettings;
        protected readonly float OffsetPercentage;
        protected readonly float SpritePercentage;
        public abstract FloatRect CollisionRect { get; }

        /// <summary>
        /// Made virtual with new so subclasses can keep the sprite in step with the object's
        /// position.
        /// </summary>
        public new virtual Vector2f Position
        {
            get => base.Position;
            set => base.Position = value;
        }

        protected AnimatedSprite Sprite = AnimatedSprite.Empty;

        // every protection level absorbs one hit
        public int Protection { get; set; } = 0;
        public int WillPower { get; set; }
        public bool IsProtected => Protection > 0;

        public int Defense { get; set; } = 1;

        protected Character(GameSettings gameSettings, string spriteName, float offsetPercentage = .2f)
        {
            GameSettings = gameSettings;
            SpriteName = spriteName;
            OffsetPercentage = offsetPercentage;
            SpritePercentage = 1 - OffsetPercentage;
        }

        // bind to asset manager and scale
        public override void Initialize()
        {
            // The sprite sheet is treated as a 4 by 4 grid of frames, and LookToward picks one of
            // four animations from it.
            Sprite = new AnimatedSprite(AssetManager.Instance.Textures[SpriteName], 4, 4, 6)
            {
                Position = Position,
                Rotation = Rotation,
                Scale = Scale,
                Origin = Origin
            };

            ScaleToBlockSize();
        }

        // by default only update animation
        public override void Update(float deltaTime)
        {
            Sprite.Update(deltaTime);

            // the other stuff will be handled by subresponsible classes
        }

        // draws a health indicator on top of itself, then the actual sprite on itself
        public override void Draw(RenderWindow window)
        {
            // we draw our own health rectangle with the width being the complete defense range
            var width = GameSettings.BlockSize.Y / Defense;
            for (int i = 0; i < Defense; i++)
                window.DrawRectangle(Position + new Vector2f(2 + i * width, GameSettings.BlockSize.Y * SpritePercentage), (int)(width - 4), (int)(GameSettings.BlockSize.Y * OffsetPercentage), Color.Blue);

            window.Draw(Sprite);
        }

        // this has to be done for every character, because the scaling is dependent on the sprite size
        // to have a slight offset, automatically 20% extra width and height will be substracted and the image will be positioned
        // accordingly to adjust the offset
        protected virtual void ScaleToBlockSize()
        {
            FloatRect bounds = Sprite.GetGlobalBounds();
            // Divides by the current bounds, so a second call after a scale change scales from the
            // current size and does not compound.
            Sprite.Scale = new Vector2f(GameSettings.BlockSize.X * SpritePercentage / bounds.Width,
                                        GameSettings.BlockSize.Y * SpritePercentage / bounds.Height);
            // The offset is added to the current position, so every call shifts the sprite by
            // another half offset.
            Sprite.Position += new Vector2f(GameSettings.BlockSize.X * OffsetPercentage / 2,
                GameSettings.BlockSize.Y * OffsetPercentage / 2);
        }

        // implements interfaces defense mechanism: returns true if character is dead, else false
        public virtual bool TakeDamage(int damage)
        {
            if (IsProtected)
                Protection -= 1;
            else
                Defense -= damage;

            return Defense <= 0;
        }

        // every character should look into its movement direction
        public virtual void LookToward(Vector2f direction)
        {
            Sprite.CurrentAnimation = direction switch
            {
                { X: 0, Y: > 0 } => 0,
                { X: 0, Y: < 0 } => 1,
                { X: < 0, Y: 0 } => 2,
                { X: > 0, Y: 0 } => 3,
                _ => 0
            };
        }
    }
}
