/*
 * Sets up the AR camera and drives every AbstractCameraHandler on the same GameObject. On enable
 * it wraps the camera in a new container rotated 90° about X, then calls Init on each handler.
 * Every frame it calls Process on each handler, and on disable it calls DeInit on each and drops
 * the array. The gyroscope navigation handler is always present through RequireComponent.
 */
namespace QUAREDEX.GoldRush
{
    using UnityEngine;
    using System;

    [RequireComponent(typeof(AR_GyroScopeNavigateHandler))]
    public class AR_CameraController : SingletonMonoBehaviour<AR_CameraController>
    {
        public Camera ARCamera { get; private set; }
        private const string AR_CAMERA_CONTAINER_NAME = "ARCameraContainer";

        private AbstractCameraHandler[] _handlers;

        /// <summary>
        /// The handler array exists only between OnEnable and OnDisable. Each enable creates
        /// another container object.
        /// </summary>
        private void OnEnable()
        {
            CreateParentContainer();
            InitHandlers();
            ARCamera = GetComponent<Camera>();
        }

        private void OnDisable()
        {
            DeInitHandlers();
        }

        private void Update()
        {
            foreach (AbstractCameraHandler handler in _handlers)
            {
                handler.Process();
            }
        }

        private void InitHandlers()
        {
            _handlers = GetComponents<AbstractCameraHandler>();
            foreach (AbstractCameraHandler handler in _handlers)
            {
                handler.Init();
            }
        }

        private void DeInitHandlers()
        {
            foreach (AbstractCameraHandler handler in _handlers)
            {
                handler.DeInit();
            }
            _handlers = null;
        }

        private void CreateParentContainer()
        {
            GameObject cameraContainer = new GameObject(AR_CAMERA_CONTAINER_NAME);
            cameraContainer.transform.position = transform.position;
            cameraContainer.transform.SetParent(transform.parent);

            transform.SetParent(cameraContainer.transform);

            cameraContainer.transform.Rotate(Vector3.right, 90);
        }

        /// <summary>
        /// Returns the last handler of type T, or null when none matches.
        /// </summary>
        public T GetHandler<T>() where T : AbstractCameraHandler
        {
            return (T)Array.FindLast<AbstractCameraHandler>(_handlers, h => (h is T));
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawRay(transform.position, transform.forward);
        }
    }
}
