using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Drives one graph algorithm step by step over every Nodo and Arista in the scene, keeping its
/// progress in the lists below until terminado is set.
/// </summary>
public class Ejecutor : MonoBehaviour
{
    public Algoritmo algoritmo;

    public TMP_Text texto;

    public bool terminado;

    /// <summary>
    /// Frontier of the current step; Euler, Hamilton and the first step of colouring use only index
    /// 0 as the walker's position.
    /// </summary>
    private List<Nodo> actuales = new List<Nodo>();

    private List<Nodo> visitados = new List<Nodo>();

    private List<Arista> visitadas = new List<Arista>();

    /// <summary>
    /// Edges the Euler walk had to take as bridges; esNoPuente treats them as passable when testing
    /// later edges.
    /// </summary>
    private List<Arista> visitadasP = new List<Arista>();

    /// <summary>
    /// Kruskal's disjoint sets, one singleton list per node at start; merged lists shrink this
    /// until no edge joins two sets.
    /// </summary>
    private List<List<Nodo>> conjuntos = new List<List<Nodo>>();

    private Coloreo colorActual;

    public Control control;

    /// <summary>
    /// Must run before the first step so Kruskal has its singleton sets; calling it twice without
    /// Reset duplicates every set.
    /// </summary>
    public void Starter()
    {
        foreach (Nodo nodo in FindObjectsByType<Nodo>(FindObjectsSortMode.None))
        {
            List<Nodo> nodoss = new List<Nodo>();
            nodoss.Add(nodo);
            conjuntos.Add(nodoss);
        }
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
    /// Nodes and edges are fetched fresh each step, so edits to the graph between steps are picked
    /// up mid-run.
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
    /// Each loop ends only when the step sets terminado, and every algorithm does so once it runs
    /// out of work; all branches are the same loop.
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
    /// Breadth-first flood: each call either seeds a new component or expands the whole frontier by
    /// one layer.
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
                    // Cycles through the first seven Coloreo values so each component gets a new
                    // colour; with more than seven components colours repeat.
                    colorActual = colorActual + 1;
                    colorActual = (Coloreo)((int)colorActual % 7);
                    nodo.cambiaColor(colorActual);
                    texto.text = "Escogemos un nodo para empezar una parte conexa";
                    break;
                }
            }
            if (actuales.Count == 0)
            {
                terminado = true;
                texto.text = "Ahora que ya no hay más nodos a escoger, hemos terminado";
            }
        }
        else
        {
            // Iterates backwards because nodes are appended to and removed from actuales inside
            // the loop; the newly appended ones sit above i and are not expanded in this pass.
            for (int i = actuales.Count - 1; i >= 0; i--)
            {
                foreach (Vector2 vector in actuales[i].adyacentes)
                {
                    Nodo nodoAc = null;
                    foreach (Nodo nodo in nodos)
                    {
                        if ((int)vector.x == nodo.ident)
                        {
                            nodoAc = nodo;
                        }
                    }
                    // A node can be added twice in one layer if two frontier nodes share it, since
                    // only visitados is checked.
                    if (nodoAc != null && !visitados.Contains(nodoAc))
                    {
                        actuales.Add(nodoAc);
                        nodoAc.cambiaColor(colorActual);
                    }
                }
                texto.text = "Escogemos los adyacentes a los nodos actuales";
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
    /// Fleury-style walk: prefer an unused edge that is not a bridge, and cross a bridge only when
    /// nothing else is left.
    /// </summary>
    private void ejecutarEuler(Nodo[] nodos, Arista[] aristas)
    {
        // With no edges at all this finishes at once, before nodos[0] is read.
        if (visitadas.Count == aristas.Length)
        {
            terminado = true;
            texto.text = "Ahora que ya no hay más aristas a escoger, hemos terminado";
        }
        else
        {
            if (actuales.Count == 0)
            {
                Nodo nodo2 = null;
                // Starts at the last odd-degree node found, because an Euler path must begin at
                // one of the odd nodes; with none, any node works. A directed path begins at the
                // odd node with more arcs out than in.
                foreach (Nodo nodo in nodos)
                {
                    if (nodo.aristas.Count % 2 == 1 && (!control.dirigido || 2 * nodo.aristas.Count(x => x.principio == nodo) > nodo.aristas.Count))
                    {
                        nodo2 = nodo;
                    }
                }
                if (nodo2 != null)
                {
                    actuales.Add(nodo2);
                }
                else
                {
                    actuales.Add(nodos[0]);
                }
                actuales[0].cambiaColor(colorActual);
                texto.text = "Escogemos una arista para empezar";
            }
            else
            {
                Arista arista2 = null;
                foreach (Arista arista in actuales[0].aristas)
                {
                    // In a directed graph only edges leaving the current node may be followed.
                    if (!visitadas.Contains(arista) && (arista.principio == actuales[0] || !control.dirigido) && esNoPuente(arista))
                    {
                        arista2 = arista;
                        break;
                    }
                }
                if (arista2 == null)
                {
                    foreach (Arista arista in actuales[0].aristas)
                    {
                        if (!visitadas.Contains(arista) && (arista.principio == actuales[0] || !control.dirigido))
                        {
                            arista2 = arista;
                            // Recorded so esNoPuente counts this crossed bridge as still
                            // connecting its ends.
                            visitadasP.Add(arista);
                            break;
                        }
                    }
                }
                if (arista2 != null)
                {
                    arista2.cambiaColor(colorActual);
                    visitadas.Add(arista2);
                    visitados.Add(actuales[0]);
                    // Moves to the other end of the chosen edge whichever way round it is stored.
                    if (actuales[0] == arista2.final)
                    {
                        actuales[0] = arista2.principio;
                    }
                    else
                    {
                        actuales[0] = arista2.final;
                    }
                    actuales[0].cambiaColor(colorActual);
                    texto.text = "Escogemos una arista adyacente a la actual";
                }
                else
                {
                    texto.text = "No se ha podido encontrar otra arista";
                    terminado = true;
                }
            }
        }
    }

    /// <summary>
    /// Greedy walk: always steps to an unvisited neighbour with no backtracking, so it can stop
    /// without finding a path that exists.
    /// </summary>
    private void ejecutarHam(Nodo[] nodos, Arista[] aristas)
    {
        // Visited count excludes the current node, so nodes.Length - 1 means every node is on the
        // path.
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
        Arista arista2 = null;
        // Keeps the last qualifying edge in the list, not the first.
        foreach (Arista arista in actuales[0].aristas)
        {
            if (arista.principio == actuales[0])
            {
                if (!visitados.Contains(arista.final))
                {
                    arista2 = arista;
                }
            }
            else if (!visitados.Contains(arista.principio) && !control.dirigido)
            {
                arista2 = arista;
            }
        }
        if (arista2 != null)
        {
            visitados.Add(actuales[0]);
            arista2.cambiaColor(colorActual);
            if (actuales[0] == arista2.final)
            {
                actuales[0] = arista2.principio;
            }
            else
            {
                actuales[0] = arista2.final;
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
    /// Prim: grows one tree from nodos[0], adding each step the lightest edge that leaves the tree.
    /// </summary>
    private void ejecutarPrim(Nodo[] nodos, Arista[] aristas)
    {
        // An empty graph ends here at once, since 0 == 0, before nodos[0] is read.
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
            List<Arista> list = new List<Arista>();
            foreach (Nodo nodo in actuales)
            {
                foreach (Arista arista in nodo.aristas)
                {
                    // Directed edges only count from their start node; undirected ones count from
                    // either end.
                    if (arista.principio == nodo)
                    {
                        if (!actuales.Contains(arista.final) && !list.Contains(arista))
                        {
                            list.Add(arista);
                        }
                    }
                    else if (!actuales.Contains(arista.principio) && !control.dirigido && !list.Contains(arista))
                    {
                        list.Add(arista);
                    }
                }
            }
            if (list.Count > 0)
            {
                Arista arista2 = list[0];
                foreach (Arista item in list)
                {
                    // Strict less-than keeps the earliest edge on a tie.
                    if (item.peso < arista2.peso)
                    {
                        arista2 = item;
                    }
                }
                texto.text = "Escogemos la arista con menos peso de lo que hemos creado a un nodo nuevo";
                arista2.cambiaColor(colorActual);
                if (actuales.Contains(arista2.final) && !actuales.Contains(arista2.principio))
                {
                    actuales.Add(arista2.principio);
                    arista2.principio.cambiaColor(colorActual);
                }
                else if (!actuales.Contains(arista2.final))
                {
                    actuales.Add(arista2.final);
                    arista2.final.cambiaColor(colorActual);
                }
            }
            else
            {
                texto.text = "No se ha podido encontrar otro nodo para expandir";
                terminado = true;
            }
        }
    }

    /// <summary>
    /// One Kruskal step: scan all edges for the lightest one joining two different sets, then merge
    /// those sets.
    /// </summary>
    private void ejecutarKrusk(Nodo[] nodos, Arista[] aristas)
    {
        Arista arista3 = null;
        List<Nodo> list = null;
        List<Nodo> list2 = null;
        int num = 0;
        while (true)
        {
            if (num < aristas.Length)
            {
                Arista arista = aristas[num];
                // Edges equal in weight to the current best are skipped, so ties go to the earlier
                // edge.
                if (arista3 == null || arista.peso < arista3.peso)
                {
                    List<Nodo> list3 = conjuntos.Find(x => x.Contains(arista.principio));
                    List<Nodo> list4 = conjuntos.Find(x => x.Contains(arista.final));
                    if (list3 != list4)
                    {
                        arista3 = arista;
                        list = list3;
                        list2 = list4;
                    }
                }
                num++;
                continue;
            }
            if (arista3 != null)
            {
                foreach (Nodo item in list2)
                {
                    if (!list.Contains(item))
                    {
                        list.Add(item);
                    }
                }
                // Merges by reference: list absorbs list2's nodes and list2 leaves conjuntos, so
                // Find later returns the merged list for both ends.
                conjuntos.Remove(list2);
                arista3.cambiaColor(colorActual);
                arista3.principio.cambiaColor(colorActual);
                arista3.final.cambiaColor(colorActual);
                texto.text = "Escogemos la arista con menos peso de las que se pueden unir dos conjuntos de nodos";
            }
            else
            {
                terminado = true;
                texto.text = "Ahora que ya no hay más aristas a escoger, hemos terminado con el árbol";
            }
            break;
        }
    }

    /// <summary>
    /// Greedy colouring spread breadth-first from the node of highest degree, each node taking the
    /// first colour unused by its neighbours.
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
            Nodo nodo2 = null;
            foreach (Nodo nodo in nodos)
            {
                // Keeps the unvisited node with the most edges; ties go to the first one met.
                if ((!(nodo2 == null) && !(nodo.aristas.Count > nodo2.aristas.Count)) || visitados.Contains(nodo))
                {
                    continue;
                }
                nodo2 = nodo;
            }
            if (nodo2 != null)
            {
                actuales.Add(nodo2);
            }
            else
            {
                // Reached only when every node is visited, which the check above already excludes
                // unless the graph is empty.
                actuales.Add(nodos[0]);
            }
            actuales[0].cambiaColor(findColor(actuales[0]));
            texto.text = "Escogemos un nodo aleatorio, y le damos una coloración";
            return;
        }
        // Backwards for the same reason as in ejecutarConexo: appended neighbours land above num.
        for (int num = actuales.Count - 1; num >= 0; num--)
        {
            actuales[num].cambiaColor(findColor(actuales[num]));
            foreach (Vector2 adyacente in actuales[num].adyacentes)
            {
                Nodo nodo3 = null;
                foreach (Nodo nodo in nodos)
                {
                    if (nodo.ident == (int)adyacente.x && !visitados.Contains(nodo) && !actuales.Contains(nodo))
                    {
                        nodo3 = nodo;
                        break;
                    }
                }
                if (nodo3 != null)
                {
                    actuales.Add(nodo3);
                }
            }
            visitados.Add(actuales[num]);
            actuales.Remove(actuales[num]);
            texto.text = "Los nodos que sean actuales deben de tener una coloración diferente a sus antecesores, y ahora sus actuamos sobre sus adyacentes";
        }
    }

    /// <summary>
    /// Greedy matching: each step takes any edge whose two ends are both unmatched, the last such
    /// edge in scan order.
    /// </summary>
    private void ejecutarPareja(Nodo[] nodos, Arista[] aristas)
    {
        Arista arista2 = null;
        foreach (Arista arista in aristas)
        {
            if (!visitados.Contains(arista.principio) && !visitados.Contains(arista.final))
            {
                arista2 = arista;
            }
        }
        if (arista2 != null)
        {
            visitados.Add(arista2.principio);
            visitados.Add(arista2.final);
            arista2.final.cambiaColor(colorActual);
            arista2.principio.cambiaColor(colorActual);
            arista2.cambiaColor(colorActual);
            texto.text = "Escogemos una arista cuyos nodos no tengan pareja";
        }
        else
        {
            terminado = true;
            texto.text = "Ahora que ya no hay más aristas a escoger, hemos terminado";
        }
    }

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
        List<Nodo> list = new List<Nodo>();
        List<Nodo> nodos = new List<Nodo>(FindObjectsByType<Nodo>(FindObjectsSortMode.None));
        List<Nodo> list2 = new List<Nodo>();
        // Throws when no node has edges; callers only reach here while an edge exists.
        list2.Add(nodos.Find(x => x.aristas.Count > 0));
        while (list2.Count > 0)
        {
            for (int num = list2.Count - 1; num >= 0; num--)
            {
                foreach (Vector2 adyacente in list2[num].adyacentes)
                {
                    Nodo nodo = null;
                    foreach (Nodo item in nodos)
                    {
                        // Skips neighbours that are not this one, and the edge under test itself,
                        // seen from either end.
                        if (!((int)adyacente.x == item.ident) || (esArista(arista, list2[num]) && esArista(arista, item)))
                        {
                            continue;
                        }
                        bool flag = true;
                        foreach (Arista visitada in visitadas)
                        {
                            if (esArista(visitada, list2[num]) && esArista(visitada, item) && !visitadasP.Contains(visitada))
                            {
                                flag = false;
                            }
                        }
                        if (flag)
                        {
                            nodo = item;
                        }
                    }
                    // Nodes already in list are not queued again, which ends the search on cycles.
                    if (nodo != null && !list.Contains(nodo))
                    {
                        list2.Add(nodo);
                    }
                }
                if (!list.Contains(list2[num]))
                {
                    list.Add(list2[num]);
                }
                list2.Remove(list2[num]);
            }
        }
        return list.Count == nodos.FindAll(x => x.aristas.Count > 0).Count;
    }

    /// <summary>
    /// Returns the first Coloreo value no neighbour has, in enum order; BLANCO is also the
    /// sentinel, so the search keeps going only while result is still BLANCO.
    /// </summary>
    private Coloreo findColor(Nodo nodo)
    {
        List<Nodo> list = new List<Nodo>();
        Nodo[] array = FindObjectsByType<Nodo>(FindObjectsSortMode.None);
        foreach (Vector2 adyacente in nodo.adyacentes)
        {
            foreach (Nodo nodo2 in array)
            {
                if ((int)adyacente.x == nodo2.ident)
                {
                    list.Add(nodo2);
                }
            }
        }
        List<Coloreo> conflictos = list.ConvertAll(x => x.color);
        Coloreo result = Coloreo.BLANCO;
        foreach (Coloreo value in System.Enum.GetValues(typeof(Coloreo)))
        {
            // Example: neighbours coloured with the first two values give the third value.
            if (result == Coloreo.BLANCO && !conflictos.Contains(value))
            {
                result = value;
            }
        }
        return result;
    }

    /// <summary>
    /// Clears all progress and rebuilds Kruskal's singleton sets, so Starter is not needed again
    /// after this.
    /// </summary>
    public void Reset()
    {
        Nodo[] array = FindObjectsByType<Nodo>(FindObjectsSortMode.None);
        terminado = false;
        actuales = new List<Nodo>();
        visitados = new List<Nodo>();
        visitadas = new List<Arista>();
        visitadasP = new List<Arista>();
        conjuntos = new List<List<Nodo>>();
        foreach (Nodo nodo in array)
        {
            List<Nodo> nodoss = new List<Nodo>();
            nodoss.Add(nodo);
            conjuntos.Add(nodoss);
        }
        // Differs from the value Starter sets, so after a Reset connected parts begin from the
        // colour after NEGRO.
        colorActual = Coloreo.NEGRO;
    }
}
