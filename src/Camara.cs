/*
 * Moves the camera from mouse input. The scroll wheel changes the height, clamped between 50 and
 * 400. Holding the right button pans in x and z.
 */
using UnityEngine;

public class Camara : MonoBehaviour
{
    public float dragVel = 50f;
    public float zoomVel = 100f;
    Vector3 puntoRaton;
    // Update is called once per frame
    void Update()
    {
        // Negated, so scrolling forward lowers the camera.
        float wheel = Input.GetAxis("Mouse ScrollWheel") * -1;
        transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y + wheel*zoomVel, 50f, 400f), transform.position.z);
        if (Input.GetMouseButtonDown(1))
        {
            puntoRaton = Input.mousePosition;
        }

        if (Input.GetMouseButton(1))
        {
            // Viewport delta since the last frame, scaled by 400 / height; at height 100 the
            // factor is 4, and at 400 it is 1.
            Vector3 transRay =  Camera.main.ScreenToViewportPoint(puntoRaton - Input.mousePosition) * dragVel* (400f/transform.position.y);
            transform.position = new Vector3(transform.position.x + transRay.x, transform.position.y, transform.position.z + transRay.y);
            // Resetting the reference point each frame makes each pan step incremental.
            puntoRaton = Input.mousePosition;
        }
    }
}
