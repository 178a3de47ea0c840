/*
 * Checks menu-scene behaviour: the splash screen's data wipe, drifting background flares, the
 * Sound singleton, the music crossfade, the FPS label and the elastic press on the Play button.
 * Picks replaces UnityEngine.Random.source so the music's random clip choices follow a script;
 * each call to Next returns the next scripted value, and running past the end throws.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MenuJobTests
    {
        class Picks : System.Random
        {
            readonly int[] picks;
            int n;

            public Picks(params int[] picks) => this.picks = picks;

            /// <summary>
            /// The bounds are ignored; the scripted value is returned as it is.
            /// </summary>
            public override int Next(int min, int max) => picks[n++];
        }

        [Fact]
        public void SplashClearDataWipesPrefsAndQuits()
        {
            Play.Start(null);
            PlayerPrefs.SetInt("CurrentChapter", 2);
            Play.Do("click ClearData");
            Assert.Empty(PlayerPrefs.All());
            Assert.True(Play.Printed("quit"));
        }

        [Fact]
        public void FlaresDriftAndBounceOffTheWalls()
        {
            Play.Start("SelectChapter");
            Play.Do("wait 0.1");
            GameObject[] flares = Engine.AllObjects().Where(g => g.name == "BGFlare(Clone)").ToArray();
            Assert.InRange(flares.Length, 5, 7);
            Vector3[] from = flares.Select(f => f.transform.position).ToArray();
            Rigidbody2D body = flares[0].GetComponent<Rigidbody2D>();
            // A flare placed near the top-right wall and moving at (1,1) has its velocity flipped
            // on both axes within half a second. The other flares keep drifting, and their scales
            // lie in 0.3–0.7.
            flares[0].transform.position = new Vector3(3.5f, 6.5f);
            body.velocity = new Vector2(1, 1);
            Play.Do("wait 0.5");
            Assert.Equal(new Vector2(-1, -1), body.velocity);
            for (int i = 1; i < flares.Length; i++)
            {
                Assert.NotEqual(from[i], flares[i].transform.position);
            }
            Assert.InRange(flares[1].transform.localScale.x, 0.3f, 0.7f);
        }

        [Fact]
        public void SoundPlaysEachClipAndOnlyTheFirstSoundSurvives()
        {
            Play.Start("SelectChapter");
            Play.Do("wait 0.1");
            Sound sound = Sound.instance;
            // Moves, death and completion play in call order; after a trip to
            // Chapter01SelectPuzzle and back, sliding SliderNext plays the crank clip.
            sound.PlayerMovement();
            sound.PlayerDeath();
            sound.PuzzleComplete();
            Play.Do("click Play", "wait 1");
            Assert.Equal("Chapter01SelectPuzzle", SceneManager.GetActiveScene().name);
            Play.Do("click Back", "wait 1", "slide SliderNext 100");
            Assert.Equal(new[] { "move", "death", "complete", "crank" }, Play.Output.Where(l => l.StartsWith("audio: ") && !l.Contains("music")).Take(4).Select(l => l.Substring(7)));
            // After the scene loads, exactly one Sound object exists, and it is the first
            // instance.
            Assert.Same(sound, Engine.AllObjects().Single(g => g.name == "Sound").GetComponent<Sound>());
        }

        [Fact]
        public void MusicCrossfadesEveryMinuteToAnotherClip()
        {
            Play.Start("SelectChapter");
            Play.Do("wait 0.1");
            Play.Find("Flares").SetActive(false);
            AudioSource[] players = Play.Find("Music").GetComponents<AudioSource>();
            Assert.Equal(0.6f, players[0].volume);
            // Clip names end in a digit from 1 to 3, so "music2" gives index 1.
            int first = players[0].clip.name[5] - '1';
            // The first two picks repeat the playing clip and the third differs, so after 60
            // seconds the second player plays music number first+2. Repeats of the playing clip
            // are drawn again.
            UnityEngine.Random.source = new Picks(first, first, (first + 1) % 3);
            Play.Do("wait 60");
            Assert.True(players[1].isPlaying);
            Assert.Equal("music" + ((first + 1) % 3 + 1), players[1].clip.name);
            // After 15.1 seconds the crossfade is over: the first player has stopped and the
            // second is at 0.6.
            Play.Do("wait 15.1");
            Assert.False(players[0].isPlaying);
            Assert.Equal(0.6f, players[1].volume, 3);
            // The stopped player's old clip may come back; only the playing one is left out.
            UnityEngine.Random.source = new Picks((first + 1) % 3, first, (first + 2) % 3);
            // A minute after the first switch, the rejected first pick was the playing clip, so
            // the second pick, the old clip, goes to player 0.
            Play.Do("wait 45");
            Assert.Equal("music" + (first + 1), players[0].clip.name);
        }

        [Fact]
        public void FpsShowsTheFrameRate()
        {
            Play.Start("SelectChapter");
            Play.Do("wait 0.1");
            // At the harness frame rate the label reads "60 FPS".
            Assert.Equal("60 FPS", Play.Find("FPS").GetComponent<TMP_Text>().text);
        }

        [Fact]
        public void PlayButtonPressIgnoresASecondPressUntilTheElasticReleaseEnds()
        {
            Play.Start("SelectChapter");
            Play.Do("wait 0.1");
            Transform button = Play.Find("Play").transform;
            ButtonPress press = button.GetComponent<ButtonPress>();
            // Pointer down shrinks the button to 0.9 within 0.2 seconds. A second press during the
            // elastic release is ignored, so the scale overshoots above 1 and settles at one.
            press.OnPointerDown(null);
            Play.Do("wait 0.2");
            Assert.Equal(0.9f, button.localScale.x, 3);
            press.OnPointerUp(null);
            press.OnPointerDown(null);
            Play.Do("wait 0.1");
            Assert.True(button.localScale.x > 1);
            Play.Do("wait 0.6");
            Assert.Equal(Vector3.one, button.localScale);
        }
    }
}
