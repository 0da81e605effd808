using UnityEngine;

public class CameraUtils : MonoBehaviour
{
    // Calculate the width of the camera's view
    public static float GetCameraWidth(Camera camera)
    {
        // World width of an orthographic view, for example size 5 and aspect 16/9 gives about 17.8
        // units.
        return camera.orthographicSize * 2f * camera.aspect;
    }

    // Calculate the height of the camera's view
    public static float GetCameraHeight(Camera camera)
    {
        return camera.orthographicSize * 2f;
    }
}
