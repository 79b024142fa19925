using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameTraining360
{
    /// <summary>
    /// A cloud that enters the sky at the right edge and drifts left by its speed.
    /// </summary>
    class A1Cloud
    {
        /// <summary>
        /// One generator for every cloud, so each new cloud takes the next value of one sequence.
        /// </summary>
        private static Random HeightRand = new Random();
        public Vector2 Pos;
        public int speed;
        public Texture2D texture;

        public A1Cloud(int speed, Texture2D texture)
        {
            this.speed = speed;
            this.texture = texture;
            // x 1280 puts the cloud at the right edge; Next excludes its upper bound, so the
            // height is 0 to 299.
            Pos = new Vector2(1280, HeightRand.Next(0, 300));
        }
    }

    enum GameHooks { Menu, Intro, Arcade, HighScore, Credits, Game }

    enum Selections { ONE, TWO, HIGH_SCORES, QUIT }

    enum AC1State { Intro }

    class A1Enums
    {
        public enum SolarState { DEFAULT, ADDITIVE, SUBTRACTION }
    }
}
