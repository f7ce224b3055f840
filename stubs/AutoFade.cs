// Replaces the AutoFade plug-in: it loads the level through Application.LoadLevel; no fade is drawn.
using UnityEngine;

public class AutoFade : MonoBehaviour
{
	public static void LoadLevel(string level, float fadeOutTime, float fadeInTime, Color color) { Application.LoadLevel(level); }
}
