using OBTAVEL_Tutorials;
using UnityEngine;
using Xunit;

public class FingerTutorialTests
{
	// Levels' idle hints: a tap hint shows the hand on its point, pressing it again and again, until Hide.
	[Fact]
	public void TapHintLoopsUntilHidden()
	{
		Host.Reset();
		FingerManager.Init();
		FingerManager.Init();
		var finger = new FingerTutorial(new Tap(new Vector3(1, 2, 0)).SetLoops(-1));
		finger.Play();
		GameObject hand = GameObject.Find("FingerPrefab(Clone)");
		Assert.Equal(new Vector3(1, 2, 0), hand.transform.position);

		Host.StepSeconds(2.5f);
		Assert.Equal(0.8f, hand.transform.localScale.x, 2);
		Host.StepSeconds(0.5f);
		Assert.Equal(1f, hand.transform.localScale.x, 2);
		Assert.True(finger.IsPlaying);

		finger.Hide();
		Assert.False(finger.IsPlaying);
		Assert.Null(GameObject.Find("FingerPrefab(Clone)"));
	}
}
