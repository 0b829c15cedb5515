/*
 * Stores the given age in the shared BufferManager Age variable.
 */
using OBTAVEL;
using UnityEngine;

public class AgeControl : MonoBehaviour
{
    public void AgeOfPlayer(int age)
    {
        BufferManager.SetVar(BufferManagerData.Vars.Age, age);
    }
}
