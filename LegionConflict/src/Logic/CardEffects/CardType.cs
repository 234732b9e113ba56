/*
 * Abstract base for a card's effect: subclasses supply the label text, a range preview and the
 * effect on a target, while this class holds the settings, the range and the character acting as
 * source.
 */
using LegionConflict.Logic.Characters;
using SFML.Graphics;

namespace LegionConflict.Logic.CardEffects
{
    public abstract class CardType
    {
        protected readonly GameSettings GameSettings;
        public abstract string CardText { get; }
        public abstract void Draw(RenderWindow window);
        public abstract void PerformEffect(ICharacter target);

        public int Range { get; }
        public Character EffectSource { get; set; }

        public int Cost { get; }

        protected CardType(GameSettings gameSettings, int range, Character effectSource)
        {
            GameSettings = gameSettings;
            Range = range;
            EffectSource = effectSource;
        }
    }
}
