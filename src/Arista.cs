/*
 * Draws a graph edge as a stretched box between two Nodo objects. While final is null, the edge
 * follows the mouse from principio. When the button is released it either attaches to the Nodo
 * under the cursor and registers with control, or destroys itself. Once attached, each frame it
 * re-fits itself to both nodes and, with weights shown, sets its alpha from its weight against the
 * static maxpeso shared by every edge and places a label beside it. The shared range is recomputed
 * on Start, on a weight change and on destroy.
 */
using TMPro;
using UnityEngine;

public class Arista : Figura
{
    /// <summary>
    /// Thickness of the edge, used as both the x and y scale while z is set to the edge length.
    /// </summary>
    public float g = 0.3f;
    public Nodo principio;
    public Nodo final;
    public GameObject ejFlecha;
    public GameObject ejText;
    private GameObject text;
    private GameObject flecha;
    public float peso;
    /// <summary>
    /// Static, so the weight range is shared by every Arista and is rebuilt by getMaxMin rather
    /// than by each edge alone.
    /// </summary>
    private static float maxpeso = 0f;
    private static float minpeso =  Mathf.Infinity;

    private bool pinchado;
    public int ident;

    /// <summary>
    /// Alpha range used to fade edges by weight: lighter edges are drawn more transparent, down to
    /// minAlpha.
    /// </summary>
    private static float minAlpha = 0.5f;
    private static float maxAlpha = 1f;

    // Start is called before the first frame update
    void Start()
    {
        // The label and arrow are separate scene objects, which is why OnDestroy has to remove
        // them explicitly.
        text = Instantiate(ejText);
        flecha = Instantiate(ejFlecha);
        getMaxMin();
        cambiaColor(Coloreo.NEGRO);
    }

    // Update is called once per frame
    void Update()
    {
        if (final == null)
        {
            Ray rayo = Camera.main.ScreenPointToRay(Input.mousePosition);
            Vector3 origen = rayo.origin;
            Vector3 direccion = rayo.direction;
            // Ray parameter where the ray meets the y = 0 plane; for example, an origin at y = 100
            // with direction y = -0.5 gives t = 200.
            float t = -origen.y / direccion.y;
            Vector3 puntoRaton = origen + t * direccion;
            // The midpoint, LookAt and a z scale equal to the length make the box span from
            // principio to the mouse point; the 90 degree roll keeps the same orientation as the
            // attached case below.
            transform.position = (puntoRaton + principio.transform.position) / 2;
            transform.LookAt(puntoRaton);
            transform.Rotate(0, 0, 90f);
            transform.localScale = new Vector3(g, g, Vector3.Distance(puntoRaton, principio.transform.position));
            text.SetActive(false);
            // Runs on the first frame the left button is no longer held, which ends the drag.
            if(!Input.GetMouseButton(0))
            {
                RaycastHit hit;
                // Attach only to a different Nodo that principio is not already connected to; any
                // other release discards the half-built edge.
                if (Physics.Raycast(rayo, out hit) &&  hit.transform.gameObject.GetComponent<Nodo>() != null && hit.transform.gameObject.GetComponent<Nodo>() != principio && !principio.conectado(hit.transform.gameObject.GetComponent<Nodo>()))
                {
                    final = hit.transform.gameObject.GetComponent<Nodo>();
                    control.actualizarNodos(this, principio, final);
                    setModo(Modo.CREAR);
                    // Enabling the collider only once the edge is attached lets OnMouseDown
                    // receive clicks on finished edges.
                    GetComponent<BoxCollider>().enabled = true;
                }
                else {
                    Destroy(gameObject);
                }
            }
        }
        else
        {
            transform.position = (final.transform.position + principio.transform.position) / 2;
            transform.LookAt(final.transform.position);
            transform.Rotate(0, 0, 90f);
            transform.localScale = new Vector3(g, g, Vector3.Distance(final.transform.position, principio.transform.position));
            if (control.conPesos && !(final.pinchado || principio.pinchado))
            {
                // The heaviest edge gets alpha 1; for example, peso 3 with maxpeso 6 gives 0.5 +
                // 0.5 * 0.5 = 0.75.
                float alpha = (minAlpha) + (maxAlpha-minAlpha) * (peso / maxpeso);
                Color col = GetComponent<MeshRenderer>().material.color;
                GetComponent<MeshRenderer>().material.color = new Color(col.r, col.g, col.b, alpha);

                text.GetComponent<TextMeshPro>().text = peso+"";
                Vector3 p1 = principio.gameObject.transform.position;
                Vector3 p2 = final.gameObject.transform.position;
                Vector3 medio = (p1 + p2) / 2;
                Vector3 dir = (p2 - p1).normalized;
                // A horizontal perpendicular to the edge, flipped so its z is not negative, keeps
                // the label on the same side whichever way the edge points; the label sits 4 units
                // from the midpoint.
                Vector3 normal = Vector3.Cross(Vector3.up, dir);
                if (normal.z < 0)
                {
                    normal = -normal;
                }
                float dist = 4f;
                Vector3 textPos = medio + dist * normal;
                text.transform.position = textPos;
                text.SetActive(true);
            }
            else
            {
                // With weights hidden, or while either end node is pinchado, the edge is drawn
                // opaque and without its label.
                Color col = GetComponent<MeshRenderer>().material.color;
                GetComponent<MeshRenderer>().material.color = new Color(col.r, col.g, col.b, 1);
                text.SetActive(false);
            }
        }
        // The arrow copies the edge's pose and colour each frame, so it tracks both dragging and
        // recolouring.
        if (control.dirigido)
        {
            flecha.SetActive(true);
            flecha.transform.position = transform.position;
            flecha.transform.rotation = transform.rotation;
            flecha.GetComponent<MeshRenderer>().material.color = GetComponent<MeshRenderer>().material.color;
        }
        else
        {
            flecha.SetActive(false);
        }
    }

