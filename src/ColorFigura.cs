/*
 * Converts integer option indices into Coloreo values. changeColor recolours a single figura.
 * changeColorGl and changeColorGlA pass the colour to control's actualizarColor and
 * actualizarColorA. The index sets differ: changeColor starts at 0, the other two start at 1, and
 * only changeColorGl can select BASE.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorFigura : MonoBehaviour
{
    public Figura figura;
    public Control control;

    /// <summary>
    /// Indices 0 to 7 map to the colours in order; any other value falls back to BASE.
    /// </summary>
    public void changeColor(int color)
    {
        switch (color)
        {
            case 0:
                figura.cambiaColor(Coloreo.VERDE);
                break;
            case 1:
                figura.cambiaColor(Coloreo.ROJO);
                break;
            case 2:
                figura.cambiaColor(Coloreo.AZUL);
                break;
            case 3:
                figura.cambiaColor(Coloreo.MAGENTA);
                break;
            case 4:
                figura.cambiaColor(Coloreo.AMARILLO);
                break;
            case 5:
                figura.cambiaColor(Coloreo.CIAN);
                break;
            case 6:
                figura.cambiaColor(Coloreo.BASE);
                break;
            case 7:
                figura.cambiaColor(Coloreo.NEGRO);
                break;
            default:
                figura.cambiaColor(Coloreo.BASE);
                break;
        }
    }
    /// <summary>
    /// Indices 1 to 8 map to the colours, ending with BASE; 0 and any other value leave the colour
    /// unchanged.
    /// </summary>
    public void changeColorGl(int color)
    {
        switch (color)
        {
            default:
                break;
            case 1:
                control.actualizarColor(Coloreo.VERDE);
                break;
            case 2:
                control.actualizarColor(Coloreo.ROJO);
                break;
            case 3:
                control.actualizarColor(Coloreo.AZUL);
                break;
            case 4:
                control.actualizarColor(Coloreo.MAGENTA);
                break;
            case 5:
                control.actualizarColor(Coloreo.AMARILLO);
                break;
            case 6:
                control.actualizarColor(Coloreo.CIAN);
                break;
            case 7:
                control.actualizarColor(Coloreo.NEGRO);
                break;
            case 8:
                control.actualizarColor(Coloreo.BASE);
                break;
        }
    }
    /// <summary>
    /// Indices 1 to 7 map to the colours from VERDE to NEGRO; BASE is not reachable, and 0 or any
    /// other value does nothing.
    /// </summary>
    public void changeColorGlA(int color)
    {
        switch (color)
        {
            default:
                break;
            case 1:
                control.actualizarColorA(Coloreo.VERDE);
                break;
            case 2:
                control.actualizarColorA(Coloreo.ROJO);
                break;
            case 3:
                control.actualizarColorA(Coloreo.AZUL);
                break;
            case 4:
                control.actualizarColorA(Coloreo.MAGENTA);
                break;
            case 5:
                control.actualizarColorA(Coloreo.AMARILLO);
                break;
            case 6:
                control.actualizarColorA(Coloreo.CIAN);
                break;
            case 7:
                control.actualizarColorA(Coloreo.NEGRO);
                break;
        }
    }
}
