/*
 * Checks that level progress and the sound setting survive a restart, and that a corrupt save slot
 * is replaced by a default one. It also checks how the sound controller handles start and stop
 * event pairs, event data under another culture, and clip banks. The save tests write through
 * SaveSettings and then reread through Reload. The sound tests fire named events and inspect the
 * channel that each returned event id refers to.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class SaveAndSoundTests
{
	static SaveSettings.RhinoSave Reload(string save)
	{
		GameRun.Restart(save);
		return SaveSettings.rhinoSave;
	}

	[Fact]
	public void ProgressSurvivesARunAndOtherSlotsLeaveItAlone()
	{
		string save = GameRun.Start();
		LevelSettings.Level level = ScriptableObjectSingleton<LevelSettings>.instance.worlds[1].levels[2];
		SaveSettings.SaveLevelCompletion(level, 12, 3, 2);
		SaveSettings.SaveMusicAndSoundSettings(false);
		// This is written to a separate slot, and it survives next to the level progress, which
		// shows that the slots are stored apart.
		Framework.SaveSystem.SaveGameData((int)SAVE_DATA.ACHIVEMENTS, new SaveSettings.LevelSaveInfo("other slot"));

		SaveSettings.RhinoSave loaded = Reload(save);
		SaveSettings.LevelSaveInfo info = loaded.GetLevelInfo(level);
		Assert.True(info.completed);
		Assert.Equal(new[] { 12, 3, 2 }, new[] { info.coinsCollected, info.poachersKilled, info.starRating });
		Assert.False(loaded.soundOn);
		Assert.Equal("other slot", Framework.SaveSystem.LoadGameData<SaveSettings.LevelSaveInfo>((int)SAVE_DATA.ACHIVEMENTS).levelName);
	}

	[Theory]
	[InlineData("not a save {")]
	[InlineData("{\"saveInfo\":[null],\"soundOn\":false}")]
	public void ACorruptSaveIsReplacedByAnEmptyOne(string corrupt)
	{
		string save = GameRun.Start();
		SaveSettings.SaveLevelCompletion(ScriptableObjectSingleton<LevelSettings>.instance.worlds[0].levels[0], 1, 1, 1);
		// Overwrites slot 0 with unparseable text or with JSON holding a null level entry. Either
		// way, the reload yields a valid default save and drops the earlier completion.
		PlayerPrefs.SetString("SaveSlot0", corrupt);

		SaveSettings.RhinoSave loaded = Reload(save);
		Assert.True(loaded.ValidateIntegrity());
		Assert.True(loaded.soundOn);
		Assert.False(loaded.GetLevelInfo(0, 0).completed);
	}

	[Fact]
	public void AStopEventStopsTheLoopItsStartEventBegan()
	{
		GameRun.Start();
		Host.RunFrames(2);
		int id = SoundController.FireEvent("Jeep_EngineLoop_Start");
		AudioSource source = SoundController.GetAudioChannel(id).m_source;
		Assert.True(source.isPlaying);
		Assert.True(source.loop);

		// The stop event returns -1 and frees the channel, and an unknown event name also returns
		// -1.
		Assert.Equal(-1, SoundController.FireEvent("Jeep_EngineLoop_Stop", id));
		Assert.False(source.isPlaying);
		Assert.Null(SoundController.GetAudioChannel(id));
		Assert.Equal(-1, SoundController.FireEvent("No_Such_Event"));
	}

	[Fact]
	public void EventDataReadsTheSameUnderACommaDecimalLocale()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Under de-DE the decimal separator is a comma, yet the fade still ends at 0.3. The
		// culture is restored in finally so that later tests are unaffected.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			GameRun.Start();
			Host.RunFrames(2);
			int id = SoundController.FireEvent("Music_Title_Start");
			Host.RunSeconds(1.5f);
			SoundController.FireEvent("Music_Game_FadeIntoMenu", id);
			Host.RunSeconds(1);
			Assert.Equal(0.3f, SoundController.GetAudioChannel(id).m_volume, 3);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void ASoundBankHandsOutItsClipsInTurn()
	{
		GameRun.Start();
		Host.RunFrames(2);
		var clips = new System.Collections.Generic.List<string>();
		for (int i = 0; i < 5; i++)
		{
			clips.Add(SoundEvent.library.GetSoundFromLibrary("Coin_Collect").name);
		}
		// The bank's four clips are handed out in order, and the fifth request wraps back to the
		// first.
		Assert.Equal(new[] { "Coin_Collect1", "Coin_Collect2", "Coin_Collect3", "Coin_Collect4", "Coin_Collect1" }, clips);
	}
}
