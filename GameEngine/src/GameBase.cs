/*
 * Owns the window and the list of game objects, and drives them in a fixed per-frame order. Run
 * calls Initialize once, then each loop iteration measures elapsed seconds, dispatches window
 * events, updates every object and draws them before presenting the frame. Closing the window ends
 * the loop at its next check.
 */
using System;
using SFML.Graphics;
using SFML.Window;
using SFML.System;
using System.Collections.Generic;

namespace GameEngine;

public abstract class GameBase
{
    protected RenderWindow Window;

    protected Color ClearColor = Color.Black;

    public readonly IList<GameObject> GameObjects = new List<GameObject>();

    protected bool UpdateGameObjects = true;
    protected bool DrawGameObjects = true;

    public GameBase(uint width = 800,uint height = 600, string title = "SFML Game" )
    {
        Window = new RenderWindow(new VideoMode(width, height), title);
        Window.SetFramerateLimit(60);
        Window.SetVerticalSyncEnabled(true);
        Window.SetKeyRepeatEnabled(false);
        Window.Closed += CloseGame;
    }
    protected virtual void CloseGame(object sender, EventArgs e)
    {
        Window.Close();
    }
    
    protected virtual void Initialize()
    {
        foreach (var gameObject in GameObjects)
        {
            gameObject.Initialize();
        }
    }
    public virtual void Update(float deltaTime)
    {
        if(!UpdateGameObjects)
            return;
        foreach (var gameObject in GameObjects)
        {
            gameObject.Update(deltaTime);
        }
    }
    protected virtual void Draw()
    {
        Window.Clear(ClearColor);

        // Clearing happens first, so with drawing turned off the frame shows only ClearColor.
        if (!DrawGameObjects)
        {
            return;
        }
        foreach (var gameObject in GameObjects)
        {
            gameObject.Draw(Window);
        }
    }
    public void Run()
    {
        Initialize();
        var gameClock = new Clock();
        while (Window.IsOpen)
        {
            // Restart returns the time since the previous restart, so the first frame's delta is
            // near zero.
            var deltaTime = gameClock.Restart().AsSeconds();
            Window.DispatchEvents();
            Update(deltaTime);
            Draw();
            Window.Display();
        }
    }
}
