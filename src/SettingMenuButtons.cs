/*
 * Applies the settings chosen on menu controls to the running scene and saves most of them in
 * Prefs. Each control carries a SettingMenuButtons whose Button string picks one case in
 * OnClicked. Toggle cases act only when their toggle is on, while slider cases copy the slider
 * value on every call. Scene objects are looked up by name, path, tag or type on each call rather
 * than cached. Quality cases go through the static SetQuality, which sets a Unity quality level
 * and swaps shaders on the player car, traffic cars, trailers and road materials.
 */
using RVP;
using UnityEngine;
using UnityEngine.UI;

public class SettingMenuButtons : MonoBehaviour
{
	/// <summary>
	/// Picks which case of OnClicked runs; it must match a case label exactly, and any other value
	/// makes a call do nothing.
	/// </summary>
	public string Button;
	/// <summary>
	/// When false, OnClicked returns at once, so the control's value can change without touching
	/// any scene object or preference.
	/// </summary>
	public bool triggerChange = true;

	/// <summary>
	/// Reads the Toggle or Slider on this same GameObject, so toggle cases need a Toggle here and
	/// the Sound and Sensitivity cases need a Slider.
	/// </summary>
	public void OnClicked()
	{
		if (!triggerChange)
			return;
		switch (Button)
		{
			// Every toggle case checks isOn, so when a group switches its selection only the
			// toggle that became on applies its setting, and the one turned off does nothing.
			case "QualityLow":
				if (GetComponent<Toggle>().isOn)
					SetQuality("QualityLow");
				break;
			case "QualityMedium":
				if (GetComponent<Toggle>().isOn)
					SetQuality("QualityMedium");
				break;
			case "QualityHigh":
				if (GetComponent<Toggle>().isOn)
					SetQuality("QualityHigh");
				break;
			// The three resolution toggles pass 2, 1.5 and 1 to SetResolution on the Init of the
			// object tagged MainCamera; nothing is stored in Prefs here.
			case "Res50":
				if (GetComponent<Toggle>().isOn)
					GameObject.FindWithTag("MainCamera").GetComponent<Init>().SetResolution(2f);
				break;
			case "Res75":
				if (GetComponent<Toggle>().isOn)
					GameObject.FindWithTag("MainCamera").GetComponent<Init>().SetResolution(1.5f);
				break;
			case "Res100":
				if (GetComponent<Toggle>().isOn)
					GameObject.FindWithTag("MainCamera").GetComponent<Init>().SetResolution(1f);
				break;
			// The listener volume and the saved value both come from the same slider value, so
			// they match after every change.
			case "Sound":
				AudioListener.volume = GetComponent<Slider>().value;
				Prefs.Audio = GetComponent<Slider>().value;
				break;
			// Both shadow cases act on the Light at the path Assets/Sky Dome/Light: off removes
			// shadows, on uses hard shadows, and the choice is saved as the string Off or On.
			case "ShadowOff":
				if (GetComponent<Toggle>().isOn)
				{
					GameObject.Find("Assets/Sky Dome/Light").GetComponent<Light>().shadows = LightShadows.None;
					Prefs.Shadows = "Off";
				}

				break;
			case "ShadowOn":
				if (GetComponent<Toggle>().isOn)
				{
					GameObject.Find("Assets/Sky Dome/Light").GetComponent<Light>().shadows = LightShadows.Hard;
					Prefs.Shadows = "On";
				}

				break;
			// The four post-effect cases store the new flag in Prefs first and then call
			// _setPostEffects on the main camera's Init, which is the only step here that touches
			// the camera.
			case "ColorOn":
				if (GetComponent<Toggle>().isOn)
				{
					Prefs.ColorGrading = true;
					Camera.main.GetComponent<Init>()._setPostEffects();
				}

				break;
			case "ColorOff":
				if (GetComponent<Toggle>().isOn)
				{
					Prefs.ColorGrading = false;
					Camera.main.GetComponent<Init>()._setPostEffects();
				}

				break;
			case "BloomOn":
				if (GetComponent<Toggle>().isOn)
				{
					Prefs.Bloom = true;
					Camera.main.GetComponent<Init>()._setPostEffects();
				}

				break;
			case "BloomOff":
				if (GetComponent<Toggle>().isOn)
				{
					Prefs.Bloom = false;
					Camera.main.GetComponent<Init>()._setPostEffects();
				}

				break;
			case "GrassOn":
				if (GetComponent<Toggle>().isOn)
				{
					Prefs.Grass = "On";
					// Every child of "Map" except "Cities" and "LoadMap" is a map section; one without a
					// child named "Grass" is passed over.
					foreach (Transform section in GameObject.Find("Map").transform)
						if (section.name != "Cities" && section.name != "LoadMap" && section.Find("Grass"))
							section.Find("Grass").gameObject.SetActive(true);
				}

				break;
			// Walks the same Map children as GrassOn but deactivates each Grass child instead.
			case "GrassOff":
				if (GetComponent<Toggle>().isOn)
				{
					Prefs.Grass = "Off";
					foreach (Transform section in GameObject.Find("Map").transform)
						if (section.name != "Cities" && section.name != "LoadMap" && section.Find("Grass"))
							section.Find("Grass").gameObject.SetActive(false);
				}

				break;

			// The controller codes do not follow the case order: the button control passes 0, tilt
			// passes 1 and steer passes 2.
			case "ControllerButton":
				if (GetComponent<Toggle>().isOn) GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ChangeController(0);
				break;
			case "ControllerSteer":
				if (GetComponent<Toggle>().isOn) GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ChangeController(2);
				break;
			case "ControllerTilt":
				if (GetComponent<Toggle>().isOn) GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ChangeController(1);
				break;
			// SetChanges on the steering wheel under UI/Controls is called last, after the new
			// value is already on RCC_MobileButtons and in Prefs.
			case "Sensitivity":
				GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().sensitivity = GetComponent<Slider>().value;
				Prefs.Sensitivity = GetComponent<Slider>().value;
				GameObject.Find("UI/Controls").transform.Find("SteeeringWheel/Steering Wheel").GetComponent<SteeringWheel>().SetChanges();
				break;

			// Only the first RCC_CarControllerV3 found gets the gear mode; the Gear and ManualGear
			// children of UI/Controls are switched opposite to each other, so only one gear
			// control is shown.
			case "GearAutomatic":
				if (GetComponent<Toggle>().isOn)
				{
					Prefs.Gear = "Auto";
					FindObjectOfType<RCC_CarControllerV3>().automaticGear = true;
					GameObject.Find("UI/Controls").transform.Find("Gear").gameObject.SetActive(true);
					GameObject.Find("UI/Controls").transform.Find("ManualGear").gameObject.SetActive(false);
				}

				break;
			case "GearManual":
				if (GetComponent<Toggle>().isOn)
				{
					Prefs.Gear = "Manual";
					FindObjectOfType<RCC_CarControllerV3>().automaticGear = false;
					GameObject.Find("UI/Controls").transform.Find("Gear").gameObject.SetActive(false);
					GameObject.Find("UI/Controls").transform.Find("ManualGear").gameObject.SetActive(true);
				}

				break;

			// Each call adds one hour to the sky's cycle; this code does not wrap the value.
			case "Time":
				GameObject.Find("Assets/Sky Dome").GetComponent<TOD_Sky>().Cycle.Hour++;
				break;
		}
	}


