/*
 * Holds one paddle's integer position and its height, with a speed the constructor always sets to
 * 6.
 */
using Microsoft.Xna.Framework;

namespace GT2Anger
{
    class Paddle
    {
        public Point pos;
        public int speed;
        public float Height;

        public Paddle(int x, int y, float height)
        {
            pos = new Point(x, y);
            speed = 6;
            Height = height;
        }
    }
}
