/*
 * Runs a camera that chases the object tagged "Player" or jumps to one of several fixed views.
 * Start finds the target and the scene objects named View1 to View4. SwitchCamera and SwitchNuke
 * only change Switch, and FixedUpdate reads it on every physics step to place the camera. Mode 0
 * smooth-damps toward the target's heading, widens the field of view with speed and pulls the
 * camera in when geometry blocks the line of sight. Modes 1 and 2 copy a view transform outright,
 * and mode 3 hovers at height 50 over a view and looks at the target.
 */
using UnityEngine;

public class AirPlaneCamera : MonoBehaviour
{
   
    void Start()
    { 
        target = GameObject.FindGameObjectWithTag("Player").transform;

        cameraSwitchView[0] = GameObject.Find("View1").transform;
        cameraSwitchView[1] = GameObject.Find("View2").transform;
        cameraSwitchView[2] = GameObject.Find("View3").transform;
        cameraSwitchView[3] = GameObject.Find("View4").transform;
    }


    /// <summary>
    /// Cycles through 0, 1 and 2 only, so mode 3 can be entered just through SwitchNuke, and the
    /// next SwitchCamera call from 3 wraps back to 0.
    /// </summary>
    public void SwitchCamera()
    {
        Switch++;
        if (Switch > 2)
        {
            Switch = 0;
        }
    }

    public void SwitchNuke()
    { Switch = 3; }

    void Update()
    {
        
    }

    void FixedUpdate()
    {
        if (Switch == 0)
        {
            // Field of view grows with speed: at 100 units/s it is 100/10+60 = 70, and from 300
            // upward it is clamped to 90.
            camera.fieldOfView = Mathf.Clamp((target.rigidbody.velocity.magnitude / 10) + 60, 60, 90);

            float yAngle = Mathf.SmoothDampAngle(transform.eulerAngles.x, target.eulerAngles.x + Angle, ref xVelocity, smooth);
            float xAngle = Mathf.SmoothDampAngle(transform.eulerAngles.y, target.eulerAngles.y, ref yVelocity, smooth);
            Vector3 position = target.position;
            position += Quaternion.Euler(yAngle, xAngle, 0) * new Vector3(0, 0, -distance);

            transform.eulerAngles = new Vector3(yAngle, xAngle, 0);
            // Points backward from the camera's new rotation; the camera is then placed along this
            // ray from a point height units above the target.
            Vector3 desiredLookDir = transform.rotation * -Vector3.forward;

            float dist = AdjustLineOfSight(target.position + new Vector3(0, height, 0), desiredLookDir);
            transform.position = target.position + new Vector3(0, height, 0) + (desiredLookDir * dist);
        }
        else if (Switch != 0 && Switch < 3)
        {
            camera.fieldOfView = 60;
            // Switch 1 reads index 1, which is View2, and Switch 2 reads View3.
            transform.position = cameraSwitchView[Switch].position;
            transform.rotation = cameraSwitchView[Switch].rotation;
        }
        else if (Switch == 3)
        {

            camera.fieldOfView = 60;
            // Keeps the x and z of View4 and fixes the height at 50.
            transform.position = new Vector3(cameraSwitchView[Switch].position.x, 50, cameraSwitchView[Switch].position.z);
            transform.LookAt(target);
        }

    }

    /// <summary>
    /// Returns the hit distance when something on the mask lies within distance along the ray,
    /// otherwise the full distance; with the default mask of 0 no layer is tested.
    /// </summary>
    float AdjustLineOfSight(Vector3 target, Vector3 direction)
    {
        RaycastHit hit;
        if (Physics.Raycast(target, direction, out hit, distance, lineOfSightMask.value))
            return hit.distance;
        else
            return distance;
    }
    /// <summary>
    /// 0 is the chase view, 1 and 2 are fixed views and 3 is the overhead view.
    /// </summary>
    private int Switch;
    public float smooth = .3f;
    public float distance = 5f;
    public float height = 1f;
    public float Angle = 20f;
    private Transform[] cameraSwitchView = new Transform[4];
    /// <summary>
    /// SmoothDampAngle velocity state carried between steps; xVelocity feeds the pitch angle and
    /// yVelocity the yaw angle.
    /// </summary>
    private float yVelocity = 0.0f;
    private float xVelocity = 0.0f;
    public Transform target;
    public LayerMask lineOfSightMask = 0;
}
