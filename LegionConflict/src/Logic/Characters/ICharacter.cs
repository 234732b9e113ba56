/*
 * Character contract: adjustable Defense, Protection and WillPower, damage taking that returns a
 * flag, and facing a direction.
 */
using SFML.System;

namespace LegionConflict.Logic.Characters
{
    public interface ICharacter
    {
        int Defense { get; set; }
        int Protection { get; set; }
        int WillPower { get; set; }
        bool TakeDamage(int damage);
        void LookToward(Vector2f direction);
    }
}
