/*
 * A base class with a protected paused flag that OnPauseGame and OnResumeGame set and clear, for
 * subclasses to read.
 */
using UnityEngine;
public class PauseBehaviour : MonoBehaviour
{
    protected bool paused;
    void OnPauseGame()
    {
        paused = true;
    }
    void OnResumeGame()
    {
        paused = false;
    }
}
