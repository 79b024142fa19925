/*
 * Holds one on-screen controller button: where and at what zoom its image is drawn, its type and
 * tint, and a flag, cleared at construction, for whether its sound has played.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameTraining360
{
    class A1ControllerButtons
    {
        public Vector2 Pos;
        public float zoom;
        public Texture2D Image;
        public int Type;
        public Color Color;
        public bool SoundPlayed;

        public A1ControllerButtons(Vector2 pos, Texture2D image, int type, Color color, float Zoom)
        {
            Color=color;
            Pos = pos;
            Image = image;
            zoom = Zoom;
            Type = type;
            SoundPlayed = false;
            
        }
    }
}
