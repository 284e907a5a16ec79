/*
 * Integration tests that start a separate server process per test and route the game's web
 * requests to it by replacing the default web proxy. Server picks a free loopback port, launches
 * the process, waits until it accepts connections, then sets the proxy. Dispose kills every
 * started process and restores the saved proxy. Tests cover account creation and lookup, a forced
 * update driven by the version and flag arguments, and saving editor content online then reading
 * it back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs that reach the game's server: the stand-in runs as its own process, and the game's host
/// name is pointed at it through the proxy setting, as the start command does.
/// </summary>
public class ServerTests : IDisposable
{
    private readonly List<Process> servers = new List<Process>();
    /// <summary>
    /// Captured when the instance is built, so Dispose can restore whatever proxy was active before
    /// any Server call.
    /// </summary>
    private readonly IWebProxy proxy = WebRequest.DefaultWebProxy;

    private void Server(string version = "1.0", string force = "0")
    {
        // Binding to port 0 lets the OS choose an unused port, which is read back and released for
        // the server to take.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer.exe");
        servers.Add(Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port + " " + version + " " + force) { UseShellExecute = false, RedirectStandardOutput = true }));
        // Polls up to 100 times at 100 ms, about 10 seconds; if no connection succeeds, the loop
        // ends and the test continues without an error.
        for (int i = 0; i < 100; i++)
        {
            try
            {
                new TcpClient("127.0.0.1", port).Close();
                break;
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    public void Dispose()
    {
        servers.ForEach(s => s.Kill());
        WebRequest.DefaultWebProxy = proxy;
    }

    [Fact]
    public void ANewPlayerGetsAnAccountThatARestartFinds()
    {
        Server();
        var folder = Game.NewSaveFolder();
        Game.Start(folder);
        Assert.Equal(1, Manager.Instance.AccountNumber());
        Assert.True(Manager.Instance.IsConnected());

        Game.Start(folder);
        Assert.Contains("UserFound", Game.Log.ToString());
        SystemInfo.deviceUniqueIdentifier = "second-phone";
        Game.Start();
        SystemInfo.deviceUniqueIdentifier = "stand-in-device";
        Assert.Equal(2, Manager.Instance.AccountNumber());
    }

    [Fact]
    public void ANewerVersionWithTheFlagForcesTheUpdate()
    {
        Server("2.0", "1");
        Game.Start();
        Assert.StartsWith("[UpdateCamera]", Game.Show());
        Assert.Equal(0, Manager.Instance.AccountNumber());
        Assert.Contains("OpenURL bazaar://details?id=com.quaralin.abnabat.cb", Game.Do("tap UpdateBtn"));

        // The first server is still running, but the proxy now points only at this newer one.
        Server("1.0", "1");
        Game.Start();
        Assert.StartsWith("[MenuCamera]", Game.Show());
    }

    [Fact]
    public void TheEditorSavesOnlineAndLoadTestPrintsIt()
    {
        Server();
        Game.Start();
        Game.Do("tap StartBtn", "tap EditorBtn", "tap Title", "tap Key_ب", "tap Key_ا", "tap Word0", "tap Key_س", "tap Key_ی", "tap Key_ب");
        Game.Do("tap CheckBtn");
        Assert.Contains("1\n", Game.Do("tap CheckBtn"));

        // LoadTest reads only the account that just saved the entry.
        Scenes.LoadTestIds = new[] { Manager.Instance.AccountNumber() };
        Game.Start(scene: "LoadTest");
        Assert.Contains("1- " + NBidi.NBidi.LogicalToVisual("با") + ": " + NBidi.NBidi.LogicalToVisual("سیب") + ", ", Game.Log.ToString());
    }
}
