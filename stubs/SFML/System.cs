// Stand-in for SFML.Net over Debian's CSFML 2.5 (libcsfml-system2.5): just the members this project calls.
using System.Runtime.InteropServices;

namespace SFML.System;

[StructLayout(LayoutKind.Sequential)]
public struct Vector2f
{
    public float X;
    public float Y;

    public Vector2f(float x, float y)
    {
        X = x;
        Y = y;
    }

    public static Vector2f operator +(Vector2f a, Vector2f b) => new(a.X + b.X, a.Y + b.Y);
    public static Vector2f operator -(Vector2f a, Vector2f b) => new(a.X - b.X, a.Y - b.Y);
    public static Vector2f operator *(Vector2f v, float f) => new(v.X * f, v.Y * f);
    public static Vector2f operator *(float f, Vector2f v) => new(v.X * f, v.Y * f);
    public static Vector2f operator /(Vector2f v, float f) => new(v.X / f, v.Y / f);
}

[StructLayout(LayoutKind.Sequential)]
public struct Vector2i
{
    public int X;
    public int Y;

    public Vector2i(int x, int y)
    {
        X = x;
        Y = y;
    }
}

[StructLayout(LayoutKind.Sequential)]
public struct Vector2u
{
    public uint X;
    public uint Y;

    public Vector2u(uint x, uint y)
    {
        X = x;
        Y = y;
    }
}

/// <summary>
/// Vector3f has no (x, y, z) constructor and no - or / operators here, unlike SFML.Net, so values
/// are built with object initializers.
/// </summary>
public struct Vector3f
{
    public float X;
    public float Y;
    public float Z;

    public static Vector3f operator +(Vector3f a, Vector3f b) => new() { X = a.X + b.X, Y = a.Y + b.Y, Z = a.Z + b.Z };
    public static Vector3f operator *(float f, Vector3f v) => new() { X = v.X * f, Y = v.Y * f, Z = v.Z * f };
}

[StructLayout(LayoutKind.Sequential)]
public struct Time
{
    private long _microseconds;

    public float AsSeconds() => sfTime_asSeconds(this);

    [DllImport(Native.System)] private static extern float sfTime_asSeconds(Time time);
}

public class Clock
{
    private readonly IntPtr _clock = sfClock_create();

    public Time Restart() => sfClock_restart(_clock);

    [DllImport(Native.System)] private static extern IntPtr sfClock_create();
    [DllImport(Native.System)] private static extern Time sfClock_restart(IntPtr clock);
}
