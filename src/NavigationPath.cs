/*
 * Inspector-serialized lists of To cities for each From city, plus an arrow-style flag.
 */
using UnityEngine;
using System.Collections.Generic;
using static Custom;

public class NavigationPath : MonoBehaviour {
	public List<Navigate> NavigateTo;
	public bool IsArrowsStraight = true;

	[System.Serializable]
	public class Navigate {
		public Custom.Cities From;
		public List<Custom.Cities> To;
	}
}
