/*
 * Seven values, numbered zero to six in declaration order.
 */
using UnityEngine;

public enum Algoritmo
{
    CONEXO, EULER, HAM, PRIM, KRUSKAL, COLORACION, EMPAREJAMIENTO
}
