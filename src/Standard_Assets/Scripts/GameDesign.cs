/*
 * Holds the HUD and the fail and complete panels Host assigns.
 */
using UnityEngine;

public class GameDesign : MonoBehaviour {
	public GameObject HUD, GameFailPanel, GameCompletePanel;
}
