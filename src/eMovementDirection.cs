/*
 * Four movement directions in an enum marked Serializable for Unity fields.
 */
using UnityEngine.UI;
using UnityEngine;



[System.Serializable]
public enum eMovementDirection
{
    Up,Down,Left,Right
}
