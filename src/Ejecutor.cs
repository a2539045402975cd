/*
 * Runs one of several graph algorithms over the Nodo and Arista objects in the scene, one visible
 * step per call, painting nodes and edges and writing an explanation into a text label. Starter
 * seeds one singleton node set per node and shows the algorithm's intro text. ejecutarPaso queries
 * the scene again on every call and dispatches on algoritmo while terminado is false, and
 * ejecutarTodo repeats steps until terminado turns true. Progress between steps lives in the lists
 * actuales, visitados, visitadas, visitadasP and conjuntos, which Reset empties and rebuilds.
 * Neighbours are found by matching the x component of each Nodo.adyacentes entry, cast to int,
 * against a node's ident.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class Ejecutor : MonoBehaviour
{
    /// <summary>
    /// Selects the routine for ejecutarPaso and ejecutarTodo; neither switch has a default, so a
    /// value with no case makes both do nothing.
    /// </summary>
    public Algoritmo algoritmo;

    public TMP_Text texto;

    /// <summary>
    /// Set by the routine that is running once it has nothing left to do; ejecutarPaso ignores
    /// calls after that, and ejecutarTodo keeps stepping until it turns true.
    /// </summary>
    public bool terminado;

    /// <summary>
    /// Its meaning depends on the algorithm: the breadth-first frontier in ejecutarConexo and
    /// ejecutarColor, the single walker at index 0 in ejecutarEuler and ejecutarHam, and the set of
    /// tree nodes in ejecutarPrim.
    /// </summary>
    private List<Nodo> actuales = new List<Nodo>();

    /// <summary>
    /// Nodes already finished (ejecutarConexo, ejecutarColor), already left behind by the walker
    /// (ejecutarEuler, ejecutarHam), or already matched (ejecutarPareja).
    /// </summary>
    private List<Nodo> visitados = new List<Nodo>();

    /// <summary>
    /// Edges ejecutarEuler has already walked; when its count equals the number of scene edges, the
    /// walk is complete.
    /// </summary>
    private List<Arista> visitadas = new List<Arista>();

    /// <summary>
    /// The walked edges that were taken only as a fallback because no non-bridge edge was left;
    /// esNoPuente still lets its search cross these.
    /// </summary>
    private List<Arista> visitadasP = new List<Arista>();

    /// <summary>
    /// Kruskal's disjoint node sets: one single-node list per node at the start, merged as edges
    /// are chosen, so two nodes share a list exactly when they are already joined.
    /// </summary>
    private List<List<Nodo>> conjuntos = new List<List<Nodo>>();

    /// <summary>
    /// Paint colour for the current step; ejecutarConexo advances it once per new component, while
    /// the other routines keep one colour for the whole run.
    /// </summary>
    private Coloreo colorActual;

    public Control control;

    /// <summary>
    /// Appends one set per scene node to conjuntos without clearing it first, sets the starting
    /// colour and shows the intro text for the chosen algorithm.
    /// </summary>
    public void Starter()
    {
        foreach (Nodo nodo in FindObjectsByType<Nodo>(FindObjectsSortMode.None))
        {
            List<Nodo> conjunto = new List<Nodo>();
            conjunto.Add(nodo);
            conjuntos.Add(conjunto);
        }
        // Reset starts from NEGRO instead, so the first component painted by ejecutarConexo gets a
        // different colour depending on which of the two ran last.
        colorActual = Coloreo.ROJO;
        switch (algoritmo)
        {
            case Algoritmo.CONEXO:
                texto.text = "Queremos obtener las partes conexas de un grafo";
                break;
            case Algoritmo.EULER:
                texto.text = "¿Existirá un camino euleriano en el grafo?";
                break;
            case Algoritmo.HAM:
                texto.text = "¿Existirá un camino hamiltoniano en el grafo (de forma voraz)?";
                break;
            case Algoritmo.PRIM:
                texto.text = "Queremos obtener el árbol generado mínimo de un grafo (Prim)";
                break;
            case Algoritmo.KRUSKAL:
                texto.text = "Queremos obtener el árbol generado mínimo de un grafo (Kruskal)";
                break;
            case Algoritmo.COLORACION:
                texto.text = "Veamos una posible coloración del grafo:";
                break;
            case Algoritmo.EMPAREJAMIENTO:
                texto.text = "Queremos una forma de emparejar los nodos del grafo";
                break;
        }

    }

    /// <summary>
    /// With FindObjectsSortMode.None Unity promises no order, so choices such as nodos[0] or "the
    /// first match" depend on whatever order the scene returns; nodes and edges added or removed
    /// between steps are seen on the next call.
    /// </summary>
    public void ejecutarPaso()
    {
        Nodo[] nodos = FindObjectsByType<Nodo>(FindObjectsSortMode.None);
        Arista[] aristas = FindObjectsByType<Arista>(FindObjectsSortMode.None);
        if (!terminado)
        {
            switch (algoritmo)
            {
                case Algoritmo.CONEXO:
                    ejecutarConexo(nodos, aristas);
                    break;
                case Algoritmo.EULER:
                    ejecutarEuler(nodos, aristas);
                    break;
                case Algoritmo.HAM:
                    ejecutarHam(nodos, aristas);
                    break;
                case Algoritmo.PRIM:
                    ejecutarPrim(nodos, aristas);
                    break;
                case Algoritmo.KRUSKAL:
                    ejecutarKrusk(nodos, aristas);
                    break;
                case Algoritmo.COLORACION:
                    ejecutarColor(nodos, aristas);
                    break;
                case Algoritmo.EMPAREJAMIENTO:
                    ejecutarPareja(nodos, aristas);
                    break;
            }
        }
    }

    /// <summary>
    /// Every case runs the same loop; a routine that never sets terminado would keep this call from
    /// returning.
    /// </summary>
    public void ejecutarTodo()
    {
        switch (algoritmo)
        {
            case Algoritmo.CONEXO:
                while (!terminado)
                {
                    ejecutarPaso();
                }
                break;
            case Algoritmo.EULER:
                while (!terminado)
                {
                    ejecutarPaso();
                }
                break;
            case Algoritmo.HAM:
                while (!terminado)
                {
                    ejecutarPaso();
                }
                break;
            case Algoritmo.PRIM:
                while (!terminado)
                {
                    ejecutarPaso();
                }
                break;
            case Algoritmo.KRUSKAL:
                while (!terminado)
                {
                    ejecutarPaso();
                }
                break;
            case Algoritmo.COLORACION:
                while (!terminado)
                {
                    ejecutarPaso();
                }
                break;
            case Algoritmo.EMPAREJAMIENTO:
                while (!terminado)
                {
                    ejecutarPaso();
                }
                break;
        }

    }

    /// <summary>
    /// Breadth-first search split into steps: with an empty frontier it seeds a new component from
    /// the first unvisited node, otherwise it advances the whole frontier by one layer and paints
    /// it in the component's colour.
    /// </summary>
    private void ejecutarConexo(Nodo[] nodos, Arista[] aristas)
    {
        if (actuales.Count == 0)
        {
            foreach (Nodo nodo in nodos)
            {
                if (!visitados.Contains(nodo))
                {
                    actuales.Add(nodo);
                    // Moves to the next enum value and wraps it to 0 once it reaches 7, so
                    // consecutive components cycle through the first seven Coloreo values.
                    colorActual = colorActual + 1;
                    colorActual = (Coloreo)((int)colorActual % 7);
                    nodo.cambiaColor(colorActual);
                    texto.text = "Escogemos un nodo para empezar una parte conexa";
                    break;
                }
            }
            // Every node is already visited, so all components have been painted.
            if (actuales.Count == 0)
            {
                terminado = true;
                texto.text = "Ahora que ya no hay más nodos a escoger, hemos terminado";
            }
        }
        else
        {
            // Runs from the end because neighbours are appended past index i, which leaves them
            // for the next step and keeps each call to exactly one layer.
            for (int i = actuales.Count - 1; i >= 0; i--)
            {
                foreach (Vector2 vector in actuales[i].adyacentes)
                {
                    // Has no break, so if several nodes share the ident the last one wins; nodoAc
                    // stays null when no node has it.
                    Nodo nodoAc = null;
                    foreach (Nodo nodo in nodos)
                    {
                        if ((int)vector.x == nodo.ident)
                        {
                            nodoAc = nodo;
                        }
                    }
                    // The neighbour is checked only against visitados, not against actuales, so a
                    // node reached from two frontier nodes can be appended twice.
                    if (nodoAc != null && !visitados.Contains(nodoAc))
                    {
                        actuales.Add(nodoAc);
                        nodoAc.cambiaColor(colorActual);
                    }
                }
                texto.text = "Escogemos los adyacentes a los nodos actuales";
                // Paints every edge of the node being finished, including edges that lead back to
                // nodes painted earlier.
                foreach (Arista arista in actuales[i].aristas)
                {
                    arista.cambiaColor(colorActual);
                }
                visitados.Add(actuales[i]);
                actuales.Remove(actuales[i]);
            }
        }
    }

    /// <summary>
    /// Fleury-style walk: the first step chooses a start node, and each later step follows one
    /// unused edge from the walker, preferring an edge that esNoPuente reports as not cutting the
    /// graph.
    /// </summary>
    private void ejecutarEuler(Nodo[] nodos, Arista[] aristas)
    {
        // Compares the walked count with all scene edges, so the run ends exactly when every edge
        // has been used once.
        if (visitadas.Count == aristas.Length)
        {
            terminado = true;
            texto.text = "Ahora que ya no hay más aristas a escoger, hemos terminado";
        }
        else
        {
            if (actuales.Count == 0)
            {
                Nodo inicio = null;
                // Starts at the last odd-degree node found, because an Euler path must begin at
                // one of the odd nodes; with none, any node works. A directed path begins at the
                // odd node with more arcs out than in.
                foreach (Nodo nodo in nodos)
                {
                    // The directed test asks for more outgoing than total/2: with 3 edges of which
                    // 2 leave the node, 2*2 = 4 > 3 qualifies, while 1 outgoing gives 2 > 3 and
                    // fails.
                    if (nodo.aristas.Count % 2 == 1 && (!control.dirigido || 2 * nodo.aristas.Count(x => x.principio == nodo) > nodo.aristas.Count))
                    {
                        inicio = nodo;
                    }
                }
                if (inicio != null)
                {
                    actuales.Add(inicio);
                }
                else
                {
                    // Without any qualifying odd node the walk starts at whatever node the scene
                    // returned first; this index fails when there are no nodes at all.
                    actuales.Add(nodos[0]);
                }
                actuales[0].cambiaColor(colorActual);
                texto.text = "Escogemos una arista para empezar";
            }
            else
            {
                Arista elegida = null;
                foreach (Arista arista in actuales[0].aristas)
                {
                    // An edge qualifies when it is unused, leaves the current node in a directed
                    // graph (either end counts otherwise), and does not disconnect the rest of the
                    // graph.
                    if (!visitadas.Contains(arista) && (arista.principio == actuales[0] || !control.dirigido) && esNoPuente(arista))
                    {
                        elegida = arista;
                        break;
                    }
                }
                // No safe edge was left, so any unused edge is taken and recorded in visitadasP so
                // that later esNoPuente checks can still cross it.
                if (elegida == null)
                {
                    foreach (Arista arista in actuales[0].aristas)
                    {
                        if (!visitadas.Contains(arista) && (arista.principio == actuales[0] || !control.dirigido))
                        {
                            elegida = arista;
                            visitadasP.Add(arista);
                            break;
                        }
                    }
                }
                if (elegida != null)
                {
                    elegida.cambiaColor(colorActual);
                    visitadas.Add(elegida);
                    visitados.Add(actuales[0]);
                    // The walker moves to the opposite end, which for an undirected edge entered
                    // from its final side is principio.
                    if (actuales[0] == elegida.final)
                    {
                        actuales[0] = elegida.principio;
                    }
                    else
                    {
                        actuales[0] = elegida.final;
                    }
                    actuales[0].cambiaColor(colorActual);
                    texto.text = "Escogemos una arista adyacente a la actual";
                }
                else
                {
                    // The walker is stuck while edges remain unused, so this start gives no
                    // complete Euler path and the run stops.
                    texto.text = "No se ha podido encontrar otra arista";
                    terminado = true;
                }
            }
        }
    }

    /// <summary>
    /// Greedy Hamiltonian walk from nodos[0] that never backtracks: each step moves to an unvisited
    /// neighbour, and the run ends once all nodes are covered or the walker is stuck.
    /// </summary>
    private void ejecutarHam(Nodo[] nodos, Arista[] aristas)
    {
        // The walker's current node is never in visitados, so n - 1 entries means every node has
        // been reached: with 4 nodes, this holds after 3 moves.
        if (visitados.Count == nodos.Length - 1)
        {
            terminado = true;
            texto.text = "Ahora que ya no hay más nodos a escoger, hemos terminado";
            return;
        }
        if (actuales.Count == 0)
        {
            actuales.Add(nodos[0]);
            actuales[0].cambiaColor(colorActual);
            texto.text = "Escogemos una nodo para empezar";
            return;
        }
        Arista elegida = null;
        // There is no break, so the last qualifying edge in the node's list is taken; in a
        // directed graph only edges starting at the current node count.
        foreach (Arista arista in actuales[0].aristas)
        {
            if (arista.principio == actuales[0])
            {
                if (!visitados.Contains(arista.final))
                {
                    elegida = arista;
                }
            }
            else if (!visitados.Contains(arista.principio) && !control.dirigido)
            {
                elegida = arista;
            }
        }
        // If no unvisited neighbour exists, the walk ends early and not every node is covered.
        if (elegida != null)
        {
            visitados.Add(actuales[0]);
            elegida.cambiaColor(colorActual);
            if (actuales[0] == elegida.final)
            {
                actuales[0] = elegida.principio;
            }
            else
            {
                actuales[0] = elegida.final;
            }
            actuales[0].cambiaColor(colorActual);
            texto.text = "Escogemos un nodo adyacente al actual";
        }
        else
        {
            texto.text = "No se ha podido encontrar otra arista";
            terminado = true;
        }
    }

    /// <summary>
    /// Prim's algorithm: the tree starts at nodos[0], and each step adds the lightest edge from a
    /// tree node to a node outside the tree.
    /// </summary>
    private void ejecutarPrim(Nodo[] nodos, Arista[] aristas)
    {
        // Stops once every scene node is in the tree.
        if (actuales.Count == nodos.Length)
        {
            terminado = true;
            texto.text = "Ahora que ya no hay más nodos a escoger, hemos terminado con el árbol";
        }
        else if (actuales.Count == 0)
        {
            actuales.Add(nodos[0]);
            actuales[0].cambiaColor(colorActual);
            texto.text = "Escogemos un nodo para empezar con el árbol generador";
        }
        else
        {
            // Collects the edges that cross from the tree to the outside; in a directed graph only
            // edges whose principio is in the tree count, and the Contains check keeps each edge
            // listed once.
            List<Arista> candidatas = new List<Arista>();
            foreach (Nodo nodo in actuales)
            {
                foreach (Arista arista in nodo.aristas)
                {
                    if (arista.principio == nodo)
                    {
                        if (!actuales.Contains(arista.final) && !candidatas.Contains(arista))
                        {
                            candidatas.Add(arista);
                        }
                    }
                    else if (!actuales.Contains(arista.principio) && !control.dirigido && !candidatas.Contains(arista))
                    {
                        candidatas.Add(arista);
                    }
                }
            }
            if (candidatas.Count > 0)
            {
                Arista elegida = candidatas[0];
                foreach (Arista item in candidatas)
                {
                    // Strict less-than keeps the earliest edge on a tie.
                    if (item.peso < elegida.peso)
                    {
                        elegida = item;
                    }
                }
                texto.text = "Escogemos la arista con menos peso de lo que hemos creado a un nodo nuevo";
                elegida.cambiaColor(colorActual);
                // Adds whichever end lies outside the tree; an undirected edge reached from its
                // final side brings in principio.
                if (actuales.Contains(elegida.final) && !actuales.Contains(elegida.principio))
                {
                    actuales.Add(elegida.principio);
                    elegida.principio.cambiaColor(colorActual);
                }
                else if (!actuales.Contains(elegida.final))
                {
                    actuales.Add(elegida.final);
                    elegida.final.cambiaColor(colorActual);
                }
            }
            else
            {
                // No crossing edge means the rest of the graph cannot be reached from the tree, so
                // the run stops with a partial tree.
                texto.text = "No se ha podido encontrar otro nodo para expandir";
                terminado = true;
            }
        }
    }

    /// <summary>
    /// Kruskal's algorithm: each step scans every edge for the lightest one whose ends lie in
    /// different sets of conjuntos, then merges those two sets and paints the edge.
    /// </summary>
    private void ejecutarKrusk(Nodo[] nodos, Arista[] aristas)
    {
        Arista elegida = null;
        List<Nodo> conjuntoPrincipio = null;
        List<Nodo> conjuntoFinal = null;
        int i = 0;
        // The continue branch acts as a loop over all edges; once i passes the end, the final
        // branch runs once and the break leaves.
        while (true)
        {
            if (i < aristas.Length)
            {
                Arista arista = aristas[i];
                // The set lookup happens only for an edge lighter than the current pick. With
                // weights 3, 1, 2 where the 1 joins nodes already in the same set: 3 is picked, 1
                // is rejected, and 2 < 3 with different sets replaces it.
                if (elegida == null || arista.peso < elegida.peso)
                {
                    // Find returns null for a node that is in no set, such as one created after
                    // Starter or Reset built conjuntos.
                    List<Nodo> delPrincipio = conjuntos.Find(x => x.Contains(arista.principio));
                    List<Nodo> delFinal = conjuntos.Find(x => x.Contains(arista.final));
                    if (delPrincipio != delFinal)
                    {
                        elegida = arista;
                        conjuntoPrincipio = delPrincipio;
                        conjuntoFinal = delFinal;
                    }
                }
                i++;
                continue;
            }
            if (elegida != null)
            {
                foreach (Nodo item in conjuntoFinal)
                {
                    if (!conjuntoPrincipio.Contains(item))
                    {
                        conjuntoPrincipio.Add(item);
                    }
                }
                // Merges by reference: conjuntoPrincipio absorbs conjuntoFinal's nodes and
                // conjuntoFinal leaves conjuntos, so Find later returns the merged set for both
                // ends.
                conjuntos.Remove(conjuntoFinal);
                elegida.cambiaColor(colorActual);
                elegida.principio.cambiaColor(colorActual);
                elegida.final.cambiaColor(colorActual);
                texto.text = "Escogemos la arista con menos peso de las que se pueden unir dos conjuntos de nodos";
            }
            else
            {
                // No edge joins two sets any more, so the spanning forest is complete.
                terminado = true;
                texto.text = "Ahora que ya no hay más aristas a escoger, hemos terminado con el árbol";
            }
            break;
        }
    }

    /// <summary>
    /// Greedy colouring by breadth-first search: each component starts at the unvisited node with
    /// the most edges, and each node gets the first colour that none of its neighbours currently
    /// has.
    /// </summary>
    private void ejecutarColor(Nodo[] nodos, Arista[] aristas)
    {
        if (visitados.Count >= nodos.Length)
        {
            terminado = true;
            texto.text = "Ahora que ya no hay más nodos a escoger, hemos terminado";
            return;
        }
        if (actuales.Count == 0)
        {
            Nodo mayor = null;
            foreach (Nodo nodo in nodos)
            {
                // Skips visited nodes and any node without strictly more edges than the current
                // best, so the first unvisited node of highest degree wins ties.
                if ((!(mayor == null) && !(nodo.aristas.Count > mayor.aristas.Count)) || visitados.Contains(nodo))
                {
                    continue;
                }
                mayor = nodo;
            }
            if (mayor != null)
            {
                actuales.Add(mayor);
            }
            else
            {
                // Reached only when every node is visited while visitados is still shorter than
                // nodos, for example because of duplicate entries in the list.
                actuales.Add(nodos[0]);
            }
            actuales[0].cambiaColor(findColor(actuales[0]));
            texto.text = "Escogemos un nodo aleatorio, y le damos una coloración";
            return;
        }
        // Backwards for the same reason as in ejecutarConexo: appended neighbours land above i.
        for (int i = actuales.Count - 1; i >= 0; i--)
        {
            actuales[i].cambiaColor(findColor(actuales[i]));
            foreach (Vector2 adyacente in actuales[i].adyacentes)
            {
                Nodo vecino = null;
                foreach (Nodo nodo in nodos)
                {
                    // Unlike ejecutarConexo, this also excludes nodes already in actuales, and the
                    // break takes the first matching node, so the frontier holds no duplicates.
                    if (nodo.ident == (int)adyacente.x && !visitados.Contains(nodo) && !actuales.Contains(nodo))
                    {
                        vecino = nodo;
                        break;
                    }
                }
                if (vecino != null)
                {
                    actuales.Add(vecino);
                }
            }
            visitados.Add(actuales[i]);
            actuales.Remove(actuales[i]);
            texto.text = "Los nodos que sean actuales deben de tener una coloración diferente a sus antecesores, y ahora sus actuamos sobre sus adyacentes";
        }
    }

    /// <summary>
    /// Greedy matching: each step pairs the two ends of one edge whose ends are both still
    /// unmatched, until no such edge remains.
    /// </summary>
    private void ejecutarPareja(Nodo[] nodos, Arista[] aristas)
    {
        Arista elegida = null;
        // There is no break, so the last qualifying edge in scene order is chosen on each step.
        foreach (Arista arista in aristas)
        {
            if (!visitados.Contains(arista.principio) && !visitados.Contains(arista.final))
            {
                elegida = arista;
            }
        }
        if (elegida != null)
        {
            visitados.Add(elegida.principio);
            visitados.Add(elegida.final);
            elegida.final.cambiaColor(colorActual);
            elegida.principio.cambiaColor(colorActual);
            elegida.cambiaColor(colorActual);
            texto.text = "Escogemos una arista cuyos nodos no tengan pareja";
        }
        else
        {
            // Every edge now touches a matched node, so the matching cannot grow any further.
            terminado = true;
            texto.text = "Ahora que ya no hay más aristas a escoger, hemos terminado";
        }
    }

    /// <summary>
    /// True when the node is either end of the edge; esNoPuente uses a pair of these calls to test
    /// whether an edge joins two given nodes.
    /// </summary>
    private bool esArista(Arista arista, Nodo nodo)
    {
        if (nodo == arista.principio || nodo == arista.final)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when, after removing this edge and the already used non-bridge edges, every node with
    /// edges is still reachable from the first such node in the scene.
    /// </summary>
    private bool esNoPuente(Arista arista)
    {
        // Breadth-first search from the first node in the scene that has edges; alcanzados gathers
        // each node reached without crossing the edge under test.
        List<Nodo> alcanzados = new List<Nodo>();
        List<Nodo> nodos = new List<Nodo>(FindObjectsByType<Nodo>(FindObjectsSortMode.None));
        List<Nodo> frontera = new List<Nodo>();
        // Throws when no node has edges; callers only reach here while an edge exists.
        frontera.Add(nodos.Find(x => x.aristas.Count > 0));
        while (frontera.Count > 0)
        {
            // Iterates backwards so that nodes appended to frontera are handled in a later pass of
            // the while loop.
            for (int i = frontera.Count - 1; i >= 0; i--)
            {
                foreach (Vector2 adyacente in frontera[i].adyacentes)
                {
                    Nodo nodo = null;
                    foreach (Nodo item in nodos)
                    {
                        // Skips nodes whose ident does not match the entry, and blocks the step
                        // between the two ends of the tested edge, so a parallel edge between the
                        // same two nodes is blocked as well.
                        if (!((int)adyacente.x == item.ident) || (esArista(arista, frontera[i]) && esArista(arista, item)))
                        {
                            continue;
                        }
                        bool libre = true;
                        foreach (Arista visitada in visitadas)
                        {
                            // A walked edge between the two nodes blocks the step unless it is one
                            // of the fallback edges kept in visitadasP.
                            if (esArista(visitada, frontera[i]) && esArista(visitada, item) && !visitadasP.Contains(visitada))
                            {
                                libre = false;
                            }
                        }
                        if (libre)
                        {
                            nodo = item;
                        }
                    }
                    // Nodes already reached are not queued again, which ends the search on cycles.
                    if (nodo != null && !alcanzados.Contains(nodo))
                    {
                        frontera.Add(nodo);
                    }
                }
                if (!alcanzados.Contains(frontera[i]))
                {
                    alcanzados.Add(frontera[i]);
                }
                frontera.Remove(frontera[i]);
            }
        }
        // Example: in the path A-B-C with A first in the scene, testing A-B reaches only A, so 1
        // is compared with 3 and the result is false.
        return alcanzados.Count == nodos.FindAll(x => x.aristas.Count > 0).Count;
    }

    /// <summary>
    /// Returns the first Coloreo value, in declaration order, that none of the node's neighbours
    /// currently holds.
    /// </summary>
    private Coloreo findColor(Nodo nodo)
    {
        List<Nodo> vecinos = new List<Nodo>();
        Nodo[] nodos = FindObjectsByType<Nodo>(FindObjectsSortMode.None);
        foreach (Vector2 adyacente in nodo.adyacentes)
        {
            foreach (Nodo vecino in nodos)
            {
                if ((int)adyacente.x == vecino.ident)
                {
                    vecinos.Add(vecino);
                }
            }
        }
        // Collects the neighbours' current colours, so a neighbour that has not been coloured yet
        // still takes up its present value, such as BASE.
        List<Coloreo> conflictos = vecinos.ConvertAll(x => x.color);
        // BLANCO marks "nothing chosen yet": a free BLANCO does not stop the loop, so BLANCO is
        // returned only when no other value is free.
        Coloreo result = Coloreo.BLANCO;
        foreach (Coloreo value in System.Enum.GetValues(typeof(Coloreo)))
        {
            if (result == Coloreo.BLANCO && !conflictos.Contains(value))
            {
                result = value;
            }
        }
        return result;
    }

    /// <summary>
    /// Clears all step state and rebuilds the singleton sets from the current scene nodes so that
    /// any algorithm can start again; colours already painted on objects are left as they are.
    /// </summary>
    public void Reset()
    {
        Nodo[] nodos = FindObjectsByType<Nodo>(FindObjectsSortMode.None);
        terminado = false;
        actuales = new List<Nodo>();
        visitados = new List<Nodo>();
        visitadas = new List<Arista>();
        visitadasP = new List<Arista>();
        conjuntos = new List<List<Nodo>>();
        foreach (Nodo nodo in nodos)
        {
            List<Nodo> conjunto = new List<Nodo>();
            conjunto.Add(nodo);
            conjuntos.Add(conjunto);
        }
        colorActual = Coloreo.NEGRO;
    }
}
