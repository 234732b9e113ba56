/*
 * Wires the game together and runs its three phases: start screen, play, then a zoom followed by a
 * win or loss screen. Initialize loads assets, creates the background, card view, legion manager
 * and player, and links their events. Choosing a card switches the selector off while the legion
 * manager plays the effect, and the finished effect switches it back on and draws a new card. Game
 * objects are neither updated nor drawn until Space is pressed. A win or loss freezes updates and
 * zooms toward a target for just over two seconds, then restores the view and shows a face set
 * with text.
 */
using GameEngine;
using LegionConflict.Cards;
using LegionConflict.Logic;
using LegionConflict.Logic.Characters;
using SFML.Audio;
using SFML.Graphics;
using SFML.System;
using SFML.Window;

namespace LegionConflict;

public class LegionConflictGame : GameBase
{
    private readonly GameSettings _gameSettings = new()
    {
        BlockSize = new Vector2f(50, 50)
    };

    private CardView _cardView;
    private Player _player;
    private LegionManager _legionManager;
    private bool _drawStartScreen = true;
    private bool _playerWon;
    private bool _playerLost;
    private bool _shouldDrawFinishScreen;
    private Sprite _wonFaceSet;
    private Sprite _lostFaceSet;
    private float _counter;
    private View _defaultView;
    private Text _displayText;
    private Sprite _startScreen;

    /// <summary>
    /// Window.Size is set after construction; in SFML this stretches what is rendered without
    /// changing the size of the default view.
    /// </summary>
    public LegionConflictGame()
        : base(800, 600, "Legion Conflict")
    {
        Window.Position = new Vector2i(0, 0);
        Window.Size = new Vector2u(1200, 900);
    }

    protected override void Initialize()
    {
        ClearColor = new Color(20, 27, 27);
        LoadAssets();
        InputManager.Instance.Initialize(Window);
        _player = new Player(_gameSettings);
        _defaultView = Window.DefaultView;

        GameObjects.Add(new BackgroundDrawer(_defaultView.Size, 200));
        // The card strip is a fifth of the view height and sits 10 pixels above the bottom; for a
        // view 600 high it is 120 high at y = 470.
        GameObjects.Add(_cardView = new CardView(_gameSettings, new Vector2f(_defaultView.Size.X, _defaultView.Size.Y * 0.2f), _player, 10) { Position = new Vector2f(0, _defaultView.Size.Y * 0.8f - 10) });
        GameObjects.Add(_legionManager = new LegionManager(_gameSettings, 8, 7, _player));
        // Centers the legion manager horizontally: x is half the view width minus half its
        // PixelWidth.
        _legionManager.Position = new Vector2f(_defaultView.Size.X / 2 - (_legionManager.PixelWidth / 2), 0);

        // Cards and effects take turns: the selector is off while an effect runs, and it comes
        // back on with a fresh card once the legion manager reports the effect done.
        _cardView.CardSelected += cardType =>
        {
            _cardView.Selector.Active = false;
            _legionManager.PerformCardEffect(cardType);
        };
        _legionManager.CardEffectPerformed += () =>
        {
            _cardView.Selector.Active = true;
            _cardView.DrawNewCard();
        };

        // A win zooms toward the player and a loss toward the enemy passed in; both set the text
        // that the finish screen shows later.
        _legionManager.PlayerWon += () =>
        {
            _playerWon = true;
            StartZoomEffect(_player.Position);
            _displayText.DisplayedString = "Won";
            _displayText.OutlineColor = Color.Green;
        };

        _legionManager.PlayerLost += (enemy) =>
        {
            _playerLost = true;
            StartZoomEffect(enemy.Position);
            _displayText.DisplayedString = "Lost";
            _displayText.OutlineColor = Color.Red;
        };

        GameObjects.Add(_player);
        _wonFaceSet = InitFaceSet("faceset:won");
        _lostFaceSet = InitFaceSet("faceset:lost");
        _startScreen = new Sprite(AssetManager.Instance.Textures["startscreen"]);
        var startScrScale = _defaultView.Size.Y / _startScreen.Texture.Size.Y;
        _startScreen.Scale = new Vector2f(startScrScale, startScrScale);

        // The initial "Won" string only serves to measure the height for vertical centering; the
        // handlers later change the string but not the position.
        _displayText = new Text("Won", AssetManager.Instance.Fonts["font"], 64);
        var textBounds = _displayText.GetGlobalBounds();
        _displayText.Position = new Vector2f(15, _defaultView.Size.Y / 2 - textBounds.Height / 2);
        _displayText.OutlineThickness = 6;
        _displayText.Style = Text.Styles.Bold;
        _displayText.LetterSpacing = 1;
        
        base.Initialize();
        
        // These flags are cleared after base.Initialize, so objects stay idle and undrawn while
        // the start screen is shown.
        DrawGameObjects = false;
        UpdateGameObjects = false;
    }

