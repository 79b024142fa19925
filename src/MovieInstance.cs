/*
 * Plays a sprite-sheet animation once by moving a source rectangle across the sheet's cells as
 * game time adds up. Activate rewinds it and sets where it draws; Update must then run each tick,
 * and it sets done after the last frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace NashRevenge.DXUT.Core
{
    /// <summary>
    /// A sprite-sheet animation (columns x rows frames, left to right, top to bottom), played once.
    /// </summary>
    class MovieInstance
    {
        public Texture2D Sprite;
        public Rectangle sourceRect;
        public Rectangle destinationRect;
        public bool done;
        /// <summary>
        /// About 33.3 ms per frame, which is 30 frames a second.
        /// </summary>
        public float interval = 1000f / 30f;
        private int Columns;
        private int Frames;
        private int Frame = 0;
        private float Elapsed = 0;

        public MovieInstance(int columns, int rows, ref Texture2D sprite, bool done)
        {
            Sprite = sprite;
            Columns = columns;
            Frames = columns * rows;
            this.done = done;
            // Integer division gives the cell size: a 512 by 256 sheet of 4 columns and 2 rows
            // gives 128 by 128 cells.
            sourceRect = new Rectangle(0, 0, sprite.Width / columns, sprite.Height / rows);
        }

        public bool HalfWay
        {
            // With 8 frames this becomes true from frame 4.
            get { return Frame >= Frames / 2; }
        }

        public void Activate(Vector2 centre, int size)
        {
            int width = sourceRect.Width * size;
            int height = sourceRect.Height * size;
            Activate(new Rectangle((int)centre.X - width / 2, (int)centre.Y - height / 2, width, height));
        }

        public void Activate(Rectangle destination)
        {
            destinationRect = destination;
            Frame = 0;
            Elapsed = 0;
            done = false;
            ShowFrame();
        }

        public void Update(GameTime gameTime)
        {
            Elapsed += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            // The loop catches up after a long tick: 70 ms advances two frames and keeps about 3.3
            // ms for the next tick.
            while (!done && Elapsed >= interval)
            {
                Elapsed -= interval;
                Frame++;
                if (Frame >= Frames)
                    done = true;
                else
                    ShowFrame();
            }
        }

        private void ShowFrame()
        {
            // Frame 5 with 4 columns is column 1, row 1.
            sourceRect.X = (Frame % Columns) * sourceRect.Width;
            sourceRect.Y = (Frame / Columns) * sourceRect.Height;
        }
    }
}

namespace GameTraining360
{
    class A1MovieInstance : NashRevenge.DXUT.Core.MovieInstance
    {
        public A1MovieInstance(int columns, int rows, Texture2D sprite, bool done)
            : base(columns, rows, ref sprite, done)
        {
        }
    }
}
