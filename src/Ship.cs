/*
 * Holds one ship's state; the constructor calls Reset, so a new ship starts with the same values
 * as one put back by Reset.
 */
using Microsoft.Xna.Framework;

namespace AngerManagement2
{
    class Ship
    {
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Direction;
        public float Rotation;
        public float Thrust;
        public float Radius = 15;
        public float Health;
        public int FireCount;
        public int FireCountValue = 10;
        public int InvincibleCount;
        public int AngerCount;
        public int AngerCountValue = 300;
        public bool InverseControls;
        public bool Show;

        public Ship()
        {
            Reset();
        }

        /// <summary>
        /// Back to the middle of the field, at rest, nose up, full health and a short invincibility.
        /// </summary>
        public void Reset()
        {
            Position = new Vector2(640, 400);
            Velocity = Vector2.Zero;
            // Y grows downward on screen, so (0, -1) points up.
            Direction = new Vector2(0, -1);
            Rotation = 0;
            Thrust = 0;
            Health = 100;
            FireCount = 0;
            InvincibleCount = 100;
            // AngerCount starts from AngerCountValue, so changing AngerCountValue before Reset
            // changes the starting count.
            AngerCount = AngerCountValue;
            InverseControls = false;
            Show = true;
        }
    }
}
