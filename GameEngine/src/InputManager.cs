using System.Collections.Generic;
using SFML.Graphics;
using SFML.Window;

namespace GameEngine;

/// <summary>
/// Collects the window's key presses; a key stays down for GetKeyDown until the next Update, which
/// the game calls at the end of each frame.
/// </summary>
public class InputManager
{
    public static InputManager Instance { get; } = new InputManager();

    private readonly HashSet<Keyboard.Key> _keysDown = new();

    private InputManager() {}

    public void Initialize(RenderWindow window)
    {
        window.KeyPressed += OnKeyPressed;
    }

    internal void OnKeyPressed(object sender, KeyEventArgs e)
    {
        _keysDown.Add(e.Code);
    }

    public bool GetKeyDown(Keyboard.Key key) => _keysDown.Contains(key);

    public void Update()
    {
        _keysDown.Clear();
    }
}
