/*
 * Runs a 1280x800 game with two separate modes in one Game subclass: a wrapped-arena rock shooter
 * with intro, menu, anger meter, credits and slide transitions, and an embedded paddle game whose
 * fields and methods carry the A1 prefix. LoadContent loads the intro synchronously and queues
 * every other asset on a background ManagedThread, and the intro ignores input until that loader
 * sets EverythingLoaded. While Anger1Active is false, Update and Draw dispatch on
 * CurrentGameState, and screen changes go through ActivateTransition, which swaps the state only
 * when the sliding texture covers the screen. While Anger1Active is true, Update dispatches on
 * A1ActiveUpdate and the A1 methods both update and render, so Draw only calls the base class.
 * Most timers are counters decremented once per update, so they measure frames rather than elapsed
 * time.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ParticleEffects;
using NashRevenge.DXUT.Core;
using GameTraining360;
using Lotus.Threading;
using GT2Anger;

namespace AngerManagement2
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>

    public class Game1 : Microsoft.Xna.Framework.Game
    {

        /// <summary>
        /// Created in the constructor with a 1280x800 preferred back buffer; the anger meter
        /// screens place the arrow from these preferred sizes rather than from the viewport.
        /// </summary>
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Registered as a game component in the constructor; the Gamer and Guide calls used by the
        /// sign-in notice, the compose message and the marketplace go through gamer services.
        /// </summary>
        GamerServicesComponent GamerServices;

        #region Game Variables
        private Texture2D Rock3;
        private Texture2D Rock2;
        private Texture2D Rock1;
        private Texture2D Border;
        private SpriteFont spriteFont;
        private Texture2D Ship;
        private Texture2D HealthBar;

        private Texture2D FrenchFryText;
        /// <summary>
        /// Camera for the 3D head; LoadHead gives it the viewport, projection, position and
        /// rotation, and DrawModelFBXLighted reads its view and projection matrices.
        /// </summary>
        private NashRevenge.Camera HeadCam;
        private Viewport defaultViewport;
        private Matrix projectionMatrix;
        private Matrix HeadMatrix;
        private Model Head;
        /// <summary>
        /// Falling fries spawned near FryPos by AddFry, advanced by UpdateFries and removed once
        /// their LifeTime goes negative.
        /// </summary>
        private List<FrenchFry> FrenchFrys = new List<FrenchFry>();
        private Vector2 FryPos = new Vector2(200, 270);

        /// <summary>
        /// Text in the speech bubble; DrawActualGame sizes the bubble and shifts the text from its
        /// length, and GetNewHelpString replaces it at random intervals.
        /// </summary>
        private string HelpString = "Good Luck";
        /// <summary>
        /// Frames left before UpdateHelpString swaps the text; it starts at 0, so the first
        /// unpaused frame already picks a new line, and afterwards it is reset to 100 to 199.
        /// </summary>
        private int HelpStringCount = 0;

        /// <summary>
        /// Camera rotation angles in radians, combined X then Y then Z into HeadCam's rotation by
        /// LoadHead and UpdateMoveCam; each step is 0.1 and values are kept within plus or minus
        /// two pi.
        /// </summary>
        private float AngleX = 0.2f;
        private float AngleY = 3.1f;
        private float AngleZ = 0.0f;
        /// <summary>
        /// Target head rotations derived from ship 0's position in UpdateHead; HeadZ keeps its
        /// initial value in this class and is applied as a fixed Z rotation.
        /// </summary>
        private float HeadX = 0.0f;
        private float HeadY = 0.0f;
        private float HeadZ = 0.0f;

        /// <summary>
        /// Smoothed head angles that chase HeadX and HeadY by 5 percent of the remaining gap each
        /// frame, so the head turns with lag instead of snapping to the ship.
        /// </summary>
        private float AHeadX = 0.0f;
        private float AHeadY = 0.0f;

        /// <summary>
        /// Running score; each destroyed rock adds 100 to 149 plus a fraction below 1, and
        /// ResetGame sets it back to 0.
        /// </summary>
        private double Score = 0;

        /// <summary>
        /// Shared life pool for all ships: ResetGame sets 2 for one player or 4 for two, each ship
        /// death takes one, and UpdateGame ends the round when it drops below 0.
        /// </summary>
        private int Lives;
        /// <summary>
        /// Set once UpdateEmitter has built the emitters; the ParticleEmitter constructor takes a
        /// GameTime, which only Update supplies, so creation cannot happen in LoadContent.
        /// </summary>
        private bool bInitialized;
        /// <summary>
        /// Written last by the background loader; the intro shows its prompt and accepts input only
        /// once it is true.
        /// </summary>
        private bool EverythingLoaded = false;

        private List<Shot> Shots = new List<Shot>();
        private List<Rock> Rocks = new List<Rock>();
        private Vector2 TempVelo = Vector2.Zero;
        private int NumRocksToAdd = 0;
        /// <summary>
        /// Difficulty from 0 to 5 chosen on the anger meter; ResetGame shortens the round by 200
        /// frames per level and UpdateShips enables one more random disruption per level. The
        /// initial 6 applies until the meter first runs.
        /// </summary>
        private int AngerLevel = 6;
        /// <summary>
        /// Frames the score colour stays white after a rock is destroyed; set to 10 by UpdateRocks
        /// and counted down by UpdateColor.
        /// </summary>
        private int ScoreColorCount = 0;
        /// <summary>
        /// When true, Update and Draw hand the whole frame to the A1 paddle game; set by main menu
        /// option 4 and cleared by A1Quit.
        /// </summary>
        private bool Anger1Active = false;
        /// <summary>
        /// One thrust particle emitter per ship, indexed like Ships, so the arena supports at most
        /// two ships.
        /// </summary>
        private ParticleEmitter[] emitter = new ParticleEmitter[2];
        /// <summary>
        /// Index 0 is the first player's ship and index 1, present only in multiplayer, the second;
        /// UpdateHead and ProcessInput read Ships[0] without checking the count.
        /// </summary>
        private List<Ship> Ships = new List<Ship>();

        /// <summary>
        /// Fixed pools of explosion animations; the Add*Explosion methods reuse the first finished
        /// instance, so an explosion is dropped when every instance in its pool is still playing.
        /// </summary>
        private List<MovieInstance> BulletExplosions = new List<MovieInstance>();
        private List<MovieInstance> RockExplosions = new List<MovieInstance>();
        private List<MovieInstance> ShipExplosions = new List<MovieInstance>();
        private Texture2D BulletExplosion;
        private Texture2D RockExplosion;
        private Texture2D ShipExplosion;

        /// <summary>
        /// Shared generator for rocks, fries, help lines, anger events, teleports, credits timing
        /// and jitter on the anger meter.
        /// </summary>
        private Random RockRand = new Random();

        /// <summary>
        /// Scratch sign for RockSpeed, held as a field but only meaningful within one call.
        /// </summary>
        private float sign;
        private int Level = 1;
        /// <summary>
        /// Length of a round in frames; ResetGame derives it from AngerLevel and the player count,
        /// and UpdatePotatoPos and DrawActualGame express TimeRemaining as a fraction of it.
        /// </summary>
        private int TimeMultiplier = 7000;
        /// <summary>
        /// Colour channels from 0 to 1 that UpdateColor walks up and down one channel at a time to
        /// produce VariableColor.
        /// </summary>
        private float R = 0;
        private float G = 0;
        private float B = 0;
        private bool colorUp = false;

        /// <summary>
        /// Cycling clear colour for the non-A1 screens and its per-channel complement, which tints
        /// the shots.
        /// </summary>
        private Color VariableColor;
        private Color InverseVariableColor;

        private Color ScoreColor = Color.Black;

        /// <summary>
        /// Current and previous keyboard states; Update copies the current into the previous before
        /// polling, which lets CheckInput(Keys) report a key only on the frame it goes down.
        /// </summary>
        KeyboardState KS;
        KeyboardState LKS;
        /// <summary>
        /// Pad states for firstPlayerIndex and, in multiplayer only, secondPlayerIndex, each paired
        /// with last frame's state for edge detection.
        /// </summary>
        GamePadState GS;
        GamePadState LGS;
        GamePadState GS2;
        GamePadState LGS2;

        /// <summary>
        /// The pad that pressed Start on the intro, and in multiplayer the different pad that
        /// pressed Start while the menu searched for a second player.
        /// </summary>
        PlayerIndex firstPlayerIndex;
        PlayerIndex secondPlayerIndex;

        SoundEffect ShootSound;
        SoundEffect HitRockSound;
        SoundEffect RockExplode;
        SoundEffect YouExplode;
        SoundEffect Lose;
        SoundEffect Win;
        SoundEffect ShipHitRock;
        SoundEffect Thrust;

        /// <summary>
        /// Looping thrust sound per ship; LoadSounds starts and immediately pauses each so
        /// GetShipInput can Resume it from the Paused state.
        /// </summary>
        SoundEffectInstance[] ShipThrust = new SoundEffectInstance[2];

        float GamePlayVolume = 0.4f;

        Texture2D WinScreen;
        Texture2D LoseScreen;
        Texture2D PauseScreen;
        Texture2D HowToPlay;
        Texture2D LincolnBody;
        Texture2D Background;
        Texture2D Potato;
        Texture2D Filter;


        Song YankeeDoodle;
        private Texture2D SpeechBubble;

        /// <summary>
        /// While true the arena stops simulating and DrawActualGame overlays the screen chosen by
        /// currentPauseState.
        /// </summary>
        bool Paused = false;
        bool MultiPlayer = false;
        /// <summary>
        /// Top-level screens of the non-A1 part; Update and Draw switch on CurrentGameState, and
        /// only UpdateTransition assigns it.
        /// </summary>
        private enum GameState
        {
            Intro,
            Menu,
            AngerMeter,
            Credits,
            Game
        }

        /// <summary>
        /// Which overlay the paused arena shows and which buttons UpdateActualGame accepts for it.
        /// </summary>
        public enum PauseState
        {
            HowToPlay,
            Win,
            Lose,
            Pause
        }

        GameState CurrentGameState = GameState.Intro;
        PauseState currentPauseState = PauseState.HowToPlay;
        /// <summary>
        /// Set by UpdateTransition when the Game screen is entered so the next UpdateActualGame
        /// starts the music, the how-to-play overlay and the emitters.
        /// </summary>
        bool PlayGameFirstRun = false;
        /// <summary>
        /// Cleared on the first game frame so the how-to-play overlay accepts A or Enter only from
        /// the next paused frame on.
        /// </summary>
        bool OkCheckInput = true;
        /// <summary>
        /// Rotation origin of the ship sprite in texture pixels.
        /// </summary>
        Vector2 ShipOffset = new Vector2(36, 15);
        /// <summary>
        /// Offset of the potato sprite, moved down from 0 to 77 pixels as the round's time runs
        /// out.
        /// </summary>
        Vector2 PotatoPos;

        #region Anger Meter Variables
        Texture2D AngerMeterBackground;
        Texture2D AngerMeterTrialBackground;
        Texture2D AngerArrow;
        Texture2D LincolnJaw;
        /// <summary>
        /// Meter value from 0 to 1, used as rumble strength on both motors and mapped to arrow
        /// angle, sound pitch and AngerLevel.
        /// </summary>
        float currentVib = 0;
        /// <summary>
        /// Blink counter for the low-time text: it cycles 30 down to 0, and the text is black for
        /// 15 of every 31 frames.
        /// </summary>
        int ColorCount = 0;
        float ArrowRotation = 0f;
        float OOpitch;
        /// <summary>
        /// Random sign, -1 or 1, chosen each meter frame to jitter the jaw and arrow in either
        /// direction.
        /// </summary>
        int minusVal = 0;
        SoundEffectInstance OOinst;
        SoundEffect OO;
        /// <summary>
        /// Makes the next meter frame set the value to 0.5; UpdateTransition sets it again when the
        /// meter screen is left.
        /// </summary>
        bool AngerMeterFirstRun = true;
        /// <summary>
        /// Blink counter for the trial overlay while the meter is below the trial cap, on the same
        /// 31-frame cycle as the other blinks.
        /// </summary>
        int TrialCount = 0;
        #endregion
        #region Intro Variables
        private Texture2D IntroScreen;
        #endregion
        #region MainMenu Variables
        private Texture2D MenuBackground;
        /// <summary>
        /// Blink counter for the intro prompt: reloaded to 30 after passing 0, with the prompt
        /// drawn for values 0 to 14, so it shows 15 of every 31 frames.
        /// </summary>
        private int StartCount = 0;
        private Song MainMenuTheme;
        /// <summary>
        /// Background loader constructed with argument 3; LoadContent queues LoadEverythingElse on
        /// it and Quit kills it before exiting.
        /// </summary>
        ManagedThread IntroThread = new ManagedThread(3);
        /// <summary>
        /// When true the menu shows the quit confirmation and only A, B and, in trial mode, X are
        /// handled.
        /// </summary>
        bool ExitMode = false;
        List<MenuOption> MainMenuOptions = new List<MenuOption>();
        /// <summary>
        /// Highlighted option; up and down wrap around both ends of MainMenuOptions.
        /// </summary>
        int MainMenuSelectedIndex = 0;
        SoundEffect MenuClick;
        SoundEffect MenuSelect;
        /// <summary>
        /// Toggled by the two-player option; while true the menu overlays the search screen and
        /// waits for a Start press from a pad other than firstPlayerIndex.
        /// </summary>
        bool find2Player = false;
        Texture2D QuitScreenTrial;
        Texture2D QuitScreen;
        Texture2D find2PlayerScreen;
        bool MainMenuFirstRun = true;
        /// <summary>
        /// Volume for menu clicks and selects, also used on the meter screen.
        /// </summary>
        float ButtonVolume = 0.2f;
        Color MainMenuColor = Color.Red;
        Color MainMenuSelectedColor = Color.White;
        /// <summary>
        /// Label for menu option 3 before and after it is chosen; UpdateMenu puts the first back
        /// whenever the menu is entered.
        /// </summary>
        string MusicMenuOption;
        string MusicMenuOtherOption;
        #endregion
        #region BuyScreen Variables
        Texture2D SignInNotification;
        /// <summary>
        /// Sign-in notice shared by the menu and meter screens; DrawBuyScreen shows it while
        /// signInCount counts down from 120, then clears the flag and restores the count.
        /// </summary>
        bool DisplaySignInNotification = false;
        int signInCount = 120;
        #endregion
        #region Credits variables
        Texture2D CreditsScreen;
        Texture2D CreditsScareScreen;
        /// <summary>
        /// Frames until the credits scare picture; set once to 200 to 299 by LoadCredits and
        /// counted down by UpdateCredits.
        /// </summary>
        int CreditScareCount = 0;
        #endregion
        #region Transition Variables
        /// <summary>
        /// Slide transition state: ActivateTransition records the target and starts TransitionX at
        /// -1700, UpdateTransition moves it 20 pixels per frame and swaps screens when it reaches
        /// -260, and the slide ends once it passes 1700.
        /// </summary>
        GameState TransitionNextState;
        Texture2D TransitionTexture;
        bool TransitionActive = false;
        float TransitionX = -1280;
        #endregion

        /// <summary>
        /// Frames left in the round, counted down by UpdateGame from TimeMultiplier; the round is
        /// lost when it goes below 0.
        /// </summary>
        int TimeRemaining = 0;
        /// <summary>
        /// Rebuilt by UpdateLivesString whenever Lives changes.
        /// </summary>
        string LivesString = "";
        #endregion End Variables

        #region Anger 1 Variables

        private const int A1AngerOffset = 0;

        #region Anger 1 Pong Variables
        Texture2D A1t_paddle1;
        Texture2D A1t_paddle2;
        Texture2D A1t_ball;
        Texture2D A1t_background;
        Paddle A1paddle1;
        Paddle A1paddle2;
        Ball A1ball;
        SpriteBatch A1spriteBatch;
        SpriteFont A1spriteFont;
        GamePadState A1currentState;
        GamePadState A1currentState2;
        GamePadState A1lastState;
        GamePadState A1lastState2;
        KeyboardState A1currentKState;
        KeyboardState A1lastKState;
        #endregion

        Random A1rand = new Random();
        bool A1switchVspeed1 = false;
        bool A1switchHspeed1 = false;
        bool A1switchVspeed2 = false;
        bool A1switchHspeed2 = false;
        bool A1showPaddle2 = true;
        bool A1showPaddle1 = true;
        bool A1evolved = false;

        int A1arcadeMenuSelection = 0;
        bool A1Cont = false;
        bool A1VarDiff = false;
        Texture2D[] A1LevelInfo = new Texture2D[11];

        /// <summary>
        /// Selects the A1 screen that Update runs; compared against GameHooks values, starts at 1,
        /// and A1Quit sets it back to GameHooks.Intro.
        /// </summary>
        int A1ActiveUpdate = 1;
        int A1menuSelection = 0;
        int A1Difficulty = 3;

        /// <summary>
        /// Player count for the paddle game, 1 or 2; with 1 the right paddle is steered by
        /// A1UpdatePaddles and A1CheckInput reads only the first pad.
        /// </summary>
        int A1numplayers = 1;
        Texture2D A1LoadingScreen;
        Texture2D A1BlackBackground;
        Texture2D A1InfoBackground;
        Texture2D A1ZXBAnimation;
        Texture2D A1HowToPlay;
        Texture2D A1BackText;
        Texture2D A1BackBackText;
        Texture2D A1NormalModeU;
        Texture2D A1NormalModeS;
        Texture2D A1ContinuousModeU;
        Texture2D A1ContinuousModeS;
        Texture2D A1VarDiffU;
        Texture2D A1VarDiffS;
        Texture2D A1Glass;
        Texture2D A1ColorBackground;
        Texture2D A1WhiteBackground;
        Texture2D A1CreditScreen;
        Texture2D A1background;
        Texture2D A1background2;
        Texture2D A1MenuBackground;
        Texture2D A1MenuBackBackground;
        Texture2D A1ButtonInfo;
        Texture2D A1ScoreBackBoard;
        Texture2D A1GameOverTexture;
        Texture2D A1SuccessBar;
        Texture2D A1SuccessMeter;
        Texture2D A1WinTexture;
        Texture2D A1ActiveSpriteSheet;
        Texture2D A1PauseMenu;
        Texture2D A1SignInNotification;
        A1MovieInstance A1LoadingMovie;

        Song A1IntroTheme;
        Song A1MenuTheme;
        Song A1CreditTheme;

        SoundEffect A1LogoFX;
        SoundEffect A1Hit;
        SoundEffect A1Miss;
        SoundEffect A1MenuMove;
        SoundEffect A1MenuSelect;
        int A1activeState = (int)AC1State.Intro;
        int A1activeState2 = (int)AC1State.Intro;
        float A1timeElapsed = 0;
        int A1levelTime = 0;
        bool A1InfoDone = false;
        int A1score;
        int A1score2;

        #region Anger 1 Intro Variables
        /// <summary>
        /// Phase of A1UpdateIntro: 1 loads the A1 assets and waits 11 frames, then 3 shows the
        /// blinking prompt and waits for Start; 0 and 2 draw only the empty batch.
        /// </summary>
        int A1IntroState = 1;
        float A1imageZoom = 0f;
        Vector2 A1logoPos = new Vector2(800, 400);
        bool A1introThemeStarted = false;
        bool A1startShowing = true;
        /// <summary>
        /// Blink timer for the A1 start prompts; when it drops below 0 the prompt toggles and it is
        /// reloaded from A1startShowingCountValue, so the first phase lasts 11 frames and each
        /// later one 21.
        /// </summary>
        int A1startShowingCount = 10;
        int A1startShowingCountValue = 20;
        int A1doneCount = 0;
        bool A1player2Found = false;
        #endregion

        #region Anger 1 Game Variables
        Random A1RandomNumber = new Random();
        Random A1RandomNumber2 = new Random();
        bool A1ObjectDisplayed = false;
        bool A1DisplayExplosion = false;
        bool A1DisplayScore = false;
        bool A1LoadingLevel = false;
        bool A1Active = false;
        Texture2D A1spriteSheet;
        bool A1DisplayCountDown = true;
        int A1countDownCount = 3;
        int A1countDownTimer = 20;
        int A1countDownTimerCount = 20;
        int A1speed = 0;
        /// <summary>
        /// Difficulty for the paddle game: A1UpdateArcadeScreen sets it from 0 to 8 from the arrow,
        /// and A1DetermineAnger uses it for both the chance and the range of disruptions.
        /// </summary>
        int A1level = 1;
        int A1speedCount = 0;
        int A1freqSeed = 150;
        bool A1gameOver = false;
        bool A1Win = false;
        int A1successNum = 0;
        /// <summary>
        /// Sky clear colour channels for the paddle game, walked by A1UpdateColor and restarted at
        /// 1, 1, 0 by A1ResetColor.
        /// </summary>
        float A1R = 0;
        float A1G = 0;
        float A1B = 0;
        bool A1colorUp = true;
        Color A1VariableColor = Color.White;
        /// <summary>
        /// Transition handshake: A1ActivateTransition clears both, A1DrawTransition sets
        /// A1CloseTransition once the explosion movie is halfway and A1TransitionDone when it has
        /// finished, and callers draw the next screen under the movie only after the halfway point.
        /// </summary>
        bool A1TransitionDone = true;
        bool A1CloseTransition = false;
        bool A1QuitScreen = false;
        float A1MenuVolume = 0.7f;

        GamerServicesComponent A1GamerServices;
        Texture2D A1QuitScreenImage;

        bool A1Pause = false;

        int A1displayScore = 0;

        bool A1player1Found = false;
        #endregion

        #region Anger 1 Level Variables
        Color A1SkyColorSelection = Color.White;
        Texture2D A1FirstBackground;
        Texture2D A1logo;
        Texture2D A1LoadingText;
        Texture2D A1PressStart2;
        /// <summary>
        /// Extra content managers over the same root as Content; in this class only A1IntroContent
        /// loads anything, the info background used by the A1 intro.
        /// </summary>
        ContentManager A1ActiveContent;
        ContentManager A1IntroContent;
        /// <summary>
        /// Sun and moon start below the 800-pixel screen and are moved by A1UpdatePlanets;
        /// A1ResetColor puts them back here.
        /// </summary>
        Vector2 A1SunPos = new Vector2(400, 800);
        Vector2 A1MoonPos = new Vector2(400, 800);
        Texture2D A1MountainBackground;
        Texture2D A1Moon;
        Texture2D A1Ball1;
        Texture2D A1Sun;
        /// <summary>
        /// Cloud limit and spawn odds picked by A1UpdateBackground from the score difference; for
        /// seeds above 2 a cloud spawns with chance 1 in A1cloudSeed per frame while fewer than
        /// A1maxClouds exist.
        /// </summary>
        int A1maxClouds = 5;
        int A1cloudSeed = 10;
        GamePadState A1gamePadState;
        KeyboardState A1kState;
        SoundEffect A1Pong1;
        SoundEffect A1Pong2;
        int A1solarCount = 0;
        Song A1GenericTechnoSong;
        SoundEffect A1HitFX;
        SoundEffect A1MissFX;
        List<Texture2D> A1CloudTxt = new List<Texture2D>();
        bool A1loadingFinished = false;
        int A1numLevels = 10;
        /// <summary>
        /// Seven sky colours from black to light blue, filled in Initialize and indexed by the
        /// clamped score difference in A1UpdateBackground.
        /// </summary>
        Color[] A1skyColor = new Color[7];
        Texture2D A1Arrow;
        Texture2D A1TrialLSBackground;
        Texture2D A1LSBackground;
        int A1waitCount = 30;
        A1MovieInstance A1TransitionMovie;
        SoundEffect A1ExplosionSound;
        SoundEffect A1ExplosionSound2;
        int A1transSpeed = 15;
        SoundEffect A1OO;
        SoundEffectInstance A1OOinst;
        PlayerIndex A1firstPlayerIndex;
        PlayerIndex A1secondPlayerIndex;
        bool A1DisplaySignInNotification = false;
        /// <summary>
        /// Clouds on screen, added by A1UpdateClouds and removed once wholly past the left edge.
        /// </summary>
        List<A1Cloud> A1Clouds = new List<A1Cloud>();

        bool A1menuUp = false;
        bool A1MenuFirstRun = true;
        bool A1FirstRun = true;

        float A1currentVib = 0;
        /// <summary>
        /// Frames until the left thumbstick may move the A1 menu again; each move sets it to 5.
        /// </summary>
        int A1menuCount = 0;
        List<string> A1MenuItems = new List<string>();
        int A1signInCount = 120;
        float A1ArrowRotation = 0;
        int A1minusVal = 0;
        float A1OOpitch;
        GamePadState A1gamePadState2;
        float A1LincolnHeadRotation = 0f;
        Texture2D A1LincolnHead;

        /// <summary>
        /// Frames until A1resetPaddle undoes a timed disruption on paddle 1 or 2; the reset fires
        /// only when the count hits exactly 0, and untimed disruptions leave it counting down below
        /// 0.
        /// </summary>
        int A1angerCount = 0;
        int A1angerCount2 = 0;
        /// <summary>
        /// Speed of the computer-steered right paddle in one-player games; two-player games use 5.
        /// </summary>
        int A1Paddle2Speed = 4;
        bool A1RotateRight = false;
        bool A1EverythingLoaded = false;
        #endregion

        #region HighScore Variables
        int A1colorCount1 = 0;
        int A1sunState = 0;
        int A1moonState = 0;
        #endregion

        #region Transition Variables
        bool A1TransitionFirstRun = true;
        #endregion

        #endregion

        /// <summary>
        /// Sprite particle for the falling fries: each Update moves it, spins it and counts down
        /// its lifetime, and UpdateFries removes it once LifeTime goes below 0.
        /// </summary>
        private class FrenchFry
        {
            public Vector2 Pos;
            public float Rotation;
            public Vector2 Velocity;
            public int LifeTime;
            public bool Negative;

            /// <summary>
            /// Starts falling at 7.5 pixels per frame with 80 frames of life; negative picks the
            /// spin direction.
            /// </summary>
            public FrenchFry(Vector2 pos, float InitialRotation, bool negative)
            {
                Pos = pos;
                Negative = negative;
                Rotation = InitialRotation;
                Velocity = new Vector2(0f, 7.5f);
                LifeTime = 80;
            }

            /// <summary>
            /// LifeTime is tested before it is decremented, so the extra 1-pixel leftward drift
            /// applies while it is 80 to 71, the first 10 updates. After 81 updates LifeTime is -1
            /// and the fry has fallen about 607 pixels. Rotation changes 0.05 per update and wraps
            /// at plus or minus two pi.
            /// </summary>
            public void Update()
            {
                Pos += Velocity;

                if (LifeTime > 70)
                {
                    Pos.X -= 1f;
                }

                LifeTime--;
                if (!Negative)
                {
                    Rotation += 0.05f;
                    if (Rotation > MathHelper.TwoPi)
                    {
                        Rotation -= MathHelper.TwoPi;
                    }
                }
                else
                {
                    Rotation -= 0.05f;
                    if (Rotation < -MathHelper.TwoPi)
                    {
                        Rotation += MathHelper.TwoPi;
                    }
                }
            }
        }

        /// <summary>
        /// Projectile with position, velocity and a 100-frame life; UpdateShots moves, wraps and
        /// removes it, and a rock hit sets LifeTime to 0 so the next UpdateShots takes it out.
        /// </summary>
        private class Shot
        {
            public Vector2 Position;
            public Vector2 Velocity;
            public int LifeTime;

            public Shot(Vector2 position, Vector2 velocity)
            {
                Position = position;
                Velocity = velocity;
                LifeTime = 100;
            }
        }

        /// <summary>
        /// Sets up the 1280x800 back buffer, the content root and the gamer-services component, and
        /// creates two more content managers sharing the game's services and root directory.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferHeight = 800;
            graphics.PreferredBackBufferWidth = 1280;
            Content.RootDirectory = "Content";
            GamerServices = new GamerServicesComponent(this);
            Components.Add(GamerServices);

            A1IntroContent = new ContentManager(Content.ServiceProvider, "Content");
            A1ActiveContent = new ContentManager(Content.ServiceProvider, "Content");
        }

        #region Intialization Methods
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Sky colours for the paddle game from darkest to lightest; A1UpdateBackground picks
            // index 0 to 6 from the score gap.
            A1skyColor[0] = Color.Black;
            A1skyColor[1] = Color.DarkGray;
            A1skyColor[2] = Color.Gray;
            A1skyColor[3] = Color.Blue;
            A1skyColor[4] = Color.CornflowerBlue;
            A1skyColor[5] = Color.SkyBlue;
            A1skyColor[6] = Color.LightBlue;

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Only the intro background is loaded here so the intro can draw at once; every other
            // asset is loaded by LoadEverythingElse on the worker thread.
            LoadIntro();


            IntroThread.AddTask(new ThreadTask(LoadEverythingElse));
        }

        /// <summary>
        /// Load the rest of the Game
        /// </summary>  
        private void LoadEverythingElse()
        {
            // Runs on IntroThread. LoadActualGame also builds the head camera, sound instances and
            // first rock set, so it needs the graphics device; EverythingLoaded is set after every
            // load so the intro waits for the whole set.
            LoadActualGame();
            LoadMenu();
            LoadCredits();
            LoadAngerMeter();
            LoadTransition();
            A1InfoBackground = A1IntroContent.Load<Texture2D>("Anger1/A1IntroBackground");
            A1spriteBatch = new SpriteBatch(GraphicsDevice);
            EverythingLoaded = true;
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }
        #endregion

        #region GamePlay
        private void AddFry()
        {
            // Spawns one fry within 5 pixels right of and below FryPos, with a starting angle of 0
            // to 1 radian and a random spin direction.
            FrenchFrys.Add(new FrenchFry(FryPos + new Vector2((float)(5.0 * RockRand.NextDouble()), (float)(5.0 * RockRand.NextDouble())), (float)RockRand.NextDouble(), RockRand.Next(2) == 1));
        }

        private void UpdateFries()
        {
            // Advances each fry and removes those whose LifeTime has gone below 0.
            for (int FryIndex = 0; FryIndex < FrenchFrys.Count; FryIndex++)
            {
                FrenchFrys[FryIndex].Update();
                if (FrenchFrys[FryIndex].LifeTime < 0)
                {
                    FrenchFrys.RemoveAt(FryIndex);
                }
            }
        }

        private void LoadFries()
        {
            FrenchFryText = Content.Load<Texture2D>("Game/FrenchFry");
        }

        private void DrawFries()
        {
            for (int FryIndex = 0; FryIndex < FrenchFrys.Count; FryIndex++)
            {
                // Each fry is drawn rotated about texture point (2, 12.5), so it spins about that
                // point rather than its corner.
                spriteBatch.Draw(FrenchFryText, FrenchFrys[FryIndex].Pos, null, Color.White, FrenchFrys[FryIndex].Rotation, new Vector2(2, 12.5f), 1, SpriteEffects.None, 0);
            }
        }

        private void DrawLives()
        {
            // Draws one ship icon per remaining life at y 180, 50 pixels apart from x 800; with
            // Lives 2 the icons sit at x 800 and 850, and a negative count draws none.
            float X = 50;
            for (int i = 0; i < Lives; i++)
            {
                spriteBatch.Draw(Ship, new Vector2(800 + X * i, 180), Color.White);
            }
        }

        private void UpdateHelpString()
        {
            // Counts frames down; when the count goes below 0 a new line is picked and the next
            // change is set 100 to 199 frames away.
            HelpStringCount--;
            if (HelpStringCount < 0)
            {
                HelpStringCount = RockRand.Next(100) + 100;
                GetNewHelpString();
            }
        }

        private void GetNewHelpString()
        {
            // Picks one of thirteen fixed lines with equal chance; Next(13) returns 0 to 12, so
            // every value matches a case.
            switch (RockRand.Next(13))
            {
                case 0:
                    HelpString = "Help Me!!!";
                    break;
                case 1:
                    HelpString = "Sad Potato";
                    break;
                case 2:
                    HelpString = "Aghghfghfhg";
                    break;
                case 3:
                    HelpString = "go faster bitch";
                    break;
                case 4:
                    HelpString = "I poop faster";
                    break;
                case 5:
                    HelpString = "Save Meeeee!";
                    break;
                case 6:
                    HelpString = "Oh the humanity";
                    break;
                case 7:
                    HelpString = "for the love of god";
                    break;
                case 8:
                    HelpString = "its so painfull";
                    break;
                case 9:
                    HelpString = "My legs are gone";
                    break;
                case 10:
                    HelpString = "Ill see you in hell";
                    break;
                case 11:
                    HelpString = "Im kind of turned on right now";
                    break;
                case 12:
                    HelpString = "You Sick Bastards";
                    break;
            }
        }

        private void UpdatePotatoPos()
        {
            // Maps remaining time to a 0 to 77 pixel drop: a full clock gives 0, half gives 38.5,
            // and an empty clock gives 77. TimeMultiplier must be nonzero.
            PotatoPos = new Vector2(0, (1f - ((float)TimeRemaining / TimeMultiplier)) * 77);
        }

        private void LoadHead()
        {
            // Sets up the head camera at z -5 with a 60-degree field of view, aspect from the
            // current viewport (1.6 at 1280x800) and clip planes 1 to 300. The initial world
            // matrix uses scale 0.1; UpdateHead replaces it every game frame with scale 0.075.
            Head = Content.Load<Model>("Game/LincolnHead");

            HeadCam = new NashRevenge.Camera();
            defaultViewport = graphics.GraphicsDevice.Viewport;
            HeadCam.Initialize();
            HeadCam.myViewport = defaultViewport;

            float nearClip, farClip;
            nearClip = 1f; farClip = 300f;
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(60), (float)defaultViewport.Width / defaultViewport.Height, nearClip, farClip);
            HeadCam.myProjection = projectionMatrix;

            HeadCam.myPosition = new Vector3(0, 0, -5);
            HeadCam.myRotation = Quaternion.Identity * Quaternion.CreateFromAxisAngle(new Vector3(1f, 0, 0), AngleX) * Quaternion.CreateFromAxisAngle(new Vector3(0, 1f, 0), AngleY) * Quaternion.CreateFromAxisAngle(new Vector3(0, 0, 1f), AngleZ);

            HeadCam.Update();
            HeadMatrix = Matrix.CreateWorld(Vector3.Zero, Vector3.Backward, Vector3.Up) * Matrix.CreateScale(0.1f);

        }

        /// <summary>
        /// Steps the camera 0.1 radian per key press, edge-triggered through CheckInput: Q and A
        /// turn about X, W and S about Y, E and D about Z. The quaternion is rebuilt in the same X,
        /// Y, Z order as LoadHead so both give the same orientation for the same angles.
        /// </summary>
        private void UpdateMoveCam()
        {
            if (CheckInput(Keys.Q))
            {
                AngleX += 0.1f;
                if (AngleX > MathHelper.TwoPi)
                {
                    AngleX -= MathHelper.TwoPi;
                }
            }
            if (CheckInput(Keys.A))
            {
                AngleX -= 0.1f;
                if (AngleX < -MathHelper.TwoPi)
                {
                    AngleX += MathHelper.TwoPi;
                }
            }

            if (CheckInput(Keys.W))
            {
                AngleY += 0.1f;
                if (AngleY > MathHelper.TwoPi)
                {
                    AngleY -= MathHelper.TwoPi;
                }
            }
            if (CheckInput(Keys.S))
            {
                AngleY -= 0.1f;
                if (AngleY < -MathHelper.TwoPi)
                {
                    AngleY += MathHelper.TwoPi;
                }
            }

            if (CheckInput(Keys.E))
            {
                AngleZ += 0.1f;
                if (AngleZ > MathHelper.TwoPi)
                {
                    AngleZ -= MathHelper.TwoPi;
                }
            }
            if (CheckInput(Keys.D))
            {
                AngleZ -= 0.1f;
                if (AngleZ < -MathHelper.TwoPi)
                {
                    AngleZ += MathHelper.TwoPi;
                }
            }

            HeadCam.myRotation = Quaternion.Identity * Quaternion.CreateFromAxisAngle(new Vector3(1f, 0, 0), AngleX) * Quaternion.CreateFromAxisAngle(new Vector3(0, 1f, 0), AngleY) * Quaternion.CreateFromAxisAngle(new Vector3(0, 0, 1f), AngleZ);
            HeadCam.Update();
        }

        private void DrawHead()
        {

            // SpriteBatch changes the device depth state, so it is restored before the model
            // draws; without depth testing the head's triangles would overlap in draw order.
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            DrawModelFBXLighted(ref Head, ref HeadMatrix, ref HeadCam, true);
        }

        private void DrawModelFBXLighted(ref Model model, ref Matrix world, ref NashRevenge.Camera Cam, bool Lighted)
        {

            // Each mesh is placed by its bone's absolute transform followed by the world matrix
            // and lit with BasicEffect default lighting. The foreach casts every mesh effect to
            // BasicEffect, so a model using another effect type throws here.
            Matrix[] modelTransforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(modelTransforms);
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.LightingEnabled = true;
                    effect.EnableDefaultLighting();
                    effect.World = modelTransforms[mesh.ParentBone.Index] * world;
                    effect.View = Cam.myView;
                    effect.Projection = Cam.myProjection;

                }
                mesh.Draw();
            }
        }

        private void UpdateHead()
        {
            // Maps ship 0's position to head angles. At the arena centre (640, 400) HeadX is -0.35
            // and HeadY 0; at the bottom edge y 650 HeadX is about -1.0, and at the right edge x
            // 1130 HeadY is about 1.2. Ships must hold at least one ship.
            HeadX = -(((Ships[0].Position.Y - 400) / 400) * MathHelper.Pi / 3 + 0.35f);
            HeadY = ((Ships[0].Position.X - 640) / 640) * MathHelper.PiOver2;
            AHeadX = MathHelper.Lerp(AHeadX, HeadX, 0.05f);
            AHeadY = MathHelper.Lerp(AHeadY, HeadY, 0.05f);
            HeadMatrix = Matrix.CreateWorld(Vector3.Zero, Vector3.Backward, Vector3.Up) * Matrix.CreateRotationX(AHeadX) * Matrix.CreateRotationY(AHeadY) * Matrix.CreateRotationZ(HeadZ) * Matrix.CreateScale(0.075f);
        }

        private void UpdateShots()
        {
            // Moves every shot and wraps it inside the arena, x 150 to 1130 and y 150 to 650, by
            // jumping to the opposite edge, then ages it; a shot is removed once LifeTime is below
            // 0, 101 updates after firing unless it hits a rock.
            for (int i = 0; i < Shots.Count; i++)
            {
                Shots[i].Position += Shots[i].Velocity;
                if (Shots[i].Position.X > 640 + 490)
                {
                    Shots[i].Position.X = 640 - 490;
                }
                else if (Shots[i].Position.X < 640 - 490)
                {
                    Shots[i].Position.X = 640 + 490;
                }
                if (Shots[i].Position.Y > 400 + 250)
                {
                    Shots[i].Position.Y = 400 - 250;
                }
                else if (Shots[i].Position.Y < 400 - 250)
                {
                    Shots[i].Position.Y = 400 + 250;
                }

                Shots[i].LifeTime--;
                if (Shots[i].LifeTime < 0)
                {
                    Shots.RemoveAt(i);
                }
            }
        }

        private void FireShot(Vector2 Position, Vector2 Velocity)
        {
            // The shot sound plays at full volume, unlike the other gameplay sounds, which use
            // GamePlayVolume.
            ShootSound.Play(1f, 0, 0f);
            Shots.Add(new Shot(Position, Velocity));
        }

        private void ResetGame()
        {
            // Restarts the round with new ships, lives, rocks and clock. Example: AngerLevel 5
            // gives 7000 - 1000 = 6000 frames for one player and 3000 for two; AngerLevel 0 gives
            // 7000 or 3500. Three size-3 rocks are placed at x 200 to 799, y 200 to 599.
            Score = 0;
            Ships.Clear();
            Ships.Add(new Ship());
            if (MultiPlayer)
                Ships.Add(new Ship());
            Lives = MultiPlayer ? 4 : 2;
            UpdateLivesString();
            Rocks.Clear();
            TimeMultiplier = (7000 - (AngerLevel * 200)) / (MultiPlayer ? 2 : 1);
            TimeRemaining = TimeMultiplier;
            for (int i = 0; i < 3; i++)
            {
                AddRock(new Vector2(200 + RockRand.Next(600), 200 + RockRand.Next(400)), 3);
            }
        }

        private void UpdateRocks()
        {
            // Per rock: move, resolve overlaps with later rocks, spin, wrap, compute the wrap
            // ghost, take shot hits, then split or remove it if destroyed. Each pair is tested
            // once by requiring Rock1 < Rock2, and both argument orders are checked because
            // CheckCollision(Rock, Rock) only uses the first rock's ghost.
            for (int Rock1 = 0; Rock1 < Rocks.Count; Rock1++)
            {
                Rocks[Rock1].Position += Rocks[Rock1].Velocity;

                for (int Rock2 = 0; Rock2 < Rocks.Count; Rock2++)
                {
                    if (Rock1 < Rock2)
                    {
                        if (CheckCollision(Rocks[Rock1], Rocks[Rock2]) || CheckCollision(Rocks[Rock2], Rocks[Rock1]))
                        {
                            // Overlapping rocks swap velocities and are pushed 1 pixel apart each
                            // along the line between their centres, so the next frame starts them
                            // a little further apart.
                            TempVelo = Rocks[Rock1].Velocity;
                            Rocks[Rock1].Velocity = Rocks[Rock2].Velocity;
                            Rocks[Rock2].Velocity = TempVelo;
                            Vector2 Difference = Rocks[Rock1].Position - Rocks[Rock2].Position;
                            Difference.Normalize();
                            Rocks[Rock1].Position += Difference;
                            Rocks[Rock2].Position -= Difference;
                        }
                    }
                }


                Rocks[Rock1].Rotation += 0.05f;
                if (Rocks[Rock1].Rotation > MathHelper.TwoPi)
                {
                    Rocks[Rock1].Rotation -= MathHelper.TwoPi;
                }

                if (Rocks[Rock1].Position.X > 640 + 490)
                {
                    Rocks[Rock1].Position.X = 640 - 490;
                }
                else if (Rocks[Rock1].Position.X < 640 - 490)
                {
                    Rocks[Rock1].Position.X = 640 + 490;
                }
                if (Rocks[Rock1].Position.Y > 400 + 250)
                {
                    Rocks[Rock1].Position.Y = 400 - 250;
                }
                else if (Rocks[Rock1].Position.Y < 400 - 250)
                {
                    Rocks[Rock1].Position.Y = 400 + 250;
                }

                // Ghost copy for rocks within one radius of an edge, 980 pixels across in x or 500
                // in y, so the part past the edge shows on the other side and can be hit there.
                // Example: x 1100 with radius 50 passes 1080, giving a ghost at x 120. A y ghost
                // replaces an x ghost when both apply.
                Rocks[Rock1].Alias = false;
                if (Rocks[Rock1].Position.X > 640 + 490 - Rocks[Rock1].Radius)
                {
                    Rocks[Rock1].Alias = true;
                    Rocks[Rock1].AliasPos = new Vector2(Rocks[Rock1].Position.X - 490 * 2, Rocks[Rock1].Position.Y);
                }
                else if (Rocks[Rock1].Position.X < 640 - 490 + Rocks[Rock1].Radius)
                {
                    Rocks[Rock1].Alias = true;
                    Rocks[Rock1].AliasPos = new Vector2(Rocks[Rock1].Position.X + 490 * 2, Rocks[Rock1].Position.Y);
                }

                if (Rocks[Rock1].Position.Y > 400 + 250 - Rocks[Rock1].Radius)
                {
                    Rocks[Rock1].Alias = true;
                    Rocks[Rock1].AliasPos = new Vector2(Rocks[Rock1].Position.X, Rocks[Rock1].Position.Y - 250 * 2);
                }
                else if (Rocks[Rock1].Position.Y < 400 - 250 + Rocks[Rock1].Radius)
                {
                    Rocks[Rock1].Alias = true;
                    Rocks[Rock1].AliasPos = new Vector2(Rocks[Rock1].Position.X, Rocks[Rock1].Position.Y + 250 * 2);
                }

                // Any shot within radius + 3 of the rock or its ghost costs the rock one health,
                // and several shots can hit in the same frame.
                for (int Shot1 = 0; Shot1 < Shots.Count; Shot1++)
                {
                    if (CheckCollision(Rocks[Rock1], Shots[Shot1]))
                    {
                        HitRockSound.Play(GamePlayVolume, 0, 0f);
                        Rocks[Rock1].Health--;
                        Shots[Shot1].LifeTime = 0;
                        AddBulletExplosion(Shots[Shot1].Position);
                    }
                }

                if (Rocks[Rock1].Health <= 0)
                {
                    RockExplode.Play(GamePlayVolume, 0, 0f);
                    AddRockExplosion(Rocks[Rock1].Position, Rocks[Rock1].Size);
                    // Destroyed rocks score 100 to 149 plus a fraction; size 3 and 2 rocks break
                    // into 2 to 5 rocks one size smaller at their position before being removed,
                    // and size 1 rocks are simply removed. An empty list ends the round as a win
                    // in UpdateGame.
                    Score += 100 + RockRand.Next(50) + RockRand.NextDouble();
                    ScoreColorCount = 10;
                    int NewSize = 0;
                    switch (Rocks[Rock1].Size)
                    {
                        case 1:
                            Rocks.RemoveAt(Rock1);
                            break;
                        case 2:
                            NumRocksToAdd = RockRand.Next(2, 6);
                            NewSize = 1;
                            for (int i = 0; i < NumRocksToAdd; i++)
                            {
                                AddRock(Rocks[Rock1].Position, NewSize);
                            }
                            Rocks.RemoveAt(Rock1);

                            break;
                        case 3:
                            NumRocksToAdd = RockRand.Next(2, 6);
                            NewSize = 2;
                            for (int i = 0; i < NumRocksToAdd; i++)
                            {

                                AddRock(Rocks[Rock1].Position, NewSize);
                            }
                            Rocks.RemoveAt(Rock1);

                            break;
                    }
                }
            }
        }

        private void AddRock(Vector2 Position, int size)
        {
            // New rocks start up to 0.75 pixel away from the given point with each velocity
            // component between -0.75 and 0.75; the last argument, 25 to 224, is passed to Rock as
            // is.
            Rocks.Add(new Rock(Position + new Vector2(RockSpeed(), RockSpeed()), new Vector2(RockSpeed(), RockSpeed()), size, 25 + RockRand.Next(200)));
        }

        private void LoadEmitter(GameTime gameTime)
        {
            // Both emitters start at (400, 500) and are moved onto their ship every frame by
            // UpdateEmitter.
            emitter[0] = new ParticleEmitter(this.Content, ref gameTime, new Vector2(400, 500));
            emitter[1] = new ParticleEmitter(this.Content, ref gameTime, new Vector2(400, 500));
        }

        private void UpdateEmitter(GameTime gameTime)
        {
            // Builds the emitters on the first call, then points each at its ship with a direction
            // opposite the ship's facing, scaled by 10. Only as many emitters as ships are
            // updated.
            if (!bInitialized)
            {
                LoadEmitter(gameTime);
                bInitialized = true;
            }
            for (int i = 0; i < Ships.Count; i++)
            {
                emitter[i].v2Origin = Ships[i].Position;
                emitter[i].v2Dir = -Ships[i].Direction * 10;
                emitter[i].Update(Content, ref gameTime);
            }
        }

        private void UpdateShips()
        {
            // Per ship and frame: move by last frame's velocity, recompute facing, add thrust,
            // wrap, handle collisions, run the anger timer and check for death. Rotation 0 faces
            // up, (0, -1), and pi/2 faces right, (1, 0).
            for (int i = 0; i < Ships.Count; i++)
            {
                Ships[i].FireCount--;

                Ships[i].Position += Ships[i].Velocity;

                Ships[i].Direction = new Vector2((float)Math.Sin(Ships[i].Rotation), (float)-Math.Cos(Ships[i].Rotation));

                // Thrust is 0.03 per frame while held, so holding it for 100 frames adds 3 pixels
                // per frame along the facing; this method applies no drag or speed cap.
                Ships[i].Velocity += Ships[i].Direction * Ships[i].Thrust;
                if (Ships[i].Position.X > 1130)
                {
                    Ships[i].Position.X = 150;
                }
                else if (Ships[i].Position.X < 150)
                {
                    Ships[i].Position.X = 1130;
                }
                if (Ships[i].Position.Y > 650)
                {
                    Ships[i].Position.Y = 150;
                }
                else if (Ships[i].Position.Y < 150)
                {
                    Ships[i].Position.Y = 650;
                }
                if (Ships[i].Rotation > MathHelper.TwoPi)
                {
                    Ships[i].Rotation -= MathHelper.TwoPi;
                }
                else if (Ships[i].Rotation < -MathHelper.TwoPi)
                {
                    Ships[i].Rotation += MathHelper.TwoPi;
                }
                // The ship pair is checked once, while handling the second ship; colliding ships
                // swap velocities and take no damage.
                if (MultiPlayer && i == 1)
                {
                    if (CheckCollision(Ships[0], Ships[1]))
                    {
                        ShipHitRock.Play(GamePlayVolume, 0f, 0f);
                        Vector2 Velo = Ships[0].Velocity;
                        Ships[0].Velocity = Ships[1].Velocity;
                        Ships[1].Velocity = Velo;
                    }
                }
                for (int Rock = 0; Rock < Rocks.Count; Rock++)
                {
                    // A ship hitting a rock or its ghost swaps velocities with it and both are
                    // nudged 1 pixel apart. Damage uses the swapped velocities: a ship now moving
                    // 0.5 and a size-3 rock now moving 2 lose (0.5 + 2 * 3) * 7 = 45.5 health,
                    // unless InvincibleCount is still positive.
                    if (CheckCollision(Rocks[Rock], Ships[i]))
                    {
                        ShipHitRock.Play(GamePlayVolume, 0f, 0f);
                        TempVelo = Ships[i].Velocity;
                        Ships[i].Velocity = Rocks[Rock].Velocity;
                        Rocks[Rock].Velocity = TempVelo;
                        Vector2 Difference = Ships[i].Position - Rocks[Rock].Position;
                        Difference.Normalize();
                        if (Ships[i].InvincibleCount < 1)
                        {
                            Ships[i].Health -= ((Ships[i].Velocity.Length() + (Rocks[Rock].Velocity.Length() * Rocks[Rock].Size)) * 7);
                        }
                        Ships[i].Position += Difference;
                        Rocks[Rock].Position -= Difference;

                    }
                }
                // When the countdown passes 0, the last event's hidden ship and reversed controls
                // are cleared, a new wait of AngerCountValue plus 0 to 199 frames is set, and one
                // of six events is drawn. Event 0 hides the ship at any level; event k from 1 to 5
                // only acts when AngerLevel exceeds k - 1, otherwise that draw does nothing.
                Ships[i].AngerCount--;
                if (Ships[i].AngerCount < 0)
                {
                    Ships[i].InverseControls = false;
                    Ships[i].Show = true;

                    Ships[i].AngerCount = Ships[i].AngerCountValue + RockRand.Next(200);
                    switch (RockRand.Next(6))
                    {
                        case 0:
                            Ships[i].Show = false;
                            break;
                        case 1:
                            if (AngerLevel > 0)
                                Ships[i].Velocity *= -1f;
                            break;
                        case 2:
                            if (AngerLevel > 1)
                                Ships[i].InverseControls = true;
                            break;
                        case 3:
                            if (AngerLevel > 2)
                                TeleportShip(i);
                            break;
                        case 4:
                            if (AngerLevel > 3)
                                Ships[i].Velocity -= Ships[i].Direction * 2f;
                            break;
                        case 5:
                            if (AngerLevel > 4)
                                Ships[i].Velocity += Ships[i].Direction * 3f;
                            break;
                    }
                }

                // Invincibility counts down one per frame and stops at 0.
                if (Ships[i].InvincibleCount > 0)
                    Ships[i].InvincibleCount--;

                // Health below 0 costs one shared life and resets the ship; the round-ending check
                // on Lives happens in UpdateGame.
                if (Ships[i].Health < 0)
                {
                    YouExplode.Play(GamePlayVolume, 0f, 0f);
                    Lives--;
                    UpdateLivesString();
                    Ships[i].Reset();
                }
            }
        }

        private void TeleportShip(int shipIndex)
        {
            // Picks random spots at x 175 to 1099 and y 175 to 599 until one touches no rock and
            // no rock ghost.
            bool GiveItAShot = true;
            while (GiveItAShot)
            {
                GiveItAShot = false;
                Ships[shipIndex].Position = new Vector2(RockRand.Next(175, 1100), RockRand.Next(175, 600));
                for (int i = 0; i < Rocks.Count; i++)
                {
                    if (CheckCollision(Rocks[i], Ships[shipIndex]))
                    {
                        GiveItAShot = true;
                    }
                }
            }
        }

        private void LoadMovieInstances()
        {
            // Pools of 2 ship, 10 bullet and 5 rock explosion instances, each kind sharing one
            // texture; the pool sizes cap how many of each can play at once.
            ShipExplosion = Content.Load<Texture2D>("Game/BulletExplosion3");
            ShipExplosions.Add(new MovieInstance(5, 2, ref ShipExplosion, true));
            ShipExplosions.Add(new MovieInstance(5, 2, ref ShipExplosion, true));
            BulletExplosion = Content.Load<Texture2D>("Game/BulletExplosion");
            BulletExplosions.Add(new MovieInstance(5, 4, ref BulletExplosion, true));
            BulletExplosions.Add(new MovieInstance(5, 4, ref BulletExplosion, true));
            BulletExplosions.Add(new MovieInstance(5, 4, ref BulletExplosion, true));
            BulletExplosions.Add(new MovieInstance(5, 4, ref BulletExplosion, true));
            BulletExplosions.Add(new MovieInstance(5, 4, ref BulletExplosion, true));
            BulletExplosions.Add(new MovieInstance(5, 4, ref BulletExplosion, true));
            BulletExplosions.Add(new MovieInstance(5, 4, ref BulletExplosion, true));
            BulletExplosions.Add(new MovieInstance(5, 4, ref BulletExplosion, true));
            BulletExplosions.Add(new MovieInstance(5, 4, ref BulletExplosion, true));
            BulletExplosions.Add(new MovieInstance(5, 4, ref BulletExplosion, true));
            RockExplosion = Content.Load<Texture2D>("Game/DirtExplosion3");
            RockExplosions.Add(new MovieInstance(9, 4, ref RockExplosion, true));
            RockExplosions.Add(new MovieInstance(9, 4, ref RockExplosion, true));
            RockExplosions.Add(new MovieInstance(9, 4, ref RockExplosion, true));
            RockExplosions.Add(new MovieInstance(9, 4, ref RockExplosion, true));
            RockExplosions.Add(new MovieInstance(9, 4, ref RockExplosion, true));
        }

        private void AddShipExplosion(Vector2 Pos)
        {
            // Activates the first finished instance at Pos; setting i to Count ends the loop after
            // one activation, and nothing happens if none is free.
            for (int i = 0; i < ShipExplosions.Count; i++)
            {
                if (ShipExplosions[i].done)
                {
                    ShipExplosions[i].Activate(Pos, 1);
                    i = ShipExplosions.Count;
                }
            }
        }

        private void AddBulletExplosion(Vector2 Pos)
        {
            // Same first-free search as AddShipExplosion, over the bullet pool.
            for (int i = 0; i < BulletExplosions.Count; i++)
            {
                if (BulletExplosions[i].done)
                {
                    BulletExplosions[i].Activate(Pos, 1);
                    i = BulletExplosions.Count;
                }
            }
        }

        private void AddRockExplosion(Vector2 Pos, int Size)
        {
            // Same first-free search; Size is passed to Activate, where the ship and bullet pools
            // always pass 1.
            for (int i = 0; i < RockExplosions.Count; i++)
            {
                if (RockExplosions[i].done)
                {
                    RockExplosions[i].Activate(Pos, Size);
                    i = RockExplosions.Count;
                }
            }
        }

        private void UpdateMovieInstances(GameTime gameTime)
        {
            // Only running animations are advanced, each with the frame's GameTime.
            for (int i = 0; i < ShipExplosions.Count; i++)
            {
                if (!ShipExplosions[i].done)
                {
                    ShipExplosions[i].Update(gameTime);
                }
            }

            for (int i = 0; i < BulletExplosions.Count; i++)
            {
                if (!BulletExplosions[i].done)
                {
                    BulletExplosions[i].Update(gameTime);
                }
            }

            for (int i = 0; i < RockExplosions.Count; i++)
            {
                if (!RockExplosions[i].done)
                {
                    RockExplosions[i].Update(gameTime);
                }
            }
        }

        private void DrawMovieInstances()
        {

            // Draws each running animation's current source rectangle into its destination; must
            // be called inside an open SpriteBatch.
            for (int i = 0; i < ShipExplosions.Count; i++)
            {
                if (!ShipExplosions[i].done)
                {
                    spriteBatch.Draw(ShipExplosions[i].Sprite, ShipExplosions[i].destinationRect, ShipExplosions[i].sourceRect, Color.White);
                }
            }

            for (int i = 0; i < BulletExplosions.Count; i++)
            {
                if (!BulletExplosions[i].done)
                {
                    spriteBatch.Draw(BulletExplosions[i].Sprite, BulletExplosions[i].destinationRect, BulletExplosions[i].sourceRect, Color.White);
                }
            }

            for (int i = 0; i < RockExplosions.Count; i++)
            {
                if (!RockExplosions[i].done)
                {
                    spriteBatch.Draw(RockExplosions[i].Sprite, RockExplosions[i].destinationRect, RockExplosions[i].sourceRect, Color.White);
                }
            }
        }

        private float RockSpeed()
        {
            // Returns a value strictly between -0.75 and 0.75: a random magnitude below 0.75 with
            // a random sign. Example: NextDouble 0.4 with the negative sign gives -0.3.
            sign = 1f;
            if (RockRand.Next(0, 2) == 1)
            {
                sign = -1f;
            }
            return (float)(sign * RockRand.NextDouble() * .75);
        }

        private bool CheckCollision(Rock R1, Shot S2)
        {
            // Shots count as circles of radius 3; a rock near an edge is also tested at its ghost
            // position.
            if (R1.Alias)
            {
                if (Vector2.Distance(R1.AliasPos, S2.Position) <= R1.Radius + 3)
                {
                    return true;
                }
            }
            return Vector2.Distance(R1.Position, S2.Position) <= R1.Radius + 3;
        }
        private bool CheckCollision(Rock R1, Ship S2)
        {
            // Ship against a rock or its ghost, by summed radii.
            if (R1.Alias)
            {
                if (Vector2.Distance(R1.AliasPos, S2.Position) <= R1.Radius + S2.Radius)
                {
                    return true;
                }
            }
            return Vector2.Distance(R1.Position, S2.Position) <= R1.Radius + S2.Radius;
        }

        private bool CheckCollision(Ship S1, Ship S2)
        {
            // Ships have no ghost, so only their real positions are compared.
            return Vector2.Distance(S1.Position, S2.Position) <= S1.Radius + S2.Radius;
        }

        private bool CheckCollision(Rock R1, Rock R2)
        {
            // Only R1's ghost is tested, so callers wanting both ghosts call it in both orders.
            if (R1.Alias)
            {
                if (Vector2.Distance(R1.AliasPos, R2.Position) <= R1.Radius + R2.Radius)
                {
                    return true;
                }
            }
            return Vector2.Distance(R1.Position, R2.Position) <= R1.Radius + R2.Radius;
        }

        private void UpdateGame()
        {
            // Checks the three round endings in order: clock out and lives below 0 are losses, no
            // rocks is a win. Each calls ResetGame, which refills lives and rocks, so only one
            // branch can fire per frame. The ship explosions are placed after the reset, at the
            // rebuilt ships' positions.
            TimeRemaining--;
            if (TimeRemaining < 0)
            {
                PauseSounds();
                ResetGame();
                for (int i = 0; i < Ships.Count; i++)
                {
                    AddShipExplosion(Ships[i].Position);
                }
                Lose.Play();
                Paused = true;
                currentPauseState = PauseState.Lose;
            }
            if (Lives < 0)
            {
                PauseSounds();
                ResetGame();
                Lose.Play();
                Paused = true;
                for (int i = 0; i < Ships.Count; i++)
                {
                    AddShipExplosion(Ships[i].Position);
                }
                currentPauseState = PauseState.Lose;
            }
            if (Rocks.Count < 1)
            {
                PauseSounds();
                ResetGame();
                Win.Play();
                Paused = true;
                currentPauseState = PauseState.Win;
            }
        }

        public void UpdateColor()
        {
            // The score shows white for 9 frames after ScoreColorCount is set to 10. The clear
            // colour ramps R, then G, then B up by 0.001 per frame, about 1000 frames per channel,
            // then ramps them down in the same order and repeats.
            ScoreColorCount--;
            if (ScoreColorCount > 0)
            {
                ScoreColor = Color.White;
            }
            else
            {
                ScoreColor = Color.Black;
            }

            if (colorUp)
            {
                if (R < 1) R += 0.001f;
                else if (G < 1) G += 0.001f;
                else if (B < 1) B += 0.001f;
                else colorUp = false;
            }
            else
            {
                if (R > 0) R -= 0.001f;
                else if (G > 0) G -= 0.001f;
                else if (B > 0) B -= 0.001f;
                else colorUp = true;
            }
            VariableColor = new Color(R, G, B);
            InverseVariableColor = new Color(1f - R, 1f - G, 1f - B);
        }

        private bool CheckInput(Buttons Button, ref GamePadState Current, ref GamePadState Last)
        {
            // True only on the frame the button goes from up to down, so a held button fires once.
            if (Current.IsButtonDown(Button) && Last.IsButtonUp(Button))
            {
                return true;
            }
            else return false;
        }

        private bool CheckInput(Keys Key)
        {
            // Keyboard counterpart, comparing KS with LKS.
            if (KS.IsKeyDown(Key) && LKS.IsKeyUp(Key))
            {
                return true;
            }
            else return false;
        }

        private void ProcessInput()
        {
            // Arrow keys turn ship 0 by 0.1 radian every frame they are held, reversed while
            // InverseControls is set; pad input for each ship follows in GetShipInput.
            if (KS.IsKeyDown(Keys.Left))
            {
                if (!Ships[0].InverseControls)
                {
                    Ships[0].Rotation -= 0.1f;
                }
                else
                {
                    Ships[0].Rotation += 0.1f;
                }
            }
            if (KS.IsKeyDown(Keys.Right))
            {
                if (Ships[0].InverseControls)
                {
                    Ships[0].Rotation -= 0.1f;
                }
                else
                {
                    Ships[0].Rotation += 0.1f;
                }
            }
            GetShipInput(0, ref GS, ref LGS);
            if (MultiPlayer)
            {
                GetShipInput(1, ref GS2, ref LGS2);
            }
        }

        private void GetShipInput(int ShipIndex, ref GamePadState CS, ref GamePadState LS)
        {
            // Handles one pad for one ship, with keyboard Up and Space also applying to ship 0.
            // Start pauses, and the left stick turns up to 0.09 radian per frame, reversed while
            // InverseControls is set.
            if (CheckInput(Buttons.Start, ref CS, ref LS))
            {
                Paused = true;
                currentPauseState = PauseState.Pause;
            }
            if (!Ships[ShipIndex].InverseControls)
            {
                Ships[ShipIndex].Rotation += CS.ThumbSticks.Left.X * 0.09f;
            }
            else
            {
                Ships[ShipIndex].Rotation -= CS.ThumbSticks.Left.X * 0.09f;
            }

            // Thrust follows the held state of B, the left shoulder, the left trigger or, for ship
            // 0, Up. The looping sound is resumed only from Paused, so it is not restarted on
            // every frame it is held.
            if ((ShipIndex == 0 && KS.IsKeyDown(Keys.Up)) || CS.IsButtonDown(Buttons.B) || CS.IsButtonDown(Buttons.LeftShoulder) || CS.Triggers.Left > 0)
            {
                if (ShipThrust[ShipIndex].State == SoundState.Paused)
                {
                    ShipThrust[ShipIndex].Resume();
                }
                emitter[ShipIndex].Active = true;
                emitter[ShipIndex].dNextEmission = 0;
                Ships[ShipIndex].Thrust = 0.03f;
            }
            else
            {
                Ships[ShipIndex].Thrust = 0f;
                emitter[ShipIndex].Active = false;
                ShipThrust[ShipIndex].Pause();
            }

            // Fire accepts held triggers and buttons but only a fresh Space press; FireCount must
            // be below 0, so held fire repeats at the FireCountValue rate. The shot leaves at 5
            // pixels per frame along the facing plus the ship's velocity, and the ship recoils by
            // 1/35 of that: a still ship facing up fires (0, -5) and gains (0, 0.14).
            if ((ShipIndex == 0 && CheckInput(Keys.Space)) || CS.Triggers.Right > 0 || CS.IsButtonDown(Buttons.A) || CS.IsButtonDown(Buttons.RightShoulder))
            {
                if (Ships[ShipIndex].FireCount < 0)
                {
                    Ships[ShipIndex].FireCount = Ships[ShipIndex].FireCountValue;
                    FireShot(Ships[ShipIndex].Position, (Ships[ShipIndex].Direction * 5f) + Ships[ShipIndex].Velocity);
                    Ships[ShipIndex].Velocity -= Shots[Shots.Count - 1].Velocity / 35f;
                }
            }
        }

        #endregion

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            if (!Anger1Active)
            {
                // Previous states are saved before polling so the edge checks compare this frame
                // with the last. Menu and Game updates are skipped while a transition slides, and
                // the transition advances after the screen update.
                LKS = KS;
                KS = Keyboard.GetState();
                LGS = GS;
                GS = GamePad.GetState(firstPlayerIndex);
                if (MultiPlayer)
                {
                    LGS2 = GS2;
                    GS2 = GamePad.GetState(secondPlayerIndex);
                }
                switch (CurrentGameState)
                {
                    case GameState.Intro:
                        UpdateIntro();
                        break;
                    case GameState.Menu:
                        if (!TransitionActive)
                            UpdateMenu(gameTime);
                        break;
                    case GameState.AngerMeter:
                        UpdateAngerMeter(gameTime);
                        break;
                    case GameState.Credits:
                        UpdateCredits();
                        break;
                    case GameState.Game:
                        if (!TransitionActive)
                            UpdateActualGame(gameTime);
                        break;
                }
                if (TransitionActive)
                    UpdateTransition(gameTime);
                base.Update(gameTime);
            }
            else
            {
                /// Anger 1 Section
                A1lastState = A1currentState;
                // Both A1 pads are polled every frame whatever the player count; A1CheckInput
                // reads the second only in two-player games.
                A1lastState2 = A1currentState2;
                A1currentState = GamePad.GetState(A1firstPlayerIndex);
                A1currentState2 = GamePad.GetState(A1secondPlayerIndex);

                A1lastKState = A1currentKState;
                A1currentKState = Keyboard.GetState();
                // The A1 screen methods draw as they update, so this switch renders the paddle
                // game from Update. During an explosion transition the Menu hook draws the menu
                // and the Arcade and Credits hooks run their screens only after the halfway point;
                // HighScore does nothing.
                switch (A1ActiveUpdate)
                {
                    case (int)GameHooks.Menu:
                        if (A1TransitionDone)
                        {
                            A1UpdateMenu();
                        }
                        else
                        {
                            if (A1CloseTransition)
                            {
                                A1DrawMenu();
                            }
                            A1DrawTransition(gameTime);
                        }
                        break;
                    case (int)GameHooks.Intro:
                        A1UpdateIntro(gameTime);
                        break;
                    case (int)GameHooks.Arcade:
                        if (A1TransitionDone)
                        {
                            A1UpdateArcadeScreen();
                        }
                        else
                        {
                            if (A1CloseTransition)
                            {
                                A1UpdateArcadeScreen();
                            }
                            A1DrawTransition(gameTime);
                        }
                        break;
                    case (int)GameHooks.HighScore:
                        break;
                    case (int)GameHooks.Credits:
                        if (A1TransitionDone)
                        {
                            A1UpdateCredits();
                        }
                        else
                        {
                            if (A1CloseTransition)
                            {
                                A1UpdateCredits();
                            }
                            A1DrawTransition(gameTime);
                        }
                        break;
                    case (int)GameHooks.Game:
                        A1UpdateGame(gameTime);
                        break;
                    default:
                        break;
                }
                base.Update(gameTime);
            }
        }

        /// <summary>
        /// Load the game
        /// </summary>  
        private void LoadSounds()
        {
            ShootSound = Content.Load<SoundEffect>("Sounds/ShootSound");
            HitRockSound = Content.Load<SoundEffect>("Sounds/HitRockSound");
            ShipHitRock = Content.Load<SoundEffect>("Sounds/ShipHitRock");
            RockExplode = Content.Load<SoundEffect>("Sounds/RockExplode");
            YouExplode = Content.Load<SoundEffect>("Sounds/YouExplode");
            Lose = Content.Load<SoundEffect>("Sounds/Miss");
            Win = Content.Load<SoundEffect>("Sounds/Win");
            Thrust = Content.Load<SoundEffect>("Sounds/ShipThrust");
            // Each thrust instance is looped, started and paused right away so it sits in the
            // Paused state; GetShipInput resumes only from that state and PauseSounds pauses it
            // again.
            ShipThrust[0] = Thrust.CreateInstance();
            ShipThrust[1] = Thrust.CreateInstance();
            ShipThrust[0].IsLooped = true;
            ShipThrust[0].Play();
            ShipThrust[0].Pause();
            ShipThrust[1].IsLooped = true;
            ShipThrust[1].Play();
            ShipThrust[1].Pause();
        }

        private void LoadActualGame()
        {
            // Loads arena art and the song, then builds the starting ships and rocks, explosion
            // pools, fries texture, head camera and sounds. ResetGame clears Ships itself, so the
            // ship added just before it is replaced.
            Filter = Content.Load<Texture2D>("Game/Filter");
            Background = Content.Load<Texture2D>("Game/Background");
            Potato = Content.Load<Texture2D>("Game/PotatoGrind");
            Rock3 = Content.Load<Texture2D>("Game/Rock");
            Rock2 = Content.Load<Texture2D>("Game/Rock2");
            Rock1 = Content.Load<Texture2D>("Game/Rock1");
            YankeeDoodle = Content.Load<Song>("Game/YankeeDoodleDandy");
            WinScreen = Content.Load<Texture2D>("Game/WinScreen");
            LincolnBody = Content.Load<Texture2D>("Game/LincolnBody");
            LoseScreen = Content.Load<Texture2D>("Game/LoseScreen");
            PauseScreen = Content.Load<Texture2D>("Game/PauseScreen");
            HowToPlay = Content.Load<Texture2D>("Game/HowToPlay");
            SpeechBubble = Content.Load<Texture2D>("Game/speechbubble");
            Border = Content.Load<Texture2D>("Game/Border");
            Ship = Content.Load<Texture2D>("Game/Ship");
            HealthBar = Content.Load<Texture2D>("Game/Health");
            spriteFont = Content.Load<SpriteFont>("Basic/Akka");
            Ships.Add(new Ship());
            ResetGame();
            LoadMovieInstances();
            LoadFries();
            LoadHead();
            LoadSounds();
        }

        private void PauseSounds()
        {
            // Pauses both thrust loops; called when a round ends so the sound stops under the end
            // screens.
            ShipThrust[0].Pause();
            ShipThrust[1].Pause();
        }

        private void UpdateActualGame(GameTime gameTime)
        {
            // On the first frame after entering the Game screen: show how-to-play, start the song
            // at volume 0.75, and create the emitters so DrawActualGame can draw emitter[0] even
            // while paused.
            if (PlayGameFirstRun)
            {
                currentPauseState = PauseState.HowToPlay;
                MediaPlayer.Stop();
                MediaPlayer.Play(YankeeDoodle);
                MediaPlayer.Volume = 0.75f;
                Paused = true;
                PlayGameFirstRun = false;
                OkCheckInput = false;
                UpdateEmitter(gameTime);
            }
            // Explosions, head tracking and the potato keep moving while paused; only the
            // simulation and input below stop.
            UpdateMovieInstances(gameTime);
            UpdateHead();
            UpdatePotatoPos();
            // Input sets thrust and fires before shots, rocks and ships move, and rock hits are
            // applied before UpdateGame checks for an empty rock list.
            if (!Paused)
            {
                UpdateHelpString();
                if (RockRand.Next(30) == 2)
                {
                    AddFry();
                }
                UpdateFries();
                UpdateEmitter(gameTime);
                ProcessInput();
                UpdateShots();
                UpdateRocks();
                UpdateGame();
                UpdateColor();
                UpdateShips();
            }
            else
            {
                // Paused overlays: how-to-play starts a fresh round on A or Enter, win and lose
                // restart on A or Enter or go to the menu on B, and pause resumes on A or Enter or
                // goes to the menu on B.
                switch (currentPauseState)
                {
                    case PauseState.HowToPlay:
                        if (OkCheckInput)
                        {
                            if (CheckInput(Buttons.A, ref GS, ref LGS) || CheckInput(Keys.Enter))
                            {
                                Paused = false;
                                ResetGame();
                            }
                        }
                        else
                        {
                            OkCheckInput = true;
                        }
                        break;
                    case PauseState.Win:
                    case PauseState.Lose:
                        if (CheckInput(Buttons.A, ref GS, ref LGS) || CheckInput(Keys.Enter))
                        {
                            ResetGame();
                            Paused = false;
                        }
                        if (CheckInput(Buttons.B, ref GS, ref LGS) || CheckInput(Keys.B))
                        {
                            ActivateTransition(GameState.Menu);
                            Paused = false;
                        }
                        break;
                    case PauseState.Pause:
                        if (CheckInput(Buttons.A, ref GS, ref LGS) || CheckInput(Keys.Enter))
                        {
                            Paused = false;
                        }
                        if (CheckInput(Buttons.B, ref GS, ref LGS) || CheckInput(Keys.B))
                        {
                            ActivateTransition(GameState.Menu);
                            Paused = false;
                        }
                        break;
                }
            }
        }

        private void DrawActualGame(GameTime gameTime)
        {
            // Draws in two sprite batches around the 3D head: background, fries, life icons,
            // potato and body first, then the head, then the filter, particles, ships, shots,
            // rocks, explosions, border, speech bubble and any pause overlay on top.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(Background, Vector2.Zero, Color.White);
            DrawFries();
            DrawLives();
            spriteBatch.Draw(Potato, PotatoPos, Color.White);
            spriteBatch.Draw(LincolnBody, Vector2.Zero, Color.White);
            spriteBatch.End();
            DrawHead();
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(Filter, Vector2.Zero, Color.White);
            emitter[0].Draw(ref spriteBatch);
            if (MultiPlayer)
                emitter[1].Draw(ref spriteBatch);
            byte A;
            byte B;
            Color HPColor;
            for (int i = 0; i < Ships.Count; i++)
            {
                // The health bar shades from green at 100 to red at 0: health 50 gives red 127 and
                // green 128. Its width is half the health, 50 pixels at full.
                A = (byte)((255f * (1 - (Ships[i].Health / 100f))));
                B = (byte)(255 - A);
                HPColor = new Color(A, B, (byte)0);
                if (Ships[i].Show)
                {
                    spriteBatch.Draw(HealthBar, new Rectangle((int)Ships[i].Position.X - 25, (int)Ships[i].Position.Y - 25, (int)(Ships[i].Health / 2), 5), HPColor);
                    if (i == 1)
                        spriteBatch.Draw(Ship, Ships[i].Position, null, Color.Red, Ships[i].Rotation, ShipOffset, 1f, SpriteEffects.None, 0);
                    else
                        spriteBatch.Draw(Ship, Ships[i].Position, null, Color.White, Ships[i].Rotation, ShipOffset, 1f, SpriteEffects.None, 0);
                }
            }

            for (int i = 0; i < Shots.Count; i++)
            {
                // Shots reuse the large rock texture scaled to 5 percent, tinted with the inverse
                // clear colour.
                spriteBatch.Draw(Rock3, Shots[i].Position, null, InverseVariableColor, 0f, Vector2.Zero, 0.05f, SpriteEffects.None, 0);
            }
            for (int i = 0; i < Rocks.Count; i++)
            {
                switch (Rocks[i].Size)
                {
                    case 3:
                        spriteBatch.Draw(Rock3, Rocks[i].Position, null, Color.White, Rocks[i].Rotation, Rocks[i].Origin, 1f, SpriteEffects.None, 0);
                        if (Rocks[i].Alias)
                        {
                            spriteBatch.Draw(Rock3, Rocks[i].AliasPos, null, Color.White, Rocks[i].Rotation, Rocks[i].Origin, 1f, SpriteEffects.None, 0);

                        }
                        break;
                    case 2:
                        spriteBatch.Draw(Rock2, Rocks[i].Position, null, Color.White, Rocks[i].Rotation, Rocks[i].Origin, 1f, SpriteEffects.None, 0);
                        if (Rocks[i].Alias)
                        {
                            spriteBatch.Draw(Rock2, Rocks[i].AliasPos, null, Color.White, Rocks[i].Rotation, Rocks[i].Origin, 1f, SpriteEffects.None, 0);
                        }
                        break;
                    case 1:
                        spriteBatch.Draw(Rock1, Rocks[i].Position, null, Color.White, Rocks[i].Rotation, Rocks[i].Origin, 1f, SpriteEffects.None, 0);
                        if (Rocks[i].Alias)
                        {
                            spriteBatch.Draw(Rock1, Rocks[i].AliasPos, null, Color.White, Rocks[i].Rotation, Rocks[i].Origin, 1f, SpriteEffects.None, 0);
                        }
                        break;
                }
            }
            DrawMovieInstances();
            spriteBatch.Draw(Border, Vector2.Zero, Color.White);
            // Bubble width grows 25 pixels per character with an 8-character minimum: the initial
            // 9-character line gives 225 pixels.
            spriteBatch.Draw(SpeechBubble, new Rectangle(284, 170, Math.Max(8, HelpString.Length) * 25, 90), Color.White);
            Color OutPutColor = Color.Red;
            // Percentage of time left, truncated; below 10 the text blinks black for 15 of every
            // 31 frames.
            int TimePercentage = (int)(((float)TimeRemaining / TimeMultiplier) * 100);
            if (TimePercentage < 10)
            {
                ColorCount--;
                if (ColorCount < 15)
                {
                    OutPutColor = Color.Black;
                }
                if (ColorCount < 0)
                {
                    ColorCount = 30;
                }
            }
            spriteBatch.DrawString(spriteFont, "Potato " + TimePercentage + "%\n" + HelpString, new Vector2(330 + (HelpString.Length * 2), 175), OutPutColor);

            if (Paused)
            {
                switch (currentPauseState)
                {
                    case PauseState.HowToPlay:
                        spriteBatch.Draw(HowToPlay, Vector2.Zero, Color.White);
                        break;
                    case PauseState.Win:
                        spriteBatch.Draw(WinScreen, Vector2.Zero, Color.White);
                        break;
                    case PauseState.Lose:
                        spriteBatch.Draw(LoseScreen, Vector2.Zero, Color.White);
                        break;
                    case PauseState.Pause:
                        spriteBatch.Draw(PauseScreen, Vector2.Zero, Color.White);
                        break;
                }
            }
            spriteBatch.End();
        }

        private void StartNewGame(GameTime gameTime)
        {
            // Runs one game update at once; UpdateTransition calls it on the swap frame right
            // after setting PlayGameFirstRun.
            UpdateActualGame(gameTime);
        }

        private void LoadAngerMeter()
        {
            AngerArrow = Content.Load<Texture2D>("Anger/Arrow");
            AngerMeterBackground = Content.Load<Texture2D>("Anger/AngerBackground");
            AngerMeterTrialBackground = Content.Load<Texture2D>("Anger/AngerTrialBackground");
            LincolnJaw = Content.Load<Texture2D>("Anger/LincolnJaw");
            OO = Content.Load<SoundEffect>("Anger/OO");
            // A single instance of the OO sound, which UpdateAngerMeter plays and retunes every
            // frame.
            OOinst = OO.CreateInstance();

        }

        private void UpdateAngerMeter(GameTime gameTime)
        {
            // Meter screen: the value is set to 0.5 on entry, drives controller rumble and a
            // pitched drone, and left or right moves it 0.005 per frame while held, so going from
            // 0.5 to 1 takes 100 frames.
            if (AngerMeterFirstRun)
            {
                currentVib = .5f;
                AngerMeterFirstRun = false;
            }
            if (!TransitionActive)
            {
                GamePad.SetVibration(firstPlayerIndex, currentVib, currentVib);
            }
            else
            {
                GamePad.SetVibration(firstPlayerIndex, 0, 0);
            }
            // Sets the anger level
            ArrowRotation = MathHelper.Pi * currentVib;
            // Pitch runs -1 to 1 with the meter, 0.5 giving 0. AngerLevel is the meter times 5,
            // truncated: 0.5 gives 2, 0.99 gives 4, and 5 needs the meter clamped to exactly 1.
            // Both use the arrow angle computed before this frame's input.
            OOpitch = -1f + (float)(((ArrowRotation / Math.PI) * 2d));
            AngerLevel = (int)((ArrowRotation / Math.PI) * 5d);

            if (OOinst.State != SoundState.Playing)
            {
                OOinst.Play();
            }

            OOinst.Pitch = OOpitch;
            OOinst.Volume = 0.1f;
            if (RockRand.Next(2) == 0)
            {
                minusVal = -1;
            }
            else minusVal = 1;

            if (!TransitionActive)
            {
                // determines if right is being pressed to increase the anger level
                if (GS.IsButtonDown(Buttons.RightThumbstickRight) || GS.IsButtonDown(Buttons.LeftThumbstickRight) || GS.IsButtonDown(Buttons.DPadRight) || KS.IsKeyDown(Keys.Right))
                {
                    // Above 0.995 the value is clamped to 1. In trial mode increases stop once
                    // 0.75 is reached, so a trial player tops out at AngerLevel 3.
                    if (currentVib <= 0.995f)
                    {
                        if (!(Guide.IsTrialMode && currentVib >= 0.75f))
                            currentVib += 0.005f;
                    }
                    else
                    {
                        currentVib = 1;
                        ArrowRotation = MathHelper.Pi;
                    }
                }

                // determines if left is being pressed to decrease the anger level
                if (GS.IsButtonDown(Buttons.RightThumbstickLeft) || GS.IsButtonDown(Buttons.LeftThumbstickLeft) || GS.IsButtonDown(Buttons.DPadLeft) || KS.IsKeyDown(Keys.Left))
                {
                    if (currentVib >= 0.005f)
                    {
                        currentVib -= 0.005f;
                    }
                    else
                    {
                        currentVib = 0;
                        ArrowRotation = 0;
                    }
                }
                // Start or A goes to the game and B or Back to the menu; the drone stops either
                // way, and once the transition is active the branch above keeps rumble off.
                if (CheckInput(Buttons.Start, ref GS, ref LGS) || CheckInput(Buttons.A, ref GS, ref LGS) || CheckInput(Keys.Enter))
                {
                    GamePad.SetVibration(firstPlayerIndex, 0f, 0f);
                    MenuSelect.Play(ButtonVolume, 0f, 0f);
                    ActivateTransition(GameState.Game);
                    OOinst.Stop();
                }
                if (CheckInput(Buttons.Back, ref GS, ref LGS) || CheckInput(Buttons.B, ref GS, ref LGS) || CheckInput(Keys.B))
                {
                    MenuSelect.Play(ButtonVolume, 0f, 0f);
                    ActivateTransition(GameState.Menu);
                    OOinst.Stop();
                }
                // In trial mode X opens the marketplace for the meter player; otherwise the other
                // pads are scanned, and the first with X held opens it for that pad, while a held
                // X on firstPlayerIndex only ends the scan.
                if (Guide.IsTrialMode && CheckInput(Buttons.X, ref GS, ref LGS))
                {
                    ActivateBuyScreen(firstPlayerIndex);
                }
                else
                {
                    if (Guide.IsTrialMode)
                    {
                        for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                        {
                            if (GamePad.GetState(i).Buttons.X == ButtonState.Pressed)
                            {
                                if (i != firstPlayerIndex)
                                {
                                    ActivateBuyScreen(i);
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        private void DrawAngerMeter()
        {
            // The jaw drops 100 pixels per unit of meter plus random shake of up to 10 times the
            // meter value; in trial mode the trial overlay stays on at the cap and blinks below
            // it.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(AngerMeterBackground, Vector2.Zero, Color.White);
            spriteBatch.Draw(LincolnJaw, new Vector2(0, (100 * currentVib + (float)(RockRand.NextDouble() * ((currentVib) * 10f) * minusVal))), Color.White);
            if (Guide.IsTrialMode)
            {
                if (currentVib >= .75f)
                {
                    spriteBatch.Draw(AngerMeterTrialBackground, Vector2.Zero, Color.White);
                }
                else
                {
                    TrialCount--;
                    if (TrialCount < 0)
                        TrialCount = 30;
                    if (TrialCount < 15)
                    {
                        spriteBatch.Draw(AngerMeterTrialBackground, Vector2.Zero, Color.White);
                    }
                }
            }
            // The arrow pivots at (249, 27.5) in its texture and is placed at about (625, 560),
            // with a small random wobble scaled by the meter.
            spriteBatch.Draw(AngerArrow, new Vector2((graphics.PreferredBackBufferWidth * .486f) + 3, graphics.PreferredBackBufferHeight * .7f), null, Color.White, ArrowRotation + ((float)(RockRand.NextDouble() * ((currentVib) / 15) * minusVal)), new Vector2(249, 27.5f), 1f, SpriteEffects.None, 0f);
            DrawBuyScreen();
            spriteBatch.End();
        }

        private void LoadIntro()
        {
            IntroScreen = Content.Load<Texture2D>("Intro/IntroBackground");
        }

        private void UpdateIntro()
        {
            // Input is ignored until loading finishes. Enter or Start on any pad goes to the menu;
            // the first pad found holding Start becomes firstPlayerIndex, and a held Enter matches
            // at PlayerIndex.One.
            if (EverythingLoaded)
            {
                if (CheckInput(Keys.Enter))
                {
                    ActivateTransition(GameState.Menu);
                }
                for (PlayerIndex Player = PlayerIndex.One; Player <= PlayerIndex.Four; Player++)
                {
                    if (GamePad.GetState(Player).Buttons.Start == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Enter))
                    {
                        firstPlayerIndex = Player;
                        ActivateTransition(GameState.Menu);
                        break;
                    }
                }
            }
        }

        private void DrawIntro()
        {
            // The prompt appears only after loading, blinking for 15 of every 31 frames.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(IntroScreen, Vector2.Zero, Color.White);
            if (EverythingLoaded)
            {
                StartCount--;
                if (StartCount < 0)
                {
                    StartCount = 30;
                }
                if (StartCount < 15)
                {
                    spriteBatch.DrawString(spriteFont, "Press Start Damnit", new Vector2(500, 600), Color.Red);
                }
            }
            spriteBatch.End();
        }

        private void LoadMenu()
        {
            MainMenuTheme = Content.Load<Song>("Menu/AmazingGraceAwesomeness");
            MenuBackground = Content.Load<Texture2D>("Menu/MainScreen");
            MenuSelect = Content.Load<SoundEffect>("Menu/MenuSelect");
            QuitScreenTrial = Content.Load<Texture2D>("Menu/QuitScreenTrial");
            QuitScreen = Content.Load<Texture2D>("Menu/QuitScreen");
            LoadBuyScreen();

            MenuClick = Content.Load<SoundEffect>("Menu/Click");
            find2PlayerScreen = Content.Load<Texture2D>("Menu/FindPlayer2");

            // Options are spaced 55 pixels apart from (200, 400): y 400, 455, 510, 565, 620 and
            // 675. UpdateMenu's switch and the music label depend on this order, with the music
            // option at index 3.
            float OptionIndex = 0;
            float MenuSpaceScale = 1.1f;
            Vector2 MenuSpaceOffset = new Vector2(0, 50);
            Vector2 MenuOffset = new Vector2(200, 400);
            MainMenuOptions.Add(new MenuOption("I Have No Friends Mode (One Player)", MenuOffset + OptionIndex * MenuSpaceOffset * MenuSpaceScale));
            OptionIndex++;
            MainMenuOptions.Add(new MenuOption("I'm Too Pansy To Face It Alone Mode (Two Player)", MenuOffset + OptionIndex * MenuSpaceOffset * MenuSpaceScale));
            OptionIndex++;
            MainMenuOptions.Add(new MenuOption("Who?", MenuOffset + OptionIndex * MenuSpaceOffset * MenuSpaceScale));
            OptionIndex++;
            MusicMenuOption = "Turn Off Crappy Music";
            MusicMenuOtherOption = MusicMenuOption + " (Sucker)";
            MainMenuOptions.Add(new MenuOption(MusicMenuOption, MenuOffset + OptionIndex * MenuSpaceOffset * MenuSpaceScale));
            OptionIndex++;
            MainMenuOptions.Add(new MenuOption("Play Anger Management 1", MenuOffset + OptionIndex * MenuSpaceOffset * MenuSpaceScale));
            OptionIndex++;
            MainMenuOptions.Add(new MenuOption("I Fail at Life (Exit)", MenuOffset + OptionIndex * MenuSpaceOffset * MenuSpaceScale));
            OptionIndex++;
        }

        private void UpdateMenu(GameTime gameTime)
        {
            // On each entry the quit prompt is cleared, the theme restarts at volume 0.4 and the
            // music label is restored; UpdateTransition and option 4 set MainMenuFirstRun again
            // for the next entry.
            if (MainMenuFirstRun)
            {
                ExitMode = false;
                MediaPlayer.Stop();
                MediaPlayer.Volume = 0.4f;
                MainMenuOptions[3].Text = MusicMenuOption;
                MediaPlayer.Play(MainMenuTheme);
                MainMenuFirstRun = false;
            }
            if (!ExitMode)
            {
                // Y on any pad is checked on every menu frame for the compose-message feature.
                TellAFriend();
                if (CheckInput(Buttons.DPadUp, ref GS, ref LGS) || CheckInput(Buttons.LeftThumbstickUp, ref GS, ref LGS) || CheckInput(Buttons.RightThumbstickUp, ref GS, ref LGS) || CheckInput(Keys.Up))
                {
                    MainMenuSelectedIndex = (MainMenuSelectedIndex == 0) ? MainMenuOptions.Count - 1 : MainMenuSelectedIndex - 1;
                    MenuClick.Play(ButtonVolume, 0f, 0f);
                }
                if (CheckInput(Buttons.DPadDown, ref GS, ref LGS) || CheckInput(Buttons.LeftThumbstickDown, ref GS, ref LGS) || CheckInput(Buttons.RightThumbstickDown, ref GS, ref LGS) || CheckInput(Keys.Down))
                {
                    MenuClick.Play(ButtonVolume, 0f, 0f);
                    MainMenuSelectedIndex = (MainMenuSelectedIndex == MainMenuOptions.Count - 1) ? 0 : MainMenuSelectedIndex + 1;
                }
                if (CheckInput(Buttons.A, ref GS, ref LGS) || CheckInput(Keys.Enter))
                {
                    MenuSelect.Play(ButtonVolume, 0f, 0f);
                    // Option 0 starts one player at the anger meter, 1 toggles the second-player
                    // search, 2 shows credits, 3 raises the music to full volume and relabels
                    // itself, 4 hands control to the A1 game with music stopped, and 5 opens the
                    // quit prompt.
                    switch (MainMenuSelectedIndex)
                    {
                        case 0:
                            MultiPlayer = false;
                            ActivateTransition(GameState.AngerMeter);
                            break;
                        case 1:
                            find2Player = !find2Player;
                            break;
                        case 2:
                            ActivateTransition(GameState.Credits);
                            break;
                        case 3:
                            MediaPlayer.Volume = 1f;
                            MainMenuOptions[3].Text = MusicMenuOtherOption;
                            break;
                        case 4:
                            Anger1Active = true;
                            MainMenuFirstRun = true;
                            MediaPlayer.Stop();
                            break;
                        case 5:
                            ExitMode = true;
                            break;
                    }
                }
                // While searching, the first pad holding Start ends the scan, and only a pad other
                // than firstPlayerIndex starts the two-player game. A held Enter matches at
                // PlayerIndex.One, so from the keyboard it only works when the first player is
                // another pad.
                if (find2Player)
                {
                    for (PlayerIndex Player = PlayerIndex.One; Player <= PlayerIndex.Four; Player++)
                    {
                        if (GamePad.GetState(Player).Buttons.Start == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Enter))
                        {
                            if (Player != firstPlayerIndex)
                            {
                                MultiPlayer = true;
                                secondPlayerIndex = Player;
                                ActivateTransition(GameState.AngerMeter);
                                find2Player = false;
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                // Quit prompt: A exits, B returns to the menu, and in trial mode X opens the
                // marketplace.
                if (Guide.IsTrialMode)
                {
                    if (CheckInput(Buttons.X, ref GS, ref LGS))
                    {
                        ActivateBuyScreen(firstPlayerIndex);
                    }
                }
                if (CheckInput(Buttons.A, ref GS, ref LGS) || CheckInput(Keys.Enter))
                {
                    Quit();
                }
                if (CheckInput(Buttons.B, ref GS, ref LGS) || CheckInput(Keys.B))
                {
                    ExitMode = false;
                }
            }
        }

        private void DrawMenu()
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(MenuBackground, Vector2.Zero, Microsoft.Xna.Framework.Color.White);
            float Size;
            Color Color;
            // Each option is drawn twice, a black copy 1 pixel down and right and then the
            // coloured text, with the selection at scale 1.25 and the rest at 0.8.
            for (int i = 0; i < MainMenuOptions.Count; i++)
            {
                if (i == MainMenuSelectedIndex)
                {
                    Color = MainMenuSelectedColor;
                    Size = 1.25f;
                }
                else
                {
                    Color = MainMenuColor;
                    Size = 0.8f;
                }
                spriteBatch.DrawString(spriteFont, MainMenuOptions[i].Text, MainMenuOptions[i].Position + Vector2.One, Color.Black, 0f, Vector2.Zero, Size, SpriteEffects.None, 0f);
                spriteBatch.DrawString(spriteFont, MainMenuOptions[i].Text, MainMenuOptions[i].Position, Color, 0f, Vector2.Zero, Size, SpriteEffects.None, 0f);
            }
            // Overlays come after the options so they cover them; DrawBuyScreen relies on this
            // batch still being open.
            if (ExitMode)
            {
                if (Guide.IsTrialMode)
                {
                    spriteBatch.Draw(QuitScreenTrial, Vector2.Zero, Color.White);
                }
                else
                {
                    spriteBatch.Draw(QuitScreen, Vector2.Zero, Color.White);
                }
            }
            if (find2Player)
            { spriteBatch.Draw(find2PlayerScreen, Vector2.Zero, Color.White); }
            DrawBuyScreen();

            spriteBatch.End();
        }

        private void Quit()
        {
            // The loader thread is stopped before Exit is requested.
            IntroThread.KillImmediately();
            this.Exit();
        }

        private void TellAFriend()
        {
            // For each pad holding Y: if its gamer reports IsSignedInToLive and the guide is not
            // showing, a compose message with a fixed text opens; if not signed in, the sign-in
            // notice shows. Any exception from these calls is swallowed.
            for (PlayerIndex thisPlayer = PlayerIndex.One; thisPlayer <= PlayerIndex.Four; thisPlayer++)
            {
                GamePadState pad = GamePad.GetState(thisPlayer);
                GamePadButtons buttons = pad.Buttons;
                if (buttons.Y == ButtonState.Pressed)
                {
                    try
                    {
                        Boolean playerIsSignedIn = false;
                        for (int i = 0; i < Gamer.SignedInGamers.Count; i++)
                        {
                            if (Gamer.SignedInGamers[i].PlayerIndex == thisPlayer)
                            {
                                if (Gamer.SignedInGamers[i].IsSignedInToLive)
                                {
                                    playerIsSignedIn = true;
                                }
                            }
                        }
                        if (playerIsSignedIn)
                        {
                            if (!Guide.IsVisible)
                            {
                                String outputString = "AAAAAAAHAAHAHAHHAHAHAHAHGAHGAHGAHAAHAHAAAAAAAAAAAaaaaaaaaaa";
                                Guide.ShowComposeMessage(thisPlayer, outputString, null);
                            }

                        }
                        else
                        {
                            DisplaySignInNotification = true;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void LoadBuyScreen()
        {
            SignInNotification = Content.Load<Texture2D>("Menu/SignIn");
        }

        private void DrawBuyScreen()
        {
            // Must be called inside an open SpriteBatch. The notice is centred at (640, 400) and
            // drawn while the count stays above 0, which from 120 is 119 frames, then the flag and
            // count reset.
            if (DisplaySignInNotification)
            {
                signInCount--;
                if (signInCount > 0)
                {
                    spriteBatch.Draw(SignInNotification, new Vector2(640 - (SignInNotification.Width / 2), 400 - (SignInNotification.Height / 2)), Color.White);
                }
                else
                {
                    DisplaySignInNotification = false;
                    signInCount = 120;
                }
            }
        }

        public void ActivateBuyScreen(PlayerIndex player)
        {
            // Opens the marketplace for a pad whose gamer reports IsSignedInToLive, unless the
            // guide is already showing; otherwise shows the sign-in notice.
            Boolean playerIsSignedIn = false;
            for (int i = 0; i < Gamer.SignedInGamers.Count; i++)
            {
                if (Gamer.SignedInGamers[i].PlayerIndex == player)
                {
                    if (Gamer.SignedInGamers[i].IsSignedInToLive)
                    {
                        playerIsSignedIn = true;
                    }
                }
            }
            if (playerIsSignedIn)
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowMarketplace(player);
                }
            }
            else
            {
                DisplaySignInNotification = true;
            }
        }

        private void LoadCredits()
        {
            CreditsScreen = Content.Load<Texture2D>("Credits/CreditsScreen");
            CreditsScareScreen = Content.Load<Texture2D>("Credits/bunny");
            CreditScareCount = RockRand.Next(100) + 200;
        }

        private void UpdateCredits()
        {
            // From a start of 200 to 299, the sound plays after 180 to 279 credits frames, and
            // DrawCredits then shows the scare picture while the count is 19 down to 1. The count
            // is set only in LoadCredits.
            CreditScareCount--;
            if (CreditScareCount == 20)
            {
                ShipHitRock.Play();
            }
            if (CheckInput(Buttons.B, ref GS, ref LGS) || CheckInput(Buttons.Back, ref GS, ref LGS) || CheckInput(Keys.Enter))
            {
                ActivateTransition(GameState.Menu);
            }
        }

        private void DrawCredits()
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(CreditsScreen, Vector2.Zero, Color.White);
            if (!(CreditScareCount <= 0 || CreditScareCount >= 20))
            {
                spriteBatch.Draw(CreditsScareScreen, Vector2.Zero, Color.White);
            }
            spriteBatch.End();
        }

        private void LoadTransition()
        {
            TransitionTexture = Content.Load<Texture2D>("Transition/TransitionTexture");
        }

        private void ActivateTransition(GameState NextState)
        {
            // Starting at -1700 and moving 20 per frame, the slide hits -260 on its 72nd update
            // and ends on its 171st.
            TransitionActive = true;
            TransitionNextState = NextState;
            TransitionX = -1700;
        }

        private void UpdateTransition(GameTime gameTime)
        {
            // The swap uses an exact equality test, so TransitionX must start at a value that
            // reaches -260 in steps of 20. At the swap, music stops, the screen being left marks
            // its first-run flag so it reinitialises on the next visit, thrust sounds pause and
            // the new state is set.
            TransitionX += 20;
            if (TransitionX == -260)
            {
                MediaPlayer.Stop();
                switch (CurrentGameState)
                {
                    case GameState.Menu:
                        MainMenuFirstRun = true;
                        break;
                    case GameState.AngerMeter:
                        AngerMeterFirstRun = true;
                        break;
                }
                for (int i = 0; i < 2; i++)
                {
                    ShipThrust[i].Pause();
                }
                CurrentGameState = TransitionNextState;
                switch (CurrentGameState)
                {
                    case GameState.Game:
                        // Entering the game zeroes rumble left over from the meter and runs the
                        // first game update immediately.
                        GamePad.SetVibration(firstPlayerIndex, 0f, 0f);
                        PlayGameFirstRun = true;
                        StartNewGame(gameTime);
                        break;
                }
            }
            if (TransitionX > 1700)
            {
                TransitionActive = false;
            }
        }

        private void DrawTransition()
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(TransitionTexture, new Vector2(TransitionX, 0), Color.White);
            spriteBatch.End();
        }

        /// <summary>
        /// Text and top-left position of a main menu entry; Text is changed at runtime for the
        /// music option.
        /// </summary>
        public class MenuOption
        {
            public Vector2 Position;
            public String Text;

            public MenuOption(String text, Vector2 pos)
            {
                Position = pos;
                Text = text;
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // The A1 game renders inside Update, so in that mode only the base draw runs.
            // Otherwise the screen is cleared with the cycling colour, drawn for the current
            // state, and the transition texture goes on top.
            if (!Anger1Active)
            {
                GraphicsDevice.Clear(VariableColor);
                switch (CurrentGameState)
                {
                    case GameState.Intro:

                        DrawIntro();
                        break;
                    case GameState.Menu:

                        DrawMenu();
                        break;
                    case GameState.AngerMeter:

                        DrawAngerMeter();
                        break;
                    case GameState.Credits:

                        DrawCredits();
                        break;
                    case GameState.Game:

                        DrawActualGame(gameTime);
                        break;

                }

                if (TransitionActive)
                    DrawTransition();

                base.Draw(gameTime);
            }
            else
            {
                base.Draw(gameTime);
            }
        }
        private void UpdateLivesString()
        {
            // Builds the label followed by one marker per life: 2 lives give two markers, and a
            // negative count gives just the label.
            LivesString = "Lives:";
            for (int i = 0; i < Lives; i++)
            {
                LivesString += " @";
            }
        }


        #region Anger 1 Methods
        /// <summary>
        /// Load everything in Anger 1
        /// </summary>   
        private void A1LoadEverything()
        {
            // Called from the first frame of the A1 intro, on the game thread. A1EverythingLoaded
            // stops a second call, which would also add the menu items again.
            A1GenericTechnoSong = Content.Load<Song>("Anger1/A1GenericTechnoSong");
            A1spriteFont = Content.Load<SpriteFont>("Anger1/A1Mael");

            A1UberLoadingFunction();
            A1LoadMenu();
            A1EverythingLoaded = true;
        }

        /// <summary>
        /// Clusterfuck loading function
        /// </summary>   
        private void A1UberLoadingFunction()
        {
            // The drone instance is looped so the arcade screen can leave it playing; the
            // transition movie is built once from the explosion texture and reused for every A1
            // screen change.
            A1OO = Content.Load<SoundEffect>("Anger1/A1OO");
            A1MenuTheme = Content.Load<Song>("Anger1/A1AngerHappy");
            A1OOinst = A1OO.CreateInstance();
            A1OOinst.IsLooped = true;
            A1LincolnHead = Content.Load<Texture2D>("Anger1/A1Lincoln Head");
            A1HitFX = Content.Load<SoundEffect>("Anger1/A1Hit");
            A1MissFX = Content.Load<SoundEffect>("Anger1/A1Miss");
            A1ExplosionSound = Content.Load<SoundEffect>("Anger1/A1JExplosion");
            A1ExplosionSound2 = Content.Load<SoundEffect>("Anger1/A1DExplosion");

            Texture2D A1ExplosionTexture = Content.Load<Texture2D>("Anger1/A1ExplosionTexture");
            A1TransitionMovie = new A1MovieInstance(10, 12, A1ExplosionTexture, true);

            A1Arrow = Content.Load<Texture2D>("Anger1/A1Arrow");
            A1TrialLSBackground = Content.Load<Texture2D>("Anger1/A1TrialLSBackground");
            A1LSBackground = Content.Load<Texture2D>("Anger1/A1LSBackground");
            A1SignInNotification = Content.Load<Texture2D>("Anger1/A1SignIn");
            A1PressStart2 = Content.Load<Texture2D>("Anger1/A1PlayerStart2");
            A1QuitScreenImage = Content.Load<Texture2D>("Anger1/A1Quit");
            A1PauseMenu = Content.Load<Texture2D>("Anger1/A1PauseMenu");
            A1MenuBackBackground = Content.Load<Texture2D>("Anger1/A1MenuBackBackground");
            A1CreditScreen = Content.Load<Texture2D>("Anger1/A1CreditsScreen");
            A1MenuSelect = Content.Load<SoundEffect>("Anger1/A1MenuSelect");
            A1GameOverTexture = Content.Load<Texture2D>("Anger1/A1GameOver");
            A1WinTexture = Content.Load<Texture2D>("Anger1/A1Win");
            A1ButtonInfo = Content.Load<Texture2D>("Anger1/A1InfoButton");
            A1Hit = Content.Load<SoundEffect>("Anger1/A1Click");
            A1Miss = Content.Load<SoundEffect>("Anger1/A1Miss");
            A1MountainBackground = Content.Load<Texture2D>("Anger1/A1MountainBackground");
            A1MenuMove = Content.Load<SoundEffect>("Anger1/A1Menu");
            A1t_paddle1 = Content.Load<Texture2D>("Anger1/A1paddle_JDP");
            A1t_paddle2 = Content.Load<Texture2D>("Anger1/A1paddle");
            A1t_ball = Content.Load<Texture2D>("Anger1/A1ball1");
            A1Sun = Content.Load<Texture2D>("Anger1/A1sun");
            // Five cloud textures, matching A1UpdateClouds choosing index 0 to 4.
            A1CloudTxt.Add(Content.Load<Texture2D>("Anger1/A1cloud1"));
            A1CloudTxt.Add(Content.Load<Texture2D>("Anger1/A1cloud2"));
            A1CloudTxt.Add(Content.Load<Texture2D>("Anger1/A1cloud3"));
            A1CloudTxt.Add(Content.Load<Texture2D>("Anger1/A1cloud4"));
            A1CloudTxt.Add(Content.Load<Texture2D>("Anger1/A1cloud5"));
            A1Moon = Content.Load<Texture2D>("Anger1/A1moon");
            A1Pong1 = Content.Load<SoundEffect>("Anger1/A1pong");
            A1Pong2 = Content.Load<SoundEffect>("Anger1/A1pong2");
        }

        /// <summary>
        /// Update the menu
        /// </summary> 
        public void A1UpdateMenu()
        {
            // Runs every menu frame: stops rumble and the drone left by the arcade screen, clears
            // the per-game flags so the next game starts fresh, and plays the menu theme once per
            // entry.
            GamePad.SetVibration(A1firstPlayerIndex, 0f, 0f);

            if (A1OOinst.State != SoundState.Stopped)
            {
                A1OOinst.Stop();
            }

            A1arcadeMenuSelection = 0;
            if (A1MenuFirstRun)
            {
                A1MenuFirstRun = false;
                MediaPlayer.Stop();
                MediaPlayer.Play(A1MenuTheme);
            }
            A1Cont = false;
            A1VarDiff = false;
            A1FirstRun = true;
            A1Active = false;
            // A1menuCount limits thumbstick moves to one per 5 frames, while D-pad and arrow keys
            // move on each press. With two players selected, moving is blocked until the second
            // pad is found.
            A1menuCount--;
            if (!A1QuitScreen)
            {
                if ((A1menuCount <= 0 && A1CheckInput(Buttons.LeftThumbstickDown)) || A1CheckInput(Buttons.DPadDown) || (A1currentKState.IsKeyDown(Keys.Down) && A1lastKState.IsKeyUp(Keys.Down)))
                {
                    if (A1numplayers == 1 || A1player2Found)
                    {
                        A1menuUp = true;
                        A1MenuMove.Play(A1MenuVolume, 0f, 0f);
                        A1menuCount = 5;
                        if (A1menuSelection < A1MenuItems.Count - 1)
                        {
                            A1menuSelection++;
                        }
                        else A1menuSelection = 0;
                    }
                }
                if (Guide.IsTrialMode)
                {
                    if (A1CheckInput(Buttons.X))
                    {
                        A1BuyScreen(A1firstPlayerIndex);
                    }
                }
                if ((A1menuCount <= 0 && A1CheckInput(Buttons.LeftThumbstickUp)) || A1CheckInput(Buttons.DPadUp) || (A1currentKState.IsKeyDown(Keys.Up) && A1lastKState.IsKeyUp(Keys.Up)))
                {
                    if (A1numplayers == 1 || A1player2Found)
                    {
                        A1menuUp = false;
                        A1MenuMove.Play(A1MenuVolume, 0f, 0f);
                        A1menuCount = 5;
                        if (A1menuSelection > 0)
                        {
                            A1menuSelection--;
                        }
                        else A1menuSelection = A1MenuItems.Count - 1;
                    }
                }

                // Enter or A marks the next menu entry to restart the theme. Selections.ONE starts
                // a one-player game through the arcade screen, TWO toggles between one and two
                // players, HIGH_SCORES shows credits and QUIT opens the quit prompt.
                if ((A1currentKState.IsKeyDown(Keys.Enter) && A1lastKState.IsKeyUp(Keys.Enter)) || A1CheckInput(Buttons.A))
                {
                    A1MenuFirstRun = true;
                    MediaPlayer.Stop();
                    A1MenuSelect.Play(A1MenuVolume, 0f, 0f);
                    switch (A1menuSelection)
                    {
                        case (int)(Selections.ONE):
                            A1ActiveUpdate = (int)GameHooks.Arcade;
                            A1ActivateTransition();
                            A1numplayers = 1;
                            A1player2Found = false;
                            break;
                        case (int)(Selections.TWO):
                            A1player2Found = false;
                            if (A1numplayers == 1)
                            {
                                A1numplayers = 2;
                            }
                            else A1numplayers = 1;
                            break;
                        case (int)(Selections.HIGH_SCORES):
                            A1ActiveUpdate = (int)GameHooks.Credits;
                            A1ActivateTransition();
                            break;
                        case (int)(Selections.QUIT):
                            A1QuitScreen = true;
                            break;
                    }
                }
            }
            // The menu is rendered here, so it is drawn from Update.
            A1DrawMenu();
        }

        /// <summary>
        /// Load the menu
        /// </summary>  
        private void A1LoadMenu()
        {
            // A1menuSelection indexes this list and is compared with Selections values in
            // A1UpdateMenu.
            A1MenuItems.Add("Han-Style        (Solo)");
            A1MenuItems.Add("2                (Dual)");
            A1MenuItems.Add("Who?");
            A1MenuItems.Add("Pansy-ass Quitters");
        }

        /// <summary>
        /// Draw the menu
        /// </summary>  
        public void A1DrawMenu()
        {
            // Clears to black and draws entries 60 pixels apart from (256, 400) at scale 1.5 with
            // a white shadow, the selected one in yellow and the others in dark red.
            A1spriteBatch.Begin();
            graphics.GraphicsDevice.Clear(Color.Black);
            A1spriteBatch.Draw(A1MenuBackBackground, new Rectangle(0, 0, 1280, 800), Color.White);

            float xPos = 256;
            float yPos = 400;
            float size = 1.5f;
            int yMove = (int)(40 * size);

            for (int i = 0; i < A1MenuItems.Count; i++)
            {
                if (i == A1menuSelection)
                {
                    A1spriteBatch.DrawString(A1spriteFont, A1MenuItems[i], new Vector2(xPos + 1, yPos + 1 + yMove * i), Color.White, 0f, Vector2.Zero, size, SpriteEffects.None, 0);
                    A1spriteBatch.DrawString(A1spriteFont, A1MenuItems[i], new Vector2(xPos, yPos + yMove * i), Color.Yellow, 0f, Vector2.Zero, size, SpriteEffects.None, 0);
                }
                else
                {
                    A1spriteBatch.DrawString(A1spriteFont, A1MenuItems[i], new Vector2(xPos + 1, yPos + 1 + yMove * i), Color.White, 0f, Vector2.Zero, size, SpriteEffects.None, 0);
                    A1spriteBatch.DrawString(A1spriteFont, A1MenuItems[i], new Vector2(xPos, yPos + yMove * i), Color.DarkRed, 0f, Vector2.Zero, size, SpriteEffects.None, 0);
                }
            }
            if (A1QuitScreen)
            {
                A1spriteBatch.Draw(A1QuitScreenImage, new Vector2(640 - A1QuitScreenImage.Width / 2, 400 - A1QuitScreenImage.Height / 2), Color.White);
            }


            A1spriteBatch.End();
            // After the batch ends, the two-player search draws its own batch. Quit prompt input
            // is handled here: Y pressed on a pad or the Y key held quits, and B cancels.
            if (A1numplayers == 2)
            {
                if (!A1player2Found)
                {
                    A1FindPlayer2();
                }
            }
            if (A1QuitScreen)
            {
                if (A1CheckInput(Buttons.Y) || Keyboard.GetState().IsKeyDown(Keys.Y))
                {
                    A1Quit();
                }
                if (A1CheckInput(Buttons.B))
                {
                    A1QuitScreen = false;
                }
            }
        }

        /// <summary>
        /// Update the Arcade Screen
        /// </summary>  
        public void A1UpdateArcadeScreen()
        {
            // Arcade setup screen, drawn as it updates: the drone plays at a pitch set from last
            // frame's arrow, the arrow wobbles, and rumble follows A1currentVib.
            MediaPlayer.Stop();
            if (A1OOinst.State != SoundState.Playing)
            {
                A1OOinst.Play();
            }
            A1OOinst.Pitch = A1OOpitch;
            if (A1rand.Next(2) == 0)
            {
                A1minusVal = -1;
            }
            else A1minusVal = 1;

            A1spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            base.GraphicsDevice.Clear(Color.Black);
            if (Guide.IsTrialMode)
            {
                A1spriteBatch.Draw(A1TrialLSBackground, new Rectangle(0, 0, graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight), Color.White);
            }
            else
                A1spriteBatch.Draw(A1LSBackground, new Rectangle(0, 0, graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight), Color.White);
            A1spriteBatch.Draw(A1Arrow, new Vector2((graphics.PreferredBackBufferWidth * .486f) + 3, graphics.PreferredBackBufferHeight * .7f), null, Color.White, A1ArrowRotation + ((float)(A1rand.NextDouble() * ((A1currentVib) / 15f) * A1minusVal)), new Vector2(249, 27.5f), 1f, SpriteEffects.None, 0f);
            if (A1DisplaySignInNotification)
            {
                A1signInCount--;
                if (A1signInCount > 0)
                {
                    A1spriteBatch.Draw(A1SignInNotification, new Vector2(640 - (A1SignInNotification.Width / 2), 400 - (A1SignInNotification.Height / 2)), Color.White);
                }
                else
                {
                    A1DisplaySignInNotification = false;
                    A1signInCount = 120;

                }
            }
            A1spriteBatch.End();
            GamePad.SetVibration(A1firstPlayerIndex, A1currentVib, A1currentVib);
            // Sets the anger level
            A1ArrowRotation = MathHelper.Pi * A1currentVib;

            // Y or Up raises the value 0.005 per frame while held, clamped to 1 above 0.995 and
            // stopped at 0.75 in trial mode; A or Down lowers it, clamped at 0.
            if (A1currentState.IsButtonDown(Buttons.Y) || A1currentKState.IsKeyDown(Keys.Up))
            {
                if (A1currentVib <= 0.995f)
                {
                    if (!(Guide.IsTrialMode && A1currentVib >= 0.75f))
                        A1currentVib += 0.005f;
                }
                else
                {
                    A1currentVib = 1;
                    A1ArrowRotation = MathHelper.Pi;
                }
            }

            if (Guide.IsTrialMode)
            {
                if (A1currentState.Buttons.X == ButtonState.Pressed && A1lastState.Buttons.X == ButtonState.Released)
                {
                    A1BuyScreen(A1firstPlayerIndex);
                }
            }

            // determines if the A button is being pressed to decrease the anger level
            if (A1currentState.IsButtonDown(Buttons.A) || A1currentKState.IsKeyDown(Keys.Down))
            {
                if (A1currentVib >= 0.005f)
                {
                    A1currentVib -= 0.005f;
                }
                else
                {
                    A1currentVib = 0;
                    A1ArrowRotation = 0;
                }
            }

            // Level is the arrow fraction times 8, truncated: a value of 0.5 gives 4 and only a
            // clamped 1 gives 8. Pitch runs -1 to 1.
            A1OOpitch = -1f + (float)(((A1ArrowRotation / Math.PI) * 2d));
            A1level = (int)((A1ArrowRotation / Math.PI) * 8d);
            // Start or Enter begins the game and Back or Escape returns to the menu, both through
            // the explosion transition.
            if (A1CheckInput(Buttons.Start) || (A1currentKState.IsKeyDown(Keys.Enter) && A1lastKState.IsKeyUp(Keys.Enter)))
            {
                A1ActiveUpdate = (int)GameHooks.Game;
                A1ActivateTransition();
            }
            if (A1CheckInput(Buttons.Back) || (A1currentKState.IsKeyDown(Keys.Escape) && A1lastKState.IsKeyUp(Keys.Escape)))
            {
                A1ActiveUpdate = (int)GameHooks.Menu;
                A1ActivateTransition();
            }
        }

        /// <summary>
        /// Update the credits
        /// </summary> 
        public void A1UpdateCredits()
        {
            // B, A or a held Space return to the menu; the credits are drawn either way.
            if (A1CheckInput(Buttons.B) || A1CheckInput(Buttons.A) || Keyboard.GetState().IsKeyDown(Keys.Space))
            {
                A1ActiveUpdate = (int)GameHooks.Menu;
                MediaPlayer.Stop();
                A1ActivateTransition();
            }
            A1DrawCredits();
        }

        /// <summary>
        /// Draw the credits
        /// </summary> 
        public void A1DrawCredits()
        {
            A1spriteBatch.Begin();
            A1spriteBatch.Draw(A1CreditScreen, Vector2.Zero, Color.White);
            A1spriteBatch.End();
        }

        /// <summary>
        /// Update the game
        /// </summary> 
        public void A1UpdateGame(GameTime gameTime)
        {
            // First frame of a game: reset positions, scores, the 18000-update clock, sky, speeds
            // and pause state, start the game song, and silence rumble on all four pads and the
            // drone.
            if (A1FirstRun)
            {
                A1ResetGame(false);
                A1Active = false;
                MediaPlayer.IsRepeating = true;
                MediaPlayer.Volume = 0.5f;
                A1score = 0;
                A1levelTime = 18000;
                A1score2 = 0;
                A1R = 0;
                A1G = 0;
                A1B = 0;
                A1gameOver = false;
                A1Win = false;
                if (A1numplayers == 1)
                {
                    A1paddle2.speed = A1Paddle2Speed;
                }
                else A1paddle2.speed = 5;

                A1paddle1.speed = 5;
                A1FirstRun = false;
                MediaPlayer.Stop();
                MediaPlayer.Play(A1GenericTechnoSong);
                A1InfoDone = false;
                A1DisplayCountDown = false;
                A1displayScore = 0;
                A1ResetColor();
                A1Pause = false;
                GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
                GamePad.SetVibration(PlayerIndex.Two, 0f, 0f);
                GamePad.SetVibration(PlayerIndex.Three, 0f, 0f);
                GamePad.SetVibration(PlayerIndex.Four, 0f, 0f);
                if (A1OOinst.State != SoundState.Stopped)
                {
                    A1OOinst.Stop();
                }
            }
            // The info card waits for A or Enter once the transition has finished; that press
            // starts play.
            if (!A1InfoDone && A1TransitionDone)
            {
                if (A1CheckInput(Buttons.A) || (A1currentKState.IsKeyDown(Keys.Enter) && A1lastKState.IsKeyUp(Keys.Enter)))
                {
                    A1InfoDone = true;
                    A1Active = true;
                }
            }
            else
            {
                if (A1InfoDone)
                {
                    // After a loss, B or Enter returns to the menu and A or Left Shift restarts
                    // through the first-run block; after a win the same keys apply and A also
                    // clears the win.
                    if (A1gameOver)
                    {
                        if (A1CheckInput(Buttons.B) || (A1currentKState.IsKeyDown(Keys.Enter) && A1lastKState.IsKeyUp(Keys.Enter)))
                        {
                            A1gameOver = true;
                            A1FirstRun = true;
                            A1ActiveUpdate = (int)GameHooks.Menu;
                            A1ActivateTransition();
                        }
                        else if (A1CheckInput(Buttons.A) || (A1currentKState.IsKeyDown(Keys.LeftShift) && A1lastKState.IsKeyUp(Keys.LeftShift)))
                        {
                            A1FirstRun = true;
                        }
                    }
                    if (A1Win)
                    {
                        if (A1CheckInput(Buttons.B) || (A1currentKState.IsKeyDown(Keys.Enter) && A1lastKState.IsKeyUp(Keys.Enter)))
                        {
                            A1FirstRun = true;
                            A1ActiveUpdate = (int)GameHooks.Menu;
                            A1ActivateTransition();
                        }
                        else if (A1CheckInput(Buttons.A) || (A1currentKState.IsKeyDown(Keys.LeftShift) && A1lastKState.IsKeyUp(Keys.LeftShift)))
                        {
                            A1FirstRun = true;
                            A1Win = false;
                        }
                    }
                    if (A1OOinst.State != SoundState.Stopped)
                    {
                        A1OOinst.Stop();
                    }
                    // Paused: B resumes with the music, A or a held Enter quits to the menu.
                    if (A1Pause)
                    {
                        if (A1CheckInput(Buttons.B))
                        {
                            A1Active = true;
                            A1Pause = false;
                            MediaPlayer.Resume();
                        }
                        if (A1CheckInput(Buttons.A) || A1currentKState.IsKeyDown(Keys.Enter))
                        {
                            A1Pause = false;
                            A1ActiveUpdate = (int)GameHooks.Menu;
                            A1FirstRun = true;
                            MediaPlayer.Stop();
                            A1ActivateTransition();
                        }
                    }
                    if (A1Active)
                    {
                        if (!A1Pause)
                        {
                            // Pausing happens on Back, Start, P, or whenever the system guide is
                            // open; the frame that pauses still runs one game step.
                            if (Guide.IsVisible || A1CheckInput(Buttons.Back) || A1CheckInput(Buttons.Start) || (A1currentKState.IsKeyDown(Keys.P) && A1lastKState.IsKeyUp(Keys.P)))
                            {
                                if (A1Active)
                                {
                                    MediaPlayer.Pause();
                                    A1Pause = true;
                                    A1Active = false;
                                }
                            }

                            A1UpdateGame();
                        }
                    }
                }
            }

            // Drawing: the game scene normally, the scene under the transition after its halfway
            // point, or just the transition while a level loads.
            if (!A1LoadingLevel && A1TransitionDone)
            {
                A1DrawButtons(A1DisplayCountDown, A1score, gameTime);
            }
            else
            {
                if (!A1LoadingLevel && !A1TransitionDone)
                {
                    if (A1CloseTransition)
                    {
                        A1DrawButtons(A1DisplayCountDown, A1score, gameTime);
                    }
                    A1DrawTransition(gameTime);

                }
                else if (!A1TransitionDone)
                {
                    A1DrawTransition(gameTime);
                }
            }
        }

        private void A1UpdateTime()
        {
            // Counts down the clock; below 0 the game is lost.
            A1levelTime--;
            if (A1levelTime < 0)
            {
                A1gameOver = true;
            }
        }

        private void A1UpdateGame()
        {
            // One game step. Timed disruptions are undone when their counter reaches exactly 0,
            // then a new one may start, and the clock ticks last.
            A1UpdatePaddles();
            A1UpdateBall();
            A1UpdateLincolnHead();
            A1CheckCollisions();
            A1UpdateClouds();
            A1angerCount--;
            if (A1angerCount == 0)
            {
                A1resetPaddle(1);
            }
            A1angerCount2--;
            if (A1angerCount2 == 0)
            {
                A1resetPaddle(2);
            }
            A1DetermineAnger();
            A1UpdateTime();
        }

        private void A1Quit()
        {
            // Returns to the outer game and rewinds the A1 intro to phase 1; assets stay loaded,
            // so the next entry skips loading.
            Anger1Active = false;
            A1QuitScreen = false;
            A1MenuFirstRun = true;
            A1ActiveUpdate = (int)GameHooks.Intro;
            A1doneCount = 0;
            A1IntroState = 1;
            A1player1Found = false;
        }

        private void A1UpdatePaddles()
        {
            // Keyboard Up and Down move paddle 1 and Escape exits the whole program. Pad input
            // adds to keyboard input, so holding both moves twice as far. With one player the
            // right paddle chases the ball: it moves toward the ball's y by its speed each frame.
            A1kState = Keyboard.GetState();
            Keys[] pressedKeys = A1kState.GetPressedKeys();
            foreach (Keys key in pressedKeys)
            {
                if (key == Keys.Up)
                {
                    A1paddle1.pos.Y -= A1paddle1.speed;
                }
                if (key == Keys.Down)
                {
                    A1paddle1.pos.Y += A1paddle1.speed;
                }
                if (key == Keys.Escape)
                    this.Exit();
            }
            A1gamePadState = GamePad.GetState(A1firstPlayerIndex);
            if (A1gamePadState.DPad.Up == ButtonState.Pressed || A1gamePadState.IsButtonDown(Buttons.LeftThumbstickUp))
            {
                A1paddle1.pos.Y -= A1paddle1.speed;
            }
            else
            {
                if (A1gamePadState.DPad.Down == ButtonState.Pressed || A1gamePadState.IsButtonDown(Buttons.LeftThumbstickDown))
                {
                    A1paddle1.pos.Y += A1paddle1.speed;
                }
            }
            if (A1numplayers == 2)
            {
                A1gamePadState2 = GamePad.GetState(A1secondPlayerIndex);
                if (A1gamePadState2.DPad.Up == ButtonState.Pressed || A1gamePadState2.IsButtonDown(Buttons.LeftThumbstickUp))
                {
                    A1paddle2.pos.Y -= A1paddle2.speed;
                }
                else
                {
                    if (A1gamePadState2.DPad.Down == ButtonState.Pressed || A1gamePadState2.IsButtonDown(Buttons.LeftThumbstickDown))
                    {
                        A1paddle2.pos.Y += A1paddle2.speed;
                    }
                }
            }
            if (A1numplayers == 1)
            {
                if (A1paddle2.pos.Y + A1paddle2.Height / 2f > A1ball.pos.Y)
                {
                    A1paddle2.pos.Y -= A1paddle2.speed;
                }
                else if (A1paddle2.pos.Y + A1paddle2.Height / 2f < A1ball.pos.Y)
                {
                    A1paddle2.pos.Y += A1paddle2.speed;
                }
            }
            // Paddles stay between y 120 and 120 pixels above the viewport bottom; at 800 high, a
            // paddle's bottom stays at or above 680.
            if (A1paddle1.pos.Y <= 120)
                A1paddle1.pos.Y = 120;
            if (A1paddle2.pos.Y <= 120)
                A1paddle2.pos.Y = 120;
            if (A1paddle1.pos.Y + A1paddle1.Height >= base.GraphicsDevice.Viewport.Height - 120)
                A1paddle1.pos.Y = base.GraphicsDevice.Viewport.Height - (int)A1paddle1.Height - 120;
            if (A1paddle2.pos.Y + A1paddle2.Height >= base.GraphicsDevice.Viewport.Height - 120)
                A1paddle2.pos.Y = base.GraphicsDevice.Viewport.Height - (int)A1paddle2.Height - 120;
        }

        private void A1UpdateBall()
        {
            // The ball bounces off lines near y 121 and the viewport height minus 120 and its
            // height, and is placed back just inside them. It spins 0.03 radian per frame,
            // restarting at 0 past two pi.
            A1ball.pos.X += A1ball.h_speed;
            A1ball.pos.Y += A1ball.v_speed;

            if (A1ball.pos.Y >= (base.GraphicsDevice.Viewport.Height - 120 - A1t_ball.Height))
            {
                A1ball.pos.Y = base.GraphicsDevice.Viewport.Height - 122 - A1t_ball.Height;
                A1ball.v_speed = A1ball.v_speed * -1;
            }
            if (A1ball.pos.Y <= 121)
            {
                A1ball.pos.Y = 122;
                A1ball.v_speed = A1ball.v_speed * -1;
            }
            if (A1ball.Rotation < MathHelper.TwoPi)
            {
                A1ball.Rotation += .03f;
            }
            else
            {
                A1ball.Rotation = 0;
            }
        }

        private void A1UpdateLincolnHead()
        {
            // Rocks the head: leaning right it eases toward pi/4 by 7 percent a step until it
            // passes pi/8, then eases toward -pi/4 until it reaches 0 or below, so it swings
            // between 0 and just above pi/8.
            if (A1RotateRight)
            {

                if (A1LincolnHeadRotation < Math.PI / 8)
                {
                    A1LincolnHeadRotation = MathHelper.Lerp(A1LincolnHeadRotation, .25f * MathHelper.Pi, .07f);
                }
                else
                {
                    A1RotateRight = false;
                }
            }
            else
            {
                if (A1LincolnHeadRotation > 0)
                {
                    A1LincolnHeadRotation = MathHelper.Lerp(A1LincolnHeadRotation, -.25f * MathHelper.Pi, .07f);
                }
                else
                {
                    A1RotateRight = true;
                }
            }
        }

        private void A1UpdateBackground()
        {
            // Player 1's score lead picks cloud count and spawn odds for leads from -9 to 9;
            // outside that range they are left as they were. At -9 no clouds are allowed.
            switch (A1score - A1score2)
            {
                case -9:
                    A1maxClouds = 0;
                    A1cloudSeed = 1;
                    break;
                case -8:
                    A1maxClouds = 1;
                    A1cloudSeed = 100;
                    break;
                case -7:
                    A1maxClouds = 1;
                    A1cloudSeed = 200;
                    break;
                case -6:
                    A1maxClouds = 2;
                    A1cloudSeed = 150;
                    break;
                case -5:
                    A1maxClouds = 3;
                    A1cloudSeed = 80;
                    break;
                case -4:
                    A1maxClouds = 4;
                    A1cloudSeed = 80;
                    break;
                case -3:
                    A1maxClouds = 4;
                    A1cloudSeed = 200;
                    break;
                case -2:
                    A1maxClouds = 3;
                    A1cloudSeed = 200;
                    break;
                case -1:
                    A1maxClouds = 2;
                    A1cloudSeed = 200;
                    break;
                case 0:
                    A1maxClouds = 3;
                    A1cloudSeed = 200;
                    break;
                case 1:
                    A1maxClouds = 4;
                    A1cloudSeed = 200;
                    break;
                case 2:
                    A1maxClouds = 5;
                    A1cloudSeed = 80;
                    break;
                case 3:
                    A1maxClouds = 6;
                    A1cloudSeed = 40;
                    break;
                case 4:
                    A1maxClouds = 20;
                    A1cloudSeed = 40;
                    break;
                case 5:
                    A1maxClouds = 23;
                    A1cloudSeed = 25;
                    break;
                case 6:
                    A1maxClouds = 26;
                    A1cloudSeed = 20;
                    break;
                case 7:
                    A1maxClouds = 30;
                    A1cloudSeed = 20;
                    break;
                case 8:
                    A1maxClouds = 35;
                    A1cloudSeed = 10;
                    break;
                case 9:
                    A1maxClouds = 40;
                    A1cloudSeed = 10;
                    break;
            }
            // The sky index is the deficit plus 4, clamped to 0 to 6: a tie gives index 4,
            // CornflowerBlue, and a lead of 4 or more gives black.
            A1SkyColorSelection = A1skyColor[(Math.Max(0, Math.Min((A1score2 - A1score) + 4, 6)))];
        }

        private void A1UpdateClouds()
        {
            // With seed 1 or 2, Next(seed) never returns 2, so no clouds spawn; at seed 10 a cloud
            // appears with chance 1 in 10 per frame. Clouds move left 1 to 3 pixels per frame.
            if (A1Clouds.Count < A1maxClouds)
            {
                if (A1rand.Next(A1cloudSeed) == 2)
                {
                    A1Clouds.Add(new A1Cloud(A1RandomNumber.Next(1, 4), A1CloudTxt[A1RandomNumber2.Next(5)]));
                }
            }
            for (int i = 0; i < A1Clouds.Count; i++)
            {
                A1Clouds[i].Pos.X -= A1Clouds[i].speed;
                if (A1Clouds[i].Pos.X < -A1Clouds[i].texture.Width)
                {
                    A1Clouds.RemoveAt(i);
                }
            }
        }

        private void A1CheckCollisions()
        {
            // The paddle on the side the ball is heading to is checked: once the ball passes the
            // paddle's edge, a vertical overlap bounces it with a new speed, otherwise the other
            // player scores and the ball and paddles reset. Pending disruption flags then flip the
            // ball's vertical or horizontal direction once.
            if (A1ball.h_speed < 0)
            {
                if (A1ball.pos.X < A1paddle1.pos.X + A1t_paddle1.Width)
                {
                    if (A1ball.pos.Y + A1t_ball.Height >= A1paddle1.pos.Y && A1ball.pos.Y <= A1paddle1.pos.Y + A1paddle1.Height)
                    {
                        A1Pong1.Play(.8f, 0f, 0f);
                        A1UpdateBallSpeed();
                    }
                    else
                    {
                        A1UpdateScore(2);
                        A1ResetGame(false);
                    }
                }
                if (A1switchVspeed1)
                {
                    A1ball.v_speed = A1ball.v_speed * -1;
                    A1switchVspeed1 = false;
                }
                if (A1switchHspeed2)
                {
                    A1ball.h_speed = A1ball.h_speed * -1;
                    A1switchHspeed2 = false;
                }
            }
            else
            {
                if (A1ball.pos.X + A1t_ball.Width > A1paddle2.pos.X)
                {
                    if (A1ball.pos.Y + A1t_ball.Height >= A1paddle2.pos.Y && A1ball.pos.Y <= A1paddle2.pos.Y + A1paddle2.Height)
                    {
                        A1UpdateBallSpeed();
                        A1Pong2.Play(.8f, 0f, 0f);
                    }
                    else
                    {
                        A1UpdateScore(1);
                        A1ResetGame(false);
                    }
                }
                if (A1switchHspeed1)
                {
                    A1ball.h_speed = A1ball.h_speed * -1;
                    A1switchHspeed1 = false;
                }
                if (A1switchVspeed2)
                {
                    A1ball.v_speed = A1ball.v_speed * -1;
                    A1switchVspeed2 = false;
                }
            }
        }

        private void A1UpdateBallSpeed()
        {
            // Reverses both directions with new random magnitudes: Next(3, 9) gives 3 to 8 and
            // Next(-8, -2) gives -8 to -3. A ball moving left at -4 leaves rightward at 3 to 8.
            if (A1ball.h_speed < 0)
            {
                A1ball.h_speed = A1rand.Next(3, 9);
            }
            else A1ball.h_speed = A1rand.Next(-8, -2);
            if (A1ball.v_speed < 0)
                A1ball.v_speed = A1rand.Next(3, 9);
            else A1ball.v_speed = A1rand.Next(-8, -2);

        }

        private void A1DetermineAnger()
        {
            // Chance per frame is 1 in (150 - 12 * level): 1 in 150 at level 0 and 1 in 54 at
            // level 8. The effect is drawn from 0 to level + 1, so effect k needs level k - 1 or
            // higher, and 0 only resets the paddle.
            int angerCount = A1level + 2;
            if (A1rand.Next(150 - (A1level * 12)) == 2)
            {
                A1UpdateAnger(A1rand.Next(angerCount), 1);
            }
            if (A1numplayers == 2)
            {
                if (A1rand.Next(150 - (A1level * 12)) == 2)
                {
                    A1UpdateAnger(A1rand.Next(angerCount), 2);
                }
            }
        }

        private void A1UpdateAnger(int A1evilState, int A1player)
        {
            // Every call first resets the player's paddle and clears all switch flags, replacing
            // any earlier disruption. 1 reverses controls for 100 frames, 2 hides the paddle for
            // 180, 3 triples speed, 4 and 6 flip the ball's direction, and 5 slows the paddle to 2
            // for 100 frames; 3, 4 and 6 set no timer.
            A1resetPaddle(A1player);
            switch (A1evilState)
            {
                case 1:
                    if (A1player == 1)
                    {
                        A1paddle1.speed *= -1;
                        A1angerCount = 100;
                    }
                    else
                    {
                        A1paddle2.speed *= -1;
                        A1angerCount2 = 100;
                    }
                    break;
                case 2:
                    if (A1player == 1)
                    {
                        A1showPaddle1 = false;
                        A1angerCount = 180;
                    }
                    else
                    {
                        A1showPaddle2 = false;
                        A1angerCount2 = 180;
                    }
                    break;
                case 3:
                    if (A1player == 1)
                    {
                        A1paddle1.speed *= 3;
                    }
                    else A1paddle2.speed *= 3;
                    break;
                case 4:
                    if (A1player == 1)
                    {
                        A1switchVspeed1 = true;
                    }
                    else A1switchVspeed2 = true;
                    break;
                case 5:
                    if (A1player == 1)
                    {
                        A1paddle1.speed = 2;
                        A1angerCount = 100;
                    }
                    else
                    {
                        A1paddle2.speed = 2;
                        A1angerCount2 = 100;
                    }
                    break;
                case 6:
                    if (A1player == 1)
                    {
                        A1switchHspeed1 = true;
                    }
                    else A1switchHspeed2 = true;
                    break;
            }
        }

        private void A1resetPaddle(int A1player)
        {
            // Clears all four switch flags for both players, then restores the given paddle's
            // speed and visibility; the right paddle gets the computer speed in one-player games.
            A1switchVspeed1 = false;
            A1switchHspeed1 = false;
            A1switchVspeed2 = false;
            A1switchHspeed2 = false;
            if (A1player == 1)
            {
                A1paddle1.speed = 5;
                A1showPaddle1 = true;
            }
            if (A1player == 2)
            {
                if (A1numplayers == 2)
                {
                    A1paddle2.speed = 5;
                }
                else A1paddle2.speed = A1Paddle2Speed;
                A1showPaddle2 = true;
            }
        }

        private void A1ResetGame(bool A1totalReset)
        {
            // Called on each point and at game start. A total reset also clears scores, level and
            // sky; otherwise only the background, paddles and ball are rebuilt. Paddles start at x
            // 200 and 1050, y 200, and the ball at (600, 285).
            if (A1totalReset)
            {
                A1ResetColor();
                A1score = 0;
                A1score2 = 0;
                A1level = 1;
            }
            A1UpdateBackground();
            A1paddle1 = new Paddle(200, 200, A1t_paddle1.Height);
            A1paddle2 = new Paddle(1050, 200, A1t_paddle2.Height);
            A1paddle1.speed = 5;
            if (A1numplayers == 1)
            {
                A1paddle2.speed = A1Paddle2Speed;
            }
            else A1paddle2.speed = 5;
            A1UpdateAnger(0, 1);
            A1UpdateAnger(0, 2);
            A1ball = new Ball(600, 285);
        }

        private void A1UpdateScore(int A1player)
        {
            // The background is updated before the score changes, so it reflects the score before
            // this point. Player 2 scoring plays the miss sound against the computer and the hit
            // sound against a person. Reaching 10 wins or loses.
            A1UpdateBackground();
            if (A1player == 1)
            {
                A1score++;
                A1HitFX.Play();
            }
            else
                if (A1player == 2)
                {

                    if (A1numplayers == 2)
                    {
                        A1HitFX.Play();
                    }
                    else
                    {
                        A1MissFX.Play();
                    }
                    A1score2++;
                }
            if (A1score == 10)
            {
                A1Win = true;
            }
            if (A1score2 == 10)
            {
                A1gameOver = true;
            }
        }

        /// <summary>
        /// Draw the game
        /// </summary> 
        public void A1DrawGame()
        {
            // Expects A1spriteBatch to be open; A1DrawButtons calls it between its Begin and End.
            // The ball is drawn rotated about its centre.
            if (A1evolved)
            {
                A1spriteBatch.Begin(SpriteSortMode.Texture, BlendState.Additive);
                A1spriteBatch.Draw(A1t_background, new Rectangle(0, 0, A1t_background.Width, A1t_background.Height), Color.White);
                A1spriteBatch.End();
            }
            if (A1showPaddle1)
            {
                A1spriteBatch.Draw(A1t_paddle1, new Rectangle(A1paddle1.pos.X, A1paddle1.pos.Y, A1t_paddle1.Width, A1t_paddle1.Height), Color.White);
            }
            if (A1showPaddle2)
            {
                A1spriteBatch.Draw(A1t_paddle2, new Rectangle(A1paddle2.pos.X, A1paddle2.pos.Y, A1t_paddle2.Width, A1t_paddle2.Height), Color.White);
            }

            A1spriteBatch.Draw(A1t_ball, new Rectangle(A1ball.pos.X, A1ball.pos.Y, A1t_ball.Width, A1t_ball.Height), null, Color.White, A1ball.Rotation, new Vector2(A1t_ball.Width / 2, A1t_ball.Height / 2), SpriteEffects.None, 0);
        }

        /// <summary>
        /// Draw the buttons and stuff
        /// </summary> 
        public void A1DrawButtons(bool A1drawCountDown, int A1score, GameTime gameTime)
        {
            // Draws the whole game screen: sky clear, moon, sun spun with the ball, mountains,
            // rocking head, clouds, the game while active, info card, score, end messages and
            // pause menu. A1UpdateColor runs here, so sky and planets advance once per drawn
            // frame. The A1score parameter hides the field of the same name.
            A1spriteBatch.Begin();
            base.GraphicsDevice.Clear(A1VariableColor);
            A1spriteBatch.Draw(A1Moon, A1MoonPos, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0);
            A1spriteBatch.Draw(A1Sun, A1SunPos, null, Color.White, A1ball.Rotation, new Vector2(A1Sun.Width / 2, A1Sun.Height / 2), 1f, SpriteEffects.None, 0);
            A1spriteBatch.Draw(A1MountainBackground, new Rectangle(0, 0, 1280, 800), Color.White);
            A1spriteBatch.Draw(A1LincolnHead, new Vector2(635, 420), null, Color.White, A1LincolnHeadRotation, new Vector2(A1LincolnHead.Width / 2, A1LincolnHead.Height), 1f, SpriteEffects.None, 0);
            A1UpdateColor();
            foreach (A1Cloud Cloud in A1Clouds)
            {
                A1spriteBatch.Draw(Cloud.texture, Cloud.Pos, Color.White);
            }
            if (A1Active)
            {
                A1DrawGame();
            }
            if (!A1InfoDone)
            {
                A1spriteBatch.Draw(A1ButtonInfo, new Vector2((640 - A1ButtonInfo.Width / 2), (400 - A1ButtonInfo.Height / 2)), Color.White);
            }
            if (!A1drawCountDown)
            {
                float xPos = 555;
                float yPos = 120;
                A1spriteBatch.DrawString(A1spriteFont, A1score.ToString(), new Vector2(xPos, yPos), Color.Red, 0f, Vector2.Zero, 1.5f, SpriteEffects.None, 0);
                A1spriteBatch.DrawString(A1spriteFont, "-", new Vector2(xPos + 40, yPos), Color.Red, 0f, Vector2.Zero, 1.5f, SpriteEffects.None, 0);
                A1spriteBatch.DrawString(A1spriteFont, A1score2.ToString(), new Vector2(xPos + 90, yPos), Color.Red, 0f, Vector2.Zero, 1.5f, SpriteEffects.None, 0);
            }
            // Game over or win also stops play by clearing A1Active.
            if (A1gameOver)
            {
                A1Active = false;
                if (A1numplayers == 1)
                {
                    Vector2 A1ObjectPos = new Vector2((640 - A1GameOverTexture.Width / 2), (400 - A1GameOverTexture.Height / 2));
                    A1spriteBatch.Draw(A1GameOverTexture, A1ObjectPos, Color.White);
                }
                else
                {
                    A1spriteBatch.DrawString(A1spriteFont, "Player 2", new Vector2(100, 100), Color.Red, 0f, Vector2.Zero, 3.5f, SpriteEffects.None, 0);
                    A1spriteBatch.DrawString(A1spriteFont, "Doesn't Suck", new Vector2(300, 300), Color.Red, 0f, Vector2.Zero, 3.5f, SpriteEffects.None, 0);
                }
            }
            if (A1Win)
            {
                A1Active = false;
                if (A1numplayers == 1)
                {
                    Vector2 A1ObjectPos = new Vector2((640 - A1WinTexture.Width / 2), (400 - A1WinTexture.Height / 2));
                    A1spriteBatch.Draw(A1WinTexture, A1ObjectPos, Color.White);
                }
                else
                {
                    A1spriteBatch.DrawString(A1spriteFont, "Player 1", new Vector2(100, 100), Color.Red, 0f, Vector2.Zero, 3.5f, SpriteEffects.None, 0);
                    A1spriteBatch.DrawString(A1spriteFont, "Doesn't Suck", new Vector2(300, 300), Color.Red, 0f, Vector2.Zero, 3.5f, SpriteEffects.None, 0);
                }
            }

            if (A1Pause)
            {
                A1spriteBatch.Draw(A1PauseMenu, new Vector2((640 - A1PauseMenu.Width / 2), (400 - A1PauseMenu.Height / 2)), Color.White);
            }
            A1spriteBatch.End();
        }

        private bool A1CheckInput(Buttons A1Button)
        {
            // Edge detection per button on the first pad, then on the second in two-player games.
            // Triggers count once past 0.1, and stick directions only when the axis was exactly 0
            // on the previous frame, so sweeping across without returning to centre does not fire
            // again.
            switch (A1Button)
            {
                case Buttons.A:
                    if (A1currentState.Buttons.A == ButtonState.Pressed && A1lastState.Buttons.A == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.Y:
                    if (A1currentState.Buttons.Y == ButtonState.Pressed && A1lastState.Buttons.Y == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.B:
                    if (A1currentState.Buttons.B == ButtonState.Pressed && A1lastState.Buttons.B == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.Back:
                    if (A1currentState.Buttons.Back == ButtonState.Pressed && A1lastState.Buttons.Back == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.Start:
                    if (A1currentState.Buttons.Start == ButtonState.Pressed && A1lastState.Buttons.Start == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.DPadDown:
                    if (A1currentState.DPad.Down == ButtonState.Pressed && A1lastState.DPad.Down == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.DPadLeft:
                    if (A1currentState.DPad.Left == ButtonState.Pressed && A1lastState.DPad.Left == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.DPadRight:
                    if (A1currentState.DPad.Right == ButtonState.Pressed && A1lastState.DPad.Right == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.DPadUp:
                    if (A1currentState.DPad.Up == ButtonState.Pressed && A1lastState.DPad.Up == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.LeftShoulder:
                    if (A1currentState.Buttons.LeftShoulder == ButtonState.Pressed && A1lastState.Buttons.LeftShoulder == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.LeftStick:
                    if (A1currentState.Buttons.LeftStick == ButtonState.Pressed && A1lastState.Buttons.LeftStick == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.LeftTrigger:
                    if (A1currentState.Triggers.Left > .1f && A1lastState.Triggers.Left < .1f)
                    {
                        return true;
                    }
                    break;
                case Buttons.RightTrigger:
                    if (A1currentState.Triggers.Right > .1f && A1lastState.Triggers.Right < .1f)
                    {
                        return true;
                    }
                    break;
                case Buttons.RightShoulder:
                    if (A1currentState.Buttons.RightShoulder == ButtonState.Pressed && A1lastState.Buttons.RightShoulder == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.LeftThumbstickDown:
                    if (A1currentState.ThumbSticks.Left.Y < 0 && A1lastState.ThumbSticks.Left.Y == 0)
                    {
                        return true;
                    }
                    break;
                case Buttons.LeftThumbstickUp:
                    if (A1currentState.ThumbSticks.Left.Y > 0 && A1lastState.ThumbSticks.Left.Y == 0)
                    {
                        return true;
                    }
                    break;
                case Buttons.LeftThumbstickLeft:
                    if (A1currentState.ThumbSticks.Left.X < 0 && A1lastState.ThumbSticks.Left.X == 0)
                    {
                        return true;
                    }
                    break;
                case Buttons.LeftThumbstickRight:
                    if (A1currentState.ThumbSticks.Left.X > 0 && A1lastState.ThumbSticks.Left.X == 0)
                    {
                        return true;
                    }
                    break;
                case Buttons.RightThumbstickDown:
                    if (A1currentState.ThumbSticks.Right.Y < 0 && A1lastState.ThumbSticks.Right.Y == 0)
                    {
                        return true;
                    }
                    break;
                case Buttons.RightThumbstickUp:
                    if (A1currentState.ThumbSticks.Right.Y > 0 && A1lastState.ThumbSticks.Right.Y == 0)
                    {
                        return true;
                    }
                    break;
                case Buttons.RightThumbstickLeft:
                    if (A1currentState.ThumbSticks.Right.X < 0 && A1lastState.ThumbSticks.Right.X == 0)
                    {
                        return true;
                    }
                    break;
                case Buttons.RightThumbstickRight:
                    if (A1currentState.ThumbSticks.Right.X > 0 && A1lastState.ThumbSticks.Right.X == 0)
                    {
                        return true;
                    }
                    break;
            }
            if (A1numplayers == 2)
            {
                switch (A1Button)
                {
                    case Buttons.A:
                        if (A1currentState2.Buttons.A == ButtonState.Pressed && A1lastState2.Buttons.A == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.Y:
                        if (A1currentState2.Buttons.Y == ButtonState.Pressed && A1lastState2.Buttons.Y == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.B:
                        if (A1currentState2.Buttons.B == ButtonState.Pressed && A1lastState2.Buttons.B == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.Back:
                        if (A1currentState2.Buttons.Back == ButtonState.Pressed && A1lastState2.Buttons.Back == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.Start:
                        if (A1currentState2.Buttons.Start == ButtonState.Pressed && A1lastState2.Buttons.Start == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.DPadDown:
                        if (A1currentState2.DPad.Down == ButtonState.Pressed && A1lastState2.DPad.Down == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.DPadLeft:
                        if (A1currentState2.DPad.Left == ButtonState.Pressed && A1lastState2.DPad.Left == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.DPadRight:
                        if (A1currentState2.DPad.Right == ButtonState.Pressed && A1lastState2.DPad.Right == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.DPadUp:
                        if (A1currentState2.DPad.Up == ButtonState.Pressed && A1lastState2.DPad.Up == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.LeftShoulder:
                        if (A1currentState2.Buttons.LeftShoulder == ButtonState.Pressed && A1lastState2.Buttons.LeftShoulder == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.LeftStick:
                        if (A1currentState2.Buttons.LeftStick == ButtonState.Pressed && A1lastState2.Buttons.LeftStick == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.LeftTrigger:
                        if (A1currentState2.Triggers.Left > .1f && A1lastState2.Triggers.Left < .1f)
                        {
                            return true;
                        }
                        break;
                    case Buttons.RightTrigger:
                        if (A1currentState2.Triggers.Right > .1f && A1lastState2.Triggers.Right < .1f)
                        {
                            return true;
                        }
                        break;
                    case Buttons.RightShoulder:
                        if (A1currentState2.Buttons.RightShoulder == ButtonState.Pressed && A1lastState2.Buttons.RightShoulder == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.LeftThumbstickDown:
                        if (A1currentState2.ThumbSticks.Left.Y < 0 && A1lastState2.ThumbSticks.Left.Y == 0)
                        {
                            return true;
                        }
                        break;
                    case Buttons.LeftThumbstickUp:
                        if (A1currentState2.ThumbSticks.Left.Y > 0 && A1lastState2.ThumbSticks.Left.Y == 0)
                        {
                            return true;
                        }
                        break;
                    case Buttons.LeftThumbstickLeft:
                        if (A1currentState2.ThumbSticks.Left.X < 0 && A1lastState2.ThumbSticks.Left.X == 0)
                        {
                            return true;
                        }
                        break;
                    case Buttons.LeftThumbstickRight:
                        if (A1currentState2.ThumbSticks.Left.X > 0 && A1lastState2.ThumbSticks.Left.X == 0)
                        {
                            return true;
                        }
                        break;
                    case Buttons.RightThumbstickDown:
                        if (A1currentState2.ThumbSticks.Right.Y < 0 && A1lastState2.ThumbSticks.Right.Y == 0)
                        {
                            return true;
                        }
                        break;
                    case Buttons.RightThumbstickUp:
                        if (A1currentState2.ThumbSticks.Right.Y > 0 && A1lastState2.ThumbSticks.Right.Y == 0)
                        {
                            return true;
                        }
                        break;
                    case Buttons.RightThumbstickLeft:
                        if (A1currentState2.ThumbSticks.Right.X < 0 && A1lastState2.ThumbSticks.Right.X == 0)
                        {
                            return true;
                        }
                        break;
                    case Buttons.RightThumbstickRight:
                        if (A1currentState2.ThumbSticks.Right.X > 0 && A1lastState2.ThumbSticks.Right.X == 0)
                        {
                            return true;
                        }
                        break;
                }

            }
            return false;
        }

        /// <summary>
        /// Update the ZX Intro
        /// </summary> 
        public void A1UpdateIntro(GameTime gameTime)
        {
            A1spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            Vector2 Pos;
            // Intro phases: 1 loads everything on its first frame and after 11 frames moves to 3;
            // 3 blinks the prompt and takes the first pad holding Start, or a held Enter as
            // PlayerIndex.One, as player 1, then goes to the menu.
            switch (A1IntroState)
            {
                case 0:
                    break;
                case 1:
                    A1spriteBatch.Draw(A1InfoBackground, new Vector2(0, 0), Color.White);

                    if (!A1EverythingLoaded)
                    {
                        A1LoadEverything();
                    }
                    A1doneCount++;
                    if (A1doneCount > 10)
                    {
                        A1IntroState = 3;
                    }
                    break;
                case 2:
                    break;
                case 3:
                    A1spriteBatch.Draw(A1InfoBackground, Vector2.Zero, Color.White);
                    A1startShowingCount--;
                    if (A1startShowingCount < 0)
                    {
                        if (A1startShowing)
                            A1startShowing = false;
                        else
                        {
                            A1startShowing = true;
                        }
                        A1startShowingCount = A1startShowingCountValue;
                    }
                    if (A1startShowing)
                    {
                        Pos = new Vector2(730, 320);
                        A1spriteBatch.DrawString(A1spriteFont, "Press Start", Pos, Color.Red);
                    }
                    if (!A1player1Found)
                    {
                        for (PlayerIndex Player = PlayerIndex.One; Player <= PlayerIndex.Four; Player++)
                        {
                            if (GamePad.GetState(Player).Buttons.Start == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Enter))
                            {
                                A1firstPlayerIndex = Player;
                                A1player1Found = true;
                                A1ActivateTransition();

                                A1ActiveUpdate = (int)GameHooks.Menu;
                                A1ActivateTransition();
                                Player = PlayerIndex.Four;
                                break;
                            }
                        }
                    }
                    break;
            }

            A1spriteBatch.End();
            if (!A1TransitionDone)
            {
                A1DrawTransition(gameTime);
            }
        }

        public void A1FindPlayer2()
        {
            // Draws the blinking second-player prompt and takes the first pad other than player 1
            // that holds Start, going straight to the arcade screen; the keyboard is not checked
            // here.
            A1spriteBatch.Begin();
            if (!A1player2Found)
            {
                for (PlayerIndex Player = PlayerIndex.One; Player <= PlayerIndex.Four; Player++)
                {
                    if (GamePad.GetState(Player).Buttons.Start == ButtonState.Pressed && Player != A1firstPlayerIndex)
                    {
                        A1secondPlayerIndex = Player;
                        A1player2Found = true;
                        A1ActiveUpdate = (int)GameHooks.Arcade;
                        A1ActivateTransition();

                        break;
                    }
                }
            }
            A1startShowingCount--;
            if (A1startShowingCount < 0)
            {
                if (A1startShowing)
                    A1startShowing = false;
                else
                {
                    A1startShowing = true;
                }
                A1startShowingCount = A1startShowingCountValue;
            }
            if (A1startShowing)
            {
                Vector2 Pos = new Vector2(502, 275);
                A1spriteBatch.Draw(A1PressStart2, Pos, Color.White);
            }
            A1spriteBatch.End();
        }

        public void A1UpdateColor()
        {
            // From A1ResetColor's 1, 1, 0 the sky raises blue to 1 over about 1000 frames, lowers
            // red, green and blue in turn over about 3000 more, and at black restarts from 1, 1,
            // 0, also zeroing A1solarCount.
            if (A1colorUp)
            {
                if (A1R < 1) A1R += 0.001f;
                else if (A1G < 1) A1G += 0.001f;
                else if (A1B < 1) A1B += 0.001f;
                else A1colorUp = false;
            }
            else
            {
                if (A1R > 0) A1R -= 0.001f;
                else if (A1G > 0) A1G -= 0.001f;
                else if (A1B > 0) A1B -= 0.001f;
                else
                {
                    A1colorUp = true;
                    A1ResetColor();
                }
            }
            A1solarCount++;
            A1VariableColor = new Color(A1R, A1G, A1B);
            A1UpdatePlanets();
            // The solar count picks sun and moon motion: sun rising below 1500, both still to
            // 3000, sun setting and moon rising to 4500, still to 5000, moon setting to 6000. On
            // the exact boundary values the previous motion continues.
            if (A1solarCount < 1500)
            {

                A1sunState = (int)A1Enums.SolarState.ADDITIVE;
                A1moonState = (int)A1Enums.SolarState.DEFAULT;
            }
            else
            {
                if (A1solarCount > 1500 && A1solarCount < 3000)
                {
                    A1sunState = (int)A1Enums.SolarState.DEFAULT;
                    A1moonState = (int)A1Enums.SolarState.DEFAULT;
                }
                else
                {
                    if (A1solarCount > 3000 && A1solarCount < 4500)
                    {

                        A1sunState = (int)A1Enums.SolarState.SUBTRACTION;
                        A1moonState = (int)A1Enums.SolarState.ADDITIVE;
                    }
                    else
                    {
                        if (A1solarCount > 4500 && A1solarCount < 5000)
                        {
                            A1sunState = (int)A1Enums.SolarState.DEFAULT;
                            A1moonState = (int)A1Enums.SolarState.DEFAULT;
                        }
                        else
                        {
                            if (A1solarCount > 5000 && A1solarCount < 6000)
                            {
                                A1sunState = (int)A1Enums.SolarState.DEFAULT;
                                A1moonState = (int)A1Enums.SolarState.SUBTRACTION;
                            }
                        }
                    }
                }
            }
        }

        public void A1ResetColor()
        {
            A1solarCount = 0;
            A1MoonPos = new Vector2(400, 800);
            A1SunPos = new Vector2(400, 800);
            A1R = 1;
            A1G = 1;
            A1B = 0;
            A1colorUp = true;
        }

        public void A1UpdatePlanets()
        {
            // Additive moves a body up 0.4 and right 0.2 per frame, subtraction down 0.4 and right
            // 0.2: over 1500 rising frames the sun goes from (400, 800) to (700, 200).
            if (A1sunState == (int)A1Enums.SolarState.ADDITIVE)
            {
                A1SunPos.Y -= .4f;
                A1SunPos.X += .2f;
            }
            else if (A1sunState == (int)A1Enums.SolarState.SUBTRACTION)
            {
                A1SunPos.Y += .4f;
                A1SunPos.X += .2f;
            }
            if (A1moonState == (int)A1Enums.SolarState.ADDITIVE)
            {
                A1MoonPos.Y -= .4f;
                A1MoonPos.X += .2f;
            }
            else if (A1moonState == (int)A1Enums.SolarState.SUBTRACTION)
            {
                A1MoonPos.Y += .4f;
                A1MoonPos.X += .2f;
            }
        }

        public void A1ActivateTransition()
        {
            // Starts the full-screen explosion movie with an interval of 1000/96, about 10.4, and
            // one of two explosion sounds; callers set A1ActiveUpdate so the new screen is drawn
            // beneath once the movie is halfway.
            A1TransitionDone = false;
            A1CloseTransition = false;
            if (A1rand.Next(2) == 1)
            {
                A1ExplosionSound.Play(.8f, 0, 0f);
            }
            else
            {
                A1ExplosionSound2.Play(.8f, 0, 0f);
            }
            A1TransitionFirstRun = true;
            A1TransitionMovie.interval = (1000f / 96f);
            A1TransitionMovie.Activate(new Rectangle(0, 0, 1280, 800));
        }

        public void A1DrawTransition(GameTime gameTime)
        {
            // Advances and draws the movie in its own batch, so it is called after the screen it
            // covers; when the movie has finished the transition is marked done and nothing is
            // drawn.
            A1spriteBatch.Begin();
            if (!A1TransitionMovie.done)
            {
                A1TransitionMovie.Update(gameTime);
                if (A1TransitionMovie.HalfWay)
                {
                    A1CloseTransition = true;
                }
                A1spriteBatch.Draw(A1TransitionMovie.Sprite, A1TransitionMovie.destinationRect, A1TransitionMovie.sourceRect, Color.White);

            }
            else
            {
                A1TransitionDone = true;
            }

            A1spriteBatch.End();
        }

        public void A1BuyScreen(PlayerIndex A1player)
        {
            // Same sign-in check as ActivateBuyScreen, but raises the A1 notice, which
            // A1UpdateArcadeScreen draws.
            Boolean playerIsSignedIn = false;
            for (int i = 0; i < Gamer.SignedInGamers.Count; i++)
            {
                if (Gamer.SignedInGamers[i].PlayerIndex == A1player)
                {
                    if (Gamer.SignedInGamers[i].IsSignedInToLive)
                    {
                        playerIsSignedIn = true;
                    }
                }
            }
            if (playerIsSignedIn)
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowMarketplace(A1player);
                }
            }
            else
            {
                A1DisplaySignInNotification = true;
            }
        }
        #endregion
    }
}
