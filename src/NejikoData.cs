/*
 * Serializable class that holds no fields, methods or state.
 */
using UnityEngine;

[System.Serializable]
public class NejikoData
{
}
