/*
 * Background plane: a click that is not over a button creates a node while in CREAR mode and then
 * closes any open menus; cambiaFondo switches it between grey and white.
 */
using UnityEngine;

public class Fondo : Figura
{
    void Start()
    {
    }

    void Update()
    {
    }

    public void cambiaFondo(bool inout)
    {
        if (inout)
        {
            GetComponent<MeshRenderer>().material.color = new Color(0.7f, 0.7f, 0.7f, 1f);
        }
        else
        {
            GetComponent<MeshRenderer>().material.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    void OnMouseDown()
    {
        if (!control.enBoton())
        {
            if (getModo() == Modo.CREAR)
            {
                control.crearNodo();
                control.actualizarModo(Modo.CREAR);
            }
            // Runs for every mode, so any click on the background closes open menus.
            control.cerrarTodo();
        }
    }
}
