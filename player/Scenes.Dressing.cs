// The level's scene dressing that BuildLevel leaves out: quality, wind, the rhino's blob shadow, screen fitting
// and the ambient sounds.
//
// - Under "Game" (lost with the root when a level streams in): "Game Info" (GameInfo, picking the quality at
//   load, and ShaderLOD, which reads it in Start), "Wind" (WindController), AmbientSounds on "Game Controller",
//   the rhino's "Blob Shadow" (a Projector looking down, ignoring the Player layer), ScreenSizeAdjustment on
//   the UI camera, and the start screen's "Start Dimmer" (StretchToFit) and "Start Art" (ZoomToFit).
// - Under "Level" (streams with the level): grass that sways in the wind and bends as the rhino runs through
//   (WindDeform on "Ignore Raycast" triggers), "Far Hills" and "Foreground Ferns" shown from quality 2 and 3
//   (RequiresQuality), the jungle birds heard at the start (SoundOnStart) and an elephant heard as the camera
//   passes it (AmbientDecorationSound).
using UnityEngine;

public static partial class Scenes
{
	static void AddDressing(LevelSettings.Level level, GameObject game, GameObject content)
	{
		GameObject info = Build.Object("Game Info", game);
		info.AddComponent<GameInfo>();
		info.AddComponent<ShaderLOD>();
		Build.Object("Wind", game).AddComponent<WindController>();
		Build.Add<AmbientSounds>(game.transform.Find("Game Controller").gameObject, "_timeBetweenSounds", 8f,
			"_soundEvents", new[] { "Ambient_Bird", "Ambient_Monkey" });

		GameObject shadow = Build.Object("Blob Shadow", game.transform.Find("Rhino").gameObject);
		shadow.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		Projector projector = shadow.AddComponent<Projector>();
		projector.orthographic = true;
		projector.orthographicSize = 1.5f;
		projector.ignoreLayers = 1 << LayerMask.NameToLayer("Player");
		Build.Add<BlobShadow>(shadow, "_minDistance", 0.5f, "_maxDistance", 5f);

		Camera uiCamera = game.transform.Find("Game UI/UI Camera").camera;
		Build.Add<ScreenSizeAdjustment>(uiCamera.gameObject, "_adjustLayout", true);
		GameObject start = game.transform.Find("Game UI/Start Screen").gameObject;
		Build.Add<StretchToFit>(Build.Object("Start Dimmer", start), "_targetCamera", uiCamera).gameObject.AddComponent<Sprite>();
		Sprite art = Build.Object("Start Art", start).AddComponent<Sprite>();
		art.SetSize(1024f, 768f);
		Build.Add<ZoomToFit>(art.gameObject, "_targetCamera", uiCamera);

		Material grass = new Material();
		grass.name = "Grass";
		foreach (float x in new float[] { 30f, 65f, 100f, 140f, 225f })
		{
			GameObject plant = Block("Grass", content, new Vector3(x, 0.75f, 1f), new Vector3(1f, 1.5f, 4f), true, "Ignore Raycast");
			plant.AddComponent<MeshRenderer>().sharedMaterial = grass;
			plant.AddComponent<WindDeform>();
		}
		Build.Object("Far Hills", content).AddComponent<RequiresQuality>().requiredQualityLevel = 2;
		Build.Object("Foreground Ferns", content).AddComponent<RequiresQuality>().requiredQualityLevel = 3;
		GameObject birds = Build.Object("Jungle Birds", content);
		birds.transform.localPosition = new Vector3(10f, 8f, 5f);
		birds.AddComponent<SoundOnStart>().clip = Resources.Load("Ambient_Bird", typeof(AudioClip)) as AudioClip;
		GameObject elephant = Build.Object("Elephant", content);
		elephant.transform.localPosition = new Vector3(110f, 2f, 8f);
		Build.Add<AmbientDecorationSound>(elephant, "_eventToPlay", "Ambient_Elephant");
	}
}
