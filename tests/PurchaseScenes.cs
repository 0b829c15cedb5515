using System.Reflection;
using OBTAVEL;
using OBTAVEL.IAP;
using UnityEngine;
using UnityEngine.UI;

// Builds the objects of the purchase scene as it holds them: the no-ads dialogue, whose pannel (hidden until the
// dialogue opens) shows the store's price and the buy and close buttons, and the controller that opens it. Also the
// QA panel's hidden tap area, a UI object of the scene it is put in.
public static class PurchaseScenes
{
	public static GameObject Pannel, BuyButton;
	public static Text Price;

	public static void PurchaseScene()
	{
		StartScenes.Camera();
		CanvasConstructor.CreateCanvas("Canvas", RenderMode.ScreenSpaceOverlay, out RectTransform canvas);
		GameObject root = CanvasConstructor.AddObject("PurchaseDialogue", canvas, out RectTransform rootRect);
		root.AddComponent<Image>();
		var dialog = root.AddComponent<PurchaseDialogueUIEx>();
		Pannel = CanvasConstructor.AddObject("Pannel", rootRect, out RectTransform pannel);
		dialog.pannel = pannel;
		Price = CanvasConstructor.AddText(pannel, Vector2.zero, new Vector2(1f, 0.2f));
		Price.gameObject.AddComponent<IAPPriceText>().product = Products.SKU_ADMOB.ToString();
		BuyButton = StartScenes.Button(pannel, "Buy", dialog.Purchase).gameObject;
		StartScenes.Button(pannel, "Close", dialog.CloseDialogue);
		Pannel.SetActive(false);
		var controller = new GameObject("PurchaseSceneController").AddComponent<PurchaseSceneController>();
		typeof(PurchaseSceneController).GetField("dialog", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, dialog);
	}

	public static GameObject HiddenInformation()
	{
		CanvasConstructor.CreateCanvas("QACanvas", RenderMode.ScreenSpaceOverlay, out RectTransform canvas);
		GameObject area = CanvasConstructor.AddObject("HiddenInformation", canvas, out RectTransform rect);
		area.AddComponent<Image>();
		area.AddComponent<HiddenInformation>();
		return area;
	}
}
