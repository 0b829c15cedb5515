/*
 * Maps a garage car name to a scene switch through OBTAVEL.SceneLoader; unknown names do nothing.
 * For "Garbage", Random.Range(0, 2) returns only 0 or 1, so one of the two branches always runs.
 * It picks Level_Excavators or Level_Harvrester with about equal chance.
 */
using UnityEngine;

public static class GoToSceneGarage
{

    public static void OnButtonCLick(string name){

        switch (name){

            case "Welding":
                OBTAVEL.SceneLoader.SwitchToScene(OBTAVEL.Scenes.Level_shipment_parting);
                break;
            case "Porter":
                OBTAVEL.SceneLoader.SwitchToScene(OBTAVEL.Scenes.SC0_INTRO_LIST);
                break;
            case "Excavator":
                OBTAVEL.SceneLoader.SwitchToScene(OBTAVEL.Scenes.Level_Excavators);
                break;
            case "Garbage":
                int random = Random.Range(0, 2);
                if (random == 0)
                {
                    OBTAVEL.SceneLoader.SwitchToScene(OBTAVEL.Scenes.Level_Excavators);
                }
                else if (random == 1)
                {
                    OBTAVEL.SceneLoader.SwitchToScene(OBTAVEL.Scenes.Level_Harvrester);
                }

                break;
            case "Harvester":
                OBTAVEL.SceneLoader.SwitchToScene(OBTAVEL.Scenes.Level_Harvrester);
                break;
            case "Cran":
                OBTAVEL.SceneLoader.SwitchToScene(OBTAVEL.Scenes.Level_Shipment);
                break;
            default:
                break;
        }
    }
}
