/*
 * Moves the main camera in front of an object, a component or a position, and switches how it
 * clears the background. Every LookAt overload ends in the Vector3 one, which keeps x and y and
 * puts the camera 20 units back on z.
 */
using UnityEngine;

namespace Scripts.Managers
{
    public class CameraManager : MonoBehaviour
    {
        private Camera _camera;

        protected Camera Camera
        {
            get { return _camera ?? (_camera = Camera.main); }
        }

        public void LookAt(GameObject go)
        {
            LookAt(go.transform.position);
        }

        public void LookAt(MonoBehaviour component)
        {
            LookAt(component.transform.position);
        }

        public void LookAt<T>() where T : MonoBehaviour
        {
            // Searches this object and its children; when nothing is found, the call throws.
            var component = GetComponentInChildren<T>();
            LookAt(component.transform.position);
        }

        public void LookAt(Vector3 position)
        {
            var cameraPosition = position;
            cameraPosition.z -= 20;
            Camera.transform.position = cameraPosition;
        }

        public void SetOpaqueBackground(bool opaque)
        {
            if (opaque)
            {
                // SolidColor fills the background with a color, while Depth clears only depth, so
                // what was drawn earlier shows through.
                Camera.clearFlags = CameraClearFlags.SolidColor;
            }
            else
            {
                Camera.clearFlags = CameraClearFlags.Depth;
            }
        }
    }
}
