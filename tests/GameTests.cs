using System.Diagnostics;
using LegionConflict.Logic.CardEffects;
using SFML.Window;
using Xunit;

namespace Tests;

public class GameTests
{
    [Fact]
    public void Start_SpaceStartsTheFrozenBattleAndTheBuiltGameKeepsRunning()
    {
        using (var game = new TestGame(start: false))
        {
            game.Press(Keyboard.Key.Enter);
            Assert.False(game.BattleRuns || game.BattleDrawn);
            game.Press(Keyboard.Key.Space);
            Assert.True(game.BattleRuns && game.BattleDrawn);
        }

        // The built game runs from the test output folder and passes if it is still up after four
        // seconds; Kill in finally stops it either way.
        using var process = Process.Start(new ProcessStartInfo("dotnet", "LegionConflict.dll")
        {
            WorkingDirectory = AppContext.BaseDirectory,
        })!;
        try
        {
            Thread.Sleep(4000);
            Assert.False(process.HasExited);
        }
        finally
        {
            process.Kill();
        }
    }

    [Fact]
    public void Hand_KeysMoveTheHighlightAndThePlayedCardIsReplacedFromTheDeck()
    {
        using var game = new TestGame();
        // With no strikers marked, no enemy acts this turn, so only the played cards change the
        // board.
        game.Strikers.Clear();
        var hand = game.Hand;
        Assert.Equal(3, hand.Count);
        Assert.True(hand[0].IsHovered);
        game.Press(Keyboard.Key.A);
        // A from the first card wraps to the last of three; D then wraps back to the first before
        // Right moves to the second.
        Assert.True(hand[2].IsHovered);
        game.Press(Keyboard.Key.D);
        game.Press(Keyboard.Key.Right);
        Assert.True(hand[1].IsHovered);
        Assert.Single(hand, card => card.IsHovered);

        var played = hand[1];
        var startY = played.Position.Y;
        game.Play(UpgradeCardType.CreateDefenseUpgrader(TestGame.Settings, game.Player, 1));

        // The played card is on its way up, 46 to 50 px above where it sat in the hand.
        Assert.InRange(played.Position.Y, startY - 50, startY - 46);
        Assert.DoesNotContain(played, hand);
        Assert.Equal(2, hand.Count);
        game.Press(Keyboard.Key.Enter);
        // Enter during the flight leaves the selector closed and selects no card.
        Assert.False(game.Cards.Selector.Active);
        Assert.DoesNotContain(hand, card => card.IsSelected);
        game.WaitForHand();
        Assert.Single(hand, card => card.IsHovered);

        // At 50 frames a second the drawn card moves 8 px a frame, more than twice the 3.2 px in
        // which its flight ends, and still lands.
        game.Strikers.Clear();
        game.Play(UpgradeCardType.CreateDefenseUpgrader(TestGame.Settings, game.Player, 1));
        game.WaitForHand(1 / 50f);

        // Enter on another card while the played one rises plays nothing more.
        game.Strikers.Clear();
        foreach (var card in hand)
            card.Type = UpgradeCardType.CreateDefenseUpgrader(TestGame.Settings, game.Player, 1);
        game.Press(Keyboard.Key.Enter);
        game.Press(Keyboard.Key.D);
        game.Press(Keyboard.Key.Enter);
        game.RunUntil(() => hand.Count < 3);
        game.WaitForHand();
    }

    [Fact]
    public void UpgradeCards_AddDefenseAndProtectionToThePlayer()
    {
        using var game = new TestGame();
        game.Strikers.Clear();

        game.Play(UpgradeCardType.CreateDefenseUpgrader(TestGame.Settings, game.Player, 1));
        game.WaitForHand();
        game.Play(UpgradeCardType.CreateProtectionUpgrader(TestGame.Settings, game.Player, 1));

        // The player starts with 1 defense and no protection, so each card adds one.
        Assert.Equal(2, game.Player.Defense);
        Assert.Equal(1, game.Player.Protection);
    }