    /// <summary>
    /// Clicks are ignored while control.enBoton() is true; otherwise mode NADA opens the edge menu
    /// and mode BORRAR deletes the edge.
    /// </summary>
    private void OnMouseDown()
    {
        if (!control.enBoton())
        {
            if (getModo() == Modo.NADA)
            {
                control.crearMenuArista(this);
            }
            if (getModo() == Modo.BORRAR)
            {
                control.borrarArista(this);
            }
        }
    }
    /// <summary>
    /// Weights of zero or less are ignored; an accepted weight is passed back to control and
    /// refreshes the shared range.
    /// </summary>
    public void actualizarPeso(float newPeso)
    {
       
        if(newPeso > 0f)
        {
            peso = newPeso;
            control.actualizarNodos(this, principio, final);
            getMaxMin();

        }
    }
    /// <summary>
    /// Resets the range and rescans every Arista in the scene, so it reflects edges created or
    /// changed since the last scan.
    /// </summary>
    private void getMaxMin()
    {
        maxpeso = 0;
        minpeso = Mathf.Infinity;
        Arista[] todasLasAristas = FindObjectsByType<Arista>(FindObjectsSortMode.None);
        foreach (Arista arista in todasLasAristas)
        {
            if (arista.peso > maxpeso)
            {
                maxpeso = arista.peso;
            }
            else if (arista.peso < minpeso)
            {
                minpeso = arista.peso;
            }
        }
    }

    /// <summary>
    /// Only has an effect in a directed graph: swaps the ends and tells control about the new
    /// order.
    /// </summary>
    public void cambiarSentido()
    {
        if (control.dirigido)
        {
            Nodo n = principio;
            principio = final;
            final = n;
            control.intercambiarNodos(this, principio, final);
        }
    }

    /// <summary>
    /// Recomputes the shared range and removes this edge's label and arrow.
    /// </summary>
    private void OnDestroy()
    {
        getMaxMin();
        if(flecha != null)
        {
            Destroy(flecha);
        }
        if (text != null)
        {
            Destroy(text);
        }
    }
}
