using System.Collections.Generic;
using SFML.Audio;
using SFML.Graphics;

namespace GameEngine;

/// <summary>
/// Loads textures, sounds, music and fonts once and hands them out by key; loading a file that
/// does not exist throws.
/// </summary>
public class AssetManager
{
    public static AssetManager Instance { get; } = new AssetManager();

    public readonly IDictionary<string, Texture> Textures = new Dictionary<string, Texture>();
    public readonly IDictionary<string, SoundBuffer> Sounds = new Dictionary<string, SoundBuffer>();
    public readonly IDictionary<string, Music> Music = new Dictionary<string, Music>();
    public readonly IDictionary<string, Font> Fonts = new Dictionary<string, Font>();

    private AssetManager() {}

    public void LoadTexture(string key, string path) => Textures[key] = new Texture(path);
    public void LoadSound(string key, string path) => Sounds[key] = new SoundBuffer(path);
    public void LoadMusic(string key, string path) => Music[key] = new Music(path);
    public void LoadFont(string key, string path) => Fonts[key] = new Font(path);
}
