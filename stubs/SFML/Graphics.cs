// Stand-in for SFML.Net over Debian's CSFML 2.5 (libcsfml-graphics2.5): just the members this project calls.
using System.Runtime.InteropServices;
using SFML.System;
using SFML.Window;

namespace SFML.Graphics;

[StructLayout(LayoutKind.Sequential)]
public struct Color
{
    public byte R;
    public byte G;
    public byte B;
    public byte A;

    public Color(byte r, byte g, byte b, byte a = 255)
    {
        R = r;
        G = g;
        B = b;
        A = a;
    }

    public static readonly Color Black = new(0, 0, 0);
    public static readonly Color White = new(255, 255, 255);
    public static readonly Color Red = new(255, 0, 0);
    public static readonly Color Green = new(0, 255, 0);
    public static readonly Color Blue = new(0, 0, 255);
    public static readonly Color Cyan = new(0, 255, 255);

    public static Color operator -(Color a, Color b) => sfColor_subtract(a, b);

    [DllImport(Native.Graphics)] private static extern Color sfColor_subtract(Color a, Color b);
}

[StructLayout(LayoutKind.Sequential)]
public struct IntRect
{
    public int Left;
    public int Top;
    public int Width;
    public int Height;

    public IntRect(int left, int top, int width, int height)
    {
        Left = left;
        Top = top;
        Width = width;
        Height = height;
    }
}

/// <summary>
/// Left and Top are private here, unlike SFML.Net's public fields, so callers can read only Width
/// and Height and test for overlap.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct FloatRect
{
    private float _left;
    private float _top;
    public float Width;
    public float Height;

    public FloatRect(Vector2f position, Vector2f size)
    {
        _left = position.X;
        _top = position.Y;
        Width = size.X;
        Height = size.Y;
    }

    public bool Intersects(FloatRect other)
    {
        var self = this;
        return sfFloatRect_intersects(ref self, ref other, IntPtr.Zero);
    }

    [DllImport(Native.Graphics)] private static extern bool sfFloatRect_intersects(ref FloatRect a, ref FloatRect b, IntPtr intersection);
}

/// <summary>
/// None of the classes in this file destroys its native object, as none has Dispose or a finalizer,
/// unlike SFML.Net, where Texture, Font, Sprite, Text, the shapes, View and RenderWindow are all
/// disposable.
/// </summary>
public class Texture
{
    internal readonly IntPtr Handle;

    public Texture(string path)
    {
        Handle = Native.Load(sfTexture_createFromFile(path, IntPtr.Zero), "texture", path);
    }

    public Vector2u Size => sfTexture_getSize(Handle);

    [DllImport(Native.Graphics)] private static extern IntPtr sfTexture_createFromFile(string path, IntPtr area);
    [DllImport(Native.Graphics)] private static extern Vector2u sfTexture_getSize(IntPtr texture);
}

public class Font
{
    internal readonly IntPtr Handle;

    public Font(string path)
    {
        Handle = Native.Load(sfFont_createFromFile(path), "font", path);
    }

    [DllImport(Native.Graphics)] private static extern IntPtr sfFont_createFromFile(string path);
}

/// <summary>
/// Holds position, rotation, scale and origin; the drawables below hand them to their CSFML object
/// before it is drawn or measured.
/// </summary>
public class Transformable
{
    public Vector2f Position { get; set; }
    public float Rotation { get; set; }
    public Vector2f Scale { get; set; } = new(1, 1);
    public Vector2f Origin { get; set; }
}

public class Sprite : Transformable
{
    private readonly IntPtr _sprite = sfSprite_create();
    private Texture? _texture;

    public Sprite()
    {
    }

    public Sprite(Texture texture)
    {
        Texture = texture;
    }

    /// <summary>CSFML itself sets the texture rectangle to the whole texture the first time.</summary>
    public Texture Texture
    {
        get => _texture!;
        set => sfSprite_setTexture(_sprite, (_texture = value).Handle, false);
    }

    public IntRect TextureRect
    {
        get => sfSprite_getTextureRect(_sprite);
        set => sfSprite_setTextureRect(_sprite, value);
    }

