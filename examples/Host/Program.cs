// The host's part, not the game: what Unity does at start-up. It creates the scene object that
// carries Main (whose Awake runs GameInitialization.InitGame), runs frames for a few seconds of game
// time through the Unity stand-in, sends OnApplicationQuit, and prints what the game produced.
using System;
using System.IO;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using Assets.BelnoFen.Scripts;
using UnityEngine;
using GameMain = Assets.BelnoFen.Scripts.UI.Main;

namespace Host
{
    internal static class Program
    {
        private static void Main()
        {
            new GameObject("Main").AddComponent<GameMain>();
            UnityHost.Seconds(3f);

            var settingsPath = PathHelper.GetAbsolutePathAtDynamicData("Settings.xml");
            Console.WriteLine("Settings file: " + settingsPath);
            Console.WriteLine(File.Exists(settingsPath) ? File.ReadAllText(settingsPath) : "(not written)");

            var language = Global.Localization.CurrentLanguageXmlDefinition;
            Console.WriteLine("Language: " + (language != null ? language.LanguageID + " (" + language.Title + ")" : "(none)"));

            var provider = Global.VirtualFileSystemProvider;
            Console.WriteLine(provider != null
                                  ? "Core package: " + provider.CurrentCoreModFilepath + ", " + provider.FindFiles(string.Empty).Length + " files"
                                  : "Core package: (not loaded)");

            UnityHost.SendToAll("OnApplicationQuit");
            Console.WriteLine("Quit.");
        }
    }
}
