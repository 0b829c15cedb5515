/*
 * Gives the base sleepless-scene offer a scene set that is created empty once and returned as the
 * same instance on each call.
 */
using OBTAVEL.SceneManagement;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace OBTAVEL.SceneManagement
{
	[InitializeSceneOffer]
	public class SleeplessSceneOffer : SleeplessSceneBaseOffer
	{
		private readonly HashSet<string> slepless_scenes;

		public SleeplessSceneOffer ()
		{
			slepless_scenes = new HashSet<string> ();
		}

		public override HashSet<string> ScenesList ()
		{
			return slepless_scenes;
		}
    }
}
