/*
 * Uses a mesh's vertex colours and heights as a health bar: the first eight vertices take the
 * indicator colour, the next eight the body colour, and SetHealthNormalized moves the y of
 * vertices 4–7 and 12–15 to show the fraction.
 */
using UnityEngine;

public class GeometryHealth: MonoBehaviour {
    public Color bodyColor;
    public Color healthIndicatorColor;

    Mesh m;

    private void Awake() {
        MeshFilter mf = GetComponent<MeshFilter>();
        // Reading mf.mesh gives this object its own mesh instance, so edits here affect only this
        // object.
        m = mf.mesh;
        SetupBodyColor();
    }

    public void SetupBodyColor() {
        Color[] colors = new Color[m.vertexCount];
        for(int i = 0; i < m.vertexCount; i++) {
            if (i < 8) {
                colors[i] = healthIndicatorColor;
            } else if (i < 16) {
                colors[i] = bodyColor;
            } else {
                // Vertices past the sixteenth get fully transparent black.
                colors[i] = new Color(0, 0, 0, 0);
            }
        }
        m.colors = colors;
    }

    public void SetHealthNormalized(float healthNormalized) {
        healthNormalized -= 0.5f; // 0 is neutral, not -0.5.
        // Example: health 1 gives (1 − 0.5) × 0.8 = 0.4, and health 0 gives −0.4.
        healthNormalized *= 0.8f; // Go a little bit further, mostly for visualization.

        Vector3[] vertices = m.vertices;
        { // https://computergraphics.stackexchange.com/questions/3341/how-do-vertices-edges-and-sides-work-in-a-cube
            vertices[4].y = healthNormalized;
            vertices[5].y = healthNormalized;
            vertices[6].y = healthNormalized;
            vertices[7].y = healthNormalized;
        }
        {
            vertices[12].y = healthNormalized;
            vertices[13].y = healthNormalized;
            vertices[14].y = healthNormalized;
            vertices[15].y = healthNormalized;
        }
        m.vertices = vertices;
    }
}
