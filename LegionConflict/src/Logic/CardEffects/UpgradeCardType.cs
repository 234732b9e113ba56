/*
 * Card that raises one character stat by UpgradeAmount through a supplied delegate. TargetProperty
 * only names the stat. The factories pass the nameof of the matching ICharacter property, which
 * the card view uses to pick a texture, together with a lambda that adds the amount to that
 * property.
 */
using System;
using GameEngine;
using LegionConflict.Logic.Characters;
using SFML.Graphics;

namespace LegionConflict.Logic.CardEffects
{
    public class UpgradeCardType : CardType
    {
        public int UpgradeAmount { get; }
        public string TargetProperty { get; }
        public Action<ICharacter, int> UpgradePerformer { get; }

        /// <summary>
        /// The label shows the bare amount, for example "2".
        /// </summary>
        public override string CardText => UpgradeAmount.ToString();

        public UpgradeCardType(GameSettings gameSettings, Character effectSource, int upgradeAmount, string targetProperty, Action<ICharacter, int> upgradePerformer, int range = 0) : base(gameSettings, range, effectSource)
        {
            UpgradeAmount = upgradeAmount;
            TargetProperty = targetProperty;
            UpgradePerformer = upgradePerformer;
        }

        public override void Draw(RenderWindow window)
        {
            // Only the source's own tile is highlighted, whatever the range.
            window.DrawRectangle(EffectSource.Position, (int)GameSettings.BlockSize.X, (int)GameSettings.BlockSize.Y,
                new Color(45, 212, 191)); // teal color
        }

        /// <summary>
        /// The performer receives UpgradeAmount as its second argument, so the delegate decides how
        /// the amount is applied.
        /// </summary>
        public override void PerformEffect(ICharacter target) => UpgradePerformer(target, UpgradeAmount);


        public static UpgradeCardType CreateDefenseUpgrader(GameSettings gameSettings, Character effectSource, int upgradeAmount, int range = 0)
        {
            // Example: an amount of 2 on a character with Defense 1 leaves Defense at 3.
            return new UpgradeCardType(gameSettings, effectSource, upgradeAmount, nameof(ICharacter.Defense), (character, amount) => character.Defense += amount, range);
        }

        public static UpgradeCardType CreateWillPowerUpgrader(GameSettings gameSettings, Character effectSource, int upgradeAmount, int range = 0)
        {
            // Will power has no texture of its own in the card view, so these cards get the simple
            // one.
            return new UpgradeCardType(gameSettings, effectSource, upgradeAmount, nameof(ICharacter.WillPower), (character, amount) => character.WillPower += amount, range);
        }

        public static UpgradeCardType CreateProtectionUpgrader(GameSettings gameSettings, Character effectSource, int upgradeAmount, int range = 0)
        {
            return new UpgradeCardType(gameSettings, effectSource, upgradeAmount, nameof(ICharacter.Protection), (character, amount) => character.Protection += amount, range);
        }
    }
}
