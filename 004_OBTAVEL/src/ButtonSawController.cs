/*
 * Swaps the saw button's sprite to green when the harvester reports the saw entering a tree and to
 * red when it leaves. On entry it also asks the level controller to play phrase p-40 through
 * PhraseOneTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSawController : MonoBehaviour

{
    public Image sawButtonImage;
    public Sprite spriteSawGreen;
    public Sprite spriteSawRed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    void OnEnable()
    {
        HarvesterController.SawInTree += On_SawInTree;
        HarvesterController.SawOutOfTree += On_SawOutOfTree;
    }

    void OnDisable()
    {
        HarvesterController.SawInTree -= On_SawInTree;
        HarvesterController.SawOutOfTree -= On_SawOutOfTree;
    }

    void On_SawInTree()
    {
        Harvester.LevelHarvesterController.Instance.PhraseOneTime("p-40");
        sawButtonImage.sprite = spriteSawGreen;
    }

    void On_SawOutOfTree()
    {

        sawButtonImage.sprite = spriteSawRed;
    }


}
