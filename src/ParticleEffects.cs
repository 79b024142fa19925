/*
 * Produces a smoke effect in which an emitter spawns textured particles at its origin, at most one
 * per 100 ms while Active and no more than 50 in all. Expired particles are recycled in place
 * rather than removed. Each particle drifts along its heading, grows, spins and fades linearly to
 * transparent over a random lifetime. Update runs each frame and Draw must be called inside an
 * open SpriteBatch.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ParticleEffects
{
    class Particle
    {
        Texture2D t2dImage;
        public Vector2 v2Origin;
        Vector2 v2Position;
        public Vector2 v2Heading;
        float fScale;
        float fScaleDelta;
        float fRotation;
        float fRotationDelta;
        float fOpacity;
        Color clr;
        double dTimeBegin, dTimeToLive;
        bool bActive;
        Random rnd;

        public Particle(ContentManager Content, ref GameTime gameTime, Vector2 v2Origin, ref Vector2 v2D)
        {
            t2dImage = Content.Load<Texture2D>("Game/smoke");
            rnd = new Random();
            this.v2Origin = v2Origin;
            clr = new Color(new Vector4(1, 1, 1, 1));
            Initialize(ref gameTime, ref v2Origin, ref v2D);
        }

        public void Initialize(ref GameTime gameTime, ref Vector2 V2Org, ref Vector2 V2Dir)
        {
            v2Position = V2Org;
            fOpacity = 1;
            fScale = 0.3f;
            // Growth per update is 0 to 9/600; a roll of 6 adds 0.01 to the scale each call.
            fScaleDelta = (rnd.Next(0, 10)) / 600.0f;
            fRotation = (float)(rnd.Next(0, 360) * Math.PI / 180);
            // Spin per update ranges from -0.01 to 0.0099 radians.
            fRotationDelta = (float)(rnd.Next(0, 200) - 100.0f) / 10000.0f;
            dTimeBegin = gameTime.TotalGameTime.TotalMilliseconds;
            // The upper bound is exclusive, so lifetimes run from 300 to 699 ms.
            dTimeToLive = rnd.Next(300, 700);
            v2Heading = V2Dir;
            bActive = true;
        }

        public void Update(ref GameTime gameTime)
        {
            v2Position += v2Heading;
            // Only the vertical speed decays, by 0.1% per update.
            v2Heading.Y *= 0.999f;
            // Opacity falls from 1 at birth to 0 at the end of the lifetime; 250 ms into a 500 ms
            // life gives 0.5.
            fOpacity = 1f - (float)((gameTime.TotalGameTime.TotalMilliseconds - dTimeBegin) / dTimeToLive);
            clr = new Color(new Vector4(1, 1, 1, fOpacity));
            fScale += fScaleDelta;
            fRotation += fRotationDelta;
            if (gameTime.TotalGameTime.TotalMilliseconds > dTimeBegin + dTimeToLive) bActive = false;
        }

        public void Draw(ref SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(t2dImage, v2Position, null, clr, fRotation, new Vector2(50, 50), fScale, SpriteEffects.None, 1);
        }

        public bool Active { get { return bActive; } }

    }

    class ParticleEmitter
    {
        List<Particle> particle;
        public Vector2 v2Origin, v2Dir;
        uint iMaxParticles;
        public double dNextEmission;
        public bool Active = false;

        public ParticleEmitter(ContentManager Content, ref GameTime gameTime, Vector2 v2Origin)
        {
            this.v2Origin = v2Origin;
            v2Dir = Vector2.One;
            // Caps the list size; once it is full, new smoke comes only from recycling.
            iMaxParticles = 50;
            particle = new List<Particle>();
        }

        public void Update(ContentManager Content, ref GameTime gameTime)
        {
            if (gameTime.TotalGameTime.TotalMilliseconds > dNextEmission)
            {
                if (Active == true)
                {
                    if (particle.Count < iMaxParticles)
                    {
                        Particle P = new Particle(Content, ref gameTime, v2Origin, ref v2Dir);
                        particle.Add(P);
                    }
                }
                // The next emission time advances even while inactive, so switching Active on
                // still spawns at most one particle per 100 ms.
                dNextEmission = gameTime.TotalGameTime.TotalMilliseconds + 100;
            }

            foreach (Particle P in particle)
            {
                P.Update(ref gameTime);
                // While inactive, expired particles stay in the list and keep updating and
                // drawing, but are not restarted.
                if (Active == true)
                    if (P.Active == false)
                        P.Initialize(ref gameTime, ref v2Origin, ref v2Dir);
            }
        }

        public void Draw(ref SpriteBatch spriteBatch)
        {
            foreach (Particle P in particle)
            {
                P.Draw(ref spriteBatch);
            }
        }
    }
}
