using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace AngerManagement2.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsEverythingBlinksPressStartAndEnterOpensTheMenu()
        {
            GameRun.Play(g => Script(g));
        }

        static IEnumerable Script(GameRun g)
        {
            Assert.Equal(1280, g.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(800, g.GraphicsDevice.PresentationParameters.BackBufferHeight);
            Assert.Equal("Intro", g.State);
            yield return g.Until(() => g.Get<bool>("EverythingLoaded"));
            int shown = 0;
            for (int frame = 0; frame < 30; frame++)
            {
                yield return g.Capture(new Rectangle(500, 600, 200, 30));
                if (g.Count(Color.Red) > 20)
                    shown++;
            }
            Assert.InRange(shown, 5, 25);
            yield return g.Press(Keys.Enter);
            Assert.True(g.Get<bool>("TransitionActive"));
            yield return g.Until(() => g.State == "Menu");
            Assert.True(g.Get<bool>("TransitionActive"));
            yield return g.Until(() => !g.Get<bool>("TransitionActive"));
            yield return 2;
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }
    }
}
