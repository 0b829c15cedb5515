/*
 * An offer pointing at the PurchaseMeNew scene; its scene list is created empty, and nothing in
 * this class adds to it.
 */
using OBTAVEL.SceneManagement;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace OBTAVEL.PurchaseDialogue
{
	[InitializeSceneOffer]
	public class PurchaseOffer : PurchaseBaseOffer
	{
		private readonly HashSet<string> purchase_dialogue_after = new HashSet<string>();

		public PurchaseOffer()
		{
		}

		public override HashSet<string> ScenesList()
		{
			return purchase_dialogue_after;
		}


		public override string OfferScene()
		{
			return Scenes.PurchaseMeNew.ToString();
		}
	}
}