    public Color Color
    {
        get => sfSprite_getColor(_sprite);
        set => sfSprite_setColor(_sprite, value);
    }

    public FloatRect GetGlobalBounds() => sfSprite_getGlobalBounds(Transformed());

    internal IntPtr Transformed()
    {
        sfSprite_setPosition(_sprite, Position);
        sfSprite_setRotation(_sprite, Rotation);
        sfSprite_setScale(_sprite, Scale);
        sfSprite_setOrigin(_sprite, Origin);
        return _sprite;
    }

    [DllImport(Native.Graphics)] private static extern IntPtr sfSprite_create();
    [DllImport(Native.Graphics)] private static extern void sfSprite_setTexture(IntPtr sprite, IntPtr texture, bool resetRect);
    [DllImport(Native.Graphics)] private static extern IntRect sfSprite_getTextureRect(IntPtr sprite);
    [DllImport(Native.Graphics)] private static extern void sfSprite_setTextureRect(IntPtr sprite, IntRect rect);
    [DllImport(Native.Graphics)] private static extern Color sfSprite_getColor(IntPtr sprite);
    [DllImport(Native.Graphics)] private static extern void sfSprite_setColor(IntPtr sprite, Color color);
    [DllImport(Native.Graphics)] private static extern FloatRect sfSprite_getGlobalBounds(IntPtr sprite);
    [DllImport(Native.Graphics)] private static extern void sfSprite_setPosition(IntPtr sprite, Vector2f position);
    [DllImport(Native.Graphics)] private static extern void sfSprite_setRotation(IntPtr sprite, float angle);
    [DllImport(Native.Graphics)] private static extern void sfSprite_setScale(IntPtr sprite, Vector2f scale);
    [DllImport(Native.Graphics)] private static extern void sfSprite_setOrigin(IntPtr sprite, Vector2f origin);
}

/// <summary>
/// Text's properties are write-only here, where SFML.Net gives each of them a getter too.
/// </summary>
public class Text : Transformable
{
    [Flags]
    public enum Styles
    {
        Bold = 1,
    }

    private readonly IntPtr _text = sfText_create();

    public Text()
    {
    }

    public Text(string text, Font font, uint characterSize)
    {
        DisplayedString = text;
        Font = font;
        CharacterSize = characterSize;
    }

    /// <summary>
    /// The string goes to sfText_setString as a narrow C string, while SFML.Net passes UTF-32 to
    /// sfText_setUnicodeString, so characters beyond ASCII pass through a different conversion.
    /// </summary>
    public string DisplayedString
    {
        set => sfText_setString(_text, value);
    }

    public Font Font
    {
        set => sfText_setFont(_text, value.Handle);
    }

    public uint CharacterSize
    {
        set => sfText_setCharacterSize(_text, value);
    }

    public Color OutlineColor
    {
        set => sfText_setOutlineColor(_text, value);
    }

    public float OutlineThickness
    {
        set => sfText_setOutlineThickness(_text, value);
    }

    public Styles Style
    {
        set => sfText_setStyle(_text, (uint)value);
    }

    public float LetterSpacing
    {
        set => sfText_setLetterSpacing(_text, value);
    }

    public FloatRect GetGlobalBounds() => sfText_getGlobalBounds(Transformed());

    internal IntPtr Transformed()
    {
        sfText_setPosition(_text, Position);
        sfText_setRotation(_text, Rotation);
        sfText_setScale(_text, Scale);
        sfText_setOrigin(_text, Origin);
        return _text;
    }

