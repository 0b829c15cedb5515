using Languages;
using OBTAVEL;
using OBTAVEL.Audio;
using UnityEngine;
using Xunit;

public class SoundAndLanguageTests
{
	// Job 6: a level's voice line plays in the loaded language, and its length comes back for the level to wait on.
	[Fact]
	public void VoiceLinePlaysAndItsLengthComesBack()
	{
		Host.Reset();
		Host.StartPlayer();
		MainRoadAndWorkshopController road = null;
		Host.Build(() => road = new GameObject("MainRoadAndWorkshop").AddComponent<MainRoadAndWorkshopController>());

		Assert.Equal(1f, road.Phrase("p-74"), 3);
		Assert.True(AudioControllerBase.IsSoundPlaying("p-74"));
		Host.StepSeconds(1.05f);
		Assert.False(AudioControllerBase.IsSoundPlaying("p-74"));
	}

	// Job 6: the voice group is released alone, Release(false) keeps the looping music going, Release() stops all,
	// and a sound with no clip plays nothing and lasts 0 s.
	[Fact]
	public void StreamGroupsAreReleasedApart()
	{
		Host.Reset();
		Host.StartPlayer();
		AudioControllerBase.PlayMusic("BGExcavators", 1f, true);
		AudioController.PlaySound("Byldozer", StreamGroup.FX, 1f, true);
		AudioController.PlaySound("p-94", StreamGroup.VOICE);

		AudioController.GetGroup(StreamGroup.VOICE).Release();
		Assert.False(AudioControllerBase.IsSoundPlaying("p-94"));
		Assert.True(AudioControllerBase.IsSoundPlaying("Byldozer"));
		AudioControllerBase.Release(false);
		Host.StepSeconds(2f);
		Assert.False(AudioControllerBase.IsSoundPlaying("Byldozer"));
		Assert.True(AudioControllerBase.IsSoundPlaying("BGExcavators"));
		AudioControllerBase.Release();
		Assert.False(AudioControllerBase.IsSoundPlaying("BGExcavators"));
		Assert.Equal(0f, AudioController.PlaySound("p-94", StreamGroup.FX));
	}

	// Job 7: the player opens the language panel and taps a language; the flag, the labels and the voice follow,
	// and the choice is kept for the next start.
	[Fact]
	public void PickedLanguageIsShownSpokenAndKept()
	{
		Host.Reset();
		Host.StartPlayer();
		Host.Step();
		var panel = LanguagePanel.Build();
		Host.Step();
		Assert.Equal(Language.English, Languages.Languages.GetLanguage());
		Assert.Equal("English", panel.flag.sprite.name);
		Assert.Equal("Language", panel.label.text);
		var englishVoice = LocalizationManager.GetSound("p-1");

		Host.ClickUI(panel.flag.gameObject);
		Host.StepSeconds(0.6f);
		Assert.Equal(180f, panel.arrow.localEulerAngles.z, 1);
		Host.ClickUI(panel.toggles[Language.Russian]);
		Assert.Equal(Language.Russian, Languages.Languages.GetLanguage());
		Assert.Equal("Russian", panel.flag.sprite.name);
		Assert.Equal("Язык", panel.label.text);
		Assert.NotSame(englishVoice, LocalizationManager.GetSound("p-1"));

		Host.Reset(keepPrefs: true);
		Host.StartPlayer();
		Assert.Equal(Language.Russian, Languages.Languages.GetLanguage());
	}
}
