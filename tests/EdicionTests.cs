/*
 * Checks graph editing as a user does it. Each test builds nodes and edges through the shared
 * Grafo helper and picks an action with control.elegirAccion. It then sends clicks, drags and
 * named interface commands through Orden. Finally it asserts on the resulting nodes, edges,
 * adjacency entries, matrices, panels and camera. Action 1 is the one Grafo uses to create, 3
 * deletes whatever is clicked, and 4 moves things and opens their menus.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class EdicionTests : Escenario
{
    /// <summary>
    /// Returns null when nothing is found at that path, which the bar and menu tests use to tell
    /// whether a panel is showing.
    /// </summary>
    static GameObject Panel(string ruta) => GameObject.Find("Canvas/" + ruta);

    [Fact]
    public void UnClicEnElSueloCreaUnNodoSalvoEnElBorde()
    {
        // Only the first two of these four clicks make nodes, idents 1 and 2; the clicks at (960,
        // 1000) and (1200, 800) make none.
        Orden("clic 700 300");
        Orden("clic 100 540");
        Orden("clic 960 1000");
        Orden("clic 1200 800");

        Assert.Equal(new[] { 1, 2 }, Nodos.Select(n => n.ident));
        // New nodes take their ident as their name and start in Coloreo.BASE.
        Assert.All(Nodos, n => Assert.Equal((n.ident.ToString(), Coloreo.BASE), (n.nombre, n.color)));
        // Compared in screen space, so node 1 must appear where the first click was.
        Cerca(new Vector3(700, 300, 200), Pantalla(N(1)));
    }

    [Fact]
    public void ArrastrarDeNodoANodoLosUneSoloUnaVez()
    {
        Grafo(3, 1, 2);
        Assert.Equal((1, 2), (A(1, 2).principio.ident, A(1, 2).final.ident));
        // Each adjacency entry is (neighbour ident, weight); an undirected edge is listed at both
        // ends with the default weight of 1.
        Assert.Equal(new[] { new Vector2(2, 1) }, N(1).adyacentes);
        Assert.Equal(new[] { new Vector2(1, 1) }, N(2).adyacentes);

        // Dragging node 3 onto empty ground and then clicking it adds neither an edge nor a node,
        // and dragging 2 onto 1, which are already joined, adds no second edge.
        Arrastrar(N(3), new Vector3(500, 500, 0));
        Clic(N(3));
        Arrastrar(N(2), Pantalla(N(1)));

        Assert.Single(Aristas);
        Assert.Empty(N(3).adyacentes);
    }

    [Fact]
    public void BorrarUnaAristaOUnNodoRenumeraLoQueQueda()
    {
        Grafo(4, 1, 2, 2, 3, 3, 4);
        Nodo cuarto = N(4);
        // Action 3 deletes what is clicked: first edge 1-2, then node 2 together with its edge
        // 2-3.
        control.elegirAccion(3);

        Clic(A(1, 2));
        Clic(N(2));

        // Old node 4 becomes 3, and the one surviving edge, once 3-4, becomes ident 1 joining the
        // new nodes 2 and 3, so its entries sit in the matrices' zero-based rows 1 and 2.
        Assert.Equal(new[] { 1, 2, 3 }, Nodos.Select(n => n.ident));
        Assert.Equal(3, cuarto.ident);
        Assert.Equal(1, Assert.Single(Aristas).ident);
        Assert.Equal(new float[,] { { 0, 0, 0 }, { 0, 0, 1 }, { 0, 1, 0 } }, control.matrizAdyacencia());
        Assert.Equal(new float[,] { { 0 }, { 1 }, { 1 } }, control.matrizIncidencia());
    }

    [Fact]
    public void ArrastrarUnNodoLoMueveConSusAristas()
    {
        Grafo(2, 1, 2);
        control.elegirAccion(4);

        Arrastrar(N(1), new Vector3(960, 800, 0));

        Cerca(new Vector3(960, 800, 200), Pantalla(N(1)));
        Cerca((N(1).transform.position + N(2).transform.position) / 2, A(1, 2).transform.position);
        // The edge's z scale equals the distance between its two ends, to three decimal places.
        Assert.Equal(Vector3.Distance(N(1).transform.position, N(2).transform.position), A(1, 2).transform.localScale.z, 3);
    }

    [Fact]
    public void ElMenuDeNodoCambiaNombreYColor()
    {
        Grafo(1);
        control.elegirAccion(4);
        Clic(N(1));

        // The menu opens holding the node's name, its colour's dropdown index and its ident.
        Assert.Equal(("1", 6, "Id: 1"), (Panel("MenuNodo/Nombre").GetComponent<TMP_InputField>().text,
            Panel("MenuNodo/Color").GetComponent<TMP_Dropdown>().value, Panel("MenuNodo/Id").GetComponent<TMP_Text>().text));
        Orden("Canvas/MenuNodo/Nombre changeNombre Ana");
        // On this dropdown, index 2 gives AZUL.
        Orden("Canvas/MenuNodo/Color changeColor 2");

        Assert.Equal(("Ana", Coloreo.AZUL), (N(1).nombre, N(1).color));
        Assert.Equal("Ana", N(1).transform.Find("Texto").GetComponent<TMP_Text>().text);
    }

    [Fact]
    public void ElMenuDeAristaCambiaPesoColorYSentido()
    {
        Grafo(2, 1, 2);
        control.elegirAccion(4);
        Clic(A(1, 2));
        Assert.Equal(("1", 7, "Id: 1"), (Panel("MenuArista/Peso").GetComponent<TMP_InputField>().text,
            Panel("MenuArista/Color").GetComponent<TMP_Dropdown>().value, Panel("MenuArista/Id").GetComponent<TMP_Text>().text));
        // Only "5" is kept: the text "x", zero and the negative value all leave the weight at 5,
        // as asserted below.
        foreach (string peso in new[] { "5", "x", "0", "-2" })
        {
            Orden("Canvas/MenuArista/Peso changePeso " + peso);
        }
        Orden("Canvas/MenuArista/Color changeColor 1");
        // While undirected, inverting leaves node 1 as the start.
        Orden("Canvas/MenuArista/Invertir changeSentido");

        Assert.Equal((5f, Coloreo.ROJO, 1), (A(1, 2).peso, A(1, 2).color, A(1, 2).principio.ident));

        // Once directed, after a new weight and another invert, the arc still runs from 1 to 2,
        // and only node 1 lists it, with weight 7.
        control.setDirigido(true);
        Peso(A(1, 2), "7");
        Orden("Canvas/MenuArista/Invertir changeSentido");

        Assert.Equal((1, 2), (A(1, 2).principio.ident, A(1, 2).final.ident));
        Assert.Equal(new[] { new Vector2(2, 7) }, N(1).adyacentes);
        Assert.Empty(N(2).adyacentes);
    }

    /// <summary>
    /// A changed weight must leave no second adjacency entry that outlives the edge.
    /// </summary>
    [Fact]
    public void UnPesoCambiadoNoDejaEntradasViejasTrasBorrarLaArista()
    {
        Grafo(2, 1, 2);
        // The weight change rewrites node 1's existing entry rather than adding a second one
        // beside it.
        Peso(A(1, 2), "5");
        Assert.Equal(new[] { new Vector2(2, 5) }, N(1).adyacentes);
        control.elegirAccion(3);
        Clic(A(1, 2));
        Assert.Equal(new float[2, 2], control.matrizAdyacencia());

        control.elegirAccion(1);
        Arrastrar(N(1), Pantalla(N(2)));
        Assert.Single(Aristas);
        control.elegirAccion(3);
        Clic(A(1, 2));
        // Switching to directed remakes arcs from the nodes' entries, as the direction test in
        // FicheroTests shows, so any stale entry from the first edge would appear here as an arc.
        Orden("Control setDirigido true");
        Assert.Empty(Aristas);
    }

    [Fact]
    public void LasEtiquetasSeMuestranYSeOcultan()
    {
        Grafo(2, 1, 2);
        Transform texto = N(1).transform.Find("Texto"), grado = N(1).transform.Find("Grado");
        Assert.Null(GameObject.Find("Peso(Clone)"));

        // With weights shown, one weight label appears, reading the default 1, while names and
        // degrees are hidden.
        Orden("Control setPesos true");
        Orden("Control setNombres false");
        Orden("Control setGrados false");
        Assert.Equal("1", GameObject.Find("Peso(Clone)").GetComponent<TMP_Text>().text);
        Assert.False(texto.gameObject.activeSelf || grado.gameObject.activeSelf);

        Orden("Control setNombres true");
        Orden("Control setGrados true");
        Assert.True(texto.gameObject.activeSelf && grado.gameObject.activeSelf);
        // Node 1's degree label reads 1, for its single edge.
        Assert.Equal("1", grado.GetComponent<TMP_Text>().text);
    }

    [Fact]
    public void LosColoresGlobalesPintanTodoSalvoElIndiceCero()
    {
        Grafo(2, 1, 2);

        // Index 0 changes nothing: nodes stay at their BASE start and the edge stays at its NEGRO
        // start.
        Orden("Canvas/UIPrincipal/Inferior/ColorGlobal changeColorGl 0");
        Orden("Canvas/UIPrincipal/Inferior/ColorGlobal (1) changeColorGlA 0");
        Assert.Equal(Coloreo.BASE, N(2).color);
        Assert.Equal(Coloreo.NEGRO, A(1, 2).color);

        // Index 2 on the node control gives ROJO, and index 3 on the edge control gives AZUL.
        Orden("Canvas/UIPrincipal/Inferior/ColorGlobal changeColorGl 2");
        Orden("Canvas/UIPrincipal/Inferior/ColorGlobal (1) changeColorGlA 3");
        Assert.All(Nodos, n => Assert.Equal(Coloreo.ROJO, n.color));
        Assert.Equal(Coloreo.AZUL, A(1, 2).color);
    }

    [Fact]
    public void LasBarrasSeAbrenSeCierranYNoDejanAbrirMenus()
    {
        Grafo(1);
        control.elegirAccion(4);
        string[] barras = { "BarraH", "BarraA", "BarraG" };
        // Opening a bar closes any other, so exactly one bar is present after each call.
        for (int i = 0; i < 3; i++)
        {
            Orden("Control abrirBarra " + i);
            Assert.Equal(barras[i], Assert.Single(barras, b => Panel("UIPrincipal/" + b) != null));
        }
        // While a bar is open, clicking a node in move mode opens no menu.
        Clic(N(1));
        Assert.Null(Panel("MenuNodo"));

        Orden("Control cerrarTodo");
        // cambiarLateral also hides the lower bar; a second call brings it back.
        Orden("Control cambiarLateral");
        Assert.All(barras.Append("Inferior"), b => Assert.Null(Panel("UIPrincipal/" + b)));
        Clic(N(1));
        Assert.NotNull(Panel("MenuNodo"));
        Orden("Control cambiarLateral");
        Assert.NotNull(Panel("UIPrincipal/Inferior"));
    }

    [Fact]
    public void LasMatricesSeDibujanHastaOchoNodos()
    {
        Grafo(3, 1, 2, 2, 3);

        // For the path 1-2-3, read row by row, node 2 is joined to both others.
        Orden("Control mostrarMatrizD");
        Assert.Equal(new[] { "0", "1", "0", "1", "0", "1", "0", "1", "0" }, GUI.textos);
        Assert.Equal(3, GUI.columnas);
        Orden("Control mostrarMatrizI");
        // Incidence has one row per node and one column per edge, and node 2 is in both edges.
        Assert.Equal(new[] { "1", "0", "1", "1", "0", "1" }, GUI.textos);
        Assert.Equal(2, GUI.columnas);

        control.elegirAccion(1);
        // Six more nodes make nine, and with nine the matrix is not drawn.
        for (int i = 0; i < 6; i++)
        {
            Clic(new Vector3(400 + 150 * i, 150, 0));
        }
        Orden("Control mostrarMatrizD");
        Assert.Null(GUI.textos);
    }

    [Fact]
    public void SalirTerminaLaAplicacion()
    {
        Orden("Control salir");

        Assert.True(Application.terminada);
    }

    [Fact]
    public void LaRuedaAcercaDentroDeSusLimitesYElBotonDerechoDesplaza()
    {
        Transform camara = Camera.main.transform;

        Orden("rueda 1");
        // The second notch of 1 lowers the camera by 50, from 100 to 50.
        Assert.Equal(100, camara.position.y);
        Orden("rueda 1");
        Assert.Equal(50, camara.position.y);
        // Nine notches back would raise it by 450 to 500, but the height stops at 400.
        Orden("rueda -9");
        Assert.Equal(400, camara.position.y);

        // Dragging right and up on screen moves the camera toward negative x and z while keeping
        // its height.
        Orden("arrastrarDerecho 960 540 1060 640");
        Assert.True(camara.position.x < 0 && camara.position.z < 0 && camara.position.y == 400);
    }
}
