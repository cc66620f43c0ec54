/*
 * Converts screen-space lengths to world-space lengths by projecting both the value and the screen
 * origin through a camera and subtracting the results.
 */
using UnityEngine;

public static class CameraUtil
{
    public static float ScreenSizeToWorldSize(this Camera camera, float screenSize)
    {
        if (camera == null)
        {
            return screenSize;
        }
        // Only the x difference is kept, so the result is a horizontal world width; with no camera
        // the pixel value is returned unchanged.
        float num = (camera.ScreenToWorldPoint(new Vector3(screenSize, 0f, 0f)) - camera.ScreenToWorldPoint(Vector3.zero)).x;
        return num;
    }

    public static Vector3 ScreenSizeToWorldSize(this Camera camera, Vector3 size)
    {
        if (camera == null)
        {
            return size;
        }
        return camera.ScreenToWorldPoint(size) - camera.ScreenToWorldPoint(Vector3.zero);
    }
}
