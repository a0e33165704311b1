// Stand-in for the Ferr2D terrain library's Ferr2DT_PathTerrain: a terrain whose mesh is tinted with
// vertexColor once RecreatePath rebuilds it. No mesh is made; the tint shows on the object's
// SpriteRenderer.
using UnityEngine;

public class Ferr2DT_PathTerrain : MonoBehaviour
{
    public Color vertexColor = Color.white;

    /// <summary>Rebuilds the terrain, showing its vertexColor.</summary>
    public void RecreatePath(bool fullBuild)
    {
        GetComponent<SpriteRenderer>().color = vertexColor;
    }
}
