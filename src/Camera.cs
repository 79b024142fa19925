using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace NashRevenge
{
    class Camera
    {
        public Viewport myViewport;
        public Matrix myProjection;
        public Vector3 myPosition;
        public Quaternion myRotation;
        public Matrix myView;

        public void Initialize()
        {
            myPosition = Vector3.Zero;
            myRotation = Quaternion.Identity;
            Update();
        }

        /// <summary>
        /// Makes the view from where the camera stands and which way it is turned.
        /// </summary>
        public void Update()
        {
            Vector3 forward = Vector3.Transform(Vector3.Forward, myRotation);
            Vector3 up = Vector3.Transform(Vector3.Up, myRotation);
            myView = Matrix.CreateLookAt(myPosition, myPosition + forward, up);
        }
    }
}
