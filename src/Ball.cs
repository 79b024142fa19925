/*
 * Holds a Pong ball's position, rotation and speed. Each new ball is served in a random diagonal,
 * 4 across and 3 up or down.
 */
using System;
using Microsoft.Xna.Framework;

namespace GT2Anger
{
    class Ball
    {
        private static Random ServeRand = new Random();
        public Point pos;
        public int h_speed;
        public int v_speed;
        public float Rotation;

        public Ball(int x, int y)
        {
            pos = new Point(x, y);
            h_speed = ServeRand.Next(2) == 0 ? -4 : 4;
            v_speed = ServeRand.Next(2) == 0 ? -3 : 3;
            Rotation = 0f;
        }
    }
}
