using System.IO;

namespace windows_cockpit.My.Resources
{
    /// <summary>
    /// Sounds embedded in the assembly. interface_confirm is a short blank placeholder WAV; put
    /// the real confirm sound at src/Resources/interface_confirm.wav to replace it.
    /// </summary>
    internal static class Resources
    {
        internal static UnmanagedMemoryStream interface_confirm =>
            (UnmanagedMemoryStream)typeof(Resources).Assembly.GetManifestResourceStream("windows_cockpit.interface_confirm.wav");
    }
}
