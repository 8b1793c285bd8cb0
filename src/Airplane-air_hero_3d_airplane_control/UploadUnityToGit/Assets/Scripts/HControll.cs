/*
 * Holds the latest control input in plain fields. JoystickControl, Gas and Brake overwrite these
 * fields and derive the pressed flags from the values' signs, and Awake publishes the most
 * recently woken instance in a static field.
 */
using UnityEngine;

// The plane's input: fed by GameUI's joystick, gas and brake, read by AirPlaneControl
public class HControll : MonoBehaviour
{
    public static HControll instanceHControll;

    [HideInInspector]
    public float horzAmount = 0;
    [HideInInspector]
    public float vertAmount = 0;
    [HideInInspector]
    public float throttleAmount = 0;
    [HideInInspector]
    public bool leftDown, rightDown, upDown, downDown, throttleDown, brakeDown;

    void Awake()
    {
        instanceHControll = this;
    }

    public void JoystickControl(Vector2 axis)
    {
        horzAmount = axis.x;
        vertAmount = axis.y;
        // A zero axis clears both of its flags, so (0, 0.3) sets only upDown.
        leftDown = axis.x < 0;
        rightDown = axis.x > 0;
        downDown = axis.y < 0;
        upDown = axis.y > 0;
    }

    public void Gas(float amount)
    {
        throttleAmount = amount;
        throttleDown = amount > 0;
    }

    public void Brake(bool braking)
    {
        brakeDown = braking;
    }
}
