/*
 * Plays sprite-sheet animations by moving the sprite's texture rectangle over a grid of equal
 * cells. The constructor splits the texture into tilingX by tilingY cells and treats each row as
 * one animation, or each column when horizontal is false. Update then accumulates scaled time and
 * picks the frame within the current animation.
 */
using System;
using SFML.Graphics;
using SFML.System;

namespace GameEngine;

public class AnimatedSprite : Sprite 
{
    /// <summary>
    /// Has no frames, so Update returns at once.
    /// </summary>
    public static readonly AnimatedSprite Empty = new AnimatedSprite();
    private readonly bool _horizontal;
    public readonly int[] AnimationFrameCounts;
    private float _animationTime;
    
    private int _currentAnimation;

    public int CurrentAnimation
    {
        get => _currentAnimation;
        set
        {
            if (value >= AnimationFrameCounts.Length)
            {
                throw new ArgumentException(
                    $"Animation Index {value} is to big. There are only {AnimationFrameCounts.Length} Animations");
            }
            if (value < 0)
            {
                throw new ArgumentException($"Animation Index cannot be less than 0! Got {value}");
            }
            _currentAnimation = value;
        } 
    }
    
    private float _animationSpeed;

    public float AnimationSpeed
    {
        get => _animationSpeed;
        set
        {
            if (value <= 0)
            {
                throw new ArgumentException($"AnimationSpeed shoulb be greather than 0! Got {value}");
            }
            _animationSpeed = value;
        }
    }

    private AnimatedSprite()
    {
        AnimationFrameCounts = Array.Empty<int>();
    }

    public AnimatedSprite(Texture texture, uint tilingX, uint tilingY, float animationSpeed = 3.0f, int startAnimation = 0, bool horizontal = true) : base(texture)
    {
        _horizontal = horizontal;
        // Cell size uses integer division, so a 100-pixel texture with tilingX 3 gives 33-pixel
        // cells and drops the remainder.
        TextureRect = new IntRect(0, 0, (int)(Texture.Size.X/tilingX), (int)(Texture.Size.Y/tilingY));
        // One entry per animation: rows holding tilingX frames, or with horizontal false, columns
        // holding tilingY frames.
        AnimationFrameCounts = new int[horizontal ? tilingY : tilingX];
        Array.Fill(AnimationFrameCounts, (int)(horizontal ? tilingX : tilingY));
        AnimationSpeed = animationSpeed;
        // Both values are set through the properties so they are range-checked, and an
        // out-of-range start throws here.
        CurrentAnimation = startAnimation;
    }

    public void Update(float deltaTime)
    {
        if (AnimationFrameCounts.Length == 0)
            return;
        _animationTime += deltaTime * _animationSpeed;
        // Accumulated time counts frames: with 4 frames and speed 3, after 2 seconds the time is
        // 6, and 6 % 4 = 2, so frame 2 shows.
        var currentFrame = (int)(_animationTime % AnimationFrameCounts[_currentAnimation]);
        var left = (_horizontal ? currentFrame : _currentAnimation) * TextureRect.Width;
        var top = (_horizontal ? _currentAnimation : currentFrame )* TextureRect.Height;

        var rect = TextureRect;
        rect.Left = left;
        rect.Top = top;

        TextureRect = rect;
    }
}
