/*
 * Shows the live device camera image on a textured quad behind the scene, so 3D content appears
 * over the real world. Init builds the quad and WebCamTexture only when GameModel reports camera
 * permission. SetActive plays or pauses the feed, and Process refits the quad's size, rotation and
 * mirroring every frame. DeInit stops the texture and destroys the quad.
 */
namespace QUAREDEX.GoldRush
{
    using UnityEngine;

    public class AR_BackPlaneCameraHandler : AbstractCameraHandler
    {
        [SerializeField] private float _backplaneCameraDistance = 10f;
        [SerializeField] private int _backplaneRenderQueue = 1000;
        [SerializeField] private Color _colorTint;
        [SerializeField] private Shader _backplaneShader;

        private const string BACKPLANE_NAME = "Backplane";

        private Transform _backplaneTransform;
        private Camera _targetCamera;
        private WebCamTexture _backPlaneTexture;
        private WebCamDevice camDevice;

        private Vector3 finalRotation;
        private Vector3 finalScale;
        private bool _hasCameraPermissions;

        /// <summary>
        /// Without permission no quad or texture is made, so SetActive and Process have nothing to
        /// act on.
        /// </summary>
        public override void Init()
        {
            _targetCamera = GetComponentInChildren<Camera>();
            _hasCameraPermissions = GameModel.HasCameraPermissions;

            if (_hasCameraPermissions)
            {
                CreateBackplane();
                ConfigureBackplaneSize();
            }

            base.Init();
        }

        public override void DeInit()
        {
            _targetCamera = null;
            if (_backPlaneTexture != null)
            {
                _backPlaneTexture.Stop();
            }
            _backPlaneTexture = null;
            if (_backplaneTransform != null)
            {
                Destroy(_backplaneTransform.gameObject);
            }
        }

        /// <summary>
        /// Play and Pause follow IsActive as base.SetActive leaves it, so the feed only runs while
        /// the handler is active.
        /// </summary>
        public override void SetActive(bool state)
        {
            base.SetActive(state);
            if (_backPlaneTexture == null) return;

            if (IsActive)
            {
                _backPlaneTexture.Play();
            }
            else
            {
                _backPlaneTexture.Pause();
            }
        }

        public override void Process()
        {
            if (IsActive && _hasCameraPermissions)
            {
                ConfigureBackplaneSize();
            }
        }

        /// <summary>
        /// The quad is a child of this camera, so it moves with the camera. Removing its collider
        /// keeps it out of physics queries.
        /// </summary>
        private void CreateBackplane()
        {
            GameObject backplanGameObject = GameObject.CreatePrimitive(PrimitiveType.Quad);
            backplanGameObject.name = BACKPLANE_NAME;
            backplanGameObject.transform.SetParent(transform);
            Destroy(backplanGameObject.GetComponent<Collider>());

            _backplaneTransform = backplanGameObject.transform;

            // Takes the first camera the device lists.
            camDevice = WebCamTexture.devices[0];
            _backPlaneTexture = new WebCamTexture(camDevice.name);

            Renderer rend = _backplaneTransform.GetComponent<Renderer>();
            rend.receiveShadows = false;
            rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            Material backPlaneMat = new Material(_backplaneShader);
            backPlaneMat.mainTexture = _backPlaneTexture;
            backPlaneMat.SetColor("_ColorTint", _colorTint);
            // Render queue 1000 is Unity's Background queue, so the feed draws before ordinary
            // geometry.
            backPlaneMat.renderQueue = _backplaneRenderQueue;
            rend.material = backPlaneMat;
        }

        /// <summary>
        /// Fits the quad to the camera frustum at the quad's distance: frustum height =
        /// 2·d·tan(fov/2), and frustum width = frustum height × camera aspect.
        /// </summary>
        private void ConfigureBackplaneSize()
        {
            float textureHeight = _backPlaneTexture.height;
            float texutreWidth = _backPlaneTexture.width;
            float aspectRatio = textureHeight / texutreWidth;

            // The screen width is paired with the texture height and the screen height with the
            // texture width.
            float heightRatio = Screen.width / textureHeight;
            float widthRatio = Screen.height / texutreWidth;
            // The distance is measured before localPosition is set at the end, so after the first
            // call it reflects the placement from the previous frame.
            float distance = Vector3.Distance(this.transform.position, _backplaneTransform.position);
            float screenHeight = 2.0f * distance * Mathf.Tan(_targetCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float screenWidth = (screenHeight) * (_targetCamera.aspect);

            float finalHeight = 0;
            float finalWidth = 0;

            // Example: a 640×480 texture on a 1080×1920 screen gives heightRatio 2.25 and
            // widthRatio 3. The first branch runs, so width = frustum height and height = 0.75 ×
            // that.
            if (heightRatio < widthRatio)
            {
                finalWidth = screenHeight;
                finalHeight = finalWidth * aspectRatio;
            }
            else
            {
                finalHeight = screenWidth;
                finalWidth = finalHeight / aspectRatio;
            }

            finalScale = new Vector3(finalWidth, finalHeight, 1);
            // Counter-rotates by the texture's reported rotation. A vertically mirrored feed flips
            // Y, and a front-facing camera flips X.
            finalRotation = new Vector3(0, 0, -_backPlaneTexture.videoRotationAngle);

            float finalYScale = _backPlaneTexture.videoVerticallyMirrored ? -finalScale.y : finalScale.y;

            _backplaneTransform.transform.localEulerAngles = finalRotation;

            _backplaneTransform.localScale = camDevice.isFrontFacing ? new Vector3(-finalScale.x, finalYScale, finalScale.z) :
                new Vector3(finalScale.x, finalYScale, finalScale.z);

            _backplaneTransform.localPosition = new Vector3(0f, 0f, _backplaneCameraDistance);
        }


    }
}
