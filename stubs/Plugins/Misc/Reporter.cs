// Stand-in for the Unity Logs Viewer's Reporter component: keeps the game's show flag; nothing is drawn.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public bool IsShowingRel;
}
