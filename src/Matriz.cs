/*
 * Internal enum with three values; NADA, at zero, is the default.
 */
using UnityEngine;

enum Matriz
{
    NADA, ADYACENCIA, INCIDENCIA
}
