/*
 * Saves and loads graphs as .gra text files through SimpleFileBrowser dialogs. The format is a D/N
 * line for directed, a P/N line for weights, then for each node a "Nodo: <ident>" line, a Vector3
 * line and a blank line, an extra blank line closing the node list, the matrix size, and one row
 * of space-separated invariant-culture numbers per matrix row. Loading runs as a coroutine: it
 * clears the scene, restores the two flags and their UI toggles, recreates the nodes, and finally
 * rebuilds the edges from the matrix through control.matrizToAristas.
 */
using SimpleFileBrowser;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class Guardador : MonoBehaviour
{
    public Control control;

    public Canvas canvas;

    public void guardar(string nombre)
    {
        // Arguments in order: success callback, no cancel callback, file picking, single
        // selection, default start folder, suggested name nombre + ".gra", title and button text;
        // the callback writes only to the first selected path.
        FileBrowser.ShowSaveDialog(delegate (string[] path)
        {
            generarFichero(path);
        }, null, FileBrowser.PickMode.Files, false, null, nombre + ".gra", "Guardado", "Guardar");
    }

    public void cargar()
    {
        FileBrowser.ShowLoadDialog(delegate (string[] path)
        {
        StartCoroutine(cargarFichero(path));
    }, null, FileBrowser.PickMode.Files, false, null, null, "Cargar fichero", "Cargar");
    }

    private void generarFichero(string[] path)
    {
        // FileMode.Create overwrites any existing file at that path.
        FileStream stream = new FileStream(path[0], FileMode.Create);
        Nodo[] nodos = FindObjectsByType<Nodo>(FindObjectsSortMode.None);
        using (StreamWriter streamWriter = new StreamWriter(stream))
        {
            if (control.dirigido)
            {
                streamWriter.WriteLine("D");
            }
            else
            {
                streamWriter.WriteLine("N");
            }
            if (control.conPesos)
            {
                streamWriter.WriteLine("P");
            }
            else
            {
                streamWriter.WriteLine("N");
            }
            foreach (Nodo nodo in nodos)
            {
                streamWriter.WriteLine("Nodo: " + nodo.ident);
                // Written with Vector3.ToString, so positions come back only as precise as
                // ToString prints them.
                streamWriter.WriteLine(nodo.transform.position);
                streamWriter.Write("\n");
            }
            streamWriter.Write("\n");
            float[,] matriz = control.matrizAdyacencia();
            // The row count is written first so that the loader can size its array before reading
            // the rows.
            streamWriter.WriteLine(matriz.GetLength(0));
            for (int j = 0; j < matriz.GetLength(0); j++)
            {
                for (int k = 0; k < matriz.GetLength(1); k++)
                {
                    // Invariant culture always writes '.' as the decimal separator, which matches
                    // how the loader parses the numbers.
                    streamWriter.Write(matriz[j, k].ToString(CultureInfo.InvariantCulture));
                    streamWriter.Write(" ");
                }
                streamWriter.Write("\n");
            }
        }
        stream.Close();
    }

    private IEnumerator cargarFichero(string[] path)
    {
        string resultado = path[0];
        // Unmatched names stop the load before the scene is cleared.
        if (!new Regex("[a-zA-Z_0-9]+\\.gra").IsMatch(resultado))
        {
            yield break;
        }
        control.borrarTodo();
        yield return new WaitForSeconds(0.1f);
        using (StreamReader streamReader = new StreamReader(new FileStream(resultado, FileMode.Open, FileAccess.Read)))
        {
            string text = streamReader.ReadLine();
            // Any first line other than "D" loads as undirected; setting Toggle.isOn also fires
            // the toggle's onValueChanged listeners.
            if (text == "D")
            {
                control.dirigido = true;
                canvas.transform.Find("UIPrincipal").Find("Inferior").Find("Dirigido").gameObject
                    .GetComponent<Toggle>()
                    .isOn = true;
            }
            else
            {
                control.dirigido = false;
                canvas.transform.Find("UIPrincipal").Find("Inferior").Find("Dirigido").gameObject
                    .GetComponent<Toggle>()
                    .isOn = false;
            }
            text = streamReader.ReadLine();
            if (text == "P")
            {
                control.conPesos = true;
                canvas.transform.Find("UIPrincipal").Find("Inferior").Find("Pesos").gameObject
                    .GetComponent<Toggle>()
                    .isOn = true;
            }
            else
            {
                control.conPesos = false;
                canvas.transform.Find("UIPrincipal").Find("Inferior").Find("Pesos").gameObject
                    .GetComponent<Toggle>()
                    .isOn = false;
            }

            text = streamReader.ReadLine();
            Nodo nodo;
            Match match;

            // Stops at the extra blank line that closes the node list, or at end of file.
            while (text != null && text != "")
            {
                // The node is created before its header is checked, so a bad header ends the load
                // with this node and any earlier ones left in the scene and no edges built.
                nodo = control.crearNodo();
                // Takes the first run of digits, so "Nodo: 12" gives ident 12.
                match = new Regex("[0-9]+").Match(text);
                if (!match.Success)
                {
                    yield break;
                }
                nodo.ident = int.Parse(match.Value);
                // "(1.50, 0.00, -3.20)" loses its parentheses and splits into three parts; a part
                // that is not a number makes float.Parse throw, which ends the coroutine.
                string[] coordenadas = streamReader.ReadLine().Trim(')', '(').Split(", ");
                Vector3 resul = new Vector3(float.Parse(coordenadas[0], CultureInfo.InvariantCulture), float.Parse(coordenadas[1], CultureInfo.InvariantCulture), float.Parse(coordenadas[2], CultureInfo.InvariantCulture));
                nodo.gameObject.transform.position = resul;
                // Skips the blank line written after each node.
                streamReader.ReadLine();
                text = streamReader.ReadLine();
            }
            match = new Regex("[0-9]+").Match(streamReader.ReadLine());
            if (!match.Success)
            {
                yield break;
            }
            int num = int.Parse(match.Value);
            float[,] cMatriz = new float[num, num];
            for (int j = 0; j < num; j++)
            {
                string[] fila = streamReader.ReadLine().Split(' ');
                // Each row ends with a space, so Split produces an empty last token: "0 2.5 0 "
                // gives 4 parts, and k covers only the first 3.
                for (int k = 0; k < fila.Length - 1; k++)
                {
                    cMatriz[j, k] = float.Parse(fila[k], CultureInfo.InvariantCulture);
                }
            }
            // Edges are created only now, after every node exists with its loaded ident.
            control.matrizToAristas(cMatriz);
            control.actualizarModo(Modo.NADA);
        }
    }

    public void salir()
    {
        // Application.Quit does nothing inside the Unity editor.
        Application.Quit();
    }
}
