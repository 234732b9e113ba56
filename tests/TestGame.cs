using System.Reflection;
using GameEngine;
using LegionConflict;
using LegionConflict.Cards;
using LegionConflict.Logic;
using LegionConflict.Logic.CardEffects;
using LegionConflict.Logic.Characters;
using SFML.System;
using SFML.Window;
using Xunit;

namespace Tests;

/// <summary>
/// The game as Program starts it, with its assets loaded by its own Initialize; the test drives its
/// frames and feeds key presses through InputManager.
/// </summary>
internal sealed class TestGame : LegionConflictGame, IDisposable
{
    private const float Frame = 1 / 60f;

    public static readonly GameSettings Settings = new() { BlockSize = new Vector2f(50, 50) };
    public static readonly Vector2f[] AllThree = { new(0, 1), new(1, 0), new(-1, 0) };

    public TestGame(bool start = true)
    {
        Initialize();
        if (start)
            Press(Keyboard.Key.Space);
    }

    public CardView Cards => GameObjects.OfType<CardView>().Single();
    public LegionManager Legion => GameObjects.OfType<LegionManager>().Single();
    public Player Player => GameObjects.OfType<Player>().Single();
    public BackgroundDrawer Background => GameObjects.OfType<BackgroundDrawer>().Single();
    public bool BattleRuns => UpdateGameObjects;
    public bool BattleDrawn => DrawGameObjects;

    public List<Card> Hand => Field<List<Card>>(Cards, "_cards");
    public Character?[,] Grid => Field<Character?[,]>(Legion, "_enemies");
    /// <summary>The enemies marked to strike after the next card; tests set them to stay deterministic.</summary>
    public List<Character> Strikers => Field<List<Character>>(Legion, "_nextAttackingEnemies");

    /// <summary>Where a grid cell lies on screen.</summary>
    public Vector2f Cell(int row, int col) => Legion.Position + new Vector2f(col * 50, row * 50);

    public static AttackCardType AttackCard(Player player, int damage, int range) =>
        new(Settings, AllThree, damage, range, player);

    public void Press(Keyboard.Key key)
    {
        InputManager.Instance.OnKeyPressed(this, new KeyEventArgs(key));
        Update(Frame);
    }

    public void RunUntil(Func<bool> done, int maxFrames = 1200, float frameTime = Frame)
    {
        for (var frame = 0; !done(); frame++)
        {
            Assert.True(frame < maxFrames, "timed out");
            Update(frameTime);
        }
    }

    /// <summary>Plays the hovered card as the given type: Enter, then the keys once the card has risen and left the hand.</summary>
    public void Play(CardType type, params Keyboard.Key[] keys)
    {
        CardType? selected = null;
        void OnSelected(CardType t) => selected = t;
        Hand.Single(card => card.IsHovered).Type = type;
        Cards.CardSelected += OnSelected;
        Press(Keyboard.Key.Enter);
        RunUntil(() => selected != null);
        Cards.CardSelected -= OnSelected;
        Assert.Same(type, selected);
        foreach (var key in keys)
            Press(key);
    }

    /// <summary>Until the new card has landed and the hand takes keys again.</summary>
    public void WaitForHand(float frameTime = Frame) => RunUntil(() => Cards.Selector.Active && Hand.Count == 3, frameTime: frameTime);

    private static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(owner)!;

    public void Dispose() => Window.Close();
}
