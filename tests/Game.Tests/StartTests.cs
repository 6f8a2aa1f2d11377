using System.IO;
using System.Xml.Linq;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void FirstStartWritesDefaultsLoadsThePackageAndQuitsCleanly()
        {
            UnityHost.SystemLanguage = SystemLanguage.English;

            this.StartGame();

            var settings = XDocument.Load(this.SettingsFile).Root.Elements()
                .ToDictionary(e => (string)e.Attribute("key"), e => (string)e.Attribute("value"));
            Assert.Equal("en_us", settings["Language"]);
            Assert.Equal("0.5", settings["VolumeMusic"]);
            Assert.Equal("Windowed", settings["ScreenMode"]);
            Assert.True(GameInitialization.IsRequiresLanguageSelection);
            Assert.Equal("en_us", Global.Localization.CurrentLanguageXmlDefinition.LanguageID);
            Assert.NotNull(Global.VirtualFileSystemProvider.GetFile("data/languages/en_us.xml"));
            Assert.NotNull(Object.FindObjectOfType<Main>());
            Assert.Equal("CoroutineManager", GlobalSingleton<CoroutineManager>.Instance.name);
            Assert.Equal("DinocideMusicManager", DinocideMusicManager.Instance.name);

            UnityHost.SendToAll("OnApplicationQuit");

            Assert.Empty(UnityHost.Exceptions);
            Assert.ThrowsAny<System.Exception>(() => Global.VirtualFileSystemProvider.LoadFileContent("data/languages/en_us.xml"));
        }
    }
}
