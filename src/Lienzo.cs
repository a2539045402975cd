using UnityEngine;
using UnityEngine.EventSystems;

public class Lienzo : MonoBehaviour
{
    public bool estaEnCanvas;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Records each frame whether the pointer is over UI.
        estaEnCanvas = EventSystem.current.IsPointerOverGameObject();
    }
}
