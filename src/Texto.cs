/*
 * Each physics step, moves this object 4 units along its grandparent's up axis.
 */
using UnityEngine;

public class Texto : MonoBehaviour
{
    Transform arista;

    void Start()
    {
        // The grandparent is cached here, so FixedUpdate depends on Start running first.
        arista = transform.parent.parent;
    }

    private void FixedUpdate()
    {
        Vector3 pos = arista.position;
        Vector3 up = arista.up;
        // Flipping up keeps its z non-negative, so the offset never points toward negative z.
        if (up.z < 0)
        {
            up = -up;
        }
        float d = 4;
        Vector3 newPos = pos + d * up;
        transform.position = newPos;
    }
}
