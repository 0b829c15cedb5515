/*
 * Value type that groups an index, an animation parameter name and a list of GameObjects, set
 * together by its constructor.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Sculpture
{
    public struct TakePlasePartData
    {
        public int index;
        public string paramAnimName;
        /// <summary>
        /// Copies of this struct share one list reference, so a change made through one copy shows
        /// in all of them.
        /// </summary>
        public List<GameObject> parts;

        public TakePlasePartData(int index, string paramAnimName, List<GameObject> parts)
        {
            this.index = index;
            this.paramAnimName = paramAnimName;
            this.parts = parts;
        }
    }
}
