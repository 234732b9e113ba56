/*
 * Attack card that deals Damage along a fixed set of grid directions. It owns a DirectionSelector
 * and, once that selector reports it has finished, stores the chosen entry of Directions in
 * SelectedDirection. Draw previews every tile the attack could reach.
 */
using System.Collections.Generic;
using System.Linq;
using LegionConflict.Logic.Characters;
using GameEngine;
using SFML.Graphics;
using SFML.System;

namespace LegionConflict.Logic.CardEffects
{
    public class AttackCardType : CardType, ISelectorProvider
    {
        private readonly DirectionSelector _directionSelector;

        public int Damage { get; }
        public Vector2f[] Directions { get; }
        public Vector2f? SelectedDirection { get; private set; }

        public ISelector Selector => _directionSelector;

        public override string CardText => Damage.ToString();

        public AttackCardType(GameSettings gameSettings, IEnumerable<Vector2f> directions, int damage, int range, Character effectSource)
            : base(gameSettings, range, effectSource)
        {
            Damage = damage;
            Directions = directions.ToArray();

            _directionSelector = new DirectionSelector(gameSettings, this);
            _directionSelector.SelectionFinished += () => {
                // With no directions there is nothing to index, so SelectedDirection stays null.
                if (Directions.Length > 0)
                    SelectedDirection = Directions[_directionSelector.SelectedDirectionIndex];
            };
            // The handler is attached before Initialize, so the selector is fully wired when it
            // starts.
            _directionSelector.Initialize();
        }

        public override void Draw(RenderWindow window)
        {
            foreach (var direction in Directions)
            {
                // Example: direction (1,0), Range 2 and 32-px blocks draw tiles 64 and 32 px right
                // of the source.
                for (int i = Range; i > 0; i--)
                {
                    window.DrawRectangle(EffectSource.Position + new Vector2f(direction.X * i * GameSettings.BlockSize.X, direction.Y * i * GameSettings.BlockSize.Y),
                        (int)GameSettings.BlockSize.X,
                        (int)GameSettings.BlockSize.Y, new Color(45, 212, 191)); // teal color
                }
            }
        }
        public override void PerformEffect(ICharacter target) => target.TakeDamage(Damage);
    }
}