    [Fact]
    public void AttackCard_KillsOnTheWayAndLeavesThePlayerWhereTheAttackEnded()
    {
        using var game = new TestGame();
        game.Strikers.Clear();

        var card = TestGame.AttackCard(game.Player, 1, 2);
        // D then S: the last direction key counts, so the attack runs down from [0, 3] and ends at
        // [2, 3].
        game.Play(card, Keyboard.Key.D, Keyboard.Key.S, Keyboard.Key.Enter);
        game.WaitForHand();

        var grid = game.Grid;
        Assert.Null(grid[0, 3]);
        Assert.Null(grid[1, 3]);
        Assert.Same(game.Player, grid[2, 3]);
        Assert.Equal(game.Cell(2, 3), game.Player.Position);
        Assert.NotNull(grid[0, 4]);

        // The same card played again attacks once: the knight below takes one hit.
        var knight = grid[3, 3]!;
        game.Strikers.Clear();
        game.Play(card, Keyboard.Key.Enter);
        game.WaitForHand();
        Assert.Equal(2, knight.Defense);
    }

    [Fact]
    public void EnemyTurn_MarkedEnemiesStrikeOneBlockDownAndMoveThere()
    {
        using var game = new TestGame();
        var grid = game.Grid;
        var striker = grid[0, 5]!;
        var struck = grid[1, 5]!;
        game.Strikers.Clear();
        game.Strikers.AddRange(new[] { striker, striker }); // picked twice, it still strikes once

        game.Play(UpgradeCardType.CreateDefenseUpgrader(TestGame.Settings, game.Player, 1));
        game.WaitForHand();

        Assert.Null(grid[0, 5]);
        Assert.Same(striker, grid[1, 5]);
        Assert.Equal(game.Cell(1, 5), striker.Position);
        // The enemy turn has already marked six strikers for the next one.
        Assert.Equal(6, game.Strikers.Count);

        // An enemy killed by that strike strikes no more, though it was marked.
        var below = grid[2, 5];
        game.Strikers.Clear();
        game.Strikers.Add(struck);
        game.Play(UpgradeCardType.CreateDefenseUpgrader(TestGame.Settings, game.Player, 1));
        game.WaitForHand();
        Assert.Same(striker, grid[1, 5]);
        Assert.Same(below, grid[2, 5]);

        // With only the player and a last-row enemy left, that enemy is picked to strike.
        var last = grid[6, 0]!;
        for (var row = 0; row < 7; row++)
            for (var col = 0; col < 8; col++)
                if (grid[row, col] != game.Player && grid[row, col] != last)
                    grid[row, col] = null;
        game.Strikers.Clear();
        // One enemy is left to fill every striker slot; the 10 s wait turns an endless picking
        // loop into a failed assertion instead of a stuck run.
        var played = Task.Run(() => game.Play(UpgradeCardType.CreateDefenseUpgrader(TestGame.Settings, game.Player, 1)));
        Assert.True(played.Wait(10000), "picking the strikers hangs");
        Assert.All(game.Strikers, enemy => Assert.Same(last, enemy));
    }

    [Fact]
    public void Win_LeavingTheGridAtItsBottomZoomsThenShowsTheWinScreen()
    {
        using var game = new TestGame();
        game.Strikers.Clear();
        var won = false;
        game.Legion.PlayerWon += () => won = true;

        game.Play(TestGame.AttackCard(game.Player, 3, 7), Keyboard.Key.Enter);
        game.RunUntil(() => won);

        // In the last row the attack turns toward the leader, who stands right of the player's column.
        Assert.True(game.Player.Position.X > game.Cell(0, 3).X);
        Assert.False(game.BattleRuns);
        Assert.True(game.BattleDrawn);
        game.RunUntil(() => !game.BattleDrawn, 150);
    }

