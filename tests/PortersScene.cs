using System.Linq;
using System.Reflection;
using OBTAVEL;
using Porter;
using UnityEngine;
using UnityEngine.UI;

// The porters level as its scene holds it: the truck backing in, Martin off-screen with the box, three dogs (tagged
// Player, their colliders off until Martin calls them) in a group, three posts with drop slots, the timer bar and
// box row, the idle hints (off), the score panel.
class PortersScene
{
	public LevelPortersController level;
	public Martin martin;
	public DogPorter[] dogs = new DogPorter[3];
	public GameObject[] posts = new GameObject[3];
	public Text score;

	// The player picks the age in the menu; the map goes on to the level.
	public static PortersScene Load(int age) => StartScenes.PlayTo(new PortersScene(), Scenes.Level_Porters.ToString(), age, s => s.Build());

	void Build()
	{
		StartScenes.Camera();
		var car = Add<Animator>("Truck", 12, 1).gameObject.AddComponent<CarPorter>();
		car.startPos = Add<Transform>("TruckStop", 6, 1);
		martin = Dog<Martin>("Martin", null, 12, -1);
		martin.startPos = Add<Transform>("MartinStop", 5, -1);
		var group = Add<Transform>("Dogs", -5, -3.5f);
		for (int i = 0; i < 3; i++)
		{
			dogs[i] = Dog<DogPorter>("Dog" + i, group, 1.5f * i - 1.5f, 0);
			dogs[i].tag = "Player";
			posts[i] = Add<SpriteRenderer>("Post" + i, 3 - 2.5f * i, -1).gameObject;
			posts[i].AddComponent<BoxCollider2D>();
			var pose = posts[i].AddComponent<DogsPoses>();
			typeof(DogsPoses).GetField("index", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pose, i);
			posts[i].AddComponent<DropDogResiver>().controller = pose;
		}

		level = Add<LevelPortersController>("LevelPorters");
		(level.DogPoses, level.martinPos, level.Smoke) = (posts, martin.transform, Add<ParticleSystem>("Smoke"));
		(level.Time, level.BoxesPanel, level.boxesParent) = (Add<Image>("TimeBar"), Add<SpriteRenderer>("BoxesPanel"), Add<Transform>("Boxes"));
		var box = Add<Image>("Box");
		box.color = new Color(1, 1, 1, 0.4f);
		level.boxPrefab = box.gameObject;
		level.salutPrefab = Add<Transform>("Salut").gameObject;
		Host.MakePrefab(level.boxPrefab);
		Host.MakePrefab(level.salutPrefab);
		level.gmFingerHint = Add<LevelPortersFinger>("FingerHint").gameObject;
		level.gmAudioHint = Add<LevelPortersAudioHint>("AudioHint").gameObject;
		level.gmFingerHint.SetActive(false);
		level.gmAudioHint.SetActive(false);
		score = ScorePanelScene.Build(1f, 1f).textScore;
	}

	static T Dog<T>(string name, Transform parent, float x, float y) where T : ADog
	{
		var dog = Add<Animator>(name, x, y, parent);
		dog.gameObject.AddComponent<MeshRenderer>();
		dog.gameObject.AddComponent<BoxCollider2D>().enabled = false;
		return dog.gameObject.AddComponent<T>();
	}

	static T Add<T>(string name, float x = 0, float y = 0, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go.AddComponent<T>();
	}

	// A child presses a dog or Martin as soon as it can: once its collider is on.
	static Vector3 Ready(ADog dog)
	{
		var coll = dog.GetComponent<Collider2D>();
		Host.StepUntil(() => coll.enabled, 20f);
		return dog.transform.position;
	}

	public void Tap(ADog dog) => Host.Tap(Ready(dog));
	public void Drag(ADog dog, Vector3 to) => Host.Drag(Ready(dog), to);

	// Age 2 taps the dogs to the free posts in turn; age 5 drags each dog onto its post.
	public void PlaceDogs(int age)
	{
		for (int i = 0; i < 3; i++)
			if (age == 2) Tap(dogs[i]);
			else Drag(dogs[i], posts[i].transform.position);
	}

	// The boxes lit in the row, one a box sent to the garage.
	public int BoxesIn() => level.boxesParent.GetComponentsInChildren<Image>().Count(b => b.color.a == 1f);

	// Martin hands the box on and each dog in the chain passes it to the next; the last one sends it to the garage.
	public void PassBox()
	{
		Tap(martin);
		foreach (var dog in dogs) Tap(dog);
	}
}
