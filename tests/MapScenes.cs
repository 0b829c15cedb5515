using OBTAVEL;
using UnityEngine;

// Builds the map scenes' objects as the scenes hold them: the first visit's tour (Map) and the level
// offer of later visits (MapSkip). Nine hidden icons in the Levels order: the first opens first, the sawmill's and the
// sorter's their levels, the others the road, which goes on to the level that the map has set in GameController;
// MapSkip's garage icon opens the garage.
public static class MapScenes
{
	public static GameObject[] Icons(Scenes first)
	{
		var icons = new GameObject[9];
		for (int i = 0; i < icons.Length; i++)
		{
			icons[i] = new GameObject("Icon" + i, typeof(BoxCollider2D), typeof(Animator));
			icons[i].transform.position = new Vector3(i - 4f, 0f, 0f);
			icons[i].AddComponent<IconController>().scene = i == 0 ? first
				: (Levels)i == Levels.LevelSawmil ? Scenes.Level_Sawmill : (Levels)i == Levels.LevelSorter ? Scenes.Level_Sorter : Scenes.Level_Road;
			icons[i].GetComponent<Animator>().enabled = false;
			icons[i].SetActive(false);
		}
		return icons;
	}

	static GameObject At(string name, float x, float y, params System.Type[] components)
	{
		var go = new GameObject(name, components);
		go.transform.position = new Vector3(x, y, 0f);
		return go;
	}

	public static MapController Map()
	{
		StartScenes.Camera();
		var map = new GameObject("MapController").AddComponent<MapController>();
		map.zakazchik = At("Zakazchik", -10f, -3f);
		At("ZakazchikBody", -10f, -3f, typeof(Animator)).transform.SetParent(map.zakazchik.transform, true);
		map.posDestinationFofZakazchik = At("ZakazchikStop", -3f, -3f).transform;
		map.office = At("Office", 4f, 2f, typeof(Animator));
		map.garage = At("Garage", -4f, 2f, typeof(Animator));
		map.sclad = At("Sclad", 0f, 2f, typeof(Animator));
		map.officeDemonstrate = At("OfficeDemonstrate", 30f, 0f);
		map.garageDemonstrate = At("GarageDemonstrate", 60f, 0f);
		map.scladDemonstrate = At("ScladDemonstrate", 90f, 0f);
		map.endPos = At("EndPos", 100f, 0f).transform;
		map.flash = At("Flash", 0f, 0f, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		map.flash.color = new Color(1f, 1f, 1f, 0f);
		map.martinAnimation = At("Martin", 30f, -2f, typeof(Animator)).GetComponent<Animator>();
		map.martinAnimation.enabled = false;
		map.hippo = At("Hippo", -6f, -4.5f);
		map.icons = Icons(Scenes.SC0_INTRO_LIST);
		return map;
	}

	public static MapSkeepController MapSkip()
	{
		StartScenes.Camera();
		var map = new GameObject("MapSkeepController").AddComponent<MapSkeepController>();
		map.icons = Icons(Scenes.Level_Road);
		map.icon_garage = At("IconGarage", 5f, -3f, typeof(BoxCollider2D));
		var garage = map.icon_garage.AddComponent<IconController>();
		(garage.scene, garage.CanTap) = (Scenes.Garage, true);
		return map;
	}
}
