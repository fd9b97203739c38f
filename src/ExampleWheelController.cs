using UnityEngine;

// The main purpose of this class is to send _MotionAmount to shader.
// In the shader, it drive wheel UV animation, and calculating motion vectors.
// But where and what method your wheel controller want to use is depensd on your game.
// So I made ExampleWheelController for example.
// This code is NOT perfect. So I hope you that not to be dependent this.

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    Rigidbody m_Rigidbody;

    [Header("AddADDITIONAL")]
    // FIX for Deferred Rendering - Send _MotionAmount if you wanna.
    public Renderer motionVectorRenderer;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // The cap is raised so the wheel can spin fast enough to saturate the shader value below.
        m_Rigidbody.maxAngularVelocity = 100;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // Up and Down push in opposite directions around local X. Forward spin is negative X,
            // matching the sign flip on value.
            m_Rigidbody.AddRelativeTorque(new Vector3(-1.0f * acceleration, 0, 0), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1.0f * acceleration, 0, 0), ForceMode.Acceleration);
        }

        // current default motion vector will be 4 * velocity.
        // So you have to divide it if you wanna your uv going well.

        float value = -m_Rigidbody.angularVelocity.x / 100;

        // FIX for Deferred Rendering - Send _MotionAmount if you wanna.
        if (motionVectorRenderer)
        {
            // The value saturates at 25 rad/s, where -25 / 100 gives -0.25. Accessing .material
            // gives this renderer its own material instance.
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(value, -0.25f, 0.25f));
        }
    }

    static class Uniforms
    {
        /// <summary>
        /// The ID is looked up once instead of hashing the name every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

}
