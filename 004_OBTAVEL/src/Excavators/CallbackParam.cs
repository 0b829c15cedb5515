using UnityEngine;

namespace Excavators
{
    public delegate void CallbackParam(Transform target);
}
