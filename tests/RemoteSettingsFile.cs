using System;
using System.IO;

// Unity's remote settings and privacy servers are not rebuilt: a test writes their answers to a local
// settings file and points the stand-ins' setting (GAME_REMOTE_SETTINGS) at it until disposed.
sealed class RemoteSettingsFile : IDisposable
{
    readonly string _path = Path.Combine(Path.GetTempPath(), "remote-settings-" + Guid.NewGuid().ToString("N") + ".json");

    public RemoteSettingsFile(string json)
    {
        File.WriteAllText(_path, json);
        Environment.SetEnvironmentVariable("GAME_REMOTE_SETTINGS", _path);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_REMOTE_SETTINGS", null);
        File.Delete(_path);
    }
}
