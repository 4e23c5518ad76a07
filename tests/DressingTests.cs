// The scene dressing that runs with a level, run from the player: quality, wind, the blob shadow, screen
// fitting and the ambient sounds.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DressingTests
{
	/// <summary>
	/// Static, so it is cleared before each listening window; otherwise clips heard earlier would
	/// pass the checks.
	/// </summary>
	static readonly HashSet<string> _heard = new HashSet<string>();

	static void Listen(float seconds)
	{
		// Advances by each frame's deltaTime, so it runs about the given seconds of game time and
		// notes the sounds after every frame.
		for (float t = 0f; t < seconds; t += Time.deltaTime)
		{
			Host.Step();
			Note();
		}
	}

	static void Note()
	{
		// Adds the names of the clips playing in this frame; the set keeps each name once however
		// many frames it plays.
		_heard.UnionWith(Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name));
	}

	[Fact]
	public void QualityWindShadowScreenFittingAndAmbientSoundsRunWithALevel()
	{
		GameRun.Start();
		// Set before the level loads, and the later checks expect the matching LOD of 200, the
		// ferns removed and the far hills kept.
		QualitySettings.SetQualityLevel(2);
		_heard.Clear();
		Commands.Execute("load MainMenu");
		Commands.Execute("tap [1-0] First Steps - Level_1_1");
		Listen(5);
		Assert.Contains("Ambient_Bird", _heard);
		Commands.Execute("tap Tap To Start");
		Commands.Execute("wait 1");
		Assert.Equal(200, Shader.globalMaximumLOD);
		Assert.Null(GameObject.Find("Foreground Ferns"));
		Assert.NotNull(GameObject.Find("Far Hills"));
		Camera ui = GameObject.Find("UI Camera").camera;
		// 1024 / 960 * 320 is about 341.333; the check compares to three decimals.
		Assert.Equal(1024f / 960f * 320f, ui.orthographicSize, 3);
		SpriteBase dimmer = GameObject.Find("Start Dimmer").GetComponent<SpriteBase>(), art = GameObject.Find("Start Art").GetComponent<SpriteBase>();
		// The dimmer spans the width and the camera's whole height, twice 341.333, while the art
		// keeps 1024 by 768.
		Assert.Equal(new Vector2(1024f, ui.orthographicSize * 2f), new Vector2(dimmer.width, dimmer.height));
		Assert.Equal(new Vector2(1024f, 768f), new Vector2(art.width, art.height));

		GameRun.Play();
		Commands.Execute("key UpArrow");
		Host.RunSeconds(0.5f);
		Transform shadow = GameObject.Find("Blob Shadow").transform;
		Assert.Equal(GameController.instance.player.transform.position.x, shadow.position.x, 3);
		// Half a second after the jump key the shadow's projector is under 1, against 1.5 at the
		// end of the run.
		Assert.True(shadow.GetComponent<Projector>().orthographicSize < 1f);
		_heard.Clear();
		// The poachers on the way are charged, slid into and jumped, as the level test plays them.
		GameRun.At(Note, "13.4 swipe right", "15.9 swipe down", "18.5 swipe up", "26");
		Assert.Contains("Ambient_Monkey", _heard);
		Assert.Contains("Ambient_Elephant", _heard);
		Assert.False(GameObject.Find("Elephant").GetComponent<AmbientDecorationSound>().enabled);
		Assert.All(Object.FindObjectsOfType(typeof(WindDeform)).Cast<WindDeform>(), w => Assert.NotEqual(0f, w.renderer.material.GetVector("_DeformVector").x));
		Assert.Equal(1.5f, shadow.GetComponent<Projector>().orthographicSize);
		Assert.Equal(0, Host.exceptionCount);
	}
}
