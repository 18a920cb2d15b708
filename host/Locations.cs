// The start: the location scenes (one builder serves every location name).
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		public static readonly string[] LocationNames = { "The Red Carpet", "The Games Hall" };

		static partial void RegisterLocations()
		{
			foreach (string name in LocationNames)
			{
				Add(name, Location);
			}
		}

		private static void Location()
		{
			Add<CameraSetup>(MainCamera().gameObject);
			Singletons();
		}
	}
}
