using System;
using Microsoft.Xna.Framework;

namespace GT2Anger
{
    class Ball
    {
        private static Random Serve = new Random();
        public Point pos;
        public int h_speed;
        public int v_speed;
        public float Rotation;

        public Ball(int x, int y)
        {
            pos = new Point(x, y);
            h_speed = Serve.Next(2) == 0 ? -4 : 4;
            v_speed = Serve.Next(2) == 0 ? -3 : 3;
            Rotation = 0f;
        }
    }
}
