/*
 * Parses UI text as an invariant-culture number and passes it to the edge's actualizarPeso; text
 * such as "2,5" fails to parse, and that exception, or any thrown by actualizarPeso, is discarded.
 */
using System.Globalization;
using UnityEngine;

public class PesoArista : MonoBehaviour
{
    public Arista arista;

    public void changePeso(string peso)
    {
        try
        {
            arista.actualizarPeso(float.Parse(peso, CultureInfo.InvariantCulture));
        }
        catch (System.Exception)
        {
        }
    }
}
