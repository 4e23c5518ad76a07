/*
 * Shows a comic panel image on a sprite, switching between low-res, high-res and locked materials
 * cloned from one reference material. When a texture name is set, the load methods pull the
 * texture from Resources, put its material on the sprite and unload the other resolution's
 * texture; without a name every load method returns false. Once Locked, no load method changes the
 * state again.
 */
using UnityEngine;

public class ComicPanel : MonoBehaviour
{
	private enum LoadState
	{
		Unloaded,
		ReadyToLoad,
		LowRes,
		HighRes,
		Locked
	};

	// This will be used to get the correct file paths to the assets
	[SerializeField] private string panelTextureName;

	[SerializeField] private Sprite _backgroundSprite;
	[SerializeField] private Material _materialReference;
	[SerializeField] private Texture _lockedTexture;

	private Material _lowResMaterial;
	private Material _highResMaterial;
	private Material _lockedMaterial;

	private LoadState loadState = LoadState.Unloaded;
	private bool _dynamicallyLoadTexture;

	public bool hideNextButton;

	private void Awake()
	{
		// An empty name means the sprite keeps its assigned material and no texture is loaded or
		// unloaded.
		_dynamicallyLoadTexture = panelTextureName != string.Empty;
	}
	
	private void Start()
	{
		_backgroundSprite.SetUVs(new Rect(0f, 0f, 1f, 1f));
		_backgroundSprite.width = 1152;
		_backgroundSprite.height = 768;

		float maxWidth = ((float)Screen.width / Screen.height) * 768f;
		// e.g. a 4:3 screen gives 1024 / 1152, about 0.89 scale; 16:9 gives about 1365 and clamps
		// to 1.
		transform.localScale = Vector3.one * Mathf.Clamp01(maxWidth / 1152);

		Initialise();
	}

	private void Initialise()
	{
		// Runs once; the load methods also call it so they work if invoked before Start.
		if (loadState == LoadState.Unloaded)
		{
			_lowResMaterial = new Material(_materialReference);
			_highResMaterial = new Material(_materialReference);
			_lockedMaterial = new Material(_materialReference);
			loadState = LoadState.ReadyToLoad;
		}
	}

	private void OnDestroy()
	{
		if (_dynamicallyLoadTexture)
		{
			DestroyHiResTexture();
			DestroyLowResTexture();
		}
		Destroy(_lowResMaterial);
		Destroy(_highResMaterial);
		Destroy(_lockedMaterial);
	}

	private void DestroyHiResTexture()
	{
		if ((_highResMaterial != null) && (_highResMaterial.mainTexture != null) && _dynamicallyLoadTexture)
		{
			// Releases the loaded asset, then drops the reference so later checks see no texture.
			Resources.UnloadAsset(_highResMaterial.mainTexture);
			_highResMaterial.mainTexture = null;
		}
	}

	private void DestroyLowResTexture()
	{
		if ((_lowResMaterial != null) && (_lowResMaterial.mainTexture != null) && _dynamicallyLoadTexture)
		{
			Resources.UnloadAsset(_lowResMaterial.mainTexture);
			_lowResMaterial.mainTexture = null;
		}
	}
	
	public void UnloadImages()
	{
		DestroyLowResTexture();
		DestroyHiResTexture();
	}

	public bool LoadLowResImage()
	{
		if (!_dynamicallyLoadTexture)
		{
			return false;
		}

		if (loadState == LoadState.Unloaded)
		{
			Initialise();
		}

		if (loadState == LoadState.LowRes || loadState == LoadState.Locked)
		{
			return false;
		}

		Debug.Log("Loading in " + panelTextureName + " (Low Res)");

		Texture texture = Resources.Load(ComicSettings.instance.GetLowResComicPanelResourceLocation(panelTextureName), typeof(Texture)) as Texture;
		_lowResMaterial.mainTexture = texture;
		// The sprite is switched before the high-res texture is unloaded, so it is not left on the
		// material being cleared.
		_backgroundSprite.renderer.material = _lowResMaterial;
		loadState = LoadState.LowRes;

		DestroyHiResTexture();

		return true;
	}
	
	public bool LoadHiResImage()
	{
		if (!_dynamicallyLoadTexture)
		{
			return false;
		}

		if (loadState == LoadState.Unloaded)
		{
			Initialise();
		}

		if (loadState == LoadState.HighRes || loadState == LoadState.Locked)
		{
			return false;
		}

		DebugUtils.Log("Loading in " + panelTextureName + " (Hi Res)");

		Texture texture = Resources.Load(ComicSettings.instance.GetHighResComicPanelResourceLocation(panelTextureName), typeof(Texture)) as Texture;
		_highResMaterial.mainTexture = texture;
		_backgroundSprite.renderer.material = _highResMaterial;
		loadState = LoadState.HighRes;

		DestroyLowResTexture();
		return true;
	}
	
	public bool LoadLockedImage()
	{
		if (!_dynamicallyLoadTexture)
		{
			return false;
		}

		if (loadState == LoadState.Unloaded)
		{
			Initialise();
		}

		if (loadState == LoadState.Locked)
		{
			return false;
		}

		DebugUtils.Log("Loading in " + panelTextureName + " (Locked)");

		// The locked texture is a serialized asset, so the unload helpers leave it alone; they
		// only clear the low and high materials.
		_lockedMaterial.mainTexture = _lockedTexture;
		_backgroundSprite.renderer.material = _lockedMaterial;
		loadState = LoadState.Locked;

		DestroyLowResTexture();
		DestroyHiResTexture();

		return true;
	}
}
