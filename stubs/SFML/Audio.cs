// Stand-in for SFML.Net over Debian's CSFML 2.5 (libcsfml-audio2.5): just the members this project calls.
using System.Runtime.InteropServices;

namespace SFML.Audio;

/// <summary>
/// None of SoundBuffer, Sound and Music destroys its native object here, as none has Dispose or a
/// finalizer, unlike SFML.Net, where all three are disposable.
/// </summary>
public class SoundBuffer
{
    internal readonly IntPtr Handle;

    public SoundBuffer(string path)
    {
        Handle = Native.Load(sfSoundBuffer_createFromFile(path), "sound buffer", path);
    }

    [DllImport(Native.Audio)] private static extern IntPtr sfSoundBuffer_createFromFile(string path);
}

public class Sound
{
    private readonly IntPtr _sound = sfSound_create();

    public Sound(SoundBuffer buffer)
    {
        sfSound_setBuffer(_sound, buffer.Handle);
    }

    public float Volume
    {
        set => sfSound_setVolume(_sound, value);
    }

    public void Play() => sfSound_play(_sound);

    [DllImport(Native.Audio)] private static extern IntPtr sfSound_create();
    [DllImport(Native.Audio)] private static extern void sfSound_setBuffer(IntPtr sound, IntPtr buffer);
    [DllImport(Native.Audio)] private static extern void sfSound_setVolume(IntPtr sound, float volume);
    [DllImport(Native.Audio)] private static extern void sfSound_play(IntPtr sound);
}

public class Music
{
    private readonly IntPtr _music;

    public Music(string path)
    {
        _music = Native.Load(sfMusic_createFromFile(path), "music", path);
    }

    public float Volume
    {
        set => sfMusic_setVolume(_music, value);
    }

    public bool Loop
    {
        set => sfMusic_setLoop(_music, value);
    }

    public void Play() => sfMusic_play(_music);

    [DllImport(Native.Audio)] private static extern IntPtr sfMusic_createFromFile(string path);
    [DllImport(Native.Audio)] private static extern void sfMusic_setVolume(IntPtr music, float volume);
    [DllImport(Native.Audio)] private static extern void sfMusic_setLoop(IntPtr music, bool loop);
    [DllImport(Native.Audio)] private static extern void sfMusic_play(IntPtr music);
}
