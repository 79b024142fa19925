/*
 * Plays Anger Management 2 from launch through GameRun, one Fact for each part of the game, each
 * run in a process of its own. Scripts move as a player does, with keys and virtual pads, and read
 * or set Game1's fields by name. They check the screen by counting colours in captured regions. A
 * few steps call Game1's methods directly, and ToMenu and ToGame are the shared paths to the menu
 * and to a running round.
 */
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace AngerManagement2.Tests
{
    /// <summary>The jobs of Anger Management 2 (shared/jobs.md), one test each, played through Game1.</summary>
    public class JobTests
    {
        [Fact]
        public void StartLoadsEverythingBlinksPressStartAndEnterOpensTheMenu()
        {
            GameRun.Play(g => Start(g));
        }

        static IEnumerable Start(GameRun g)
        {
            // These asserts run at the script's first step, after the game's first Update: a 1280
            // by 800 back buffer, still on the intro.
            Assert.Equal(1280, g.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(800, g.GraphicsDevice.PresentationParameters.BackBufferHeight);
            Assert.Equal("Intro", g.State);
            yield return g.Until(() => g.Get<bool>("EverythingLoaded"));
            // Thirty captures are thirty frames in a row. If 5 to 25 of them have over 20 red
            // pixels in the strip, the prompt blinks.
            int shown = 0;
            for (int frame = 0; frame < 30; frame++)
            {
                yield return g.Capture(new Rectangle(500, 600, 200, 30));
                if (g.Count(Color.Red) > 20)
                    shown++;
            }
            Assert.InRange(shown, 5, 25);
            yield return g.Press(Keys.Enter);
            // The transition starts at once on Enter. The state turns to Menu while the transition
            // is still running.
            Assert.True(g.Get<bool>("TransitionActive"));
            yield return g.Until(() => g.State == "Menu");
            Assert.True(g.Get<bool>("TransitionActive"));
            yield return g.Until(() => !g.Get<bool>("TransitionActive"));
            // Two frames after the transition, the menu music is playing.
            yield return 2;
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }

        [Fact]
        public void MenuSelectionMovesAndWrapsAndTheSelectedOptionIsWhite()
        {
            GameRun.Play(g => Menu(g));
        }

        static IEnumerable Menu(GameRun g)
        {
            yield return g.ToMenu();
            // Six options, so the selected index runs from 0 to 5.
            Assert.Equal(6, g.Get<List<Game1.MenuOption>>("MainMenuOptions").Count);
            yield return g.Capture(new Rectangle(200, 400, 500, 30));
            // The strip holds the first option, and over 50 white pixels show that it is selected.
            Assert.True(g.Count(Color.White) > 50);
            yield return g.Press(Keys.Up);
            // Up from 0 wraps to 5, Down from 5 wraps back to 0, and another Down gives 1.
            Assert.Equal(5, g.Get<int>("MainMenuSelectedIndex"));
            yield return g.Press(Keys.Down);
            Assert.Equal(0, g.Get<int>("MainMenuSelectedIndex"));
            yield return g.Press(Keys.Down);
            Assert.Equal(1, g.Get<int>("MainMenuSelectedIndex"));
            yield return g.Capture(new Rectangle(200, 400, 500, 30));
            // The first option is now unselected: the strip has no white and over 50 red pixels.
            Assert.Equal(0, g.Count(Color.White));
            Assert.True(g.Count(Color.Red) > 50);
        }

        [Fact]
        public void AngerMeterFollowsTheArrowStopsAtThreeQuartersInTrialAndBGoesBack()
        {
            GameRun.Play(g => AngerMeter(g));
        }

        static IEnumerable AngerMeter(GameRun g)
        {
            yield return g.ToMenu();
            yield return g.Choose(0);
            yield return g.Until(() => g.State == "AngerMeter" && !g.Get<bool>("TransitionActive"));
            // Right held for 120 frames raises the meter until it stops at 0.75, within 0.005, at
            // anger level 3. Guide.IsTrialMode is true as each process starts.
            yield return g.Press(Keys.Right, 120);
            Assert.InRange(g.Get<float>("currentVib"), 0.745f, 0.755f);
            Assert.Equal(3, g.Get<int>("AngerLevel"));
            yield return g.Capture(new Rectangle(0, 0, 100, 100));
            Assert.True(g.Count(new Color(255, 200, 0)) > 9000);
            // Left held for 60 frames lowers the meter to between 0.4 and 0.5, level 2.
            yield return g.Press(Keys.Left, 60);
            Assert.InRange(g.Get<float>("currentVib"), 0.4f, 0.5f);
            Assert.Equal(2, g.Get<int>("AngerLevel"));
            // B leaves the meter for the menu.
            yield return g.Press(Keys.B);
            yield return g.Until(() => g.State == "Menu" && !g.Get<bool>("TransitionActive"));
        }

        [Fact]
        public void PlayTurnsThrustsFiresAndTheTimerRunsDown()
        {
            GameRun.Play(g => Play(g));
        }

        static IEnumerable Play(GameRun g)
        {
            yield return g.ToGame();
            // Every rock is stopped and lined up at Y 200, starting at X 200 and 400 apart, so
            // none moves during the checks.
            List<Rock> rocks = g.Get<List<Rock>>("Rocks");
            for (int i = 0; i < rocks.Count; i++)
            {
                rocks[i].Position = new Vector2(200 + 400 * i, 200);
                rocks[i].Velocity = Vector2.Zero;
            }
            Ship ship = g.Get<List<Ship>>("Ships")[0];
            ship.Velocity = Vector2.Zero;
            // The timer before the ship acts; it must have fallen by the end.
            int time = g.Get<int>("TimeRemaining");
            Assert.Equal(0, ship.Rotation);
            // Right held for 5 frames turns the ship past 0.4 without giving it any speed.
            yield return g.Press(Keys.Right, 5);
            Assert.True(ship.Rotation > 0.4f);
            Assert.Equal(0, ship.Velocity.Length());
            // Up is held with no release for ten frames. The ship gains speed, the first particle
            // emitter is active and the first thrust sound is playing.
            g.Down(Keys.Up);
            yield return 10;
            Assert.True(ship.Velocity.Length() > 0.1f);
            Assert.True(g.Get<ParticleEffects.ParticleEmitter[]>("emitter")[0].Active);
            Assert.Equal(SoundState.Playing, g.Get<SoundEffectInstance[]>("ShipThrust")[0].State);
            // Up is let go before Space, which fires one shot.
            g.Up(Keys.Up);
            yield return g.Press(Keys.Space);
            Assert.Single((IList)g.Get<object>("Shots"));
            Assert.True(g.Get<int>("TimeRemaining") < time);
        }

        [Fact]
        public void ClearingTheRocksWinsRunningOutOfTimeLosesEnterPlaysAgainAndBGoesBack()
        {
            GameRun.Play(g => RoundEnd(g));
        }

        static IEnumerable RoundEnd(GameRun g)
        {
            yield return g.ToGame();
            // With no rocks left, two frames later the round pauses on the Win screen.
            g.Get<List<Rock>>("Rocks").Clear();
            yield return 2;
            Assert.True(g.Get<bool>("Paused"));
            Assert.Equal("Win", g.Get<object>("currentPauseState").ToString());
            yield return g.Capture(new Rectangle(0, 0, 100, 100));
            Assert.True(g.Count(new Color(0, 150, 0)) > 9000);
            // Enter starts a new round with three rocks again.
            yield return g.Press(Keys.Enter);
            Assert.False(g.Get<bool>("Paused"));
            Assert.Equal(3, g.Get<List<Rock>>("Rocks").Count);
            // With the timer at 0, two frames later the round is lost.
            g.Set("TimeRemaining", 0);
            yield return 2;
            Assert.Equal("Lose", g.Get<object>("currentPauseState").ToString());
            yield return g.Capture(new Rectangle(0, 0, 100, 100));
            Assert.True(g.Count(new Color(150, 0, 0)) > 9000);
            // B leaves the lost round for the menu.
            yield return g.Press(Keys.B);
            yield return g.Until(() => g.State == "Menu" && !g.Get<bool>("TransitionActive"));
        }

        [Fact]
        public void PadStartPausesTheRoundEnterResumesAndBGoesBackToTheMenu()
        {
            GameRun.Play(g => Pause(g));
        }

        static IEnumerable Pause(GameRun g)
        {
            // The only pad attached is PlayerIndex.One, and its Start pauses the running round.
            GameRun.Pad pad = g.AttachPad();
            yield return g.Until(() => GamePad.GetState(PlayerIndex.One).IsConnected);
            yield return g.ToGame();
            yield return pad.Press(GameRun.Pad.Start);
            Assert.True(g.Get<bool>("Paused"));
            Assert.Equal("Pause", g.Get<object>("currentPauseState").ToString());
            yield return g.Capture(new Rectangle(0, 0, 100, 100));
            Assert.True(g.Count(new Color(90, 90, 90)) > 9000);
            yield return g.Press(Keys.Enter);
            Assert.False(g.Get<bool>("Paused"));
            // Once the round is paused again, B leaves it for the menu.
            yield return pad.Press(GameRun.Pad.Start);
            yield return g.Press(Keys.B);
            yield return g.Until(() => g.State == "Menu" && !g.Get<bool>("TransitionActive"));
        }

        [Fact]
        public void SecondPadFoundStartsATwoShipRoundWithFourLivesAndHalfTheTimeAndTouchingShipsBounce()
        {
            GameRun.Play(g => TwoPlayers(g));
        }

        static IEnumerable TwoPlayers(GameRun g)
        {
            // Two pads are attached, so the second is PlayerIndex.Two.
            g.AttachPad();
            GameRun.Pad second = g.AttachPad();
            yield return g.Until(() => GamePad.GetState(PlayerIndex.Two).IsConnected);
            yield return g.ToMenu();
            // Option 1 opens the search for a second player: find2Player is on and the waiting
            // screen shows.
            yield return g.Choose(1);
            Assert.True(g.Get<bool>("find2Player"));
            yield return g.Capture(new Rectangle(0, 0, 100, 100));
            Assert.True(g.Count(new Color(0, 100, 100)) > 9000);
            // Start on the second pad records it as the second player and moves on to the meter.
            yield return second.Press(GameRun.Pad.Start);
            Assert.True(g.Get<bool>("MultiPlayer"));
            Assert.Equal(PlayerIndex.Two, g.Get<PlayerIndex>("secondPlayerIndex"));
            yield return g.Until(() => g.State == "AngerMeter" && !g.Get<bool>("TransitionActive"));
            yield return g.Press(Keys.Enter);
            yield return g.Until(() => g.State == "Game" && !g.Get<bool>("TransitionActive"));
            // The round has two ships, four lives and half of 7000 − 200 × AngerLevel, in integer
            // division. With AngerLevel 3, TimeMultiplier is (7000 − 600) / 2 = 3200.
            yield return g.Press(Keys.Enter);
            Assert.Equal(2, g.Get<List<Ship>>("Ships").Count);
            Assert.Equal(4, g.Get<int>("Lives"));
            Assert.Equal((7000 - g.Get<int>("AngerLevel") * 200) / 2, g.Get<int>("TimeMultiplier"));

            // With the rocks gone, the ships are placed 20 apart at Y 400, moving toward each
            // other at 1. One UpdateShips call makes them bounce, so each X velocity changes sign.
            List<Ship> ships = g.Get<List<Ship>>("Ships");
            g.Get<List<Rock>>("Rocks").Clear();
            ships[0].Position = new Vector2(600, 400);
            ships[0].Velocity = new Vector2(1, 0);
            ships[1].Position = new Vector2(620, 400);
            ships[1].Velocity = new Vector2(-1, 0);
            g.Call("UpdateShips");
            Assert.True(ships[0].Velocity.X < 0 && ships[1].Velocity.X > 0);
        }

        [Fact]
        public void CreditsFlashTheScareImageOnceAndEnterGoesBack()
        {
            GameRun.Play(g => Credits(g));
        }

        static IEnumerable Credits(GameRun g)
        {
            yield return g.ToMenu();
            // Option 2 opens the credits.
            yield return g.Choose(2);
            yield return g.Until(() => g.State == "Credits" && !g.Get<bool>("TransitionActive"));
            yield return g.Capture(new Rectangle(0, 0, 100, 100));
            Assert.True(g.Count(new Color(30, 70, 30)) > 9000);
            // The count is checked each frame. At 10, the corner must be nearly all (255, 150,
            // 200), and once the count drops below 0 none of that colour may remain.
            yield return g.Until(() => g.Get<int>("CreditScareCount") == 10);
            yield return g.Capture(new Rectangle(0, 0, 100, 100));
            Assert.True(g.Count(new Color(255, 150, 200)) > 9000);
            yield return g.Until(() => g.Get<int>("CreditScareCount") < 0);
            yield return g.Capture(new Rectangle(0, 0, 100, 100));
            Assert.Equal(0, g.Count(new Color(255, 150, 200)));
            // Enter leaves the credits for the menu.
            yield return g.Press(Keys.Enter);
            yield return g.Until(() => g.State == "Menu" && !g.Get<bool>("TransitionActive"));
        }

        [Fact]
        public void MusicOptionTurnsTheMusicUpUntilTheMenuIsEnteredAgain()
        {
            GameRun.Play(g => Music(g));
        }

        static IEnumerable Music(GameRun g)
        {
            yield return g.ToMenu();
            // The option is fetched before it is chosen and is read twice. The asserts expect this
            // same object's Text to change, first on choosing it and again when the menu is
            // entered anew.
            Game1.MenuOption option = g.Get<List<Game1.MenuOption>>("MainMenuOptions")[3];
            yield return g.Choose(3);
            // Choosing the option sets full volume and the text that offers to turn the music off.
            Assert.Equal(1f, MediaPlayer.Volume);
            Assert.Equal("Turn Off Crappy Music (Sucker)", option.Text);
            // Up from option 3 selects 2, the credits, so the menu can be left and entered again.
            yield return g.Keys(Keys.Up, Keys.Enter);
            yield return g.Until(() => g.State == "Credits" && !g.Get<bool>("TransitionActive"));
            yield return g.Press(Keys.Enter);
            yield return g.Until(() => g.State == "Menu" && !g.Get<bool>("TransitionActive"));
            // Back on the menu, the volume is down to 0.4 and the text is back.
            yield return 2;
            Assert.Equal("Turn Off Crappy Music", option.Text);
            Assert.Equal(0.4f, MediaPlayer.Volume);
        }

        [Fact]
        public void ExitShowsTheTrialQuitScreenBGoesBackAndEnterEndsTheGameAndItsLoader()
        {
            // exits: true requires the game to end before its script does. LoaderStopped then
            // checks the intro loader thread.
            GameRun.Play(g => Exit(g), exits: true, afterRun: LoaderStopped);
        }

        static void LoaderStopped(GameRun game)
        {
            // A task added to IntroThread after the game has ended must not run within 200 ms.
            // ManagedThread.Run returns once Killed is set, so no later task is taken.
            bool ran = false;
            game.Get<Lotus.Threading.ManagedThread>("IntroThread").AddTask(new Lotus.Threading.ThreadTask(() => ran = true));
            System.Threading.Thread.Sleep(200);
            Assert.False(ran);
        }

        static IEnumerable Exit(GameRun g)
        {
            yield return g.ToMenu();
            // Option 5 opens the quit screen, with ExitMode on. B closes it, and Enter, with
            // option 5 still selected, opens it again.
            yield return g.Choose(5);
            Assert.True(g.Get<bool>("ExitMode"));
            yield return g.Press(Keys.B);
            Assert.False(g.Get<bool>("ExitMode"));
            yield return g.Press(Keys.Enter);
            yield return g.Capture(new Rectangle(0, 0, 100, 100));
            Assert.True(g.Count(new Color(140, 60, 140)) > 9000);
            // Enter here ends the game. The 100-frame wait must not run out, since Play was told
            // the game exits by itself.
            yield return g.Press(Keys.Enter);
            yield return 100;
        }

        [Fact]
        public void BuyOnTheQuitScreenShowsTheSignInNoticeUnlessSignedIn()
        {
            GameRun.Play(g => Buy(g));
        }

        static IEnumerable Buy(GameRun g)
        {
            GameRun.Pad pad = g.AttachPad();
            yield return g.Until(() => GamePad.GetState(PlayerIndex.One).IsConnected);
            yield return g.ToMenu();
            // On the quit screen, pad X with nobody signed in shows the notice. The 200 by 100
            // region is 20000 pixels, and over 19000 must be near (0, 120, 0).
            yield return g.Choose(5);
            yield return pad.Press(GameRun.Pad.X);
            Assert.True(g.Get<bool>("DisplaySignInNotification"));
            yield return g.Capture(new Rectangle(540, 350, 200, 100));
            Assert.True(g.Count(new Color(0, 120, 0)) > 19000);
            // The notice clears by itself.
            yield return g.Until(() => !g.Get<bool>("DisplaySignInNotification"));
            // Gamer.SignedInGamers is static, but each test has a process of its own, so a gamer
            // added here reaches no other test.
            Gamer.SignedInGamers.Add(new SignedInGamer { PlayerIndex = PlayerIndex.One, IsSignedInToLive = true });
            // With pad One's gamer signed in to LIVE, X shows no notice and the quit screen stays.
            yield return pad.Press(GameRun.Pad.X);
            Assert.False(g.Get<bool>("DisplaySignInNotification"));
            Assert.True(g.Get<bool>("ExitMode"));
        }

        [Fact]
        public void TellAFriendShowsTheSignInNoticeUnlessSignedIn()
        {
            GameRun.Play(g => TellAFriend(g));
        }

        static IEnumerable TellAFriend(GameRun g)
        {
            GameRun.Pad pad = g.AttachPad();
            yield return g.Until(() => GamePad.GetState(PlayerIndex.One).IsConnected);
            yield return g.ToMenu();
            // On the main menu, pad Y with pad One's gamer signed in to LIVE shows no notice.
            Gamer.SignedInGamers.Add(new SignedInGamer { PlayerIndex = PlayerIndex.One, IsSignedInToLive = true });
            yield return pad.Press(GameRun.Pad.Y);
            Assert.False(g.Get<bool>("DisplaySignInNotification"));
            // With the list emptied, the same press shows the notice.
            Gamer.SignedInGamers.Clear();
            yield return pad.Press(GameRun.Pad.Y);
            Assert.True(g.Get<bool>("DisplaySignInNotification"));
        }
    }
}
