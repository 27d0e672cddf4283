// What the game keeps between runs and the rules it loads: the user record, stage layouts, settings.
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RecordTests
{
	/// <summary>
	/// Clears the private static _instance so the next GetInstance builds a new UserManager, which
	/// reads the record file again as a new run would; the data folder set by Play.Start stays the
	/// same.
	/// </summary>
	private static UserManager Reload()
	{
		typeof(UserManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		return UserManager.GetInstance();
	}

	[Fact]
	public void CoinsAndStageSurviveANewRun()
	{
		Play.Start(1);
		UserManager user = UserManager.GetInstance();
		user.Stage = 5;
		// From the default 2000 coins, spending 766 leaves 1234, the value expected after the
		// reload; the record on disk is already 25 bytes long right after these changes.
		user.UseCorns(766);
		Assert.Equal(25, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "UserRecord")).Length);
		user = Reload();
		Assert.Equal(1234, user.Corns);
		Assert.Equal(5, user.Stage);
	}

	[Fact]
	public void ARecordOfTheWrongLengthFallsBackToTheDefaults()
	{
		Play.Start(1);
		string record = Path.Combine(Application.persistentDataPath, "UserRecord");
		// Three bytes is not the 25-byte length, so the reload must ignore the file, take the
		// defaults of 2000 coins and stage 1, and write a fresh 25-byte record.
		File.WriteAllBytes(record, new byte[] { 1, 2, 3 });
		UserManager user = Reload();
		Assert.Equal(2000, user.Corns);
		Assert.Equal(1, user.Stage);
		Assert.Equal(25, File.ReadAllBytes(record).Length);
	}

	[Fact]
	public void StageLayoutsLoadWithTheirWalls()
	{
		Play.Start(1);
		StageManager stages = StageManager.GetInstance();
		// Stage 1 is expected to return 64 with no wall at (0,0); stage 2 returns 62, and its
		// walls at (0,0) and (0,7) are checked below.
		Assert.Equal(64, stages.ReInitStageData(1));
		Assert.False(stages.BackgroundBlockWall(0, 0));
		Assert.Equal(62, stages.ReInitStageData(2));
		Assert.True(stages.BackgroundBlockWall(0, 0) && stages.BackgroundBlockWall(0, 7));
		Assert.True(stages.BackgroundBlockBlank(0, 1));
		Assert.Equal(64, stages.ReInitStageData(3));
		Assert.True(stages.BackgroundBlockChain(0, 2) && !stages.BackgroundBlockChain(1, 2));
	}

	[Fact]
	public void SoundsPlayOnlyWhileTheirSettingIsOn()
	{
		Play.Start(1);
		// Measured against the count before the call, so sounds played while the scene started do
		// not matter.
		int played = AudioSource.Played.Count;
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_USE_CORNS, 100, 2);
		Assert.Equal(played + 1, AudioSource.Played.Count);
		// With SettingSE at 0 the second PlaySE must add nothing, leaving the count at played + 1.
		PlayerPrefs.SetInt("SettingSE", 0);
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_USE_CORNS, 100, 2);
		Assert.Equal(played + 1, AudioSource.Played.Count);
	}
}
