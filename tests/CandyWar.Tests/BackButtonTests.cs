/*
 * Check the back key in two ways: once through the host process with typed commands, and once for
 * each vendor quit flow in-process. In the in-process case the engine is reset by hand before and
 * after, since the class does not derive from InProcess.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Fancy.Android.ThirdParty;
using UnityEngine;
using Xunit;

namespace CandyWar.Tests
{
    public class BackButtonTests
    {
        [Fact]
        public void TwoPressesInTheGameQuitAndPressesFarApartOnlyToast()
        {
            using (var host = new Host())
            {
                // Two quick escapes in the game give one toast and then a quit, so the later
                // screen command is never echoed.
                var output = host.Run("wait 6", "key escape", "key escape", "screen");
                Assert.Contains("Scene loaded: 2 Game", output);
                Assert.Single(Regex.Matches(output, @"\[Toast\] "));
                Assert.Contains("Application.Quit", output);
                Assert.DoesNotContain("> screen", output);

                // When the presses are three seconds apart, each one only toasts and the host
                // keeps running.
                output = host.Run("wait 6", "key escape", "wait 3", "key escape", "screen");
                Assert.Equal(2, Regex.Matches(output, @"\[Toast\] ").Count);
                Assert.DoesNotContain("Application.Quit", output);
                Assert.Contains("> screen", output);
            }
        }

        [Theory]
        [InlineData(typeof(QuitAppOppo), "[Oppo] exit dialog")]
        [InlineData(typeof(QuitAppVivo), "[Vivo] exit dialog")]
        public void VendorExitQuitsOnEscapeThroughItsSdk(Type flow, string dialog)
        {
            var log = new List<string>();
            Action<LogType, string> onLog = (t, s) => log.Add(s);
            Engine.Reset();
            Debug.onLog += onLog;
            try
            {
                var quit = (IQuitApp)Activator.CreateInstance(flow);
                // Without a key press an update does not quit; after Escape the next update quits
                // and the vendor's dialog has been logged.
                quit.HandleMonoUpdate();
                Assert.False(Application.quitRequested);
                Input.PressKey(KeyCode.Escape);
                quit.HandleMonoUpdate();
                Assert.True(Application.quitRequested);
                Assert.Contains(log, l => l.StartsWith(dialog));
            }
            finally
            {
                Debug.onLog -= onLog;
                Engine.Reset();
            }
        }
    }
}
