/*
 * Camera helpers: the world rectangle an orthographic camera shows, and horizontal visibility
 * tests against the ProCamera2D view.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using System.Runtime.CompilerServices;

public static class CameraExtensions
{
    public static Bounds OrthographicBounds(this Camera camera)
    {
        float screenAspect = (float)Screen.width / (float)Screen.height;
        float cameraHeight = camera.orthographicSize * 2;
        // Width comes from the screen's pixel aspect: size 5 on a 1920x1080 screen gives height 10
        // and width about 17.8, with zero depth.
        return new Bounds(
            camera.transform.position,
            new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
    }

    public static bool CanCameraSeeMe(this Transform transform)
    {
        return transform.position.CanCameraSeeMe();
    }
    
    public static bool CanCameraSeeMe(this Vector3 position)
    {
        var camera = ProCamera2D.Instance;
        var cPos = camera.CameraPosition;
        var halfCameraSize = camera.ScreenSizeInWorldCoordinates.x * 0.5f;
        // Only horizontal distance counts, and the test is strict: with a view 20 units wide, a
        // point 9.9 units off is visible and one 10 units off is not.
        if (Mathf.Abs(cPos.x - position.x) < halfCameraSize)
        {
            return true;
        }

        return false;
    }

    public static bool CanCameraSeeMe(this Vector3 position, ProCamera2D camera)
    {
        var cPos = camera.CameraPosition;
        var halfCameraSize = camera.ScreenSizeInWorldCoordinates.x * 0.5f;
        if (Mathf.Abs(cPos.x - position.x) < halfCameraSize)
        {
            return true;
        }

        return false;
    }
}
