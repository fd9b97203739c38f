// Stand-in for the Realistic Car Controller plug-in (with the game's additions): truck controller, settings, mobile controls, dashboard, trailer, wheel and chassis.
using System.Collections;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
    public bool AIController = false;
    public bool engineRunning;
    public bool automaticGear = true;
    public bool semiAutomaticGear;
    public bool changingGear;
    public int currentGear;
    public int totalGears = 6;
    public int direction = 1;
    public float maxspeed = 130f;
    public float fuelInput;
    public bool lowBeamHeadLightsOn;
    public bool highBeamHeadLightsOn;
    public bool isCCOn;

    // km/h, from the Rigidbody on this object.
    public float speed
    {
        get
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            return rb ? rb.velocity.magnitude * 3.6f : 0f;
        }
    }

    public void KillOrStartEngine(bool isRewarded)
    {
        engineRunning = !engineRunning;
    }

    // Started and stopped by name (StartCoroutine("ChangingGear", gear)); -1 is reverse.
    public IEnumerator ChangingGear(int gear)
    {
        changingGear = true;
        yield return new WaitForSeconds(0.2f);
        currentGear = gear < 0 ? 0 : gear;
        direction = gear == -1 ? -1 : 1;
        changingGear = false;
    }
}

public class RCC_Settings
{
    public enum ControllerType { Keyboard, Mobile }

    public static readonly RCC_Settings instance = new RCC_Settings();
    public static RCC_Settings Instance { get { return instance; } }

    public ControllerType controllerType = ControllerType.Keyboard;
    public float fixedTimeStep = 0.02f;
}

public class RCC_MobileButtons : MonoBehaviour
{
    public float sensitivity = 1f;
    public float ccInput;
    public RCC_CarControllerV3 carController;

    public void SetController()
    {
        carController = FindObjectOfType<RCC_CarControllerV3>();
    }

    // 0 buttons (children "Left", "Right"), 1 tilt (no on-screen steering), 2 steering wheel ("SteeeringWheel").
    public void ChangeController(int index)
    {
        Show("Left", index == 0);
        Show("Right", index == 0);
        Show("SteeeringWheel", index == 2);
        Prefs.Controller = index;
    }

    void Show(string child, bool on)
    {
        Transform t = transform.Find(child);
        if (t)
            t.gameObject.SetActive(on);
    }
}

public class RCC_DashboardInputs : MonoBehaviour
{
    public RCC_CarControllerV3 carController;

    public void SetLabels()
    {
        carController = FindObjectOfType<RCC_CarControllerV3>();
    }
}

public class RCC_TruckTrailer : MonoBehaviour
{
    public RCC_CarControllerV3 carController;
    public bool isTrailerConnected;
}

public class RCC_WheelCollider : MonoBehaviour
{
    public RCC_CarControllerV3 carController;

    // A trailer's wheel takes the truck its trailer is hitched to; a truck's wheel its own truck.
    public void SetCarController()
    {
        RCC_TruckTrailer trailer = GetComponentInParent<RCC_TruckTrailer>();
        carController = trailer ? trailer.carController : GetComponentInParent<RCC_CarControllerV3>();
        if (!carController)
            carController = FindObjectOfType<RCC_CarControllerV3>();
    }
}

public class RCC_Chassis : MonoBehaviour
{
}