    [DllImport(Native.Graphics)] private static extern IntPtr sfText_create();
    [DllImport(Native.Graphics)] private static extern void sfText_setString(IntPtr text, string value);
    [DllImport(Native.Graphics)] private static extern void sfText_setFont(IntPtr text, IntPtr font);
    [DllImport(Native.Graphics)] private static extern void sfText_setCharacterSize(IntPtr text, uint size);
    [DllImport(Native.Graphics)] private static extern void sfText_setOutlineColor(IntPtr text, Color color);
    [DllImport(Native.Graphics)] private static extern void sfText_setOutlineThickness(IntPtr text, float thickness);
    [DllImport(Native.Graphics)] private static extern void sfText_setStyle(IntPtr text, uint style);
    [DllImport(Native.Graphics)] private static extern void sfText_setLetterSpacing(IntPtr text, float spacingFactor);
    [DllImport(Native.Graphics)] private static extern FloatRect sfText_getGlobalBounds(IntPtr text);
    [DllImport(Native.Graphics)] private static extern void sfText_setPosition(IntPtr text, Vector2f position);
    [DllImport(Native.Graphics)] private static extern void sfText_setRotation(IntPtr text, float angle);
    [DllImport(Native.Graphics)] private static extern void sfText_setScale(IntPtr text, Vector2f scale);
    [DllImport(Native.Graphics)] private static extern void sfText_setOrigin(IntPtr text, Vector2f origin);
}

/// <summary>
/// FillColor is write-only here and the radius is fixed at construction, unlike SFML.Net's
/// CircleShape, which has getters and a settable Radius.
/// </summary>
public class CircleShape : Transformable
{
    private readonly IntPtr _shape = sfCircleShape_create();

    public CircleShape(float radius)
    {
        sfCircleShape_setRadius(_shape, radius);
    }

    public Color FillColor
    {
        set => sfCircleShape_setFillColor(_shape, value);
    }

    public FloatRect GetGlobalBounds() => sfCircleShape_getGlobalBounds(Transformed());

    public FloatRect GetLocalBounds() => sfCircleShape_getLocalBounds(_shape);

    internal IntPtr Transformed()
    {
        sfCircleShape_setPosition(_shape, Position);
        sfCircleShape_setRotation(_shape, Rotation);
        sfCircleShape_setScale(_shape, Scale);
        sfCircleShape_setOrigin(_shape, Origin);
        return _shape;
    }

    [DllImport(Native.Graphics)] private static extern IntPtr sfCircleShape_create();
    [DllImport(Native.Graphics)] private static extern void sfCircleShape_setRadius(IntPtr shape, float radius);
    [DllImport(Native.Graphics)] private static extern void sfCircleShape_setFillColor(IntPtr shape, Color color);
    [DllImport(Native.Graphics)] private static extern FloatRect sfCircleShape_getGlobalBounds(IntPtr shape);
    [DllImport(Native.Graphics)] private static extern FloatRect sfCircleShape_getLocalBounds(IntPtr shape);
    [DllImport(Native.Graphics)] private static extern void sfCircleShape_setPosition(IntPtr shape, Vector2f position);
    [DllImport(Native.Graphics)] private static extern void sfCircleShape_setRotation(IntPtr shape, float angle);
    [DllImport(Native.Graphics)] private static extern void sfCircleShape_setScale(IntPtr shape, Vector2f scale);
    [DllImport(Native.Graphics)] private static extern void sfCircleShape_setOrigin(IntPtr shape, Vector2f origin);
}

/// <summary>
/// Unlike SFML.Net's RectangleShape, this one has no GetGlobalBounds or GetLocalBounds, and
/// FillColor is write-only.
/// </summary>
public class RectangleShape : Transformable
{
    private readonly IntPtr _shape = sfRectangleShape_create();

    public RectangleShape(Vector2f size)
    {
        sfRectangleShape_setSize(_shape, size);
    }

    public Color FillColor
    {
        set => sfRectangleShape_setFillColor(_shape, value);
    }

    internal IntPtr Transformed()
    {
        sfRectangleShape_setPosition(_shape, Position);
        sfRectangleShape_setRotation(_shape, Rotation);
        sfRectangleShape_setScale(_shape, Scale);
        sfRectangleShape_setOrigin(_shape, Origin);
        return _shape;
    }

