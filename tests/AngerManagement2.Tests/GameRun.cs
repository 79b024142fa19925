/*
 * Runs Game1 under a scripted player. A test's Play call relaunches the test assembly as a child
 * process, whose Main calls the same test again, so that Play there builds a GameRun and runs the
 * game. After each Game1.Update, Step advances the script on a stack of enumerators: it resumes
 * after a frame count or once a condition holds, and runs any nested script that gets yielded.
 * Keys reach the game through Keyboard's held-key list and pads through SDL virtual joysticks, and
 * Capture has Draw copy part of the back buffer for Count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AngerManagement2.Tests
{
    /// <summary>
    /// Game1 as Program starts it, run by Game.Run, with a script stepped once a frame after Game1.Update.
    /// A script yields a frame count to wait, a Func&lt;bool&gt; to wait for, or another script to run first.
    /// </summary>
    class GameRun : Game1
    {
        /// <summary>
        /// These flags find members of any access, static or instance, so Get, Set and Call reach
        /// Game1's private fields and methods.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static List<Keys> HeldKeys
        {
            // This reads Keyboard's private static list of held keys. Down and Up edit the list
            // directly, and the tests rely on the game's keyboard reads being built from it.
            get { return (List<Keys>)typeof(Keyboard).GetField("_keys", Any).GetValue(null); }
        }

        /// <summary>
        /// Scripts in progress, innermost on top. A yielded script is pushed and must finish before
        /// the one under it resumes.
        /// </summary>
        readonly Stack<IEnumerator> Scripts = new Stack<IEnumerator>();
        /// <summary>
        /// The stopwatch restarts whenever a condition is yielded, and Step gives up once the
        /// condition has been false for 30 seconds.
        /// </summary>
        readonly Stopwatch Waited = new Stopwatch();
        /// <summary>
        /// Updates still to skip before the script resumes. A yield of n frames stores n − 1,
        /// because the Step that read the yield counts as the first frame.
        /// </summary>
        int WaitFrames;
        Func<bool> WaitFor;
        /// <summary>
        /// An exception from the script, kept with its stack trace so Play can rethrow it once Run
        /// has returned.
        /// </summary>
        ExceptionDispatchInfo Failure;
        /// <summary>
        /// Set only when every script has ended; Play compares it with exits.
        /// </summary>
        bool Finished;
        /// <summary>
        /// A region that Draw should copy from the next frame, or null when no copy is pending.
        /// </summary>
        Rectangle? CaptureRect;
        public Color[] Captured;

        GameRun(Func<GameRun, IEnumerable> script)
        {
            // With a variable time step and no vsync, each Update is paired with one Draw and
            // frames run as fast as the machine allows. A frame count in a script therefore counts
            // Updates, not wall-clock time.
            IsFixedTimeStep = false;
            ((GraphicsDeviceManager)Services.GetService(typeof(IGraphicsDeviceManager))).SynchronizeWithVerticalRetrace = false;
            // Only the enumerator is made here. An iterator's body runs only from the first
            // MoveNext in Step, after the game's first Update, so a script's opening asserts see a
            // game that has updated once.
            Scripts.Push(script(this).GetEnumerator());
        }

        /// <summary>
        /// False in the process xunit runs. Main sets it in the child, so that Play there runs the
        /// game instead of starting another process.
        /// </summary>
        static bool InChild = false;

        /// <summary>
        /// Runs the calling test in a process of its own, where the game runs until the script ends
        /// (or, with exits, until the game ends by itself), then afterRun. One game a process: a second
        /// MonoGame game in the same process crashes Mesa's GLX, whether the first is disposed or not.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Play(Func<GameRun, IEnumerable> script, bool exits = false, Action<GameRun> afterRun = null)
        {
            if (!InChild)
            {
                // NoInlining keeps Play as a frame of its own, so the frame above it is the test
                // method that called it. That method must be a public instance method with no
                // parameters, because Main invokes it that way.
                MethodBase test = new StackFrame(1).GetMethod();
                ProcessStartInfo start = new ProcessStartInfo("dotnet");
                start.ArgumentList.Add(typeof(GameRun).Assembly.Location);
                start.ArgumentList.Add(test.DeclaringType.FullName);
                start.ArgumentList.Add(test.Name);
                start.RedirectStandardError = true;
                using (Process child = Process.Start(start))
                {
                    // Standard error is read to its end before WaitForExit, so a child that writes
                    // more than the pipe holds can't stall both processes. The text read becomes
                    // the failure message.
                    string errors = child.StandardError.ReadToEnd();
                    child.WaitForExit();
                    Assert.True(child.ExitCode == 0, errors);
                }
                return;
            }
            // In the child, Run blocks until Exit is called. This happens when Step finishes the
            // script, when a script fails, or when the game quits by itself.
            GameRun game = new GameRun(script);
            game.Run();
            // A script failure is rethrown here with its original stack trace, before the
            // end-state checks.
            game.Failure?.Throw();
            // With exits false, the script must have reached its end. With exits true, the game
            // must have quit by itself while the script was still waiting.
            Assert.True(game.Finished || exits, "the game ended before its script");
            Assert.True(!game.Finished || !exits, "the game did not end by itself");
            // afterRun sees the game after Run has returned, for checks on whatever is still left
            // running.
            afterRun?.Invoke(game);
        }

        /// <summary>The test process's own start: runs one test (class and method named) with its game.</summary>
        public static int Main(string[] args)
        {
            InChild = true;
            // args holds the test class's full name and the method name, as Play passed them.
            Type type = typeof(GameRun).Assembly.GetType(args[0]);
            try
            {
                // A failing assert inside the test arrives wrapped in TargetInvocationException.
                // Its inner exception goes to standard error, which the parent's Play shows, and
                // exit code 1 fails the parent's test.
                type.GetMethod(args[1]).Invoke(Activator.CreateInstance(type), null);
                return 0;
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
                return 1;
            }
        }

        protected override void Update(GameTime gameTime)
        {
            // The game updates first, so the script acts on this frame's state. Keys it presses
            // are read from the next Update on.
            base.Update(gameTime);
            try
            {
                Step();
            }
            catch (Exception e)
            {
                // Exit ends Run instead of letting the exception leave Update, and Play rethrows
                // it afterwards.
                Failure = ExceptionDispatchInfo.Capture(e);
                Exit();
            }
        }

        void Step()
        {
            if (WaitFrames > 0)
            {
                WaitFrames--;
                return;
            }
            if (WaitFor != null)
            {
                if (!WaitFor())
                {
                    // The 30 seconds count from the moment the condition was yielded.
                    if (Waited.Elapsed.TotalSeconds > 30)
                        throw new TimeoutException("waited 30 s for a condition");
                    return;
                }
                // Once the condition holds, the script resumes in this same Step.
                WaitFor = null;
            }
            // The script runs until it yields a wait. A finished script is popped and its parent
            // resumes in the same Step, and a yielded script is pushed and started at once.
            // Example: Keys(Down, Enter) yields Press(Down), which is pushed and yields 2, so Step
            // returns with WaitFrames at 1.
            while (Scripts.Count > 0)
            {
                if (!Scripts.Peek().MoveNext())
                {
                    Scripts.Pop();
                    continue;
                }
                object next = Scripts.Peek().Current;
                if (next is int frames)
                {
                    // Example: a yield of 2 stores 1, the next Step spends it and the one after
                    // resumes. A yield of 0 or 1 resumes at the very next Step.
                    WaitFrames = frames - 1;
                    return;
                }
                if (next is Func<bool> condition)
                {
                    WaitFor = condition;
                    Waited.Restart();
                    return;
                }
                // Anything else is taken as a nested script, such as Press or ToMenu.
                Scripts.Push(((IEnumerable)next).GetEnumerator());
            }
            // The stack is empty only when the outermost script has ended.
            Finished = true;
            Exit();
        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            // The copy is taken after the game has drawn this frame, so it holds what the frame
            // shows. Clearing CaptureRect means each request copies one frame only.
            if (CaptureRect.HasValue)
            {
                Color[] data = new Color[CaptureRect.Value.Width * CaptureRect.Value.Height];
                GraphicsDevice.GetBackBufferData(CaptureRect, data, 0, data.Length);
                Captured = data;
                CaptureRect = null;
            }
        }

        // Game1's own fields and methods, as the game sees them.
        public T Get<T>(string name)
        {
            // Looks up a Game1 field by name, static or instance, of any access. If no field has
            // that name, GetField returns null and this line throws.
            return (T)typeof(Game1).GetField(name, Any).GetValue(this);
        }

        public void Set(string name, object value)
        {
            FieldInfo field = typeof(Game1).GetField(name, Any);
            // A string given for an enum field is parsed as the name of a value. Any other value
            // is stored as it is and must already have the field's type.
            field.SetValue(this, value is string text && field.FieldType.IsEnum ? Enum.Parse(field.FieldType, text) : value);
        }

        public object Call(string name, params object[] args)
        {
            // The method is chosen by name and argument count. Single throws if none or more than
            // one matches, and an exception inside the method comes out wrapped in
            // TargetInvocationException.
            MethodInfo method = typeof(Game1).GetMethods(Any).Single(m => m.Name == name && m.GetParameters().Length == args.Length);
            return method.Invoke(this, args);
        }

        public string State
        {
            // The name of Game1's CurrentGameState value, compared with text such as "Menu" or
            // "Game".
            get { return Get<object>("CurrentGameState").ToString(); }
        }

        public Func<bool> Until(Func<bool> condition)
        {
            // Returns the condition itself so a script can yield it, and Step then waits for it.
            return condition;
        }

        public void Down(Keys key)
        {
            HeldKeys.Add(key);
        }

        public void Up(Keys key)
        {
            HeldKeys.Remove(key);
        }

        public IEnumerable Press(Keys key, int frames = 2)
        {
            // With the default of 2: the key goes down after this frame's Update, and the game
            // sees it held in the next two Updates. It is released after the second, and the game
            // sees it up in one more Update before the caller resumes. Each Press is therefore one
            // held-then-released key.
            Down(key);
            yield return frames;
            Up(key);
            yield return 1;
        }

        /// <summary>Press keys one after another, each pressed and let go.</summary>
        public IEnumerable Keys(params Keys[] keys)
        {
            // Each Press is yielded as a nested script, so one key is released before the next one
            // goes down.
            foreach (Keys key in keys)
                yield return Press(key);
        }

        /// <summary>Waits for the next drawn frame and keeps that part of the back buffer in Captured.</summary>
        public IEnumerable Capture(Rectangle rect)
        {
            // Captured is cleared first, so the wait can't end on an earlier copy. Draw fills it
            // after this frame's Update, and the script resumes at the next Update.
            Captured = null;
            CaptureRect = rect;
            yield return Until(() => Captured != null);
        }

        public int Count(Color colour)
        {
            // Counts pixels whose red, green and blue each lie within 7 of colour's, ignoring
            // alpha. A 100 by 100 capture has 10000 pixels, so the tests' "more than 9000" asks
            // for over 90 percent.
            return Captured.Count(c => Math.Abs(c.R - colour.R) < 8 && Math.Abs(c.G - colour.G) < 8 && Math.Abs(c.B - colour.B) < 8);
        }

        // From the intro to the main menu, as a player does it.
        public IEnumerable ToMenu()
        {
            yield return Until(() => Get<bool>("EverythingLoaded"));
            yield return Press(Microsoft.Xna.Framework.Input.Keys.Enter);
            // ToMenu ends only when the menu shows and its transition is over, so the next key
            // isn't taken during the transition.
            yield return Until(() => State == "Menu" && !Get<bool>("TransitionActive"));
        }

        // Main menu option i, chosen with Down and Enter.
        public IEnumerable Choose(int option)
        {
            // Counts down from whatever is selected. After ToMenu that is option 0, as the menu
            // test shows when Up from it wraps to 5.
            for (int i = 0; i < option; i++)
                yield return Press(Microsoft.Xna.Framework.Input.Keys.Down);
            yield return Press(Microsoft.Xna.Framework.Input.Keys.Enter);
        }

        public IEnumerable ToGame()
        {
            yield return ToMenu();
            yield return Choose(0);
            // Option 0 leads to the anger meter. Enter there opens the game screen, and one more
            // Enter starts the round; ToGame ends once Paused is false.
            yield return Until(() => State == "AngerMeter" && !Get<bool>("TransitionActive"));
            yield return Press(Microsoft.Xna.Framework.Input.Keys.Enter);
            yield return Until(() => State == "Game" && !Get<bool>("TransitionActive"));
            yield return Press(Microsoft.Xna.Framework.Input.Keys.Enter);
            yield return Until(() => !Get<bool>("Paused"));
        }

        // Anger Management 1's menu, through the AM2 menu and A1's intro.
        public IEnumerable ToA1Menu()
        {
            yield return ToMenu();
            yield return Choose(4);
            // The state the A1 intro test also waits for before pressing Enter.
            yield return Until(() => Get<int>("A1IntroState") == 3);
            yield return Press(Microsoft.Xna.Framework.Input.Keys.Enter);
            // A1ActiveUpdate 0 is A1's menu, the position of GameHooks.Menu.
            yield return Until(() => Get<int>("A1ActiveUpdate") == 0 && Get<bool>("A1TransitionDone"));
        }

        /// <summary>A pad on SDL's virtual joystick, which GamePad.GetState reports as the next player.</summary>
        public Pad AttachPad()
        {
            // Each call attaches one more virtual joystick. The tests find the first reported as
            // PlayerIndex.One and the second as PlayerIndex.Two.
            return new Pad();
        }

        public class Pad
        {
            /// <summary>
            /// Button numbers passed to SDL_JoystickSetVirtualButton. They must lie below the 15
            /// buttons each joystick is made with.
            /// </summary>
            public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, DPadUp = 11;
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int AttachVirtual(int type, int axes, int buttons, int hats);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate IntPtr Open(int index);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int SetButton(IntPtr joystick, int button, byte value);
            /// <summary>
            /// The SDL library handle that MonoGame itself loaded, read from its internal Sdl
            /// class, so the virtual joysticks live in the same SDL the game polls.
            /// </summary>
            static readonly IntPtr Sdl = (IntPtr)typeof(Game).Assembly.GetType("Sdl").GetField("NativeLibrary", Any).GetValue(null);
            readonly IntPtr Joystick;

            static T Function<T>(string name)
            {
                // Looks the export up again on every call and wraps it as a delegate of type T.
                return Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(Sdl, name));
            }

            public Pad()
            {
                // Attaches a joystick of type 1 with six axes, fifteen buttons and no hats. The
                // returned device index is opened to get the handle that SetVirtualButton needs.
                int index = Function<AttachVirtual>("SDL_JoystickAttachVirtual")(1, 6, 15, 0);
                Joystick = Function<Open>("SDL_JoystickOpen")(index);
            }

            public void Down(int button, byte value = 1)
            {
                // A value of 1 holds the button and 0 releases it, and the button stays as set
                // until changed.
                Function<SetButton>("SDL_JoystickSetVirtualButton")(Joystick, button, value);
            }

            public IEnumerable Press(int button, int frames = 2)
            {
                // Unlike the keyboard Press, the release is followed by two frames before the
                // caller resumes.
                Down(button);
                yield return frames;
                Down(button, 0);
                yield return 2;
            }
        }
    }
}
