/*
 * Shows the round's goods as a grid of images. Awake adds one prefab item per entry of
 * MainGameSetting.globalList and collects the Image of each child. Start sets the grid's column
 * constraint to the same count and gives each image its sprite. Each entry's row digit picks a
 * Resources folder and its goods index picks a sprite in it, so globalList must be filled before
 * Awake runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelGoods : MonoBehaviour {
    public static PanelGoods Inst;
    public List<Image> imgListPanelGoods;
    public GameObject itemPrefab;
    GridLayoutGroup loyautGroup;

    private string pathCages = string.Empty;
    private Sprite[] arrayMainCagesForList = new Sprite[16];

	void Awake () {
        Inst = this;

        loyautGroup = GetComponent<GridLayoutGroup>();

        for (int i = 0; i < MainGameSetting.Inst.globalList.Count; i++) {
            GameObject item = Instantiate(itemPrefab);
            item.transform.SetParent(transform);
            item.transform.localScale = new Vector2(0.7f, 0.7f);
        }

        // Every child is collected, including any already under this object, so indices match
        // globalList only when the panel starts empty.
        foreach (Transform item in transform) {
            imgListPanelGoods.Add(item.GetComponent<Image>());
        }        
        
    }

    private void Start() {
        loyautGroup.constraintCount = MainGameSetting.Inst.globalList.Count;

        for(int i = 0; i < MainGameSetting.Inst.globalList.Count; i++) {
            string s = MainGameSetting.Inst.globalList[i];

            // Entries look like "r-g " with a trailing space or "r-gg", so s[2] and s[3] always
            // exist, and int.Parse accepts the trailing space. For example, "3-4 " gives row 3,
            // index 4, and "5-12" gives row 5, index 12.
            char chr = s[0];
            char chr1 = s[2];
            char chr2 = s[3];

            string strSpace = chr1.ToString() + chr2.ToString();

            int bigNumRow = int.Parse(chr.ToString());
            int bigNumGood = int.Parse(strSpace);

            if (bigNumRow == 0) {
                pathCages = "Images/Level_Loader/B_Barrels";
                arrayMainCagesForList = Resources.LoadAll<Sprite>(pathCages);
            }

            if (bigNumRow == 1) {
                pathCages = "Images/Level_Loader/B_Bricks";
                arrayMainCagesForList = Resources.LoadAll<Sprite>(pathCages);
            }


            if (bigNumRow == 2) {
                pathCages = "Images/Level_Loader/B_Concretes";
                arrayMainCagesForList = Resources.LoadAll<Sprite>(pathCages);
            }

            if (bigNumRow == 3) {
                pathCages = "Images/Level_Loader/B_Details";
                arrayMainCagesForList = Resources.LoadAll<Sprite>(pathCages);
            }

            if (bigNumRow == 4) {
                pathCages = "Images/Level_Loader/B_Roofs";
                arrayMainCagesForList = Resources.LoadAll<Sprite>(pathCages);
            }

            if (bigNumRow == 5) {
                pathCages = "Images/Level_Loader/B_Sacks";
                arrayMainCagesForList = Resources.LoadAll<Sprite>(pathCages);
            }

            if (bigNumRow == 6) {
                pathCages = "Images/Level_Loader/B_Tubes";
                arrayMainCagesForList = Resources.LoadAll<Sprite>(pathCages);
            }


            if (bigNumRow == 7) {
                pathCages = "Images/Level_Loader/B_Woods";
                arrayMainCagesForList = Resources.LoadAll<Sprite>(pathCages);
            }

            // LoadAll replaces the 16-slot array from the declaration, so the index must fall
            // within the chosen folder's sprite count.
            imgListPanelGoods[i].sprite = arrayMainCagesForList[bigNumGood];                        
        }
    }

    private void Update() {
    }
}