    [DllImport(Native.Graphics)] private static extern IntPtr sfRectangleShape_create();
    [DllImport(Native.Graphics)] private static extern void sfRectangleShape_setSize(IntPtr shape, Vector2f size);
    [DllImport(Native.Graphics)] private static extern void sfRectangleShape_setFillColor(IntPtr shape, Color color);
    [DllImport(Native.Graphics)] private static extern void sfRectangleShape_setPosition(IntPtr shape, Vector2f position);
    [DllImport(Native.Graphics)] private static extern void sfRectangleShape_setRotation(IntPtr shape, float angle);
    [DllImport(Native.Graphics)] private static extern void sfRectangleShape_setScale(IntPtr shape, Vector2f scale);
    [DllImport(Native.Graphics)] private static extern void sfRectangleShape_setOrigin(IntPtr shape, Vector2f origin);
}

public enum PrimitiveType
{
    Lines = 1,
}

/// <summary>
/// The fields are private here, unlike SFML.Net's public Position, Color and TexCoords, so a vertex
/// is fixed by its constructor, with texture coordinates left at zero.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct Vertex
{
    private Vector2f _position;
    private Color _color;
    private Vector2f _texCoords;

    public Vertex(Vector2f position, Color color)
    {
        _position = position;
        _color = color;
        _texCoords = default;
    }
}

public class View
{
    internal readonly IntPtr Handle;

    internal View(IntPtr handle)
    {
        Handle = handle;
    }

    public View(View copy) : this(sfView_copy(copy.Handle))
    {
    }

    public Vector2f Center
    {
        get => sfView_getCenter(Handle);
        set => sfView_setCenter(Handle, value);
    }

    /// <summary>
    /// Size can only be read here; SFML.Net's View also lets it be set.
    /// </summary>
    public Vector2f Size => sfView_getSize(Handle);

    public void Zoom(float factor) => sfView_zoom(Handle, factor);

    [DllImport(Native.Graphics)] internal static extern IntPtr sfView_copy(IntPtr view);
    [DllImport(Native.Graphics)] private static extern Vector2f sfView_getCenter(IntPtr view);
    [DllImport(Native.Graphics)] private static extern void sfView_setCenter(IntPtr view, Vector2f center);
    [DllImport(Native.Graphics)] private static extern Vector2f sfView_getSize(IntPtr view);
    [DllImport(Native.Graphics)] private static extern void sfView_zoom(IntPtr view, float factor);
}

public class RenderWindow
{
    private const uint DefaultStyle = 7; // title bar, resize, close

    private readonly IntPtr _window;

    public event EventHandler? Closed;
    public event EventHandler<KeyEventArgs>? KeyPressed;

    public RenderWindow(VideoMode mode, string title)
    {
        _window = sfRenderWindow_create(mode, title, DefaultStyle, IntPtr.Zero);
    }

    public bool IsOpen => sfRenderWindow_isOpen(_window);

    /// <summary>
    /// Position and Size can only be set here, where SFML.Net's window also reads them back.
    /// </summary>
    public Vector2i Position
    {
        set => sfRenderWindow_setPosition(_window, value);
    }

    public Vector2u Size
    {
        set => sfRenderWindow_setSize(_window, value);
    }

    /// <summary>A copy, as every view handed out here is.</summary>
    public View DefaultView => new(View.sfView_copy(sfRenderWindow_getDefaultView(_window)));

    public View GetView() => new(View.sfView_copy(sfRenderWindow_getView(_window)));

    public void SetView(View view) => sfRenderWindow_setView(_window, view.Handle);

    public void SetFramerateLimit(uint limit) => sfRenderWindow_setFramerateLimit(_window, limit);

    public void SetVerticalSyncEnabled(bool enabled) => sfRenderWindow_setVerticalSyncEnabled(_window, enabled);

    public void SetKeyRepeatEnabled(bool enabled) => sfRenderWindow_setKeyRepeatEnabled(_window, enabled);

    public void Close() => sfRenderWindow_close(_window);

