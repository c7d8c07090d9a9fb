/*
 * Makes its graphic invisible to UI raycasts, letting clicks pass through.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicIgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter {
    public bool IsRaycastLocationValid (Vector2 screenPoint, Camera eventCamera) {
        return false;
    }
}
