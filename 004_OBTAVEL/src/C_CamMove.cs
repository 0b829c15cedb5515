/*
 * Static camera helpers that tween the size and position of Camera.main with DOTween. Every target
 * keeps z at -10 so the camera stays in front of the 2D scene, and CamSetPos applies its values at
 * once without a tween.
 */
using UnityEngine;
using DG.Tweening;

public static class C_CamMove 
{
    public static void CamMoveToRoadside()
    {
        Camera.main.DOOrthoSize(4f, 2f);
        Camera.main.transform.DOMove(new Vector3(-5.0f, 2.0f, -10f), 2f);
    }   
    public static void CamMoveToBrokenCar(Transform brokenCarPos)
    {

        Camera.main.DOOrthoSize(2f, 3f);
        // Centres the view one unit above the broken car while zooming to size 2 over three
        // seconds.
        Vector3 movePos = new Vector3(brokenCarPos.position.x, brokenCarPos.position.y +1f, -10f);
        Camera.main.transform.DOMove(movePos, 3f).OnComplete(()=> {
            Debug.Log(Camera.main.transform.position.ToString());
            Debug.Log(brokenCarPos.position.ToString());
        });
        
    }
    public static void CamSetPos(Vector3 pos, float ortSize)
    {
        Camera.main.orthographicSize = ortSize;
        Camera.main.transform.position = pos;
    }

    public static void CamMoveToZero()
    {
        Camera.main.DOOrthoSize(6f, 1f);
        Camera.main.transform.DOMove(new Vector3(0.0f, 0.0f, -10f), 1f);
    }  

    public static void CamShake()
    {
        Camera.main.DOShakePosition(1, 1f,10,90);
    }
}
