/*
 * Around each render of its camera, turns fog off and sets ambient light and sky colour to bcolor,
 * then restores fog and ambient light; the sky colour gets the saved ambient light back.
 */
using UnityEngine;

public class MenuNavigationCamera : MonoBehaviour
{
	private bool revertFogState;
	private Color revertAmbientLight;
	public Color bcolor;

	private void OnPreRender()
	{
		this.revertFogState = RenderSettings.fog;
		this.revertAmbientLight = RenderSettings.ambientLight;
		RenderSettings.fog = false;
		RenderSettings.ambientLight = this.bcolor;
		RenderSettings.ambientSkyColor = this.bcolor;
	}

	private void OnPostRender()
	{
		RenderSettings.fog = this.revertFogState;
		RenderSettings.ambientLight = this.revertAmbientLight;
		RenderSettings.ambientSkyColor = this.revertAmbientLight;
	}
}
