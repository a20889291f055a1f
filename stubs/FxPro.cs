// Stand-in for the FxPro asset-store camera post effect: the component whose FogTint and enabled
// the game's scripts set. Not the plug-in's code.
using UnityEngine;

public class FxPro : MonoBehaviour
{
    public Color FogTint;
}
