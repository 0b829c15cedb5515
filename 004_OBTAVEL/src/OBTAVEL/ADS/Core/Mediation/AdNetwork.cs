/*
 * Holds network names as string constants, so the same text is shared wherever a network is named,
 * as in the AdsProviderNet attributes on the providers. The text can differ from the field name,
 * as with Applovin holding "AppLovin".
 */
namespace OBTAVEL.ADS.Core.Mediation
{
    public class AdNetwork
    {
        public const string Facebook = "Facebook";
        public const string Applovin = "AppLovin";
        public const string MyTarget = "myTarget";
        public const string InMobi = "InMobi";
        public const string MobFox = "MobFox";
        public const string Chartboost = "Chartboost";
        public const string Vungle = "Vungle";
        public const string Kidoz = "Kidoz";
        public const string UnityAds = "Unity";
        public const string Admob = "AdMob";
        public const string AdmobRewarded = "AdMobRewarded";
        public const string OBTAVELTarget = "OBTAVELTarget";
        public const string Dummy = "Dummy";
        public const string StartApp = "StartApp";
        public const string AppBrain = "AppBrain";
    }
}
