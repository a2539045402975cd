/*
 * Central controller for a graph editor. It creates and deletes node and edge objects and keeps
 * each node's neighbor list (ident, weight) and edge list in step with them. It also switches the
 * UI panels, the edit mode and the cursor. Nodes and edges carry 1-based idents that are
 * renumbered on every deletion so they stay contiguous, which the adjacency and incidence matrices
 * rely on for indexing. Changing direction, or leaving an algorithm, deletes every edge and
 * rebuilds them from an adjacency matrix through matrizToAristas. ejectutarAlgoritmo saves the
 * direction, weights, matrix and colors before forcing an algorithm's settings, and salirAlgoritmo
 * restores them.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using SimpleFileBrowser;

public class Control : MonoBehaviour
{
    /// <summary>
    /// Template objects copied by crearNodo and crearArista; each copy is activated after
    /// Instantiate.
    /// </summary>
    public GameObject ejNodo;
    public GameObject ejArista;
    public bool dirigido;
    public bool conPesos;
    public Fondo fondo;
    public Ejecutor ejecutor;
    /// <summary>
    /// True while one of the tool bars opened by abrirBarra is showing; while set, clicking a node
    /// or edge opens no property menu.
    /// </summary>
    public bool menu;
    /// <summary>
    /// Selects which matrix OnGUI draws each GUI pass; cerrarTodo resets it to NADA.
    /// </summary>
    Matriz matrix;
    /// <summary>
    /// Direction, weight setting and adjacency matrix saved by ejectutarAlgoritmo and restored by
    /// salirAlgoritmo.
    /// </summary>
    private bool stashDir = true;
    private bool stashPesos = true;
    private float[,] stashMatriz;

    public bool grados = true;
    public bool nombres = true;

    public Canvas canvas;
    /// <summary>
    /// Cursor textures set by actualizarModo: cTex for CREAR, bTex for BORRAR, eTex for NADA and
    /// aTex for ALGORITMO.
    /// </summary>
    public Texture2D cTex;
    public Texture2D bTex;
    public Texture2D eTex;
    public Texture2D aTex;

    /// <summary>
    /// Style used for every cell of the matrix grid drawn in OnGUI.
    /// </summary>
    public GUIStyle estilo;

    void Start()
    {
        // Starts unweighted, undirected and in creation mode; setDirigido(false) also rebuilds any
        // edges from the current matrix.
        setPesos(false);
        setDirigido(false);
        actualizarModo(Modo.CREAR);
    }

    public void elegirAccion(int number)
    {
        // 1 selects creation, 3 deletion and 4 no edit mode; any other number, 2 included, returns
        // without changing mode or closing panels.
        switch (number)
        {
            case 1:
                actualizarModo(Modo.CREAR);
                cerrarTodo();
                break;
            case 3:
                actualizarModo(Modo.BORRAR);
                cerrarTodo();
                break;
            case 4:
                actualizarModo(Modo.NADA);
                cerrarTodo();
                break;
            default: return;

        }
    }

    public void setDirigido(bool dirigido)
    {
        this.dirigido = dirigido;
        // The current graph is read as a matrix, reshaped, and then every edge is rebuilt from it.
        float[,] matriz = matrizAdyacencia();

        // Going directed keeps only the strict lower triangle, so each undirected pair becomes one
        // arc from the higher ident to the lower. Example: an edge between nodes 1 and 2 with
        // weight 3 sets m[0,1]=m[1,0]=3; after zeroing, only m[1,0]=3 remains, giving an arc from
        // node 2 to node 1.
        if (dirigido)
        {
            for (int i = 0; i < matriz.GetLength(0); ++i)
            {
                for (int j = i; j < matriz.GetLength(1); ++j)
                {   
                    matriz[i, j] = 0;
                }
            }
        } else
        {
            // Going undirected mirrors each pair with the larger weight. Example: arcs 1→2 weight
            // 3 and 2→1 weight 5 give m[0,1]=m[1,0]=5, so one edge of weight 5.
            for (int i = 0; i < matriz.GetLength(0); ++i)
            {
                for (int j = i; j < matriz.GetLength(1); ++j)
                {
                    matriz[i, j] = Mathf.Max(matriz[i,j], matriz[j,i]);
                    matriz[j, i] = matriz[i, j];
                }
            }
        }

        matrizToAristas(matriz);
        actualizarModo(Modo.NADA);
    }

    public void setPesos(bool conPesos)
    {
        this.conPesos = conPesos;
    }

    public void setGrados(bool grados)
    {
        this.grados = grados;
    }

    public void setNombres(bool nombres)
    {
        this.nombres = nombres;
    }

    public void crearMenuNodo(Nodo nodo)
    {
        // Nothing happens while a tool bar is open; otherwise the edge menu is hidden and the node
        // menu is bound to this node.
        if (!menu)
        {
            GameObject menuA = canvas.transform.Find("MenuArista").gameObject;
            menuA.SetActive(false);
            GameObject menuN = canvas.transform.Find("MenuNodo").gameObject;
            menuN.SetActive(true);

            GameObject nombre = menuN.transform.Find("Nombre").gameObject;
            GameObject color = menuN.transform.Find("Color").gameObject;
            GameObject id = menuN.transform.Find("Id").gameObject;

            nombre.GetComponent<NombreNodo>().nodo = nodo;
            color.GetComponent<ColorFigura>().figura = nodo;

            nombre.GetComponent<TMP_InputField>().text = nodo.nombre;
            id.GetComponent<TMP_Text>().text = "Id: " + nodo.ident;
            // Dropdown index follows this fixed color order; a color not listed (NEGRO, for
            // instance) returns early and leaves the dropdown on its previous value.
            switch (nodo.color)
            {
                case Coloreo.VERDE: color.GetComponent<TMP_Dropdown>().value = 0; break;
                case Coloreo.ROJO: color.GetComponent<TMP_Dropdown>().value = 1; break;
                case Coloreo.AZUL: color.GetComponent<TMP_Dropdown>().value = 2; break;
                case Coloreo.MAGENTA: color.GetComponent<TMP_Dropdown>().value = 3; break;
                case Coloreo.AMARILLO: color.GetComponent<TMP_Dropdown>().value = 4; break;
                case Coloreo.CIAN: color.GetComponent<TMP_Dropdown>().value = 5; break;
                case Coloreo.BASE: color.GetComponent<TMP_Dropdown>().value = 6; break;
                default
                    : return;
            }
        }
    }

    public void crearMenuArista(Arista arista)
    {
        if (!menu)
        {
            GameObject menuN = canvas.transform.Find("MenuNodo").gameObject;
            menuN.SetActive(false);
            GameObject menuA = canvas.transform.Find("MenuArista").gameObject;
            menuA.SetActive(true);

            GameObject peso = menuA.transform.Find("Peso").gameObject;
            GameObject color = menuA.transform.Find("Color").gameObject;
            GameObject invertir = menuA.transform.Find("Invertir").gameObject;
            GameObject id = menuA.transform.Find("Id").gameObject;

            peso.GetComponent<PesoArista>().arista = arista;
            invertir.GetComponent<SentidoArista>().arista = arista;
            color.GetComponent<ColorFigura>().figura = arista;

            peso.GetComponent<TMP_InputField>().text = arista.peso + "";
            id.GetComponent<TMP_Text>().text = "Id: " + arista.ident;
            // Same order as the node menu, plus NEGRO at index 7.
            switch (arista.color)
            {
                case Coloreo.VERDE: color.GetComponent<TMP_Dropdown>().value = 0; break;
                case Coloreo.ROJO: color.GetComponent<TMP_Dropdown>().value = 1; break;
                case Coloreo.AZUL: color.GetComponent<TMP_Dropdown>().value = 2; break;
                case Coloreo.MAGENTA: color.GetComponent<TMP_Dropdown>().value = 3; break;
                case Coloreo.AMARILLO: color.GetComponent<TMP_Dropdown>().value = 4; break;
                case Coloreo.CIAN: color.GetComponent<TMP_Dropdown>().value = 5; break;
                case Coloreo.BASE: color.GetComponent<TMP_Dropdown>().value = 6; break;
                case Coloreo.NEGRO: color.GetComponent<TMP_Dropdown>().value = 7; break;
                default
                    : return;
            }
        }
    }

    public Nodo crearNodo()
    {
        // Clicks in the outer 10% band of the screen on any side create nothing and return null.
        if (Input.mousePosition.x < 0.1f * Screen.width || Input.mousePosition.x > 0.9f * Screen.width || Input.mousePosition.y < 0.1f * Screen.height || Input.mousePosition.y > 0.9f * Screen.height)
        {
            return null;
        }

        GameObject nuevo = Instantiate(ejNodo);
        nuevo.SetActive(true);

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        Vector3 origin = ray.origin;
        Vector3 dir = ray.direction;

        // Intersects the mouse ray with the plane y = 0: origin.y + t·dir.y = 0 gives t. Example:
        // camera at height 10 looking down with dir.y = -0.5 gives t = 20.
        float t = -origin.y / dir.y;

        Vector3 point = origin + t * dir;
        nuevo.transform.position = point;

        // The new copy is already active, so it is counted here; with two other active nodes it
        // gets ident 3. This keeps idents 1-based, as matrizAdyacencia indexes rows with ident -
        // 1.
        Nodo[] nodos = FindObjectsByType<Nodo>(FindObjectsSortMode.None);
        nuevo.GetComponent<Nodo>().ident = nodos.Length;

        return nuevo.GetComponent<Nodo>();
    }

    public Arista crearArista(Nodo nodo)
    {
        // The caller must set final and the weight afterwards. The ident is the count of active
        // edges, the new one included, as for nodes.
        GameObject nueva = Instantiate(ejArista);
        nueva.SetActive(true);

        nueva.GetComponent<Arista>().principio = nodo;

        Arista[] aristas = FindObjectsByType<Arista>(FindObjectsSortMode.None);
        nueva.GetComponent<Arista>().ident = aristas.Length;

        return nueva.GetComponent<Arista>();
    }

    /// <summary>
    /// Keeps one entry per neighbor: the entry for that neighbor is replaced by one with the
    /// edge's current weight.
    /// </summary>
    public void actualizarNodos(Arista arista, Nodo principio, Nodo fin)
    {
        // An undirected edge also writes the reverse neighbor entry below, so both endpoints list
        // each other with the same weight.
        principio.adyacentes.RemoveAll(ady => ady.x == fin.ident);
        principio.adyacentes.Add(new Vector2(fin.ident, arista.peso));

        if (!principio.aristas.Contains(arista))
        {
            principio.aristas.Add(arista);
        }

        if (!fin.aristas.Contains(arista))
        {
            fin.aristas.Add(arista);
        }

        if (!dirigido)
        {
            fin.adyacentes.RemoveAll(ady => ady.x == principio.ident);
            fin.adyacentes.Add(new Vector2(principio.ident, arista.peso));
        }
    }

    /// <summary>
    /// Moves a neighbor entry from fin (pointing at principio) to principio (pointing at fin),
    /// using the last match. If fin has no such entry, aQuitar stays zero and neither list changes.
    /// </summary>
    public void intercambiarNodos(Arista arista, Nodo principio, Nodo fin)
    {
        Vector2 aQuitar = Vector2.zero;

        foreach (Vector2 vecino in fin.adyacentes)
        {
            if ((int)vecino.x == principio.ident)
            {
                aQuitar = vecino;
            }
        }

        if (aQuitar != Vector2.zero)
        {
            fin.adyacentes.Remove(aQuitar);
            principio.adyacentes.Add(new Vector2(fin.ident, arista.peso));
        }
    }

    public void abrirBarra(int mode)
    {
        // Every bar and menu is closed first, so at most one bar is open. menu becomes true even
        // for a mode other than 0 to 2, when no bar opens.
        cerrarTodo();

        if (mode == 0)
        {
            canvas.transform.Find("UIPrincipal").Find("BarraH").gameObject.SetActive(true);
        }

        if (mode == 1)
        {
            canvas.transform.Find("UIPrincipal").Find("BarraA").gameObject.SetActive(true);
        }

        if (mode == 2)
        {
            canvas.transform.Find("UIPrincipal").Find("BarraG").gameObject.SetActive(true);
        }

        menu = true;
    }

    public void cerrarTodo()
    {
        canvas.transform.Find("UIPrincipal").Find("BarraH").gameObject.SetActive(false);
        canvas.transform.Find("UIPrincipal").Find("BarraA").gameObject.SetActive(false);
        canvas.transform.Find("UIPrincipal").Find("BarraG").gameObject.SetActive(false);

        canvas.transform.Find("MenuNodo").gameObject.SetActive(false);
        canvas.transform.Find("MenuArista").gameObject.SetActive(false);

        // Hiding the panels also stops OnGUI from drawing a matrix.
        matrix = Matriz.NADA;
        menu = false;
    }

    public void cambiarLateral()
    {
        GameObject lateral = canvas.transform.Find("UIPrincipal").Find("Inferior").gameObject;

        // Toggles the lower panel that holds the global color dropdowns.
        if (lateral.activeSelf) {
            lateral.SetActive(false);
        }
        else
        {
            lateral.SetActive(true);
        }
    }

    public void actualizarModo(Modo modo)
    {
        // Every active Figura gets the new mode, so clicks on nodes and edges follow it.
        Figura[] todos = FindObjectsByType<Figura>(FindObjectsSortMode.None);
        foreach (Figura figura in todos)
        {
            figura.setModo(modo);
        }

        switch (modo)
        {
            case Modo.NADA:
                // The hotspot is an offset from the texture's top-left corner. NADA and ALGORITMO
                // point with the bottom-left corner; CREAR and BORRAR use the center, rounded down
                // by integer division, so a 33-pixel texture gives 16.
                Cursor.SetCursor(eTex, new Vector2(0, eTex.height), CursorMode.Auto); return;
            case Modo.CREAR:
                Cursor.SetCursor(cTex, new Vector2(cTex.width / 2, cTex.height / 2), CursorMode.Auto); return;
            case Modo.BORRAR:
                Cursor.SetCursor(bTex, new Vector2(bTex.width / 2, bTex.height / 2), CursorMode.Auto); return;
            case Modo.ALGORITMO:
                Cursor.SetCursor(aTex, new Vector2(0, aTex.height), CursorMode.Auto); return;
            default:
                return;
                
        }
    }

    public void actualizarColor(Coloreo color)
    {
        Nodo[] nodos = FindObjectsByType<Nodo>(FindObjectsSortMode.None);

        foreach (Nodo nodo in nodos)
        {
            nodo.cambiaColor(color);
        }

        // After recoloring, the dropdown is put back on its first option.
        canvas.transform.Find("UIPrincipal").Find("Inferior").Find("ColorGlobal").gameObject.GetComponent<TMP_Dropdown>().value = 0;
    }

    public void actualizarColorA(Coloreo color)
    {
        Arista[] aristas = FindObjectsByType<Arista>(FindObjectsSortMode.None);

        foreach (Arista arista in aristas)
        {
            arista.cambiaColor(color);
        }

        canvas.transform.Find("UIPrincipal").Find("Inferior").Find("ColorGlobal (1)").gameObject.GetComponent<TMP_Dropdown>().value = 0;
    }


    /// <summary>
    /// Builds an n×n matrix where row ident-1 holds the weights of that node's neighbors, 0 meaning
    /// no edge. Idents must be exactly 1..n or the indexing leaves the array. Undirected edges
    /// appear in both rows; if a neighbor is listed twice, the later entry wins. Example: node 2
    /// with entry (1, 4) sets m[1,0] = 4.
    /// </summary>
    public float[,] matrizAdyacencia()
    {
        Nodo[] nodos = FindObjectsByType<Nodo>(FindObjectsSortMode.None);

        float[,] matrix = new float[nodos.Length, nodos.Length];

        foreach(Nodo nodo in nodos)
        {
            for (int i = 0; i < nodos.Length; ++i)
            {
                matrix[nodo.ident - 1, i] = 0f;
            }
            foreach (Vector2 adyacente in nodo.adyacentes) {
                matrix[nodo.ident - 1, (int) adyacente.x - 1] = adyacente.y;
            }
        }
        return matrix;
    }

    /// <summary>
    /// Builds an n×m matrix, nodes by edges, holding the edge's weight in the row of each endpoint
    /// rather than ±1. Edge idents must be exactly 1..m.
    /// </summary>
    public float[,] matrizIncidencia()
    {
        Nodo[] nodos = FindObjectsByType<Nodo>(FindObjectsSortMode.None);
        Arista[] aristas = FindObjectsByType<Arista>(FindObjectsSortMode.None);

        float[,] matrix = new float[nodos.Length, aristas.Length];

        foreach (Nodo nodo in nodos)
        {
            for (int i = 0; i < aristas.Length; ++i)
            {
                matrix[nodo.ident - 1, i] = 0f;
            }
            foreach (Arista arista in nodo.aristas)
            {
                matrix[nodo.ident - 1, arista.ident - 1] = arista.peso;
            }
        }
        return matrix;
    }

    public void borrarNodo(Nodo nodo)
    {
        // Walks backwards because borrarArista removes the edge from nodo.aristas while the loop
        // runs.
        for (int i = nodo.aristas.Count - 1; i >= 0; --i)
        {
            borrarArista(nodo.aristas[i]);

        }

        Nodo[] nodos = FindObjectsByType<Nodo>(FindObjectsSortMode.None);

        // Closes the gap left by the deleted ident in both the idents and neighbor entries.
        // Example: deleting node 2 of 4 turns node 3 into 2 and node 4 into 3, and an entry (3, w)
        // into (2, w). Entries that pointed at the deleted node were already removed with its
        // edges.
        foreach (Nodo node in nodos)
        {
            if (node.ident > nodo.ident)
            {
                node.ident--;
            }

            for (int i = 0; i < node.adyacentes.Count; ++i)
            {
                if (node.adyacentes[i].x > nodo.ident)
                {
                    node.adyacentes[i] = new Vector2(node.adyacentes[i].x - 1, node.adyacentes[i].y);
                }
            }
        }

        // Destroy takes effect only at the end of the frame; deactivating first keeps
        // FindObjectsByType calls later in the same frame from counting this node.
        nodo.gameObject.SetActive(false);
        Destroy(nodo.gameObject);
    }

    /// <summary>
    /// Only the last neighbor entry matching the other endpoint is removed from each side. If none
    /// matches, Remove is called with Vector2.zero, which normally finds nothing. While a reverse
    /// arc joins the same nodes, the entry on final is that arc's and stays.
    /// </summary>
    public void borrarArista(Arista arista)
    {
        Vector2 aQuitar = Vector2.zero;

        foreach (Vector2 ady in arista.principio.adyacentes)
        {
            if (ady.x == arista.final.ident)
            {
                aQuitar = ady;
            }
        }
        arista.principio.adyacentes.Remove(aQuitar);

        foreach (Vector2 ady in arista.final.adyacentes)
        {
            if (ady.x == arista.principio.ident)
            {
                aQuitar = ady;
            }
        }
        // The node's entry is kept when a reverse arc between the same two nodes exists.
        if (!arista.final.aristas.Exists(otra => otra.principio == arista.final && otra.final == arista.principio))
        {
            arista.final.adyacentes.Remove(aQuitar);
        }

        Arista[] aristas = FindObjectsByType<Arista>(FindObjectsSortMode.None);

        // Edge idents above the deleted one shift down by one so they stay 1..m for
        // matrizIncidencia.
        foreach (Arista aux in aristas)
        {
            if (aux.ident > arista.ident)
            {
                aux.ident--;
            }
        }

        arista.principio.aristas.Remove(arista);
        arista.final.aristas.Remove(arista);


        // Deactivated before the deferred Destroy so that later counts in the same frame, such as
        // crearArista's ident, leave it out.
        arista.gameObject.SetActive(false);
        Destroy(arista.gameObject);
    }

    public void matrizToAristas(float[,] matriz)
    {
        Nodo[] nodos = FindObjectsByType<Nodo>(FindObjectsSortMode.None);

        foreach (Nodo nodo in nodos)
        {
            // Every existing edge is deleted first, which also clears the neighbor entries, so the
            // graph afterwards holds only the matrix entries.
            for (int i = nodo.aristas.Count - 1; i >= 0; --i)
            {
                borrarArista(nodo.aristas[i]);
            }
        }

        // Directed: every positive entry m[a-1, i] becomes an arc from node a to node i+1. Zero or
        // negative weights create nothing.
        if (dirigido)
        {
            foreach (Nodo nodo in nodos)
            {
                for (int i = 0; i < matriz.GetLength(1); ++i)
                {
                    if (matriz[nodo.ident - 1, i] > 0)
                    {
                        Nodo final = null;
                        foreach (Nodo nodoAux in nodos)
                        {
                            if (nodoAux.ident == (i + 1))
                            {
                                final = nodoAux;
                            }
                        }
                        
                        
                        if (final != null)
                        {   
                            Arista aux = crearArista(nodo);
                            aux.final = final;
                            aux.actualizarPeso(matriz[nodo.ident - 1, i]);
                            actualizarNodos(aux, nodo, final);
                        }
                    }
                }
            }
        } else
        {
            foreach (Nodo nodo in nodos)
            {
                // Undirected: only columns up to the node's own index are read, so each pair is
                // built once, from the higher-ident node, and actualizarNodos adds both neighbor
                // entries. The upper triangle is ignored, so the matrix must be symmetric or
                // lower-filled.
                for (int i = 0; i < nodo.ident; ++i)
                {
                    if (matriz[nodo.ident - 1, i] > 0)
                    {
                        Nodo final = null;
                        foreach (Nodo nodoAux in nodos)
                        {
                            if (nodoAux.ident == (i + 1))
                            {
                                final = nodoAux;
                            }
                        }


                        // A column whose ident matches no active node produces no edge.
                        if (final != null)
                        {
                            Arista aux = crearArista(nodo);
                            aux.final = final;
                            aux.actualizarPeso(matriz[nodo.ident - 1, i]);
                            actualizarNodos(aux, nodo, final);
                        }
                    }
                }
            }
        }

    }

    public void borrarTodo()
    {
        Nodo[] nodos = FindObjectsByType<Nodo>(FindObjectsSortMode.None);

        // borrarNodo renumbers idents but the array of objects stays valid, so each element is
        // visited once.
        for (int i = nodos.Length - 1; i >= 0; --i)
        {
            borrarNodo(nodos[i]);
        }
    }

    public bool enBoton()
    {
        // Reports the Lienzo component's estaEnCanvas flag on the canvas.
        return canvas.GetComponent<Lienzo>().estaEnCanvas;
    }

    public void mostrarMatrizD()
    {
        cerrarTodo();
        actualizarModo(Modo.NADA);
        Nodo[] nodos = FindObjectsByType<Nodo>(FindObjectsSortMode.None);
        // The grid is shown only for fewer than 9 nodes; otherwise matrix stays NADA after
        // cerrarTodo and nothing is drawn.
        if (nodos.Length < 9)
        {
            matrix = Matriz.ADYACENCIA;
        }
    }

    public void mostrarMatrizI()
    {
        cerrarTodo();
        actualizarModo(Modo.NADA);
        Nodo[] nodos = FindObjectsByType<Nodo>(FindObjectsSortMode.None);
        Arista[] aristas = FindObjectsByType<Arista>(FindObjectsSortMode.None);
        // The incidence grid needs both fewer than 9 nodes and fewer than 9 edges.
        if (nodos.Length < 9 && aristas.Length < 9)
        {
            matrix = Matriz.INCIDENCIA;
        }
    }

    private void OnGUI()
    {
        if (matrix == Matriz.ADYACENCIA)
        {
            // The matrix is recomputed on every GUI event, so the grid follows edits live. Cells
            // are flattened row by row; the square matrix lets the row count serve as the stride.
            float[,] mat = matrizAdyacencia();
            string[] aux = new string[mat.GetLength(0) * mat.GetLength(1)];

            for (int x = 0; x < mat.GetLength(0); x++)
            {
                for (int y = 0; y < mat.GetLength(1); y++)
                {
                    aux[(x * (mat.GetLength(0))) + y] = mat[x, y] + "";
                }
            }

            int nodos = FindObjectsByType<Nodo>(FindObjectsSortMode.None).Length;
            // Grid side grows with node count using integer division: 4 nodes give 200 + 800/9 =
            // 288 pixels. The selection result is ignored, so the grid is display only.
            int size = 200 + 200* nodos / 9;
            GUI.SelectionGrid(new Rect(1500, 600 , size, size), 0, aux, mat.GetLength(0), estilo);
        }

        if (matrix == Matriz.INCIDENCIA)
        {
            float[,] mat = matrizIncidencia();
            string[] aux = new string[mat.GetLength(0) * mat.GetLength(1)];

            for (int x = 0; x < mat.GetLength(0); x++)
            {
                for (int y = 0; y < mat.GetLength(1); y++)
                {
                    // Stride is the column count here, since the incidence matrix need not be
                    // square.
                    aux[(x * (mat.GetLength(1))) + y] = mat[x, y] + "";
                }
            }

            // Sized by the larger of node and edge count: 3 nodes and 5 edges give 200 + 1000/9 =
            // 311 pixels.
            int defTam = Mathf.Max(FindObjectsByType<Nodo>(FindObjectsSortMode.None).Length, FindObjectsByType<Arista>(FindObjectsSortMode.None).Length);
            int size = 200 + 200 * defTam / 9;
            GUI.SelectionGrid(new Rect(1500, 600, size, size), 0, aux, mat.GetLength(1), estilo);
        }
    }

    public void ejectutarAlgoritmo(int modo)
    {
        Nodo[] nodos = FindObjectsByType<Nodo>(FindObjectsSortMode.None);

        // With no nodes the UI stays as it is and nothing is saved.
        if (nodos.Length == 0)
        {
            return;
        }

        GameObject ui = canvas.transform.Find("UIPrincipal").gameObject;
        GameObject uiP = canvas.transform.Find("Pasos").gameObject;
        canvas.transform.Find("Explicar").gameObject.SetActive(true);

        uiP.SetActive(true);
        ui.SetActive(false);

        fondo.cambiaFondo(true);

        // Direction, weights and the adjacency matrix are saved before they are forced for the
        // algorithm, and salirAlgoritmo restores them.
        stashDir = dirigido;
        stashPesos = conPesos;
        stashMatriz = matrizAdyacencia();

        // Every listed algorithm forces an undirected graph; only PRIM and KRUSKAL use weights.
        // setDirigido(false) rebuilds all edges, so edges must be fetched again afterwards. An
        // unknown modo keeps the current settings and algorithm.
        switch (modo)
        {
            case 0:
                setPesos(false);
                setDirigido(false);
                ejecutor.algoritmo = Algoritmo.CONEXO;
                break;
            case 1: 
                setPesos(false);
                setDirigido(false);
                ejecutor.algoritmo = Algoritmo.EULER;
                break;
            case 2: 
                setPesos(false);
                setDirigido(false);
                ejecutor.algoritmo = Algoritmo.HAM;
                break;
            case 3: 
                setPesos(true);
                setDirigido(false);
                ejecutor.algoritmo = Algoritmo.PRIM;
                break;
            case 4: 
                setPesos(true);
                setDirigido(false);
                ejecutor.algoritmo = Algoritmo.KRUSKAL;
                break;
            case 5:
                setPesos(false);
                setDirigido(false);
                ejecutor.algoritmo = Algoritmo.COLORACION;
                break;
            case 6:
                setPesos(false);
                setDirigido(false);
                ejecutor.algoritmo = Algoritmo.EMPAREJAMIENTO;
                break;
            default: break;
        }

        ejecutor.Starter();

        // The node array from the top is still valid because rebuilding replaces only edges.
        // Current colors are saved so salirAlgoritmo can restore them.
        foreach (Nodo nodo in nodos)
        {
            nodo.stash = nodo.color;
            nodo.cambiaColor(Coloreo.BASE);
        }

        // Fetched after the rebuild so that the newly created edges are recolored.
        Arista[] aristas = FindObjectsByType<Arista>(FindObjectsSortMode.None);
        foreach (Arista arista in aristas)
        {
            arista.stash = arista.color;
            arista.cambiaColor(Coloreo.NEGRO);
        }
        actualizarModo(Modo.ALGORITMO);
    }

    public void salirAlgoritmo()
    {
        GameObject ui = canvas.transform.Find("UIPrincipal").gameObject;
        GameObject uiP = canvas.transform.Find("Pasos").gameObject;

        canvas.transform.Find("Explicar").gameObject.SetActive(false);
        uiP.SetActive(false);
        ui.SetActive(true);
        cerrarTodo();
        actualizarModo(Modo.NADA);

        fondo.cambiaFondo(false);

        // The saved matrix rebuilds the edges as they were, arcs included, so their stash does not
        // survive.
        dirigido = stashDir;
        // The direction is set directly, not through setDirigido, so the saved matrix is used as
        // it is rather than reshaped from the current graph.
        matrizToAristas(stashMatriz);
        setPesos(stashPesos);

        Nodo[] nodos = FindObjectsByType<Nodo>(FindObjectsSortMode.None);
        Arista[] aristas = FindObjectsByType<Arista>(FindObjectsSortMode.None);

        // Node colors return to those saved when the algorithm started.
        foreach (Nodo nodo in nodos)
        {
            nodo.cambiaColor(nodo.stash);
        }

        foreach (Arista arista in aristas)
        {
            arista.cambiaColor(arista.stash);
        }

        // The executor is reset last, after the graph and colors are back.
        ejecutor.Reset();
    }
}
