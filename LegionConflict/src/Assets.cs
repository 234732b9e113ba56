/*
 * Defines the string keys under which assets are looked up, grouped by kind in nested static
 * classes. Most keys carry a kind prefix before a colon, such as "sound:" or "card:", while the
 * start screen and font keys have none.
 */
namespace LegionConflict
{
    public static class Assets
    {
        public const string StartScreen = "startscreen";
        
        public static class Characters
        {
            public const string GreenNinja = "character:green_ninja";
            public const string BlackNinja = "character:black_ninja";
            public const string Knight = "character:knight";
            public const string Samurai = "character:samurai";
            public const string Leader = "character:leader";
        }

        public static class Facesets
        {
            public const string Won = "faceset:won";
            public const string Lost = "faceset:lost";
        }

        public static class Lands
        {
            public const string Simple = "land:simple";
        }

        public static class Weapons
        {
            public const string Axe = "weapon:axe";
        }

        public static class Music
        {
            public const string Background = "music:bg";
        }

        public static class Cards
        {
            public const string Simple = "card:simple";
            public const string Attack = "card:attack";
            public const string Defense = "card:defense";
            public const string Protection = "card:protection";
        }

        public static class Sounds
        {
            public const string Scream1 = "sound:scream-1";
            public const string Scream2 = "sound:scream-2";
            /// <summary>
            /// Collect, Draw and Cards.Simple hold the same strings that CardSelector, CardView and
            /// Deck pass as literals to the asset manager, so changing one of these values does not
            /// change those lookups.
            /// </summary>
            public const string Collect = "sound:collect";
            public const string Draw = "sound:draw";
        }

        public static class Fonts
        {
            public const string Default = "font";
        }
    }
}
