using System.Runtime.CompilerServices;
using WelneZa.Models;
using Microsoft.AspNetCore.Builder;
using WelneZa.Util;

namespace WelneZa.Tests;

/// <summary>
/// Points the ApplicationData folder, and so the LiteDB file of App.config's "Default" connection
/// string, at a temp folder for the whole test run.
/// </summary>
internal static class TestStorage
{
    public static readonly string ConfigHome = Path.Combine(Path.GetTempPath(), "welneza-tests-" + Environment.ProcessId);

    [ModuleInitializer]
    internal static void Initialize()
    {
        Directory.CreateDirectory(ConfigHome);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
    }

    /// <summary>Removes the database file and returns a kiosk over a new, empty one.</summary>
    public static Kiosk EmptyKiosk()
    {
        string folder = Path.Combine(ConfigHome, "E-Kiosk");
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
        return new Kiosk(new DataAccess());
    }
}

[CollectionDefinition("Storage", DisableParallelization = true)]
public class StorageCollection : ICollectionFixture<StubServerFixture> { }

/// <summary>The stand-in server of stubs/, started once for the tests on a free port.</summary>
public sealed class StubServerFixture : IAsyncLifetime
{
    private WebApplication _server;

    /// <summary>The server's address, ending in a slash.</summary>
    public string Address { get; private set; }

    public async Task InitializeAsync()
    {
        _server = WelneZa.Stubs.StubServer.Create(0);
        await _server.StartAsync();
        Address = _server.Urls.First() + "/";
    }

    public async Task DisposeAsync() => await _server.DisposeAsync();
}