    /// <summary>Raises Closed and KeyPressed for the events waiting in the window's queue.</summary>
    public void DispatchEvents()
    {
        // Only Closed and KeyPressed are raised; every other event, such as a resize, mouse or
        // text event, is taken off the queue and dropped, unlike SFML.Net, which raises an event
        // for each type.
        while (sfRenderWindow_pollEvent(_window, out var e))
        {
            if (e.Type == EventType.Closed)
                Closed?.Invoke(this, EventArgs.Empty);
            else if (e.Type == EventType.KeyPressed)
                KeyPressed?.Invoke(this, new KeyEventArgs((Keyboard.Key)e.Code));
        }
    }

    public void Clear(Color color) => sfRenderWindow_clear(_window, color);

    public void Draw(Sprite sprite) => sfRenderWindow_drawSprite(_window, sprite.Transformed(), IntPtr.Zero);

    public void Draw(Text text) => sfRenderWindow_drawText(_window, text.Transformed(), IntPtr.Zero);

    public void Draw(CircleShape shape) => sfRenderWindow_drawCircleShape(_window, shape.Transformed(), IntPtr.Zero);

    public void Draw(RectangleShape shape) => sfRenderWindow_drawRectangleShape(_window, shape.Transformed(), IntPtr.Zero);

    public void Draw(Vertex[] vertices, PrimitiveType type) =>
        sfRenderWindow_drawPrimitives(_window, vertices, (UIntPtr)vertices.Length, type, IntPtr.Zero);

    public void Display() => sfRenderWindow_display(_window);

    private enum EventType
    {
        Closed = 0,
        KeyPressed = 5,
    }

    /// <summary>The head of CSFML's sfEvent union, padded past its largest member.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    private struct Event
    {
        public EventType Type;
        public int Code;
    }

    [DllImport(Native.Graphics)] private static extern IntPtr sfRenderWindow_create(VideoMode mode, string title, uint style, IntPtr settings);
    [DllImport(Native.Graphics)] private static extern bool sfRenderWindow_isOpen(IntPtr window);
    [DllImport(Native.Graphics)] private static extern void sfRenderWindow_setPosition(IntPtr window, Vector2i position);
    [DllImport(Native.Graphics)] private static extern void sfRenderWindow_setSize(IntPtr window, Vector2u size);
    [DllImport(Native.Graphics)] private static extern IntPtr sfRenderWindow_getDefaultView(IntPtr window);
    [DllImport(Native.Graphics)] private static extern IntPtr sfRenderWindow_getView(IntPtr window);
    [DllImport(Native.Graphics)] private static extern void sfRenderWindow_setView(IntPtr window, IntPtr view);
    [DllImport(Native.Graphics)] private static extern void sfRenderWindow_setFramerateLimit(IntPtr window, uint limit);
    [DllImport(Native.Graphics)] private static extern void sfRenderWindow_setVerticalSyncEnabled(IntPtr window, bool enabled);
    [DllImport(Native.Graphics)] private static extern void sfRenderWindow_setKeyRepeatEnabled(IntPtr window, bool enabled);
    [DllImport(Native.Graphics)] private static extern void sfRenderWindow_close(IntPtr window);
    [DllImport(Native.Graphics)] private static extern bool sfRenderWindow_pollEvent(IntPtr window, out Event e);
    [DllImport(Native.Graphics)] private static extern void sfRenderWindow_clear(IntPtr window, Color color);
    [DllImport(Native.Graphics)] private static extern void sfRenderWindow_drawSprite(IntPtr window, IntPtr sprite, IntPtr states);
    [DllImport(Native.Graphics)] private static extern void sfRenderWindow_drawText(IntPtr window, IntPtr text, IntPtr states);
    [DllImport(Native.Graphics)] private static extern void sfRenderWindow_drawCircleShape(IntPtr window, IntPtr shape, IntPtr states);
    [DllImport(Native.Graphics)] private static extern void sfRenderWindow_drawRectangleShape(IntPtr window, IntPtr shape, IntPtr states);
    [DllImport(Native.Graphics)] private static extern void sfRenderWindow_drawPrimitives(IntPtr window, Vertex[] vertices, UIntPtr count, PrimitiveType type, IntPtr states);
    [DllImport(Native.Graphics)] private static extern void sfRenderWindow_display(IntPtr window);
}
