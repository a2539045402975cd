/*
 * Checks saving and loading .gra files. Responder supplies the path the file dialog will read,
 * Orden runs the save or load command, and the tests assert on the written text and on the graph
 * rebuilt from it. The format seen here is two flag lines, then one block per node made of a
 * "Nodo: n" line, a position and a blank line. These are followed by the node count and one matrix
 * row per node, where row i, column j holds the weight of an arc from i to j.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FicheroTests : Escenario
{
    /// <summary>
    /// A single fixed path shared by the tests, which run one at a time.
    /// </summary>
    static readonly string ruta = Path.Combine(Path.GetTempPath(), "prueba.gra");

    static void Cargar(string respuesta)
    {
        Responder(respuesta);
        Orden("Control cargar");
    }

    /// <summary>
    /// A file of three nodes with the given flags and matrix rows.
    /// </summary>
    static void CargarTres(string flags, string filas)
    {
        // Blank lines after the last node block come before the count of 3 and the rows.
        File.WriteAllText(ruta, flags + "Nodo: 1\n(-40.00, 0.00, 0.00)\n\nNodo: 2\n(40.00, 0.00, 0.00)\n\nNodo: 3\n(0.00, 0.00, 40.00)\n\n\n3\n" + filas);
        Cargar(ruta);
    }

    static (int, int, float)[] Arcos() => Aristas.Select(a => (a.principio.ident, a.final.ident, a.peso)).OrderBy(a => a).ToArray();

    [Fact]
    public void GuardarEscribeElFicheroYCargarloReconstruyeElGrafo()
    {
        // Under a comma-decimal culture the file still uses points, as the expected lines show.
        CultureInfo.CurrentCulture = new CultureInfo("es-ES");
        Grafo(3, 1, 2, 2, 3);
        Peso(A(1, 2), "2.5");
        Orden("Control setPesos true");
        Orden("Control setDirigido true");
        Vector3[] posiciones = Nodos.Select(n => n.transform.position).ToArray();

        Responder(ruta);
        Orden("Control guardar prueba");
        string[] lineas = File.ReadAllText(ruta).Split('\n');
        // D and P are the directed and weights flags.
        Assert.Equal(new[] { "D", "P", "Nodo: 1", posiciones[0].ToString(), "" }, lineas.Take(5));
        // Only the lower triangle is filled, because turning directed on left the arcs running 2
        // to 1 with weight 2.5 and 3 to 2 with weight 1.
        Assert.Equal(new[] { "", "", "3", "0 0 0 ", "2.5 0 0 ", "0 1 0 ", "" }, lineas.Skip(10));
        Assert.Matches(@"^\(-?\d+\.\d\d, 0\.00, -?\d+\.\d\d\)$", lineas[3]);

        Orden("Control borrarTodo");
        // Cleared by hand, so only the loaded flags can set them back.
        control.dirigido = control.conPesos = false;
        Cargar(ruta);

        Assert.True(control.dirigido && control.conPesos);
        Assert.True(GameObject.Find("Canvas/UIPrincipal/Inferior/Dirigido").GetComponent<Toggle>().isOn);
        Assert.Equal(new[] { 1, 2, 3 }, Nodos.Select(n => n.ident));
        Assert.All(Nodos.Zip(posiciones), p => Cerca(p.Second, p.First.transform.position));
        Assert.Equal(new[] { (2, 1, 2.5f), (3, 2, 1f) }, Arcos());
    }

    [Fact]
    public void UnaRutaSinNombreGraNoCargaNadaYUnaRespuestaVaciaCancela()
    {
        Grafo(2, 1, 2);
        // An empty answer cancels the load and keeps the two nodes.
        Cargar("");
        Assert.Equal(2, Nodos.Length);

        // A file named only .gra is not loaded, so the graph keeps its two nodes.
        File.WriteAllText(Path.Combine(Path.GetTempPath(), ".gra"), "N\nN\nNodo: 1\n(0.00, 0.00, 0.00)\n\n\n1\n0 \n");
        Cargar(Path.Combine(Path.GetTempPath(), ".gra"));
        Assert.Equal(2, Nodos.Length);
    }

    [Fact]
    public void DirigidoGuardaUnArcoPorParDelMayorAlMenorYNoDirigidoJuntaDosArcosConElMayorPesoYBorrarUnArcoDejaElContrario()
    {
        // Row 1 gives arc 1 to 2 with weight 5, row 2 gives arc 2 to 1 with weight 2, and row 3
        // gives arc 3 to 2 with weight 3.
        CargarTres("D\nN\n", "0 5 0 \n2 0 0 \n0 3 0 \n");
        Assert.Equal(new[] { (1, 2, 5f), (2, 1, 2f), (3, 2, 3f) }, Arcos());

        // Once undirected, the two arcs between 1 and 2 become one edge with the larger weight, 5,
        // stored from 2 to 1.
        Orden("Control setDirigido false");
        Assert.Equal(new[] { (2, 1, 5f), (3, 2, 3f) }, Arcos());
        Assert.Equal(new[] { new Vector2(2, 5) }, N(1).adyacentes);

        // Directed again, both arcs run from the higher ident, so node 1 lists nothing.
        Orden("Control setDirigido true");
        Assert.Equal(new[] { (2, 1, 5f), (3, 2, 3f) }, Arcos());
        Assert.Empty(N(1).adyacentes);

        // The two arcs between nodes 1 and 2 lie on one line: the click deletes one, and the other
        // keeps its entry.
        CargarTres("D\nN\n", "0 5 0 \n2 0 0 \n0 3 0 \n");
        control.elegirAccion(3);
        Clic(Aristas[0]);
        float[,] matriz = control.matrizAdyacencia();
        Assert.Equal(2, matriz.Cast<float>().Count(p => p > 0));
        // Each remaining arc's weight sits in its start's row and its end's column.
        Assert.All(Aristas, a => Assert.Equal(a.peso, matriz[a.principio.ident - 1, a.final.ident - 1]));
    }

    /// <summary>
    /// Undirected, only the lower triangle's positive entries make edges.
    /// </summary>
    [Fact]
    public void DeLaMatrizSoloLasEntradasPositivasDelTrianguloInferiorHacenAristas()
    {
        // The 4 above the diagonal and the -1 are ignored, while the 2 at row 2, column 1 and the
        // 3 at row 3, column 2 make the edges.
        CargarTres("N\nN\n", "0 4 0 \n2 0 0 \n-1 3 0 \n");

        Assert.Equal(new[] { (2, 1, 2f), (3, 2, 3f) }, Arcos());
    }
}
