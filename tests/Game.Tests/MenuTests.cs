using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void SplashPreloadsSelectChapterAndSwitchesAfterTheFade()
        {
            Play.Start(null);
            Assert.Contains("fb: ActivateApp", Play.Output);
            Play.Do("wait 2.5");
            Assert.Equal("Splash", SceneManager.GetActiveScene().name);
            Play.Do("wait 0.5");
            Assert.Equal("SelectChapter", SceneManager.GetActiveScene().name);
        }
    }
}
