using UnityEngine;

/// <summary>
/// The main menu. The stage script uses only its interstitial ad unit id.
/// </summary>
public class MainMenuScript : MonoBehaviour
{
	// Placeholder: the game's real ad unit id is not known here.
	public static string IdInterstitial = "interstitial-ad-unit-placeholder";
}
