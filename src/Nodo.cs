/*
 * Graph vertex that is drawn, dragged and clicked in the scene. Each frame, in NADA mode, a left
 * press that hits this node starts a drag that keeps it on the y = 0 plane until the button is
 * released, and the name and degree labels are shown or hidden according to Control's flags.
 * Clicks are passed to Control according to the current mode, and conectado tests adjacency
 * through ident values stored in adyacentes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Nodo : Figura
{
    public int ident;

    public string nombre;

    /// <summary>
    /// The x component of each entry holds a neighbour's ident; no code shown here reads y.
    /// </summary>
    public List<Vector2> adyacentes;

    public List<Arista> aristas;

    public Canvas canvas;

    /// <summary>
    /// True while this node is being dragged; set on a press that hits it and cleared when the
    /// button is released.
    /// </summary>
    public bool pinchado;

    // Start is called before the first frame update
    void Start()
    {
        cambiaColor(Coloreo.BASE);
        // Start runs just before the first frame update, not at creation, so an ident assigned in
        // the same frame as crearNodo (as the loader does) becomes the default name.
        nombre = ident.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && getModo() == Modo.NADA)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only the first object the ray hits counts, so a node hidden behind another collider
            // does not start a drag.
            if (Physics.Raycast(ray, out var hitInfo) && hitInfo.transform == transform)
            {
                pinchado = true;
            }
        }
        if (Input.GetMouseButton(0))
        {
            if (pinchado)
            {
                Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition);
                Vector3 origin = ray2.origin;
                Vector3 direction = ray2.direction;
                // Intersects the mouse ray with the plane y = 0: with origin.y = 10 and
                // direction.y = -0.5, d = 20 and the point's y is 10 - 0.5 * 20 = 0.
                float d = (0f - origin.y) / direction.y;
                Vector3 point = origin + direction * d;
                transform.position = point;
            }
        }
        else
        {
            pinchado = false;
        }
        // Looked up by name every frame; the prefab must have children named "Texto" and "Grado".
        GameObject texto = transform.Find("Texto").gameObject;
        if (control.nombres)
        {
            texto.GetComponent<TextMeshPro>().text = nombre;
            texto.SetActive(true);
        }
        else
        {
            texto.SetActive(false);
        }
        GameObject grado = transform.Find("Grado").gameObject;
        if (control.grados)
        {
            // Shows the length of aristas, so in a directed graph incoming and outgoing edges are
            // counted together.
            grado.GetComponent<TextMeshPro>().text = aristas.Count.ToString();
            grado.transform.position = transform.position + new Vector3(3f, 0f, 3f);
            grado.SetActive(true);
        }
        else
        {
            grado.SetActive(false);
        }
    }

    void OnMouseDown()
    {
        if (!control.enBoton())
        {
            if (getModo() == Modo.NADA)
            {
                // The checks that follow are separate ifs, so a handler that changes the mode
                // could let a later branch run on the same click.
                control.crearMenuNodo(this);
            }
            if (getModo() == Modo.CREAR)
            {
                control.crearArista(this);
            }
            if (getModo() == Modo.BORRAR)
            {
                control.borrarNodo(this);
            }
        }
    }

    /// <summary>
    /// Checks both nodes' lists, so a link recorded on only one side still counts; x is compared
    /// with the int ident as a float, without a cast.
    /// </summary>
    public bool conectado(Nodo nodo)
    {
        foreach (Vector2 adyacente in adyacentes)
        {
            if (adyacente.x == nodo.ident)
            {
                return true;
            }
        }
        foreach (Vector2 adyacente2 in nodo.adyacentes)
        {
            if (adyacente2.x == ident)
            {
                return true;
            }
        }
        return false;
    }
}
