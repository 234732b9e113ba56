/*
 * Checks the engine's vector helpers, AnimatedSprite's frame cutting, the AssetManager cache and
 * InputManager's per-frame keys against real CSFML and a 64x64 sheet. Parallel runs are off for
 * the assembly, so tests sharing those singletons never overlap.
 */
using GameEngine;
using SFML.Graphics;
using SFML.System;
using SFML.Window;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

public class EngineTests
{
    private const string CharacterSheet = "Assets/Walk.png"; // 64x64, beside the built tests

    [Fact]
    public void Utils_RotatesMeasuresAndInterpolates()
    {
        var rotated = Utils.RotateVector(new Vector2f(1, 0), MathF.PI / 2);
        Assert.Equal(0, rotated.X, 5);
        Assert.Equal(1, rotated.Y, 5);
        // π/2 is the direction of the offset (0, 3) from the first point to the second.
        Assert.Equal(MathF.PI / 2, Utils.AngleBetween(new Vector2f(2, 2), new Vector2f(2, 5)), 5);
        Assert.Equal(180f, MathF.PI.ToDegrees(), 3);

        // t is clamped to 1 by default, giving 10; unclamped, 1.5 × 10 = 15.
        Assert.Equal(10f, 0f.Lerp(10f, 1.5f));
        Assert.Equal(15f, 0f.Lerp(10f, 1.5f, clamped: false));
        var between = Utils.Lerp(new Vector2f(0, 0), new Vector2f(8, 4), 0.25f);
        Assert.Equal((2f, 1f), (between.X, between.Y));

        var zero = Utils.Normalize(new Vector2f(0, 0));
        Assert.Equal((0f, 0f), (zero.X, zero.Y));
        var unit = Utils.Normalize(new Vector2f(3, 4));
        Assert.Equal((0.6f, 0.8f), (unit.X, unit.Y));
    }

    [Fact]
    public void AnimatedSprite_CutsTheFrameOfTheCurrentAnimation()
    {
        var sprite = new AnimatedSprite(new Texture(CharacterSheet), 8, 4, 3) { CurrentAnimation = 2 };
        // Setting CurrentAnimation alone leaves row 0 in place until Update recuts the rectangle.
        Assert.Equal(new IntRect(0, 0, 8, 16), sprite.TextureRect);

        sprite.Update(1.5f); // speed 3 over 1.5 s: frame 4 of row 2

        // With 8-px columns (64/8) and 16-px rows (64/4), frame 4 gives left 32 and row 2 gives
        // top 32.
        Assert.Equal(new IntRect(32, 32, 8, 16), sprite.TextureRect);
        // Two columns of four frames each: the animations are the columns.
        var vertical = new AnimatedSprite(new Texture(CharacterSheet), 2, 4, 2, horizontal: false) { CurrentAnimation = 1 };
        vertical.Update(1.5f); // frame 3 of column 1
        // With 32-px columns and 16-px frames, column 1 gives left 32 and frame 2 × 1.5 = 3 gives
        // top 48.
        Assert.Equal(new IntRect(32, 48, 32, 16), vertical.TextureRect);
    }

    [Fact]
    public void AnimatedSprite_RejectsABadAnimationOrSpeed()
    {
        var texture = new Texture(CharacterSheet);
        // With four animations, the valid indices are 0 to 3.
        Assert.Throws<ArgumentException>(() => new AnimatedSprite(texture, 4, 4, startAnimation: 4));
        Assert.Throws<ArgumentException>(() => new AnimatedSprite(texture, 4, 4) { CurrentAnimation = -1 });
        Assert.Throws<ArgumentException>(() => new AnimatedSprite(texture, 4, 4, animationSpeed: 0));
    }

    [Fact]
    public void AssetManager_FindsALoadedAssetUnderItsKeyAndThrowsOnAMissingFile()
    {
        AssetManager.Instance.LoadTexture("test:sheet", CharacterSheet);

        Assert.Equal(64u, AssetManager.Instance.Textures["test:sheet"].Size.X);
        // The constructor throws before the assignment, so no entry is left behind.
        Assert.ThrowsAny<IOException>(() => AssetManager.Instance.LoadTexture("test:missing", "Assets/missing.png"));
        Assert.False(AssetManager.Instance.Textures.ContainsKey("test:missing"));
    }

    [Fact]
    public void InputManager_KeepsAPressUntilTheNextUpdate()
    {
        var input = InputManager.Instance;
        // Clears presses left by earlier tests; OnKeyPressed is called directly, so no window is
        // needed.
        input.Update();
        input.OnKeyPressed(this, new KeyEventArgs(Keyboard.Key.A));

        Assert.True(input.GetKeyDown(Keyboard.Key.A));
        Assert.False(input.GetKeyDown(Keyboard.Key.D));
        input.Update();
        Assert.False(input.GetKeyDown(Keyboard.Key.A));
    }
}
