using UnityEngine;

public class NombreNodo : MonoBehaviour
{
    public Nodo nodo;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Changes only the label text; ident, which edges and files use, stays the same.
    /// </summary>
    public void changeNombre(string nombre)
    {
        nodo.nombre = nombre;
    }
}
