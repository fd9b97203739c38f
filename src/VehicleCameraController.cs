using UnityEngine;

/// <summary>
/// Drives the main camera around the current truck, one CameraMode per view. It sits beside Init
/// on the main camera and starts disabled; Init enables it once the intro is over.
/// </summary>
public class VehicleCameraController : MonoBehaviour
{
    public enum CameraModes { VehicleInterior, External, Follow }

    public CameraModes mode;
    public Transform target;
    public Vector3 targetOffset = new Vector3(0f, 1.5f, 0f);
    public InteriorMode vehicleInterior = new InteriorMode();
    public OrbitMode mouseOrbit = new OrbitMode();
    public FollowMode follow = new FollowMode();
    public CameraMode[] m_cameraModes;

    void Awake()
    {
        m_cameraModes = new CameraMode[] { vehicleInterior, mouseOrbit, follow };
        foreach (CameraMode m in m_cameraModes)
            m.Initialize(transform);
        mode = (CameraModes)Prefs.Camera;
    }

    void OnEnable()
    {
        SetCamera();
    }

    /// <summary>
    /// Takes the current truck as target and starts the view again; called after a truck swap.
    /// </summary>
    public void SetCamera()
    {
        RCC_CarControllerV3 truck = FindObjectOfType<RCC_CarControllerV3>();
        target = truck ? truck.transform : null;
        if (target)
            m_cameraModes[(int)mode].Reset(transform, target, targetOffset);
        SetInterior();
    }

    public void NextCameraMode()
    {
        if (target)
            m_cameraModes[(int)mode].OnDisable(transform, target, targetOffset);
        mode = (CameraModes)(((int)mode + 1) % m_cameraModes.Length);
        if (target)
            m_cameraModes[(int)mode].OnEnable(transform, target, targetOffset);
        SetInterior();
    }

    // Init's km label and cab lighting follow whether the view is the interior one.
    void SetInterior()
    {
        Init init = GetComponent<Init>();
        if (init)
            init.isInside = init.isInterior = mode == CameraModes.VehicleInterior;
    }

    void LateUpdate()
    {
        if (target)
            m_cameraModes[(int)mode].Update(transform, target, targetOffset, 0f);
    }

    /// <summary>
    /// The cab view, at the truck's "CameraPos" point.
    /// </summary>
    [System.Serializable]
    public class InteriorMode : CameraMode
    {
        public override void Reset(Transform self, Transform target, Vector3 targetOffset)
        {
            Update(self, target, targetOffset, 0f);
        }

        public override void OnEnable(Transform self, Transform target, Vector3 targetOffset)
        {
            Update(self, target, targetOffset, 0f);
        }

        public override void Update(Transform self, Transform target, Vector3 targetOffset, float z)
        {
            Transform pos = target.Find("CameraPos");
            self.position = pos ? pos.position : target.position + targetOffset;
            self.rotation = pos ? pos.rotation : target.rotation;
        }
    }

    /// <summary>
    /// Orbits the truck at distance plus _distance, the extra room for a hitched trailer. A drag
    /// turns it while orbit is on.
    /// </summary>
    [System.Serializable]
    public class OrbitMode : CameraMode
    {
        public float distance = 10f;
        public float _distance;
        public float trailerDistance = 8f;
        public float horizontalSpeed = 2f;
        public float verticalSpeed = 1f;
        public float _horizontalSpeed = 2f;
        public float _verticalSpeed = 1f;
        public bool orbit = true;
        public string horizontalAxis = "Mouse X";
        public string verticalAxis = "Mouse Y";
        float yaw;
        float pitch = 15f;

        public void SetTrailer()
        {
            _distance = Prefs.IsTrailerContacted ? trailerDistance : 0f;
        }

        public override void Reset(Transform self, Transform target, Vector3 targetOffset)
        {
            yaw = 0f;
            pitch = 15f;
            SetTrailer();
            Update(self, target, targetOffset, 0f);
        }

        public override void OnEnable(Transform self, Transform target, Vector3 targetOffset)
        {
            Reset(self, target, targetOffset);
        }

        public override void Update(Transform self, Transform target, Vector3 targetOffset, float z)
        {
            if (orbit && (Input.GetMouseButton(0) || Input.touchCount == 1))
            {
                yaw += GetInputForAxis(horizontalAxis) * _horizontalSpeed;
                pitch = Mathf.Clamp(pitch - GetInputForAxis(verticalAxis) * _verticalSpeed, 0f, 80f);
            }
            Quaternion rotation = Quaternion.Euler(pitch, target.eulerAngles.y + yaw, 0f);
            self.position = target.position + targetOffset + rotation * new Vector3(0f, 0f, -(distance + _distance));
            self.rotation = rotation;
        }
    }

    /// <summary>
    /// Follows behind the truck, turning with it.
    /// </summary>
    [System.Serializable]
    public class FollowMode : CameraMode
    {
        public float distance = 14f;
        public float height = 4f;

        public override void Reset(Transform self, Transform target, Vector3 targetOffset)
        {
            Update(self, target, targetOffset, 0f);
        }

        public override void OnEnable(Transform self, Transform target, Vector3 targetOffset)
        {
            Update(self, target, targetOffset, 0f);
        }

        public override void Update(Transform self, Transform target, Vector3 targetOffset, float z)
        {
            self.position = target.position + target.rotation * new Vector3(0f, height, -distance);
            self.LookAt(target.position + targetOffset);
        }
    }
}
