/*
 * Holds the state of one rock: a size class, the collision radius and health that size implies,
 * and its motion and draw data. It can be built from scratch, or from another rock whose motion it
 * copies at a new size.
 */
using Microsoft.Xna.Framework;

namespace AngerManagement2
{
    class Rock
    {
        public int Size;
        public float Radius, DrawSize;
        public Vector2 Velocity;
        public float Rotation;
        public Vector2 Position;
        public float Health;
        public Vector2 Origin;
        public Vector2 AliasPos;
        public bool Alias = false;
        public int AngerCount = 0;

        public Rock(Vector2 Pos, Vector2 Velo, int size, int AngerCountValue)
        {
            Rotation = 0.0f;
            Position = Pos;
            Velocity = Velo;
            AngerCount = AngerCountValue;
            Alias = false;
            Size = size;
            // Sizes 1, 2 and 3 give radius 12.5, 25 and 50 and health 1, 2 and 5; any other size
            // leaves both at zero.
            switch (size)
            {
                case 1: Radius = 12.5f; Health = 1; break;
                case 2: Radius = 25; Health = 2; break;
                case 3: Radius = 50; Health = 5; break;
            }
            // Origin sits Radius in on both axes, e.g. (25, 25) for size 2.
            Origin = new Vector2(Radius, Radius);
        }

        /// <summary>
        /// Copies position, velocity, anger count and alias flag from RHS, but recomputes radius,
        /// health and origin, so the new rock starts at full health for its size.
        /// </summary>
        public Rock(Rock RHS, int size)
        {
            Position = RHS.Position;
            Velocity = RHS.Velocity;
            AngerCount = RHS.AngerCount;
            Alias = RHS.Alias;
            Size = size;
            switch (size) {
                case 1: Radius = 12.5f; Health = 1; break;
                case 2: Radius = 25; Health = 2; break;
                case 3: Radius = 50; Health = 5; break; }
            Origin = new Vector2(Radius, Radius);
        }
    }

}
