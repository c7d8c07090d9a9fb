/*
 * Recolors this object to its team hue. It finds the nearest PlayerColorRoot above it and replaces
 * only the hue of its renderer material, UI Graphic and legacy particle colors, keeping saturation
 * and brightness. Objects without a root keep their colors.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerColor : MonoBehaviour 
{
	int playerHue;

	// Use this for initialization
	void Start () 
	{
		RefreshColor();
	}

	public void RefreshColor()
	{
		PlayerColorRoot colorRoot = PBUtils.GetComponentInParents<PlayerColorRoot>(transform);
		if (colorRoot == null)
		{
			return;
		}
		playerHue = colorRoot.playerHue;
		RefreshMaterial();
		RefreshGraphic();
		RefreshParticleLegacy();
	}

	void RefreshParticleLegacy()
	{
		ParticleRenderer pr = GetComponent<ParticleRenderer>();
		if (pr == null)
		{
			return;
		}
		// This reads the Renderer color that RefreshMaterial has already rehued.
		HSBColor hsbColor = new HSBColor(GetComponent<Renderer>().material.color);
		// Degrees map to the 0–1 hue range, so 215 becomes about 0.597.
		hsbColor.h = playerHue/360f;
		pr.material.color = hsbColor.ToColor();
	}

	void RefreshMaterial()
	{
		if (gameObject.GetComponent<Renderer>() == null)
		{
			return;
		}
		HSBColor hsbColor = new HSBColor(GetComponent<Renderer>().material.color);
		hsbColor.h = playerHue/360f;
		GetComponent<Renderer>().material.color = hsbColor.ToColor();
	}

	void RefreshGraphic()
	{
		Graphic g = GetComponent<Graphic>();
		if (g == null)
		{
			return;
		}
		HSBColor hsbColor = new HSBColor(g.color);
		hsbColor.h = playerHue/360f;
		g.color = hsbColor.ToColor();
	}
}
