using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's stand-in holds one static scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the scene with the host's own builder and drives it as a user does.
/// </summary>
public abstract class Escenario
{
    protected readonly Control control = Programa.Construir();

    protected Escenario()
    {
        Programa.Esperar();
    }

    protected static Nodo[] Nodos => Object.FindObjectsByType<Nodo>(FindObjectsSortMode.None);

    protected static Arista[] Aristas => Object.FindObjectsByType<Arista>(FindObjectsSortMode.None);

    protected static Nodo N(int ident) => Nodos.Single(n => n.ident == ident);

    /// <summary>
    /// The edge between two nodes, whichever way round it is stored.
    /// </summary>
    protected static Arista A(int a, int b) => Aristas.Single(x => new[] { x.principio.ident, x.final.ident }.OrderBy(i => i).SequenceEqual(new[] { a, b }.OrderBy(i => i)));

    protected static void Cerca(Vector3 esperado, Vector3 real) => Assert.True(Vector3.Distance(esperado, real) < 0.01f, esperado + " != " + real);

    protected static Vector3 Pantalla(Component c) => Camera.main.WorldToScreenPoint(c.transform.position);

    /// <summary>
    /// One command of the host, then the frames that it runs after each.
    /// </summary>
    protected static void Orden(string linea)
    {
        Programa.Ejecutar(linea);
        Programa.Esperar();
    }

    protected static void Clic(Vector3 p) => Orden(FormattableString.Invariant($"clic {p.x} {p.y}"));

    protected static void Clic(Component c) => Clic(Pantalla(c));

    protected static void Arrastrar(Component c, Vector3 p) => Orden(FormattableString.Invariant($"arrastrar {Pantalla(c).x} {Pantalla(c).y} {p.x} {p.y}"));

    /// <summary>
    /// The next line that a file dialog reads.
    /// </summary>
    protected static void Responder(string linea) => Console.SetIn(new StringReader(linea + "\n"));

    /// <summary>
    /// Draws n nodes on a circle in create mode, then an edge for each pair of idents given.
    /// </summary>
    protected void Grafo(int n, params int[] pares)
    {
        control.elegirAccion(1);
        for (int i = 0; i < n; i++)
        {
            Clic(new Vector3(960 + 300 * MathF.Cos(2 * MathF.PI * i / n), 540 + 300 * MathF.Sin(2 * MathF.PI * i / n), 0));
        }
        for (int i = 0; i < pares.Length; i += 2)
        {
            Arrastrar(N(pares[i]), Pantalla(N(pares[i + 1])));
        }
        Assert.Equal(pares.Length / 2, Aristas.Length);
    }

    /// <summary>
    /// Opens the edge's menu in move mode and types the weight into it.
    /// </summary>
    protected void Peso(Arista arista, string peso)
    {
        control.elegirAccion(4);
        Clic(arista);
        Orden("Canvas/MenuArista/Peso changePeso " + peso);
    }
}