    [Fact]
    public void Loss_AStrikeThatTakesTheLastDefenseLosesTheBattle()
    {
        using var game = new TestGame();
        var above = MoveUnderAnEnemy(game);
        game.Strikers.Add(above);
        var lost = false;
        game.Legion.PlayerLost += _ => lost = true;

        game.Play(UpgradeCardType.CreateWillPowerUpgrader(TestGame.Settings, game.Player, 1));
        game.RunUntil(() => lost);

        Assert.Equal(0, game.Player.Defense);
        // Cast<object>() flattens the two-dimensional grid so every cell is checked.
        Assert.DoesNotContain(game.Player, game.Grid.Cast<object>());
        Assert.False(game.BattleRuns);
        game.RunUntil(() => !game.BattleDrawn, 150);
    }

    [Fact]
    public void Protection_AbsorbsAStrikeAndTheStrikerStaysPut()
    {
        using var game = new TestGame();
        var above = MoveUnderAnEnemy(game);
        game.Strikers.Add(above);

        game.Play(UpgradeCardType.CreateProtectionUpgrader(TestGame.Settings, game.Player, 1));
        game.WaitForHand();

        Assert.Equal(0, game.Player.Protection);
        Assert.Equal(1, game.Player.Defense);
        // Unlike a strike that kills, an absorbed one leaves the striker at [0, 4] instead of
        // moving it down.
        Assert.Same(above, game.Grid[0, 4]);
        Assert.Same(game.Player, game.Grid[1, 4]);
    }

    [Theory]
    [InlineData(Keyboard.Key.A, 2)]
    [InlineData(Keyboard.Key.D, 4)]
    public void Attack_StopsAtAnEnemyThatSurvivesIt(Keyboard.Key direction, int col)
    {
        using var game = new TestGame();
        game.Strikers.Clear();
        var survivor = game.Grid[0, col]!;
        survivor.Defense = 2;

        game.Play(TestGame.AttackCard(game.Player, 1, 2), direction, Keyboard.Key.Enter);
        game.WaitForHand();

        // An enemy with 2 defense takes one hit and survives, so the player never leaves [0, 3].
        Assert.Equal(1, survivor.Defense);
        Assert.Same(survivor, game.Grid[0, col]);
        Assert.Same(game.Player, game.Grid[0, 3]);
        Assert.Equal(game.Cell(0, 3), game.Player.Position);
    }

    [Fact]
    public void Attack_EndingOutsideTheGridMovesNobody()
    {
        using var game = new TestGame();
        game.Strikers.Clear();

        game.Play(TestGame.AttackCard(game.Player, 1, 4), Keyboard.Key.A, Keyboard.Key.Enter);
        game.WaitForHand();

        // Four cells left of column 3 is off the left edge; unlike leaving at the bottom, this
        // ends with the player still at [0, 3].
        Assert.Same(game.Player, game.Grid[0, 3]);
        Assert.Null(game.Grid[0, 0]);
    }

    [Fact]
    public void Background_ScrollsUpAndWrapsAround()
    {
        using var game = new TestGame();
        var background = game.Background;
        var lastY = background.Position.Y;
        var wrapped = false;

        game.RunUntil(() =>
        {
            var y = background.Position.Y;
            Assert.InRange(y, -600, 0);
            // The background scrolls up, so Y falls each frame; the first rise is the wrap back
            // toward 0.
            wrapped = y > lastY;
            lastY = y;
            return wrapped;
        }, 240);
    }

    /// <summary>Two attacks, down then right, leave the player at row 1, column 4, under a black ninja.</summary>
    private static LegionConflict.Logic.Characters.Character MoveUnderAnEnemy(TestGame game)
    {
        game.Strikers.Clear();
        game.Play(TestGame.AttackCard(game.Player, 1, 1), Keyboard.Key.Enter);
        game.WaitForHand();
        game.Strikers.Clear();
        // The attack goes down by default; D turns it right, from [1, 3] to [1, 4].
        game.Play(TestGame.AttackCard(game.Player, 1, 1), Keyboard.Key.D, Keyboard.Key.Enter);
        game.WaitForHand();
        Assert.Same(game.Player, game.Grid[1, 4]);
        game.Strikers.Clear();
        return game.Grid[0, 4]!;
    }
}
