/*
 * Holds the team hue, in degrees, that PlayerColor components beneath it apply.
 */
using UnityEngine;

public class PlayerColorRoot : MonoBehaviour 
{
	public int playerHue = 215;
}
