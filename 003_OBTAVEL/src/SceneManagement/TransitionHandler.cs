using UnityEngine;

namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// A scene switch under way; a coroutine may yield it to wait until the screen is shown again.
    /// </summary>
    public class TransitionHandler : CustomYieldInstruction
    {
        internal bool done;

        public override bool keepWaiting
        {
            get { return !done; }
        }
    }
}
