/*
 * Base class for clickable scene shapes: it holds the shared Control reference, a logical Coloreo
 * value and an interaction mode. cambiaColor stores the enum value and also paints the mesh, so
 * code that reads color (such as findColor) sees what is on screen.
 */
using UnityEngine;

public class Figura : MonoBehaviour
{
    public Control control;

    public Coloreo color;

    public Coloreo stash;

    /// <summary>
    /// Private but serialized, so it can be set in the Inspector; Nodo and Fondo decide what a
    /// click does by reading it through getModo.
    /// </summary>
    [SerializeField]
    private Modo mode;

    public void setModo(Modo modo)
    {
        mode = modo;
    }

    public Modo getModo()
    {
        return mode;
    }

    /// <summary>
    /// Reading MeshRenderer.material makes Unity create a separate material instance for this
    /// object, so recolouring one shape leaves others that share the material unchanged.
    /// </summary>
    public void cambiaColor(Coloreo color)
    {
        this.color = color;
        switch (color)
        {
            case Coloreo.ROJO:
                GetComponent<MeshRenderer>().material.color = new Color(1f, 0f, 0f, 1f);
                break;
            case Coloreo.AZUL:
                GetComponent<MeshRenderer>().material.color = new Color(0f, 0f, 1f, 1f);
                break;
            case Coloreo.VERDE:
                GetComponent<MeshRenderer>().material.color = new Color(0f, 1f, 0f, 1f);
                break;
            case Coloreo.AMARILLO:
                GetComponent<MeshRenderer>().material.color = new Color(1f, 1f, 0f, 1f);
                break;
            case Coloreo.CIAN:
                GetComponent<MeshRenderer>().material.color = new Color(0f, 1f, 1f, 1f);
                break;
            case Coloreo.MAGENTA:
                GetComponent<MeshRenderer>().material.color = new Color(1f, 0f, 1f, 1f);
                break;
            case Coloreo.NEGRO:
                GetComponent<MeshRenderer>().material.color = new Color(0f, 0f, 0f, 1f);
                break;
            case Coloreo.BLANCO:
                GetComponent<MeshRenderer>().material.color = new Color(1f, 1f, 1f, 1f);
                break;
            case Coloreo.BASE:
                // BASE is a pale cyan, which Nodo.Start gives every new node.
                GetComponent<MeshRenderer>().material.color = new Color(0.7f, 1f, 1f, 1f);
                break;
        }
    }
}
