/*
 * Checks the start menu's global stats feed against a local game server, and the analytics calls
 * GameStats makes in a release build. Only the host reset is shared between the tests. The stats
 * test registers the scenes itself, inside the server's using block.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// J28 the global stats feed and J33 telemetry.
public class ServicesTests
{
    public ServicesTests()
    {
        Host.Reset();
    }

    [Fact]
    public void StatsFeedShowsTheServersNumbersAndAdvancesThemOnTheClock()
    {
        // GameServer answers the feed's request with this dash-separated string until it is
        // disposed.
        using (GameServer server = new GameServer("1000-0-2000-86400-300-0-700-0"))
        {
            GameScenes.Register();
            PlayerSteps.AfterIntro("01a_Start");
            TextMeshProUGUI[] texts = Object.FindObjectsOfType<GlobalStatsFeedSlot>().Select(s => s.GetComponent<TextMeshProUGUI>()).ToArray();

            var seen = new System.Collections.Generic.HashSet<string>();
            string saved = null;
            // Steps at most 1800 frames (30 seconds at 60 frames a second), gathering every text
            // shown, and stops as soon as a slot shows the civilians-saved line.
            for (int frame = 0; frame < 60 * 30 && saved == null; frame++)
            {
                Host.Step();
                seen.UnionWith(texts.Select(t => t.text));
                saved = texts.Select(t => t.text).FirstOrDefault(t => t.Contains("civilians saved"));
            }
            Assert.Equal("/api/stats", server.RequestedPath);
            Assert.Contains("70% of bombs defused worldwide", seen);
            Assert.Contains("1000 civilian casualties worldwide", seen);
            Host.Run(2.5f);

            // 2.5 seconds later the same line shows a larger number, so the count moves on with
            // the clock, not only with the server's answer.
            string later = texts.Select(t => t.text).First(t => t.Contains("civilians saved"));
            Assert.True(Number(later) > Number(saved), saved + " then " + later);
        }
    }

    /// <summary>
    /// Takes the first run of digits, so "1234 civilians saved" gives 1234; text with no digit
    /// makes int.Parse throw.
    /// </summary>
    static int Number(string text) { return int.Parse(Regex.Match(text, @"\d+").Value); }

    [Fact]
    public void EventsReachAnalyticsInReleaseBuildsToo()
    {
        // Release mode: the events must still reach Analytics, and no GameStats line may be
        // logged.
        Host.DebugBuild = false;

        GameStats.SendCustomEvent("coverRemoved");
        GameStats.SendCustomEvent("gameEnded", new System.Collections.Generic.Dictionary<string, object> { { "userQuit", true } });

        Assert.True(Host.Logged("Analytics.CustomEvent coverRemoved"));
        Assert.True(Host.Logged("Analytics.CustomEvent gameEnded {userQuit=True}"));
        Assert.False(Host.Logged("GameStats"));
        // With no remote settings given, the review prompt flag reads false.
        Assert.False(ServerGameConfig.GetBool("REVIEW_ASK_ENABLED"));
    }
}