    /// <summary>
    /// Scales a face set to the full view height, keeping its aspect ratio, and anchors it to the
    /// right edge. For example, a texture 200 wide and 400 high in a view 600 high scales by 1.5
    /// and sits at x = view width − 300.
    /// </summary>
    private Sprite InitFaceSet(string textureName)
    {
        var faceset = new Sprite(AssetManager.Instance.Textures[textureName]);
        var scale = _defaultView.Size.Y / faceset.Texture.Size.Y;
        faceset.Scale = new Vector2f(scale, scale);
        faceset.Position = new Vector2f(_defaultView.Size.X - faceset.Texture.Size.X * scale, 0);
        return faceset;
    }

    /// <summary>
    /// Freezes object updates and centers a copy of the default view on the target; Update then
    /// shrinks this view frame by frame.
    /// </summary>
    private void StartZoomEffect(Vector2f targetPosition)
    {
        UpdateGameObjects = false;
        var zoomedView = new View(_defaultView);
        zoomedView.Center = targetPosition;
        Window.SetView(zoomedView);
    }

    private static void LoadAssets()
    {
        AssetManager.Instance.LoadTexture("card:simple", "./Assets/SimpleCard.png");
        AssetManager.Instance.LoadTexture("card:attack", "./Assets/AttackCard.png");
        AssetManager.Instance.LoadTexture("card:defense", "./Assets/Defense.png");
        AssetManager.Instance.LoadTexture("card:protection", "./Assets/Protection.png");
        
        AssetManager.Instance.LoadTexture("character:green_ninja", "./Assets/Walk.png");
        AssetManager.Instance.LoadTexture("character:black_ninja", "./Assets/Black_Ninja_Walk.png");
        AssetManager.Instance.LoadTexture("character:knight", "./Assets/Knight_Walk.png");
        AssetManager.Instance.LoadTexture("character:samurai", "./Assets/red_samurai.png");
        AssetManager.Instance.LoadTexture("character:leader", "./Assets/Leader.png");

        AssetManager.Instance.LoadTexture("weapon:axe", "./Assets/Axe_SpriteInHand.png");

        AssetManager.Instance.LoadTexture("land:simple", "./Assets/Maps/Background.png");

        AssetManager.Instance.LoadTexture("faceset:won", "./Assets/WonFaceset.png");
        AssetManager.Instance.LoadTexture("faceset:lost", "./Assets/LostFaceset.png");

        AssetManager.Instance.LoadTexture("startscreen", "./Assets/StartScreen.png");
        
        AssetManager.Instance.LoadMusic("music:bg", "./Assets/Bg_Music.ogg");

        AssetManager.Instance.LoadSound("sound:scream-1", "./Assets/Sounds/scream_1.wav");
        AssetManager.Instance.LoadSound("sound:scream-2", "./Assets/Sounds/Wilhelm Scream Remastered.wav");
        AssetManager.Instance.LoadSound("sound:collect", "./Assets/Sounds/collect.wav");
        AssetManager.Instance.LoadSound("sound:draw", "./Assets/Sounds/dealing-card_short.wav");
        
        AssetManager.Instance.LoadFont("font", "./Assets/QuinqueFive_Font_1_1/QuinqueFive.ttf");
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (_playerWon || _playerLost)
        {
            if (!_shouldDrawFinishScreen)
            {
                // Time is counted only while zooming. The view shrinks to 99% each frame, so the
                // zoom rate depends on frame rate: at 60 frames per second, one second gives about
                // 0.99^60 ≈ 0.55.
                _counter += deltaTime;
                var zoomedView = Window.GetView();
                zoomedView.Zoom(0.99f);
                Window.SetView(zoomedView);
            }
        }

        // Once more than 2 seconds have accumulated, this runs every frame: it restores the
        // default view and hides game objects, so the finish screen is drawn alone.
        if (_counter > 2)
        {
            Window.SetView(_defaultView);
            _shouldDrawFinishScreen = true;
            DrawGameObjects = false;
        }

        // The start screen is left only once; clearing _drawStartScreen keeps later Space presses
        // from restarting the music.
        if (_drawStartScreen && InputManager.Instance.GetKeyDown(Keyboard.Key.Space))
        {
            UpdateGameObjects = true;
            DrawGameObjects = true;
            _drawStartScreen = false;
            var music = AssetManager.Instance.Music["music:bg"];
            music.Volume = 50;
            music.Loop = true;
            music.Play();
        }

        // The input manager is advanced at the end of the frame, after every GetKeyDown check made
        // in base.Update and above.
        InputManager.Instance.Update();
    }

    /// <summary>
    /// Overlays are drawn after base.Draw so they appear on top of the game objects, with the start
    /// screen drawn last.
    /// </summary>
    protected override void Draw()
    {
        base.Draw();
        if (_shouldDrawFinishScreen)
        {
            if (_playerWon)
            {
                Window.Draw(_wonFaceSet);
            }

            if (_playerLost)
            {
                Window.Draw(_lostFaceSet);
            }

            Window.Draw(_displayText);
        }

        if (_drawStartScreen)
        {
            Window.Draw(_startScreen);
        }
    }
}
