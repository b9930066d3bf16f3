using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Escape.Tests
{
    /// <summary>
    /// Each test starts as the start does: an empty PlayerPrefs store (in memory), an unpaid store, the
    /// persistent ad objects and the settings pulled from the shipped server data.
    /// </summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            IAPSystem.SetPaidForTest(false);
            Play.Game.Boot(null);
        }

        /// <summary>The scene's live manager.</summary>
        protected static GameManager Manager { get { return GameManager.Instance; } }

        /// <summary>Fails when an exception was logged by a message, a coroutine or a handler.</summary>
        protected static void NoErrors()
        {
            var errors = EngineHost.Output.Where(l => Regex.IsMatch(l, @"^\w*Exception: ")).ToList();
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
    }
}
