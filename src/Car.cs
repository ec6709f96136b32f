/*
 * Lists the speed units and which wheels of a car are driven.
 */
using UnityEngine;

enum SpeedType
{
    MPH,
    KPH
}
enum CarDriveType
{
    FrontWheelDrive,
    RearWheelDrive,
    FourWheelDrive
}
