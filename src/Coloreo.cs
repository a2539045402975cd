/*
 * Nine values; BASE is last, so its underlying value is 8.
 */
using UnityEngine;

public enum Coloreo
{
    ROJO, AZUL, VERDE, AMARILLO, CIAN, MAGENTA, NEGRO, BLANCO, BASE
}
