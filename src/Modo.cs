/*
 * Four values; NADA is zero, so an unset field reads NADA.
 */
using UnityEngine;

public enum Modo
{
    NADA, CREAR, BORRAR, ALGORITMO
}
