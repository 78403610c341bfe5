/*
 * Serializable vibration request. MotorSpeed is the larger motor speed, so 0.3 and 0.8 give 0.8.
 */
using UnityEngine;

[System.Serializable]
public class VibrationSetting
{
    public float LeftMotorSpeed = 0.5f;
    public float RightMotorSpeed = 0.5f;
    public float Duration = 0.5f;

    public float MotorSpeed
    {
        get
        {
            return LeftMotorSpeed > RightMotorSpeed ? LeftMotorSpeed : RightMotorSpeed;
        }
    }
}