	/// <summary>
	/// Needs no instance; quality must be one of the three quality labels used in OnClicked, and
	/// any other string changes nothing.
	/// </summary>
	public static void SetQuality(string quality)
	{
		// With no RCC_CarControllerV3 in the scene, no level changes anything, not even the
		// quality level or the saved preference.
		if (!FindObjectOfType<RCC_CarControllerV3>())
			return;
		switch (quality)
		{
			// Low picks quality level 0 and turns off specular highlights on the player car's Body
			// and Head materials, using both the keyword and the float. Because sharedMaterial is
			// edited, every renderer that uses those materials changes too.
			case "QualityLow":
				QualitySettings.SetQualityLevel(0);
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.EnableKeyword("_SPECULARHIGHLIGHTS_OFF");
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.EnableKeyword("_SPECULARHIGHLIGHTS_OFF");
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 0);
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 0);

				// Ordinary traffic cars get Legacy Shaders/Diffuse while trucks get Standard; a
				// trailer's chassis and each of its children also get the diffuse shader, and each
				// child needs a MeshRenderer.
				foreach (var car in FindObjectsOfType<TSSimpleCar2>())
				{
					if (!car.IsTruck)
						car.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Legacy Shaders/Diffuse");
					else
						car.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
					if (car.hasTrailer)
					{
						car.trailer.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Legacy Shaders/Diffuse");
						if (car.trailer.transform.Find("Chassis").childCount > 0)
							foreach (Transform item in car.trailer.transform.Find("Chassis"))
								item.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Legacy Shaders/Diffuse");
					}
				}

