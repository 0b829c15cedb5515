/*
 * Resolves the ad mediation settings for the running platform and turns them into provider
 * factories. The static constructor fills the shared settings from a per-platform AdsSettingsData
 * resource, or from a new asset built from the OBTAVELSettings ad units. On Android, Load can then
 * replace it with a remote order, taken from a one-hour file cache or downloaded with retries,
 * after merging local values into it. Remote JSON is accepted in the AdsSettingsData shape or as
 * AdsRemoteSettings lists, which become indexes into one provider list. FindCreateProviders maps
 * each MediationInfo slot to the static Create method of the IAdProvider type whose attribute
 * names that net.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;

namespace OBTAVEL.ADS
{
    /// <summary>
    /// Keeps the current settings in one static property, which the static constructor fills and
    /// which Load and the download coroutine replace with merged remote data.
    /// </summary>
    public class AdsSettings
    {
        // Resources settings path (default is Resources/AdsSettingsX where X = Platform name)
        const string resources_main_path = "AdsSettings";
        // Remote config: update time stamp
        const string time_stamp_remote_update_prefs = "adsremotelasttime";
        // Remote config: cache file name
        const string remote_file_name = "AdsRemoteOrder";

        /// <summary>
        /// Set in the static constructor, so it is filled before any other member of AdsSettings
        /// runs; Load and LoadRemoteAction later swap in merged remote data and merge it with the
        /// object they replace.
        /// </summary>
        public static AdsSettingsData settings { get; private set; }

        /// <summary>
        /// Runs once, before first use. In the editor both the iOS and the Android data are
        /// prepared, so both assets are loaded or created whatever the target is, and the one
        /// matching Utils.GetTargetPlatform is kept. Any other editor target gets a fresh instance
        /// with an empty, non-null provider array. Outside the editor only the target platform is
        /// prepared.
        /// </summary>
        static AdsSettings()
        {
            var platform = Utils.GetTargetPlatform();
            if (Application.isEditor)
            {
                AdsSettingsData editor_ios_data = PrepareDataForPlatform( RuntimePlatform.IPhonePlayer );
                AdsSettingsData editor_android_data = PrepareDataForPlatform( RuntimePlatform.Android );

                switch (platform)
                {
                    case RuntimePlatform.Android: settings = editor_android_data; break;
                    case RuntimePlatform.IPhonePlayer: settings = editor_ios_data; break;
                    default:
                        settings = ScriptableObject.CreateInstance<AdsSettingsData>();
                        settings.providers = new MediationInfo[0];
                        break;
                }
            }
            else
            {
                // A platform not listed in GetPlatformName maps to an empty suffix, so the plain
                // AdsSettings resource is looked up for it.
                settings = PrepareDataForPlatform( platform );
            }
        }

        /// <summary>
        /// Loads the resource named AdsSettings plus the platform suffix, for example
        /// AdsSettingsAndroid. If none loads, it creates
        /// Assets/Resources/AdsSettings&lt;suffix&gt;.asset and fills it from OBTAVELSettings. The
        /// bool from OverwriteFromOBTAVELSettings is not checked, so a platform with no provider
        /// settings still returns the new asset, with only its child and family flags set.
        /// </summary>
        static AdsSettingsData PrepareDataForPlatform( RuntimePlatform platform )
        {
            var plname = GetPlatformName( platform );
            var data = Resources.Load<AdsSettingsData>( resources_main_path + plname );
            // Unity's object test also treats a destroyed object as missing.
            if (!data)
            {
                data = Utils.CreateScriptableAsset<AdsSettingsData>(
                    "Assets/Resources/AdsSettings" + plname + ".asset"
                );
                data.OverwriteFromOBTAVELSettings( platform );
            }
            return data;
        }

        /// <summary>
        /// Gives the suffix used in resource names. iOS maps to IOS, and any platform not listed
        /// maps to an empty string.
        /// </summary>
        internal static string GetPlatformName( RuntimePlatform platform )
        {
            switch (platform)
            {
                case RuntimePlatform.Android: return "Android";
                case RuntimePlatform.IPhonePlayer: return "IOS";
                case RuntimePlatform.WindowsPlayer: return "Windows";
                case RuntimePlatform.OSXPlayer: return "OSX";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Builds the in-memory data that Load hands out in the editor: one provider with net Dummy
        /// and an empty label and settings.
        /// </summary>
        public static AdsSettingsData CreateForEditor()
        {
            var data = ScriptableObject.CreateInstance<AdsSettingsData>();
            data.providers = new MediationInfo[]{ new MediationInfo( "Dummy" ) };
            // The one dummy provider, at index 0, is the whole order of each ad type.
            data.Interstitial = data.Rewarded = data.Banner = new  int[]{ 0 };
            return data;
        }

        /// <summary>
        /// Scans the assembly that holds AdsSettings itself.
        /// </summary>
        public static void FindCreateProviders( MediationInfo[] providers, Func<IAdProvider>[] result, bool[] singleton )
        {
            FindCreateProviders( typeof(AdsSettings).Assembly, providers, result, singleton );
        }

        /// <summary>
        /// Fills result and singleton in step with providers. Slot j gets the Create factory of the
        /// IAdProvider type whose AdsProviderNetAttribute network equals providers[j].net, plus
        /// that attribute's singleton flag. Labels are not compared, so AdMob High, Mid and Low all
        /// get the same factory. Slots with no matching type keep whatever they held before. Arrays
        /// shorter than providers throw inside the per-type try, and that error is only logged.
        /// </summary>
        public static void FindCreateProviders( Assembly assembly, MediationInfo[] providers,
            Func<IAdProvider>[] result, bool[] singleton )
        {
            // Null arrays or an empty provider list end the scan before any reflection runs.
            if (result == null || providers == null || singleton == null || providers.Length == 0)
            {
                AdsManager.LogWarning( "Find Providers skiped with empty arguments" );
                return;
            }

            var attributeType = typeof( AdsProviderNetAttribute );
            var interfaceType = typeof( IAdProvider );

            Type[] types;
            // GetTypes can throw, for example ReflectionTypeLoadException when a type cannot load;
            // then nothing is filled at all.
            try
            {
                types = assembly.GetTypes();
            }
            catch (Exception e)
            {
                Utils.LogException( e, "@ AdsError @  GetTypes()" );
                return;
            }

            // Each type is checked inside its own try, so a failing type is only logged with its
            // index and the scan goes on.
            for (int i = 0; i < types.Length; i++)
            {
                try
                {
                    object[] attributes = types[i].GetCustomAttributes( attributeType, false );
                    // Only the first attribute is read, and AllowMultiple is false, so there is at
                    // most one. A type that carries the attribute but does not implement
                    // IAdProvider is skipped.
                    if (attributes.Length > 0 && interfaceType.IsAssignableFrom( types[i] ))
                    {
                        var attribute = attributes[0] as AdsProviderNetAttribute;
                        // The factory is built on the first matching slot and reused for later
                        // slots with the same net.
                        Func<IAdProvider> method = null;

                        var name = attribute.network;
                        for (int j = 0; j < providers.Length; j++)
                        {
                            if (providers[j] != null && providers[j].net == name)
                            {
                                if (method == null)
                                {
                                    try
                                    {
                                        // Only a public static method named Create is looked up.
                                        // If there is none, the break leaves every slot for this
                                        // type unfilled.
                                        var m = types[i].GetMethod( "Create", BindingFlags.Public | BindingFlags.Static );
                                        if (m == null)
                                        {
                                            break;
                                        }
                                        // With throwOnBindFailure set to true, a Create whose
                                        // signature does not fit Func<IAdProvider>, such as one
                                        // that takes parameters, throws. The error is logged with
                                        // the type name, and the null check below skips the type.
                                        method = Delegate.CreateDelegate( 
                                            typeof(Func<IAdProvider>), m, true
                                        ) as Func<IAdProvider>;
                                    }
                                    catch (Exception e)
                                    {
                                        Utils.LogException( e, "@ AdsError @  of type " + types[i].FullName );
                                    }
                                    if (method == null)
                                    {
                                        break;
                                    }
                                }
                                // Several slots can share a net, and each of them gets the same
                                // factory.
                                result[j] = method;
                                singleton[j] = attribute.singleton;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Utils.LogException( e, "@ AdsError @ index = " + i );
                }
            }
        }

        /// <summary>
        /// In the editor the dummy data is used. On Android a cached remote order younger than one
        /// hour is used. Otherwise loading runs in the background, and other platforms get the
        /// local settings, with OBTAVELTarget joined to them as on Android's local fallback.
        /// </summary>
        public static void Load( Action<AdsSettingsData> complete )
        {
            // In the editor the shared settings stay as they are; the dummy data goes only to the
            // callback.
            if (Application.isEditor)
            {
                AdsManager.Log( "AdsRemoteSettings loaded for Editor" );
                complete.Invoke( CreateForEditor() );
                return;
            }

            var platform = Application.platform;
            if (platform == RuntimePlatform.Android)
            {
                // A fresh object receives the remote data. It is handed to the download coroutine
                // when the cache is missing, older than an hour or unreadable.
                var data = ScriptableObject.CreateInstance<AdsSettingsData>();

                // cache
                string path = Path.Combine( Application.temporaryCachePath, remote_file_name );
                // The cache counts only while the file exists and less than an hour has passed
                // since the last good download stored its time under the prefs key. A download 30
                // minutes ago is reused; one 61 minutes ago starts a new download.
                if (File.Exists( path ) && !Utils.HasTimePassed( 
                    time_stamp_remote_update_prefs, TimeSpan.FromHours( 1 )
                ))
                {
                    // A failed read leaves json null, which Overwrite rejects, so control falls
                    // through to the download.
                    string json = null;
                    try
                    {
                        json = File.ReadAllText( path );
                    }
                    catch (Exception e)
                    {
                        Utils.LogException( e, "@ AdsError @ " );
                    }
                    if (data.Overwrite( json ))
                    {
                        AdsManager.Log( "AdsRemoteSettings loaded from cache" );
                        // Local values fill what the cached data lacks, and any order the local
                        // data has no entries for is emptied. Only then does data become the
                        // shared settings; the callback gets the same merged object.
                        data.Overwrite( settings );
                        settings = data;
                        complete.Invoke( data );
                        return;
                    }
                }

                // The callback comes later from the coroutine, possibly twice: once with the local
                // settings after the first failed attempt, and again when a download succeeds.
                CoroutineHandler.Start( LoadRemoteAction( complete, data ) );
            }
            else
            {
                settings.Overwrite( settings );
                complete.Invoke( settings );
            }
        }

        /// <summary>
        /// Builds the mediation rules query. It carries a platform code (0 for Android, 1 for iOS,
        /// 9 for others), the escaped application alias, an MD5 of the alias, code and a fixed
        /// salt, and an optional country. It throws KeyNotFoundException when ConstSettings has no
        /// alias for the platform; LoadRemoteAction turns that into using the local settings.
        /// </summary>
        public static string GetRemoteUrl( string location, RuntimePlatform platform )
        {
            string nplatform;
            switch (platform)
            {
                case RuntimePlatform.Android: nplatform = "0"; break;
                case RuntimePlatform.IPhonePlayer: nplatform = "1"; break;
                default: nplatform = "9"; break;
            }
            var bundleId = ConstSettings.GetApplicationAlias( platform );
            if (string.IsNullOrEmpty( bundleId ))
            {
                throw new KeyNotFoundException( "Alias" );
            }

            string load_url = "https://mediation.example/Scr/getmediationrules.php";
            load_url += "?platform=" + nplatform;
            load_url += "&bundle=" + WWW.EscapeURL( bundleId );
            // The hash is taken over the unescaped alias, then the platform code, then the salt.
            // For alias game on Android it hashes game0 followed by the salt.
            load_url += "&hash=" + Utils.Md5Sum( bundleId + nplatform + "MEDIATION_HASH_SALT" );
            // LoadRemoteAction passes null here, so its requests carry no country parameter.
            if ( !string.IsNullOrEmpty(location) )
                load_url += "&country=" + location;

            return load_url;
        }

        /// <summary>
        /// Retries until one download parses. Each pass waits while the device reports no network,
        /// then sends a GET; after a failure it waits 20 seconds and tries again. The first failure
        /// hands the local settings to the callback once, so callers get usable settings while
        /// retries go on. A later success caches the JSON, stamps the time and calls back again
        /// with the merged remote data.
        /// </summary>
        static IEnumerator LoadRemoteAction( Action<AdsSettingsData> complete, AdsSettingsData result )
        {
            string urlGetContent;
            try
            {
                urlGetContent = GetRemoteUrl( null, Application.platform );
            }
            catch (Exception e)
            {
                Utils.LogException( e, "Load remote skipped" );
                settings.Overwrite( settings );
                complete.Invoke( settings );
                yield break;
            }

            // Makes the local fallback callback fire on the first failed attempt only.
            bool activeLocal = false;
            AdsManager.Log( "LoadRemote:" + urlGetContent );
            while (true)
            {
                // No Internet
                while (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    yield return null;
                }

                string jsonData = null;
                // The using block disposes each request at the end of its attempt; only the text
                // copied into jsonData outlives it.
                using (var loader = UnityWebRequest.Get( urlGetContent ))
                {
                    yield return loader.SendWebRequest();
                    while (!loader.isDone) { yield return null; }
                    if (loader.isHttpError || loader.isNetworkError)
                    {
                        AdsManager.LogError( "AdsRemoteSettings load failed with error: " + 
                            loader.error + " |Core:" + loader.responseCode );
                    }
                    else
                    {
                        // Trimming makes a body of only spaces or newlines count as empty below.
                        jsonData = loader.downloadHandler.text.Trim();
                    }
                }

                if ( string.IsNullOrEmpty(jsonData) )
                {
                    AdsManager.LogError( "AdsRemoteSettings downloaded empty data" );
                }
                else if (result.Overwrite( jsonData ))
                {
                    // The file write is deferred to the next frame through a closure over
                    // jsonData, while the time stamp is set at once. A new Load within the hour
                    // therefore counts the cache as fresh even before the file is written.
                    NextFrameCall.Add( () => { SaveRemoteToCache( jsonData ); } );
                    Utils.SetCurrentTimeToPref( time_stamp_remote_update_prefs );
                    if (!string.IsNullOrEmpty( result.Location ))
                    {
                        // The location is sent to analytics only when the remote data carried one.
                        AnalyticsManager.Log( "OBTAVEL_AdEvent", "locality", result.Location );
                    }
                    // Same merge as the cache path in Load: local values fill the gaps before
                    // result replaces the shared settings.
                    result.Overwrite( settings );
                    settings = result;
                    AdsManager.Log( "AdsRemoteSettings loaded new version" );
                    complete.Invoke( result );
                    break;
                }

                // Empty downloads and JSON that Overwrite rejects both end up here.
                if (!activeLocal)
                {
                    activeLocal = true;
                    settings.Overwrite( settings );
                    complete.Invoke( settings );
                }

                // try again after some time
                yield return new WaitForSeconds( 20f );
            }
        }

        /// <summary>
        /// Writes the raw JSON to the same temporary cache file that Load reads. Write errors are
        /// only logged.
        /// </summary>
        public static void SaveRemoteToCache( string json_data )
        {
            try
            {
                var path = Path.Combine( Application.temporaryCachePath, remote_file_name );
                File.WriteAllText( path, json_data );
            }
            catch (Exception e)
            {
                Utils.LogException( e, "@ AdsError @ " );
            }
        }
    }

    /// <summary>
    /// The compact remote shape, read with JsonUtility.FromJson when the JSON does not parse as
    /// AdsSettingsData. Each ad type lists whole providers in order, not indexes.
    /// </summary>
    [Serializable]
    public class AdsRemoteSettings
    {
        /// <summary>
        /// A key missing from the JSON leaves its array null, which GenerateOrder turns into an
        /// empty order.
        /// </summary>
        public MediationInfo[] Banner, Interstitial, Rewarded;

        public string Location;

        /// <summary>
        /// Builds a provider list from the union of all three orders plus a OBTAVELTarget Low
        /// entry. Each order becomes indexes into that list.
        /// </summary>
        internal void ParseAndOverwriteTo( AdsSettingsData data )
        {
            HashSet<MediationInfo> uniques = new HashSet<MediationInfo>();
            AddUniqueProviders( Banner, ref uniques );
            AddUniqueProviders( Interstitial, ref uniques );
            AddUniqueProviders( Rewarded, ref uniques );

            // The OBTAVELTarget Low entry is always added. If a remote list already holds it, the
            // set keeps a single copy.
            var platform = new MediationInfo( "OBTAVELTarget", "Low", string.Empty );
            uniques.Add( platform );

            // The enumeration order of a HashSet is not defined, so the OBTAVELTarget index is
            // searched for afterwards instead of assumed.
            data.providers = new MediationInfo[uniques.Count];
            uniques.CopyTo( data.providers );

            // Find platform index
            int lastOBTAVELTarget = -1;
            for (int i = data.providers.Length - 1; i >= 0; i--)
            {
                if (platform.Equals( data.providers[i] ))
                {
                    lastOBTAVELTarget = i;
                    break;
                }
            }

            // Example: if the copy yields providers [A, B, OBTAVELTarget_Low], a Banner list [B,
            // A] becomes [1, 0, 2].
            data.Banner = GenerateOrder( Banner, data.providers, lastOBTAVELTarget );
            data.Interstitial = GenerateOrder( Interstitial, data.providers, lastOBTAVELTarget );
            data.Rewarded = GenerateOrder( Rewarded, data.providers, lastOBTAVELTarget );

            data.Location = Location;
        }

        /// <summary>
        /// Maps each entry of order to the index of the provider with the same net and label, then
        /// appends append_index when it is not negative. A null or empty order stays empty, without
        /// the appended index, so that ad type gets no providers at all.
        /// </summary>
        static int[] GenerateOrder( MediationInfo[] order, MediationInfo[] providers, int append_index )
        {
            if (order == null || order.Length == 0)
            {
                return new int[0];
            }

            int length = order.Length;
            int[] result = new int[append_index >= 0 ? length + 1 : length];
            for (int i = 0; i < length; i++)
            {
                var provider = order[i];
                for (int j = 0; j < providers.Length; j++)
                {
                    if (provider.Equals( providers[j] ))
                    {
                        result[i] = j;
                        break;
                    }
                }
            }
            // Append at end index of platform provider to enable it
            if (append_index >= 0)
            {
                result[length] = append_index;
            }

            return result;
        }

        /// <summary>
        /// Adds every entry of source to the set. Equality comes from MediationInfo, so entries
        /// with the same net and label collapse, and the first one added is kept along with its
        /// settings.
        /// </summary>
        static void AddUniqueProviders( MediationInfo[] source, ref HashSet<MediationInfo> result )
        {
            if (source != null && source.Length > 0)
            {
                if (result == null)
                {
                    result = new HashSet<MediationInfo>( source );
                }
                else
                {
                    for (int i = 0; i < source.Length; i++)
                    {
                        result.Add( source[i] );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Serialized settings in which each ad type's order is an array of indexes into providers. The
    /// flags are bytes: 1 is true, 0 is false, and 2 serves the Overwrite methods as a temporary
    /// mark for "not set".
    /// </summary>
    [Serializable]
    public class AdsSettingsData : ScriptableObject
    {
        public int[] Banner, Interstitial, Rewarded;
        public MediationInfo[] providers;
        public string Location;
        public string admob_app_id, applovin_app_id;
        /// <summary>
        /// The = 1 initializer applies only to children_tagged; for_families and ask_consent start
        /// at 0.
        /// </summary>
        [SerializeField]
        byte for_families, ask_consent, children_tagged = 1;

        /// <summary>
        /// Any stored value other than 1, including the marker 2, reads as false.
        /// </summary>
        public bool childrenTagged
        {
            get { return children_tagged == 1; }
            set { children_tagged = (byte)( value ? 1 : 0 ); }
        }

        public bool forFamilies
        {
            get { return for_families == 1; }
            set { for_families = (byte)( value ? 1 : 0 ); }
        }
        public bool askConsent
        {
            get { return ask_consent == 1; }
            set { ask_consent = (byte)( value ? 1 : 0 ); }
        }

        /// <summary>
        /// Applies remote JSON in two tries. First it uses FromJsonOverwrite in the AdsSettingsData
        /// shape, which succeeds when providers ends up non-null. Failing that, it reads
        /// AdsRemoteSettings and converts it with ParseAndOverwriteTo. Returns false for null or
        /// empty text and when both tries fail.
        /// </summary>
        internal bool Overwrite( string jsonData )
        {
            if (string.IsNullOrEmpty( jsonData ))
            {
                return false;
            }

            // Each flag is set to 2 before parsing, so a flag the JSON sets ends as 0 or 1, and
            // one it leaves out keeps 2 and gets its old value back below. For example,
            // children_tagged 1 with JSON that omits it comes back as 1; JSON with 0 leaves it 0.
            byte tagged = this.children_tagged;
            this.children_tagged = 0x2;
            byte families = this.for_families;
            this.for_families = 0x2;
            byte consent = this.ask_consent;
            this.ask_consent = 0x2;

            bool success = false;
            // If the JSON mentions providers, the current list is cleared first, so a parse that
            // leaves it unfilled does not count as success.
            if (this.providers != null)
            {
                if (jsonData.IndexOf( "providers" ) > 0)
                {
                    this.providers = null;
                }
            }
            try
            {
                JsonUtility.FromJsonOverwrite( jsonData, this );
                if (this.providers != null)
                {
                    success = true;
                }
            }
            catch { }

            // Reached when the first parse threw or left providers null.
            if (!success)
            {
                try
                {
                    var remote = JsonUtility.FromJson<AdsRemoteSettings>( jsonData );
                    remote.ParseAndOverwriteTo( this );
                    success = true;
                }
                catch (Exception e)
                {
                    Utils.LogException( e, "@ AdsError @ " );
                }
            }
            // Children
            if (this.children_tagged == 0x2)
            {
                this.children_tagged = tagged;
            }
            if (this.for_families == 0x2)
            {
                this.for_families = families;
            }
            if (this.ask_consent == (byte)0x2)
            {
                this.ask_consent = consent;
            }

            return success;
        }

        /// <summary>
        /// Fills gaps in this remote-derived data from local data: provider settings by net and
        /// label, app ids and unset flags. It also makes sure OBTAVELTarget Low is present.
        /// </summary>
        internal void Overwrite( AdsSettingsData data )
        {
            // With no providers of its own, this takes the local array itself and leaves its
            // orders untouched.
            if (this.providers == null || this.providers.Length == 0)
            {
                this.providers = data.providers;
            }
            else if (data.providers != null && data.providers.Length > 0)
            {
                // contains records whether OBTAVELTarget Low is already in this list. Settings are
                // filled only for providers whose own settings are empty, from the local entry
                // with the same net and label.
                bool contains = false;
                var obtavel = MediationInfo.CreateOBTAVELTargetLow();
                for (int i = 0; i < this.providers.Length; i++)
                {
                    var provider = this.providers[i];
                    if (string.IsNullOrEmpty( provider.settings ))
                    {
                        for (int j = 0; j < data.providers.Length; j++)
                        {
                            if (provider.Equals( data.providers[j] ))
                            {
                                // provider refers to the array element itself, so this changes the
                                // entry held in this.providers.
                                provider.settings = data.providers[j].settings;
                            }
                        }
                    }
                    if ( !contains && provider.Equals( obtavel ) )
                    {
                        contains = true;
                    }
                }
                // When OBTAVELTarget Low had to be added, its new last index is appended to each
                // order the local data also has. For example, [A, B] with Banner [1, 0] becomes
                // [A, B, OBTAVELTarget_Low] with [1, 0, 2]. Any ad type for which the local data
                // has no order is emptied either way.
                if ( !contains )
                {
                    this.providers = Utils.CopyAndAddToEnd( this.providers, obtavel );
                }
                if (data.Banner == null || data.Banner.Length == 0)
                {
                    this.Banner = new int[0];
                }
                else if (!contains)
                {
                    this.Banner = Utils.CopyAndAddToEnd( this.Banner, this.providers.Length - 1 );
                }
                if (data.Interstitial == null || data.Interstitial.Length == 0)
                {
                    this.Interstitial = new int[0];
                }
                else if (!contains)
                {
                    this.Interstitial = Utils.CopyAndAddToEnd( this.Interstitial, this.providers.Length - 1 );
                }
                if (data.Rewarded == null || data.Rewarded.Length == 0)
                {
                    this.Rewarded = new int[0];
                }
                else if (!contains)
                {
                    this.Rewarded = Utils.CopyAndAddToEnd( this.Rewarded, this.providers.Length - 1 );
                }
            }

            // App ids and flags still marked 2 are taken from data only when this object has no
            // value of its own.
            if (string.IsNullOrEmpty( this.admob_app_id ))
            {
                this.admob_app_id = data.admob_app_id;
            }
            if (string.IsNullOrEmpty( this.applovin_app_id ))
            {
                this.applovin_app_id = data.applovin_app_id;
            }
            if (this.children_tagged == 0x2)
            {
                this.children_tagged = data.children_tagged;
            }
            if (this.for_families == 0x2)
            {
                this.for_families = data.for_families;
            }
            if (this.ask_consent == (byte)0x2)
            {
                this.ask_consent = data.ask_consent;
            }
        }

        /// <summary>
        /// Builds AdMob providers from the platform's flat list of key and value ad units. Each
        /// param goes to one of four AdMob tiers by the tag it contains, and its value becomes that
        /// tier's banner, interstitial or rewarded unit. Only tiers that got at least one entry
        /// become providers, kept in the fixed order High, Mid, Low, Rewarded. Returns false, after
        /// the child and family flags are set, for platforms other than Android and iOS or for an
        /// empty list.
        /// </summary>
        internal bool OverwriteFromOBTAVELSettings( RuntimePlatform platform )
        {
            childrenTagged = OBTAVELSettings.settings.advanced_ads_children_tagged;
            forFamilies = OBTAVELSettings.settings.advanced_ads_for_families;

            OBTAVELSettingsData.ProviderSettings[] ppsettings;
            
            switch (platform)
            {
                case RuntimePlatform.Android:
                    ppsettings = OBTAVELSettings.settings.android_provider_settings;
                    break;
                case RuntimePlatform.IPhonePlayer:
                    ppsettings = OBTAVELSettings.settings.ios_provider_settings;
                    break;
                default: return false;
            }
            if ( ppsettings == null || ppsettings.Length == 0 )
            {
                return false;
            }

            var named = new MediationInfo[]
            {
                new MediationInfo( "AdMob", "High", null ),
                new MediationInfo( "AdMob", "Mid", null ),
                new MediationInfo( "AdMob", "Low", null ),
                new MediationInfo( "AdMobRewarded", string.Empty, null ),
            };
            var parsed = new Core.Mediation.Common.GoogleBaseProvider.GoogleAdsParams[ named.Length ];

            int providersCount = 0;
            for (int i = 0; i < ppsettings.Length; i++)
            {
                var param = ppsettings[i].param;
                Core.Mediation.Common.GoogleBaseProvider.GoogleAdsParams parse;
                // Tags are tested in the order HIGHGAD, MIDGAD, REWARDED, so a param holding
                // several of them goes to the first one; a param with none goes to the Low tier.
                if (param.Contains( "HIGHGAD" ))
                {
                    if (parsed[0] == null)
                    {
                        parsed[0] = new Core.Mediation.Common.GoogleBaseProvider.GoogleAdsParams();
                        providersCount++;
                    }
                    parse = parsed[0];
                }
                else if (param.Contains( "MIDGAD" ))
                {
                    if (parsed[1] == null)
                    {
                        parsed[1] = new Core.Mediation.Common.GoogleBaseProvider.GoogleAdsParams();
                        providersCount++;
                    }
                    parse = parsed[1];
                }
                else if (param.Contains( "REWARDED" ))
                {
                    if (parsed[3] == null)
                    {
                        parsed[3] = new Core.Mediation.Common.GoogleBaseProvider.GoogleAdsParams();
                        providersCount++;
                    }
                    // The value of a rewarded param is stored as the reward unit whatever else the
                    // param contains, and the unit type check below is skipped.
                    parsed[3].reward_AdUnit = ppsettings[i].value;
                    continue;
                }
                else // platform
                {
                    if (parsed[2] == null)
                    {
                        parsed[2] = new Core.Mediation.Common.GoogleBaseProvider.GoogleAdsParams();
                        providersCount++;
                    }
                    parse = parsed[2];
                }
                // A param with neither INTERSTITIAL nor BANNER still creates its tier but sets no
                // unit on it, so that provider appears in none of the orders.
                if (param.Contains( "INTERSTITIAL" ))
                {
                    parse.inter_AdUnit = ppsettings[i].value;
                }
                else if (param.Contains( "BANNER" ))
                {
                    parse.banner_AdUnit = ppsettings[i].value;
                }
            }
            this.providers = new MediationInfo[providersCount];
            var bannerList = new List<int>( 4 );
            var interList = new List<int>( 4 );
            var rewardList = new List<int>();
            // j counts only the tiers that were created, so indexes stay dense: with High and Low
            // present, providers are [AdMob_High, AdMob_Low] at 0 and 1. Each provider's settings
            // holds the JSON of its parsed units.
            for (int i = 0, j = 0; i < named.Length; i++)
            {
                var parse = parsed[i];
                if (parse != null)
                {
                    this.providers[j] = named[i];
                    this.providers[j].settings = JsonUtility.ToJson( parse );
                    if (!string.IsNullOrEmpty( parse.banner_AdUnit ))
                    {
                        bannerList.Add( j );
                    }
                    if (!string.IsNullOrEmpty( parse.inter_AdUnit ))
                    {
                        interList.Add( j );
                    }
                    if (!string.IsNullOrEmpty( parse.reward_AdUnit ))
                    {
                        rewardList.Add( j );
                    }
                    j++;
                }
            }
            this.Banner = bannerList.ToArray();
            this.Interstitial = interList.ToArray();
            this.Rewarded = rewardList.ToArray();
            return true;
        }
    }

    /// <summary>
    /// Identity is net plus label only. Equals and GetHashCode ignore settings, so entries that
    /// differ only in settings match each other and collapse into one in sets.
    /// </summary>
    [Serializable]
    public class MediationInfo : IEquatable<MediationInfo>
    {
        public string net, label;
        [TextArea( 1, 5 )]
        public string settings;

        public MediationInfo() { }

        /// <summary>
        /// Label and settings become empty strings, so identifier is just the net.
        /// </summary>
        public MediationInfo( string net ) : this( net, string.Empty, string.Empty ) { }

        public MediationInfo( string net, string label, string settings )
        {
            this.net = net;
            this.label = label;
            this.settings = settings;
        }

        public static MediationInfo CreateOBTAVELTargetLow()
        {
            return new MediationInfo( "OBTAVELTarget", "Low", string.Empty );
        }

        /// <summary>
        /// Example: net AdMob with label High gives AdMob_High; an empty or null label gives AdMob.
        /// </summary>
        public string identifier
        {
            get
            {
                if (string.IsNullOrEmpty( label ))
                {
                    return net;
                }
                return net + "_" + label;
            }
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty( settings ))
            {
                return identifier + " with no settings";
            }
            return identifier + " with " + settings;
        }

        /// <summary>
        /// The object overload forwards to the typed Equals, so untyped comparisons agree with it;
        /// being sealed, subclasses cannot change it.
        /// </summary>
        [Obsolete( "Use Equals with MediationInfo instead" )]
        public sealed override bool Equals( object other ) { return Equals( other as MediationInfo ); }

        public bool Equals( MediationInfo other )
        {
            return other != null && 
                this.net == other.net &&
                this.label == other.label;
        }

        /// <summary>
        /// Built from identifier, so two entries that are Equal always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return 1442482158 + identifier.GetHashCode();
        }
    }

    /// <summary>
    /// Attached on classes which inherits IAdProvider interface
    /// </summary>
    [AttributeUsage( AttributeTargets.Class, AllowMultiple = false )]
    public sealed class AdsProviderNetAttribute : Attribute
    {
        /// <summary>
        /// Static method name to create new instance automatically without singleton option
        /// </summary>
        public const string method = "Create";

        /// <summary>
        /// Name field in MediationInfo and class constantly
        /// </summary>
        public readonly string network;

        /// <summary>
        /// Use or not use automatic singleton for class
        /// </summary>
        public readonly bool singleton;

        /// <summary>
        /// Create Attribute with initalization
        /// </summary>
        /// <param name="network">Name field in MediationInfo and class constantly</param>
        public AdsProviderNetAttribute( string network )
        {
            this.network = network;
            singleton = false;
        }

        /// <summary>
        /// Create Attribute with initalization of all fields
        /// </summary>
        /// <param name="network">str Name field in MediationInfo and class constantly</param>
        /// <param name="singleton">str Use or not use automatic singleton for class</param>
        public AdsProviderNetAttribute( string network, bool singleton )
        {
            this.network = network;
            this.singleton = singleton;
        }
    }
}
