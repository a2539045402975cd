/*
 * Passes a UI event on to the linked edge's cambiarSentido.
 */
using UnityEngine;

public class SentidoArista : MonoBehaviour
{
    public Arista arista;

    public void changeSentido()
    {
        arista.cambiarSentido();
    }
}
