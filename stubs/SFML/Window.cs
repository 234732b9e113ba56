// Stand-in for SFML.Net over Debian's CSFML 2.5 (libcsfml-window2.5): just the members this project calls.
using System.Runtime.InteropServices;

namespace SFML.Window;

[StructLayout(LayoutKind.Sequential)]
public struct VideoMode
{
    private uint _width;
    private uint _height;
    private uint _bitsPerPixel;

    public VideoMode(uint width, uint height)
    {
        _width = width;
        _height = height;
        _bitsPerPixel = 32;
    }
}

public static class Keyboard
{
    /// <summary>The values are CSFML's sfKeyCode.</summary>
    public enum Key
    {
        A = 0,
        D = 3,
        S = 18,
        Space = 57,
        Enter = 58,
        Left = 71,
        Right = 72,
        Down = 74,
    }
}

public class KeyEventArgs : EventArgs
{
    public Keyboard.Key Code { get; }

    public KeyEventArgs(Keyboard.Key code)
    {
        Code = code;
    }
}
