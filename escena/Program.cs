// Host program: it plays the engine's part on the stand-in in stubs/. It builds the scene in code, as
// the scripts look it up, runs its frames, turns typed commands into the mouse and the UI, and prints
// what the screen shows. It stands in for the engine's player and the scene; it is not either.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Programa
{
    /// <summary>
    /// Builds the scene and lets it settle before the first screen is printed. After that, each
    /// input line is run, the frames are run again with Esperar, and the screen is printed anew.
    /// This goes on until input ends or a script has called Application.Quit. A failing command
    /// only prints a message: methods reached by reflection wrap the script's exception in another,
    /// so the inner one is shown when there is one.
    /// </summary>
    public static void Main()
    {
        Construir();
        Esperar();
        Console.Write(Mostrar());
        string linea;
        while (!Application.terminada && (linea = Console.ReadLine()) != null)
        {
            try
            {
                Ejecutar(linea);
            }
            catch (Exception e)
            {
                Console.WriteLine((e.InnerException ?? e).Message);
            }
            Esperar();
            Console.Write(Mostrar());
        }
    }

    /// <summary>
    /// Creates a named object and links it under the parent (null for a root), which
    /// GameObject.Find and the parent's active flag go by; the components are added in the order
    /// given.
    /// </summary>
    static GameObject Objeto(string nombre, Transform padre, params Type[] tipos)
    {
        GameObject obj = new GameObject(nombre);
        obj.transform.parent = padre;
        foreach (Type tipo in tipos)
        {
            obj.AddComponent(tipo);
        }
        return obj;
    }

    /// <summary>
    /// A root object that starts inactive: frames send it no messages, and FindObjectsByType,
    /// GameObject.Find and Raycast don't see it. Its copies from Instantiate keep the flag off as
    /// well.
    /// </summary>
    static GameObject Plantilla(string nombre, params Type[] tipos)
    {
        GameObject obj = Objeto(nombre, null, tipos);
        obj.SetActive(false);
        return obj;
    }

    /// <summary>
    /// Empties the scene and builds it anew, with the names and links that the scripts look up.
    /// </summary>
    public static Control Construir()
    {
        Motor.Vaciar();
        // At 200 units up and turned 90 degrees about x, the camera looks straight down with its
        // up along world z. So screen x follows world x, screen y follows world z, and the screen
        // centre (960, 540) looks at the world origin.
        GameObject camara = Objeto("Main Camera", null, typeof(Camera), typeof(Camara));
        camara.transform.position = new Vector3(0, 200, 0);
        camara.transform.Rotate(90, 0, 0);
        Objeto("EventSystem", null, typeof(EventSystem));
        // A box 2000 by 2000 whose top face lies at y = -0.5 (the box collider spans -0.5 to 0.5
        // before scaling), so a click ray that meets nothing nearer ends on it.
        GameObject fondo = Objeto("Fondo", null, typeof(MeshRenderer), typeof(BoxCollider), typeof(Fondo));
        fondo.transform.position = new Vector3(0, -1, 0);
        fondo.transform.localScale = new Vector3(2000, 1, 2000);

        Transform canvas = Objeto("Canvas", null, typeof(Canvas), typeof(Lienzo)).transform;
        Transform ui = Objeto("UIPrincipal", canvas).transform;
        // The three bars and, below, MenuNodo, MenuArista, Pasos and Explicar start inactive.
        // Mostrar lists only panels active in the hierarchy, so they appear once a script switches
        // them on.
        Objeto("BarraH", ui).SetActive(false);
        Objeto("BarraA", ui).SetActive(false);
        Objeto("BarraG", ui).SetActive(false);
        Transform inferior = Objeto("Inferior", ui).transform;
        Objeto("Dirigido", inferior, typeof(Toggle));
        Objeto("Pesos", inferior, typeof(Toggle));
        ColorFigura colorNodos = Objeto("ColorGlobal", inferior, typeof(TMP_Dropdown), typeof(ColorFigura)).GetComponent<ColorFigura>();
        // Both dropdowns sit under Inferior, so a command reaches them by their full path from
        // Canvas; the space in this name is what Ejecutar's word-by-word path search is for.
        ColorFigura colorAristas = Objeto("ColorGlobal (1)", inferior, typeof(TMP_Dropdown), typeof(ColorFigura)).GetComponent<ColorFigura>();
        Transform menuNodo = Objeto("MenuNodo", canvas).transform;
        menuNodo.gameObject.SetActive(false);
        Objeto("Nombre", menuNodo, typeof(TMP_InputField), typeof(NombreNodo));
        Objeto("Color", menuNodo, typeof(TMP_Dropdown), typeof(ColorFigura));
        Objeto("Id", menuNodo, typeof(TMP_Text));
        Transform menuArista = Objeto("MenuArista", canvas).transform;
        menuArista.gameObject.SetActive(false);
        Objeto("Peso", menuArista, typeof(TMP_InputField), typeof(PesoArista));
        // Color and Id also exist under MenuNodo. GameObject.Find starts at a root, so a command
        // says MenuArista/Color or MenuNodo/Color, and either works only while its menu is active.
        Objeto("Color", menuArista, typeof(TMP_Dropdown), typeof(ColorFigura));
        Objeto("Invertir", menuArista, typeof(SentidoArista));
        Objeto("Id", menuArista, typeof(TMP_Text));
        Objeto("Pasos", canvas).SetActive(false);
        GameObject explicar = Objeto("Explicar", canvas, typeof(TMP_Text));
        explicar.SetActive(false);

        // Control, Ejecutor and Guardador share one root object, so a command beginning with
        // Control can call a public method of any of them; the first component in creation order
        // that has the method is used.
        GameObject controlObj = Objeto("Control", null, typeof(Control), typeof(Ejecutor), typeof(Guardador));
        Control control = controlObj.GetComponent<Control>();
        // Node template: scale 5 makes its sphere collider 5 across. Its control and canvas
        // references, like the edge template's fields below, are copied as they are into each
        // instance by Instantiate, so every copy points at this scene's objects.
        Nodo nodo = Plantilla("Nodo", typeof(MeshRenderer), typeof(SphereCollider), typeof(Nodo)).GetComponent<Nodo>();
        nodo.transform.localScale = new Vector3(5, 5, 5);
        nodo.control = control;
        nodo.canvas = canvas.GetComponent<Canvas>();
        // Mostrar prints these children's texts as the node's name and degree, but only while the
        // child itself is active.
        Objeto("Texto", nodo.transform, typeof(TextMeshPro));
        Objeto("Grado", nodo.transform, typeof(TextMeshPro));
        Arista arista = Plantilla("Arista", typeof(MeshRenderer), typeof(BoxCollider), typeof(Arista)).GetComponent<Arista>();
        arista.control = control;
        // ejFlecha and ejText are separate inactive templates; Mostrar reads the edge's private
        // flecha and text fields, not these, to show its arrow and weight.
        arista.ejFlecha = Plantilla("Flecha", typeof(MeshRenderer));
        arista.ejText = Plantilla("Peso", typeof(TextMeshPro));
        // Every edge copied from the template starts with weight 1, since Clonar copies field
        // values.
        arista.peso = 1;

        fondo.GetComponent<Fondo>().control = control;
        colorNodos.control = control;
        colorAristas.control = control;
        control.ejNodo = nodo.gameObject;
        control.ejArista = arista.gameObject;
        control.fondo = fondo.GetComponent<Fondo>();
        control.ejecutor = controlObj.GetComponent<Ejecutor>();
        control.canvas = canvas.GetComponent<Canvas>();
        control.estilo = new GUIStyle();
        // The textures carry only their name: Cursor.SetCursor keeps the last one set, and Mostrar
        // prints its name on the first line, so the output shows which of the four was set last.
        control.cTex = new Texture2D(32, 32) { name = "crear" };
        control.bTex = new Texture2D(32, 32) { name = "borrar" };
        control.eTex = new Texture2D(32, 32) { name = "mover" };
        control.aTex = new Texture2D(32, 32) { name = "algoritmo" };
        control.ejecutor.texto = explicar.GetComponent<TMP_Text>();
        control.ejecutor.control = control;
        controlObj.GetComponent<Guardador>().control = control;
        controlObj.GetComponent<Guardador>().canvas = control.canvas;
        return control;
    }

    /// <summary>
    /// Runs frames until 0.1 s of game time has passed, the wait of Guardador while it loads, and
    /// one frame more, so that what it loaded has started.
    /// </summary>
    public static void Esperar()
    {
        // From tiempo 0, fin is 0.12 and frames run at 0, 0.02, ... 0.12, seven in all. A
        // WaitForSeconds(0.1) begun in the first frame is resumed in the frame at 0.10, and the
        // frame at 0.12 follows. The 1e-4 keeps rounding in the summed steps from dropping that
        // last frame.
        double fin = Motor.tiempo + 0.1 + Motor.paso;
        while (Motor.tiempo < fin + 1e-4)
        {
            Motor.Fotograma();
        }
    }

    /// <summary>
    /// The button goes down at the first point, is held while the mouse moves to the second over
    /// some frames, and is released there.
    /// </summary>
    public static void Arrastrar(int boton, float x1, float y1, float x2, float y2, int pasos = 5)
    {
        // Input.Pasar runs at the end of each frame, so the button counts as just pressed in this
        // first frame only, and OnMouseDown goes to what the ray through (x1, y1) hits.
        Input.mousePosition = new Vector3(x1, y1, 0);
        Input.botones[boton] = true;
        Motor.Fotograma();
        // Step i puts the mouse at the fraction i/pasos of the way, so the last step lands exactly
        // on (x2, y2); from (0, 0) to (100, 50) in 5 steps it passes (20, 10), (40, 20) and so on.
        // With pasos 0, as clic uses, press and release come in two frames at one point.
        for (int i = 1; i <= pasos; i++)
        {
            Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / pasos, y1 + (y2 - y1) * i / pasos, 0);
            Motor.Fotograma();
        }
        // Release takes a frame of its own at the end point, seen by scripts that read
        // GetMouseButton.
        Input.botones[boton] = false;
        Motor.Fotograma();
    }

    /// <summary>
    /// One command: clic, arrastrar, arrastrarDerecho, rueda, or OBJETO METODO [ARG] as a button,
    /// toggle, dropdown or input field of the scene calls it.
    /// </summary>
    public static void Ejecutar(string linea)
    {
        // Words are split on spaces with empty ones dropped, so repeated spaces count as one.
        // Numbers are read with a decimal point whatever the system culture, and a missing or
        // malformed one throws, which Main prints.
        string[] palabras = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Func<int, float> numero = i => float.Parse(palabras[i], CultureInfo.InvariantCulture);
        switch (palabras.FirstOrDefault())
        {
            // A blank line runs nothing, but Main still waits and prints the screen.
            case null:
                return;
            case "clic":
                Arrastrar(0, numero(1), numero(2), numero(1), numero(2), 0);
                return;
            case "arrastrar":
                Arrastrar(0, numero(1), numero(2), numero(3), numero(4));
                return;
            case "arrastrarDerecho":
                Arrastrar(1, numero(1), numero(2), numero(3), numero(4));
                return;
            case "rueda":
                // The wheel value lasts one frame and is back to 0 before the next.
                Input.rueda = numero(1);
                Motor.Fotograma();
                Input.rueda = 0;
                return;
        }
        // A name may hold spaces, as "ColorGlobal (1)" does: the path is the shortest run of words
        // that names an active object with a component whose public method is the next word.
        for (int k = 1; k < palabras.Length; k++)
        {
            MethodInfo metodo = null;
            // Transform is among the components, so its public methods can be called as well;
            // GetMethod also matches public static methods and throws when a name is overloaded.
            Component componente = GameObject.Find(string.Join(" ", palabras.Take(k)))?.GetComponents<Component>()
                .FirstOrDefault(c => (metodo = c.GetType().GetMethod(palabras[k])) != null);
            if (componente != null)
            {
                // Every parameter gets the same argument: the rest of the line joined with single
                // spaces, converted with the invariant culture. So 2 becomes an int or float, true
                // a bool, and a string parameter gets the whole text, spaces included. A method
                // without parameters ignores it; an empty argument for a number throws.
                string argumento = string.Join(" ", palabras.Skip(k + 1));
                metodo.Invoke(componente, metodo.GetParameters().Select(p => Convert.ChangeType(argumento, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                return;
            }
        }
        // Also reached by a one-word line that is not a mouse command, since the loop needs a word
        // after the path.
        Console.WriteLine("no hay un objeto activo con ese método: " + linea);
    }

    /// <summary>
    /// Screen point of a world point, to one decimal: with the camera set up in Construir, world
    /// (10, 0, 0) gives (1006.8, 540.0).
    /// </summary>
    static string Pantalla(Vector3 punto)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(punto);
        return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", p.x, p.y);
    }

    /// <summary>
    /// Gives ' nombre "text"' from the child's TMP_Text, or nothing when the child is missing or
    /// its own flag is off.
    /// </summary>
    static string Etiqueta(string nombre, Transform t)
    {
        return t != null && t.gameObject.activeSelf ? " " + nombre + " \"" + t.GetComponent<TMP_Text>().text + "\"" : "";
    }

    /// <summary>
    /// Reads a non-public instance field of Arista by name; gives null when its value is not a
    /// GameObject.
    /// </summary>
    static GameObject Privado(Arista arista, string campo)
    {
        return typeof(Arista).GetField(campo, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(arista) as GameObject;
    }

    /// <summary>
    /// What the screen shows, one thing a line.
    /// </summary>
    public static string Mostrar()
    {
        StringBuilder s = new StringBuilder();
        // The first active Fondo's material colour, printed after the cursor texture's name; a
        // null cursor leaves the name empty.
        Color fondo = Object.FindObjectsByType<Fondo>(FindObjectsSortMode.None)[0].GetComponent<MeshRenderer>().material.color;
        s.AppendLine(string.Format(CultureInfo.InvariantCulture, "cursor {0}, fondo ({1:F1}, {2:F1}, {3:F1})", Cursor.textura?.name, fondo.r, fondo.g, fondo.b));
        // Only objects active in the hierarchy are listed, in creation order, so the inactive node
        // and edge templates never show.
        foreach (Nodo n in Object.FindObjectsByType<Nodo>(FindObjectsSortMode.None))
        {
            s.AppendLine("nodo " + n.ident + Etiqueta("nombre", n.transform.Find("Texto")) + Etiqueta("grado", n.transform.Find("Grado")) + " " + n.color + " " + Pantalla(n.transform.position));
        }
        foreach (Arista a in Object.FindObjectsByType<Arista>(FindObjectsSortMode.None))
        {
            GameObject flecha = Privado(a, "flecha");
            // An edge whose final is null shows ? as its end; the arrow is named only while the
            // object in its private flecha field is itself active.
            s.AppendLine("arista " + a.ident + ": " + a.principio.ident + " -> " + (a.final == null ? "?" : a.final.ident) + Etiqueta("peso", Privado(a, "text")?.transform)
                + (flecha != null && flecha.activeSelf ? " flecha" : "") + " " + a.color + " " + Pantalla(a.transform.position));
        }
        Transform canvas = GameObject.Find("Canvas").transform;
        // Direct children of Canvas, then of UIPrincipal, each only while active in the hierarchy;
        // UIPrincipal itself is among the first, so its bars and Inferior follow it as panels of
        // their own.
        foreach (Transform panel in canvas.Cast<Transform>().Concat(canvas.Find("UIPrincipal").Cast<Transform>()).Where(p => p.gameObject.activeInHierarchy))
        {
            s.Append("panel " + panel.gameObject.name);
            // Only the two menus list their fields, each child giving its input text, else its
            // TMP_Text text, else its dropdown index; a child with none of these adds nothing.
            foreach (Transform campo in panel.gameObject.name == "MenuNodo" || panel.gameObject.name == "MenuArista" ? panel.Cast<Transform>() : Enumerable.Empty<Transform>())
            {
                string valor = campo.GetComponent<TMP_InputField>()?.text ?? campo.GetComponent<TMP_Text>()?.text ?? campo.GetComponent<TMP_Dropdown>()?.value.ToString();
                s.Append(valor == null ? "" : ", " + campo.gameObject.name + ": " + valor);
            }
            // Explicar ends its line with its text; other panels end after their name or fields.
            s.AppendLine(panel.gameObject.name == "Explicar" ? ": " + panel.GetComponent<TMP_Text>().text : "");
        }
        // Rows of columnas cells from the grid OnGUI drew in the last frame; GUI.textos is reset
        // before each OnGUI pass, so no grid drawn means no rows. Five texts in 2 columns give
        // rows of 2, 2 and 1.
        for (int i = 0; GUI.textos != null && i < GUI.textos.Length; i += GUI.columnas)
        {
            s.AppendLine("| " + string.Join(" | ", GUI.textos.Skip(i).Take(GUI.columnas)) + " |");
        }
        return s.ToString();
    }
}
