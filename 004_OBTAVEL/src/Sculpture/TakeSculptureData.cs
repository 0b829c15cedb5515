/*
 * Value type that pairs an animation parameter name with a float, posPawXAlign, both set together
 * by its constructor.
 */
namespace Sculpture
{
    public struct TakeSculptureData
    {
        public string paramAnimName;
        public float posPawXAlign;

        public TakeSculptureData(string paramAnimName, float posPawXAlign)
        {
            this.paramAnimName = paramAnimName;
            this.posPawXAlign = posPawXAlign;
        }
    }
}
