/*
 * Plays Anger Management 1, the Pong game inside Game1 that the fifth main menu option opens,
 * through GameRun. Each Fact runs one script in a process of its own. The first scripts travel as
 * a player does, with keys and virtual pads, and check Game1's A1-prefixed fields and the colours
 * of captured screen regions. The later ones put the ball and paddles in place, call Game1's A1
 * methods directly and check the exact positions and speeds those methods give. ToA1Menu is the
 * shared path from launch to A1's menu.
 */
using System.Collections;
using System.Collections.Generic;
using GT2Anger;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace AngerManagement2.Tests
{
    /// <summary>Anger Management 1 inside Anger Management 2: its jobs, then the Pong rules they rest on.</summary>
    public class A1Tests
    {
        /// <summary>
        /// A1ActiveUpdate is read as an int, and these are the positions of GameHooks' values: Menu
        /// 0, Arcade 2, Credits 4 and Game 5.
        /// </summary>
        const int Menu = 0, Arcade = 2, Credits = 4, Game = 5;

        [Fact]
        public void A1IntroLoadsBlinksPressStartAndEnterExplodesIntoItsMenu()
        {
            // Play runs this test again in a child process, and the script below runs there inside
            // the game.
            GameRun.Play(g => Intro(g));
        }

        static IEnumerable Intro(GameRun g)
        {
            yield return g.ToMenu();
            // The option four places below the top starts Anger Management 1, which sets
            // Anger1Active at once.
            yield return g.Choose(4);
            Assert.True(g.Get<bool>("Anger1Active"));
            // By the time the intro reaches state 3, A1EverythingLoaded must already be true.
            yield return g.Until(() => g.Get<int>("A1IntroState") == 3);
            Assert.True(g.Get<bool>("A1EverythingLoaded"));
            // Each Capture takes one frame, so 45 captures sample 45 frames in a row. A count of 5
            // to 40 frames with over 20 red pixels in the strip means the prompt both showed and
            // hid; a steady or missing prompt fails.
            int shown = 0;
            for (int frame = 0; frame < 45; frame++)
            {
                yield return g.Capture(new Rectangle(730, 320, 150, 40));
                if (g.Count(Color.Red) > 20)
                    shown++;
            }
            Assert.InRange(shown, 5, 40);
            yield return g.Press(Keys.Enter);
            // Enter switches A1 to its menu at once, and a closing transition plays before the
            // menu appears.
            Assert.Equal(Menu, g.Get<int>("A1ActiveUpdate"));
            yield return g.Until(() => g.Get<bool>("A1CloseTransition"));
            yield return g.Capture(new Rectangle(0, 0, 100, 100));
            // While the closing transition is on, over 9000 of the 10000 captured pixels must be
            // near (255, 140, 0).
            Assert.True(g.Count(new Color(255, 140, 0)) > 9000);
            yield return g.Until(() => g.Get<bool>("A1TransitionDone"));
            yield return 2;
            // Four items, as many as Selections has: ONE, TWO, HIGH_SCORES and QUIT.
            Assert.Equal(4, g.Get<List<string>>("A1MenuItems").Count);
            // MediaPlayer is static, so this reads the music state the game itself set.
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }

        [Fact]
        public void A1SoloSetsTheLevelPlaysPongWinsAgainPausesAndReturnsToItsMenu()
        {
            GameRun.Play(g => Solo(g));
        }

        static IEnumerable Solo(GameRun g)
        {
            yield return g.ToA1Menu();
            // The first item is selected on arrival, so Enter opens the Arcade screen.
            yield return g.Press(Keys.Enter);
            Assert.Equal(Arcade, g.Get<int>("A1ActiveUpdate"));
            yield return g.Until(() => g.Get<bool>("A1TransitionDone"));
            // Up is held for 200 frames, longer than the level needs to rise, and the level ends
            // at 0.75, within 0.005.
            yield return g.Press(Keys.Up, 200);
            Assert.InRange(g.Get<float>("A1currentVib"), 0.745f, 0.755f);
            yield return g.Press(Keys.Enter);
            Assert.Equal(Game, g.Get<int>("A1ActiveUpdate"));
            yield return g.Until(() => g.Get<bool>("A1TransitionDone"));
            yield return g.Capture(new Rectangle(590, 350, 100, 100));
            Assert.True(g.Count(new Color(0, 80, 160)) > 9000);
            // This Enter starts play and turns A1Active on.
            yield return g.Press(Keys.Enter);
            Assert.True(g.Get<bool>("A1Active"));
            // Point is a struct, so start keeps this position while the Ball goes on moving.
            Point start = g.Get<Ball>("A1ball").pos;
            yield return 5;
            Assert.NotEqual(start, g.Get<Ball>("A1ball").pos);
            // Score 9 plus one point for side 1 makes ten, a win. Within two frames the win shows
            // and play stops.
            g.Set("A1score", 9);
            g.Call("A1UpdateScore", 1);
            yield return 2;
            Assert.True(g.Get<bool>("A1Win"));
            Assert.False(g.Get<bool>("A1Active"));
            // LeftShift clears the win and zeroes the score, and Enter then starts a new game.
            yield return g.Press(Keys.LeftShift);
            Assert.False(g.Get<bool>("A1Win"));
            Assert.Equal(0, g.Get<int>("A1score"));
            yield return g.Press(Keys.Enter);
            Assert.True(g.Get<bool>("A1Active"));
            // While the game is paused, five frames leave the ball where it was.
            yield return g.Press(Keys.P);
            Assert.True(g.Get<bool>("A1Pause"));
            Point paused = g.Get<Ball>("A1ball").pos;
            yield return 5;
            Assert.Equal(paused, g.Get<Ball>("A1ball").pos);
            // Enter from the pause returns to A1's menu.
            yield return g.Press(Keys.Enter);
            Assert.Equal(Menu, g.Get<int>("A1ActiveUpdate"));
            yield return g.Until(() => g.Get<bool>("A1TransitionDone"));
        }

        [Fact]
        public void A1DualWaitsForASecondPadThenOpensTheLevelMeter()
        {
            GameRun.Play(g => Dual(g));
        }

        static IEnumerable Dual(GameRun g)
        {
            // The first pad attached is reported as PlayerIndex.One, so the second is the one
            // GamePad reports as PlayerIndex.Two.
            g.AttachPad();
            GameRun.Pad second = g.AttachPad();
            yield return g.Until(() => GamePad.GetState(PlayerIndex.Two).IsConnected);
            yield return g.ToA1Menu();
            // Down then Enter picks TWO, the second item. This sets A1numplayers to 2 before any
            // second player has joined.
            yield return g.Keys(Keys.Down, Keys.Enter);
            Assert.Equal(2, g.Get<int>("A1numplayers"));
            int shown = 0;
            for (int frame = 0; frame < 45; frame++)
            {
                // Over 45 frames, the block near (200, 200, 0) must fill the region in some frames
                // and not in others, so the waiting screen blinks.
                yield return g.Capture(new Rectangle(502, 275, 100, 100));
                if (g.Count(new Color(200, 200, 0)) > 9000)
                    shown++;
            }
            Assert.InRange(shown, 5, 40);
            // Start on the second pad records that pad as the second player and moves on to the
            // Arcade screen.
            yield return second.Press(GameRun.Pad.Start);
            Assert.True(g.Get<bool>("A1player2Found"));
            Assert.Equal(PlayerIndex.Two, g.Get<PlayerIndex>("A1secondPlayerIndex"));
            Assert.Equal(Arcade, g.Get<int>("A1ActiveUpdate"));
        }

        [Fact]
        public void A1CreditsShowAndSpaceGoesBackToItsMenu()
        {
            GameRun.Play(g => A1Credits(g));
        }

        static IEnumerable A1Credits(GameRun g)
        {
            yield return g.ToA1Menu();
            // Two Downs and then Enter choose the third item, which opens Credits.
            yield return g.Keys(Keys.Down, Keys.Down, Keys.Enter);
            Assert.Equal(Credits, g.Get<int>("A1ActiveUpdate"));
            yield return g.Until(() => g.Get<bool>("A1TransitionDone"));
            yield return g.Capture(new Rectangle(0, 0, 100, 100));
            Assert.True(g.Count(new Color(60, 60, 20)) > 9000);
            // Space, not Enter, leaves these credits.
            yield return g.Press(Keys.Space);
            Assert.Equal(Menu, g.Get<int>("A1ActiveUpdate"));
        }

        [Fact]
        public void A1QuitScreenYReturnsToTheAngerManagement2Menu()
        {
            GameRun.Play(g => Quit(g));
        }

        static IEnumerable Quit(GameRun g)
        {
            yield return g.ToA1Menu();
            // Up from the first item wraps to the last, QUIT, which opens a quit screen rather
            // than leaving at once.
            yield return g.Keys(Keys.Up, Keys.Enter);
            Assert.True(g.Get<bool>("A1QuitScreen"));
            yield return g.Capture(new Rectangle(590, 350, 100, 100));
            Assert.True(g.Count(new Color(120, 0, 60)) > 9000);
            // Y confirms the quit. A1 closes, Game1 is back on its own menu and the music is still
            // playing.
            yield return g.Press(Keys.Y);
            Assert.False(g.Get<bool>("Anger1Active"));
            Assert.Equal("Menu", g.State);
            yield return g.Capture(new Rectangle(0, 0, 100, 100));
            Assert.True(g.Count(new Color(30, 30, 70)) > 9000);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }

        [Fact]
        public void A1FirstBuyRequestInTrialShowsTheSignInNotice()
        {
            GameRun.Play(g => Buy(g));
        }

        static IEnumerable Buy(GameRun g)
        {
            // Each process starts with Guide.IsTrialMode true and nobody in Gamer.SignedInGamers,
            // so pad X on the Arcade screen shows the sign-in notice.
            GameRun.Pad pad = g.AttachPad();
            yield return g.Until(() => GamePad.GetState(PlayerIndex.One).IsConnected);
            yield return g.ToA1Menu();
            // Enter on the first item opens the Arcade screen, where X is pressed.
            yield return g.Press(Keys.Enter);
            yield return g.Until(() => g.Get<bool>("A1TransitionDone"));
            yield return pad.Press(GameRun.Pad.X);
            Assert.True(g.Get<bool>("A1DisplaySignInNotification"));
            yield return g.Capture(new Rectangle(590, 350, 100, 100));
            Assert.True(g.Count(new Color(0, 160, 60)) > 9000);
        }

        [Fact]
        public void A1ComputerPaddleFollowsTheBallPaddlesKeepTheirMarginsAndTheBallBounces()
        {
            GameRun.Play(g => Paddles(g));
        }

        static IEnumerable Paddles(GameRun g)
        {
            yield return g.ToA1Menu();
            // True is passed here, where paddle 2 is moved by the game itself; the two-pad test
            // below passes false. Both paddles start at Y 200.
            g.Call("A1ResetGame", true);
            Paddle computer = g.Get<Paddle>("A1paddle2");
            Ball ball = g.Get<Ball>("A1ball");
            // With the ball far below, one UpdatePaddles call moves the computer paddle 4 down,
            // from 200 to 204. With the ball above, the next call moves it 4 back up to 200.
            ball.pos.Y = 600;
            g.Call("A1UpdatePaddles");
            Assert.Equal(204, computer.pos.Y);
            ball.pos.Y = 100;
            g.Call("A1UpdatePaddles");
            Assert.Equal(200, computer.pos.Y);

            // Out-of-range paddles are pulled back. The player's Y of 50 rises to the top limit of
            // 120, and the computer's Y of 700 ends at the bottom limit, 800 − 150 − 120 = 530.
            g.Get<Paddle>("A1paddle1").pos.Y = 50;
            computer.pos.Y = 700;
            g.Call("A1UpdatePaddles");
            Assert.Equal(120, g.Get<Paddle>("A1paddle1").pos.Y);
            Assert.Equal(800 - 150 - 120, computer.pos.Y);

            // Moving down at 3 from Y 700, past the bottom bound, the ball turns its vertical
            // speed to −3, and its Y is set to 800 − 122 − 25 = 653.
            ball.pos = new Point(600, 700);
            ball.v_speed = 3;
            g.Call("A1UpdateBall");
            Assert.Equal(-3, ball.v_speed);
            Assert.Equal(800 - 122 - 25, ball.pos.Y);
            // Moving up at −3 from Y 100, above the top bound, the ball turns its vertical speed
            // to +3, and its Y is set to 122.
            ball.pos.Y = 100;
            g.Call("A1UpdateBall");
            Assert.Equal(3, ball.v_speed);
            Assert.Equal(122, ball.pos.Y);
        }

        [Fact]
        public void A1MissedBallScoresForTheOtherSideAndTenPointsEndTheGame()
        {
            GameRun.Play(g => Scoring(g));
        }

        static IEnumerable Scoring(GameRun g)
        {
            yield return g.ToA1Menu();
            g.Call("A1ResetGame", true);
            Ball ball = g.Get<Ball>("A1ball");
            // Paddle 1 is at Y 200, so a ball at X 220 and at the paddle's Y + 10, moving left,
            // meets it. The horizontal speed turns positive and nobody scores.
            ball.pos = new Point(220, g.Get<Paddle>("A1paddle1").pos.Y + 10);
            ball.h_speed = -4;
            g.Call("A1CheckCollisions");
            Assert.True(ball.h_speed > 0);
            Assert.Equal(0, g.Get<int>("A1score2"));

            // At Y 600, far below paddle 1, the ball goes past. Side 2 scores and a new ball is
            // served from (600, 285).
            ball.pos = new Point(220, 600);
            ball.h_speed = -4;
            g.Call("A1CheckCollisions");
            Assert.Equal(1, g.Get<int>("A1score2"));
            Assert.Equal(new Point(600, 285), g.Get<Ball>("A1ball").pos);

            // The ball is fetched again, since after a point the field may hold a different Ball.
            ball = g.Get<Ball>("A1ball");
            // Past the computer paddle on the right, the point goes to side 1.
            ball.pos = new Point(1030, 600);
            ball.h_speed = 4;
            g.Call("A1CheckCollisions");
            Assert.Equal(1, g.Get<int>("A1score"));

            // Score 9 plus one point ends the game. The tenth point for side 1 is a win, and the
            // tenth for side 2 is game over.
            g.Set("A1score", 9);
            g.Call("A1UpdateScore", 1);
            Assert.True(g.Get<bool>("A1Win"));
            g.Set("A1score2", 9);
            g.Call("A1UpdateScore", 2);
            Assert.True(g.Get<bool>("A1gameOver"));
        }

        [Fact]
        public void A1AngerReversesHidesSpeedsAndSlowsAPaddleUntilItIsReset()
        {
            GameRun.Play(g => Anger(g));
        }

        static IEnumerable Anger(GameRun g)
        {
            yield return g.ToA1Menu();
            // Level 1 reverses the player's paddle, turning speed 5 into −5.
            g.Call("A1ResetGame", true);
            Paddle player = g.Get<Paddle>("A1paddle1");
            g.Call("A1UpdateAnger", 1, 1);
            Assert.Equal(-5, player.speed);
            // Level 2 restores the direction but hides the paddle. Level 3 shows it again at speed
            // 15, and level 5 slows it to 2.
            g.Call("A1UpdateAnger", 2, 1);
            Assert.Equal(5, player.speed);
            Assert.False(g.Get<bool>("A1showPaddle1"));
            g.Call("A1UpdateAnger", 3, 1);
            Assert.Equal(15, player.speed);
            Assert.True(g.Get<bool>("A1showPaddle1"));
            g.Call("A1UpdateAnger", 5, 1);
            Assert.Equal(2, player.speed);
            // A1resetPaddle restores speed 5. The computer paddle's own speed is 4, which level 1
            // reverses to −4.
            g.Call("A1resetPaddle", 1);
            Assert.Equal(5, player.speed);
            g.Call("A1UpdateAnger", 1, 2);
            Assert.Equal(-4, g.Get<Paddle>("A1paddle2").speed);
            g.Call("A1resetPaddle", 2);
            Assert.Equal(4, g.Get<Paddle>("A1paddle2").speed);
        }

        [Fact]
        public void A1ReversedSecondPaddleMovesTheOtherWay()
        {
            GameRun.Play(g => Reversed(g));
        }

        static IEnumerable Reversed(GameRun g)
        {
            g.AttachPad();
            GameRun.Pad second = g.AttachPad();
            yield return g.Until(() => GamePad.GetState(PlayerIndex.Two).IsConnected);
            yield return g.ToA1Menu();
            // These fields are set directly: two players, the second on pad Two. The reset with
            // false makes paddle 2 follow that pad.
            g.Set("A1numplayers", 2);
            g.Set("A1secondPlayerIndex", PlayerIndex.Two);
            g.Call("A1ResetGame", false);
            // Level 1 on paddle 2 reverses its direction.
            g.Call("A1UpdateAnger", 1, 2);
            Paddle paddle = g.Get<Paddle>("A1paddle2");
            // With D-pad up held on the second pad, one UpdatePaddles call moves paddle 2 from 200
            // down to 205. Paddle 1, which has no input, stays at 200.
            second.Down(GameRun.Pad.DPadUp);
            yield return 2;
            g.Call("A1UpdatePaddles");
            Assert.Equal(205, paddle.pos.Y);
            Assert.Equal(200, g.Get<Paddle>("A1paddle1").pos.Y);
        }
    }
}
