// Stand-in for SFML.Net over Debian's CSFML 2.5: the CSFML libraries, loaded by soname.
namespace SFML;

internal static class Native
{
    public const string System = "libcsfml-system.so.2.5";
    public const string Graphics = "libcsfml-graphics.so.2.5";
    public const string Audio = "libcsfml-audio.so.2.5";

    /// <summary>CSFML answers a file it cannot load with a null handle; SFML.Net's callers expect a throw.</summary>
    public static IntPtr Load(IntPtr handle, string kind, string path) =>
        handle != IntPtr.Zero ? handle : throw new IOException($"Failed to load {kind} from {path}");
}
