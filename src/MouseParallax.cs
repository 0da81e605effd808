/*
 * Shifts each layer away from the starting camera position in proportion to how far the mouse has
 * moved since Start. The movement is measured as a fraction of the screen size and scaled by the
 * layer's parallaxFactor.
 */
using UnityEngine;

public class MouseParallax : MonoBehaviour
{
    [System.Serializable]
    public class ParallaxLayer
    {
        public Transform layer;
        public float parallaxFactor;
    }

    public ParallaxLayer[] layers;
    public float smoothing = 2f;

    private Vector3 mouseStartPos;
    private Vector3 startCameraPos;

    void Start()
    {
        mouseStartPos = Input.mousePosition;
        startCameraPos = Camera.main.transform.position;
    }

    void Update()
    {
        Vector3 mouseDelta = Input.mousePosition - mouseStartPos;

        foreach (var layer in layers)
        {
            if (layer.layer != null)
            {
                Vector3 targetLayerPos = new Vector3(
                    startCameraPos.x + (mouseDelta.x / Screen.width) * layer.parallaxFactor,
                    startCameraPos.y + (mouseDelta.y / Screen.height) * layer.parallaxFactor,
                    layer.layer.position.z); // Keep Z-axis unchanged for depth ordering

                // Covers Time.deltaTime * smoothing of the remaining gap each frame, so at
                // smoothing 2 and 60 fps about 3% is covered per frame.
                layer.layer.position = Vector3.Lerp(layer.layer.position, targetLayerPos, Time.deltaTime * smoothing);
            }
        }
    }
}
