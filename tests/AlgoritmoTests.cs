using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each algorithm on a small graph made for it, run step by step as the user clicks, or all at once.
/// </summary>
public class AlgoritmoTests : Escenario
{
    void Ejecutar(int algoritmo, bool todo, string textoFinal)
    {
        Orden("Control ejectutarAlgoritmo " + algoritmo);
        for (int i = 0; i < 30 && !control.ejecutor.terminado; i++)
        {
            Orden(todo ? "Control ejecutarTodo" : "Control ejecutarPaso");
        }
        Assert.Equal(textoFinal, control.ejecutor.texto.text);
    }

    static Coloreo[] Colores(params Figura[] figuras) => figuras.Select(f => f.color).ToArray();

    [Theory, InlineData(false), InlineData(true)]
    public void LasPartesConexasTomanUnColorCadaUnaYSalirDevuelveLosColoresYLosArcos(bool todo)
    {
        Orden("Control setDirigido true");
        Grafo(4, 1, 2, 3, 4);
        Orden("Canvas/UIPrincipal/Inferior/ColorGlobal changeColorGl 5");

        Ejecutar(0, todo, "Ahora que ya no hay más nodos a escoger, hemos terminado");

        Assert.Equal(new[] { Coloreo.AZUL, Coloreo.AZUL, Coloreo.AZUL, Coloreo.VERDE, Coloreo.VERDE, Coloreo.VERDE },
            Colores(N(1), N(2), A(1, 2), N(3), N(4), A(3, 4)));

        Orden("Control salirAlgoritmo");
        Assert.All(Nodos, n => Assert.Equal(Coloreo.AMARILLO, n.color));
        Assert.True(control.dirigido);
        Assert.Equal(new[] { (1, 2), (3, 4) }, Aristas.Select(a => (a.principio.ident, a.final.ident)).OrderBy(a => a));
        Assert.Equal(Modo.NADA, N(1).getModo());
        Assert.NotNull(GameObject.Find("Canvas/UIPrincipal"));
        Assert.Null(GameObject.Find("Canvas/Pasos"));
    }

    /// <summary>
    /// The walk starts at node 4, whose first edge is the bridge to node 1: taken first, it would
    /// strand the walk there. Node 5 has no edges and cuts nothing off.
    /// </summary>
    [Theory, InlineData(false), InlineData(true)]
    public void ElCaminoDeEulerTomaTodasLasAristasDejandoElPuenteParaElFinal(bool todo)
    {
        Grafo(5, 4, 1, 2, 3, 3, 4, 4, 2);

        Ejecutar(1, todo, "Ahora que ya no hay más aristas a escoger, hemos terminado");

        Assert.All(Aristas, a => Assert.Equal(Coloreo.ROJO, a.color));
    }

    [Theory, InlineData(false), InlineData(true)]
    public void ElCaminoDeHamiltonPasaPorTodosLosNodos(bool todo)
    {
        Grafo(4, 1, 2, 2, 3, 3, 4, 4, 1);

        Ejecutar(2, todo, "Ahora que ya no hay más nodos a escoger, hemos terminado");

        Assert.All(Nodos, n => Assert.Equal(Coloreo.ROJO, n.color));
        Assert.Equal(3, Aristas.Count(a => a.color == Coloreo.ROJO));
    }

    [Theory, InlineData(false), InlineData(true)]
    public void PrimDejaFueraLaAristaMasPesadaDelTriangulo(bool todo)
    {
        Grafo(3, 1, 2, 2, 3, 3, 1);
        Peso(A(2, 3), "2");
        Peso(A(1, 3), "3");

        Ejecutar(3, todo, "Ahora que ya no hay más nodos a escoger, hemos terminado con el árbol");

        Assert.Equal(new[] { Coloreo.ROJO, Coloreo.ROJO, Coloreo.NEGRO }, Colores(A(1, 2), A(2, 3), A(1, 3)));
        Assert.All(Nodos, n => Assert.Equal(Coloreo.ROJO, n.color));
    }

    /// <summary>
    /// After 1-2 and 3-4, edge 2-3 merges the two sets, so the heavier 1-4 and 1-3 join nothing new.
    /// </summary>
    [Theory, InlineData(false), InlineData(true)]
    public void KruskalUneConjuntosYDejaFueraLasAristasQueCerrarianUnCiclo(bool todo)
    {
        Grafo(4, 1, 2, 3, 4, 2, 3, 1, 4, 1, 3);
        Peso(A(3, 4), "2");
        Peso(A(2, 3), "3");
        Peso(A(1, 4), "4");
        Peso(A(1, 3), "5");

        Ejecutar(4, todo, "Ahora que ya no hay más aristas a escoger, hemos terminado con el árbol");

        Assert.Equal(new[] { Coloreo.ROJO, Coloreo.ROJO, Coloreo.ROJO, Coloreo.NEGRO, Coloreo.NEGRO },
            Colores(A(1, 2), A(3, 4), A(2, 3), A(1, 4), A(1, 3)));
    }

    /// <summary>
    /// Node 3 has the highest degree and takes the first colour; each other node takes the first
    /// colour that no neighbour has.
    /// </summary>
    [Theory, InlineData(false), InlineData(true)]
    public void LaColoracionNoRepiteColorEntreVecinos(bool todo)
    {
        Grafo(4, 1, 2, 2, 3, 3, 1, 3, 4);

        Ejecutar(5, todo, "Ahora que ya no hay más nodos a escoger, hemos terminado");

        Assert.All(Aristas, a => Assert.NotEqual(a.principio.color, a.final.color));
        Assert.Equal(new[] { Coloreo.ROJO, Coloreo.AZUL }, Colores(N(3), N(4)));
        Assert.Equal(new[] { Coloreo.AZUL, Coloreo.VERDE }, Colores(N(1), N(2)).OrderBy(c => c));
    }

    [Theory, InlineData(false), InlineData(true)]
    public void ElEmparejamientoNoRepiteNodos(bool todo)
    {
        Grafo(4, 1, 2, 2, 3, 3, 4);

        Ejecutar(6, todo, "Ahora que ya no hay más aristas a escoger, hemos terminado");

        Assert.Equal(new[] { Coloreo.ROJO, Coloreo.NEGRO, Coloreo.ROJO }, Colores(A(1, 2), A(2, 3), A(3, 4)));
        Assert.All(Nodos, n => Assert.Equal(Coloreo.ROJO, n.color));
    }
}