				// The object tagged Trailer is handled apart from the traffic trailers; children
				// of its Chassis/Body that have no MeshRenderer are skipped.
				if (GameObject.FindGameObjectWithTag("Trailer"))
				{
					GameObject.FindGameObjectWithTag("Trailer").transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Mobile/Diffuse");
					if (GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body").childCount > 0)
						foreach (Transform item in GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body"))
							if (item.GetComponent<MeshRenderer>())
								item.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Mobile/Diffuse");
				}

				// The road materials listed by WeatherTs on Assets/Weather switch to
				// Mobile/Diffuse; Medium and High set them to Standard (Specular setup).
				foreach (var t in GameObject.Find("Assets/Weather").GetComponent<WeatherTs>().RoadMaterials)
				    t.shader = Shader.Find("Mobile/Diffuse");

				Prefs.Quality = "Low";
				break;
			// Medium and High set the same shaders: Standard for traffic cars and trailers, and
			// specular highlights on for the player car. They differ only in quality level, 3
			// against 6, and in the saved string.
			case "QualityMedium":
				QualitySettings.SetQualityLevel(3);
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword("_SPECULARHIGHLIGHTS_OFF");
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword("_SPECULARHIGHLIGHTS_OFF");
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 1);
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 1);
				foreach (var car in FindObjectsOfType<TSSimpleCar2>())
				{
					car.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
					if (car.hasTrailer)
					{
						car.trailer.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
						if (car.trailer.transform.Find("Chassis").childCount > 0)
							foreach (Transform item in car.trailer.transform.Find("Chassis"))
								item.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
					}
				}

				if (GameObject.FindGameObjectWithTag("Trailer"))
				{
					GameObject.FindGameObjectWithTag("Trailer").transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
					if (GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body").childCount > 0)
						foreach (Transform item in GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body"))
							if (item.GetComponent<MeshRenderer>())
								item.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
				}

				foreach (var t in GameObject.Find("Assets/Weather").GetComponent<WeatherTs>().RoadMaterials)
				    t.shader = Shader.Find("Standard (Specular setup)");

				Prefs.Quality = "Medium";
				break;
			case "QualityHigh":
				QualitySettings.SetQualityLevel(6);
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword("_SPECULARHIGHLIGHTS_OFF");
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword("_SPECULARHIGHLIGHTS_OFF");
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 1);
				FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 1);
				if (GameObject.FindGameObjectWithTag("Trailer"))
				{
					GameObject.FindGameObjectWithTag("Trailer").transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
					if (GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body").childCount > 0)
						foreach (Transform item in GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body"))
							if (item.GetComponent<MeshRenderer>())
								item.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
				}

				foreach (var car in FindObjectsOfType<TSSimpleCar2>())
				{
					car.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
					if (car.hasTrailer)
					{
						car.trailer.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
						if (car.trailer.transform.Find("Chassis").childCount > 0)
							foreach (Transform item in car.trailer.transform.Find("Chassis"))
								item.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
					}
				}

				foreach (var t in GameObject.Find("Assets/Weather").GetComponent<WeatherTs>().RoadMaterials)
				    t.shader = Shader.Find("Standard (Specular setup)");

				// The saved value is Low, Medium or High, not the label that was passed in; for
				// example, QualityHigh is stored as High.
				Prefs.Quality = "High";
				break;
		}

	}
}
