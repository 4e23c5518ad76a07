/*
 * Renders a scrollable gallery of character models with just two model instances: one shows an
 * even index and the other the odd index next to it, so neighbours can be on screen together. A
 * fractional position from SetPosition picks the pair in Update, which reskins and places both
 * copies only when the pair or the nearest index changes, while LateUpdate pans the model camera
 * and keeps the silhouette camera a fixed height above it. Locked characters are raised by that
 * same height into the silhouette camera's view and get a question mark and locked text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharacterModelGroup : MonoBehaviour
{
	[SerializeField] private Camera _modelCamera;
	[SerializeField] private Camera _silhouetteCamera;
	[SerializeField] private Shader silhouetteShader;
	[SerializeField] private SpriteText _title;
	[SerializeField] private SpriteText _info;
	/// <summary>
	/// Vertical gap shared by the silhouette camera and the lift applied to locked models, so the
	/// two stay aligned.
	/// </summary>
	[SerializeField] private float _shadedCameraOffset = 100f;
	/// <summary>
	/// With -1, the first Update always sees a change and sets both models.
	/// </summary>
	[SerializeField] private int _evenPosition = -1;
	[SerializeField] private int _oddPosition = -1;
	[SerializeField] private float _modelSeparation = 7.5f;
	private Vector3 _cameraOriginalPosition;
	[SerializeField]
	private CharacterModel _characterModel;
	private HashSet<CharacterSkin> _unlockedCharacters;
	private CharacterSettings.CharacterDescription[] _orderedCharacterDescriptions;
	public CharacterSettings.CharacterDescription[] orderedCharacterDescriptions
	{
		get
		{
			LoadOrderedCharacterDescriptions();
			return _orderedCharacterDescriptions;
		}
	}
	/// <summary>
	/// Orders descriptions by the level in which each enemy first appears, walking worlds then
	/// levels; Dictionary.Add throws if two descriptions share a skin, and the lookup throws if a
	/// listed enemy has none. Built once, then cached.
	/// </summary>
	private void LoadOrderedCharacterDescriptions()

	{
		if (_orderedCharacterDescriptions == null)
		{
			List<CharacterSettings.CharacterDescription> charDescriptions = new List<CharacterSettings.CharacterDescription>();
			Dictionary<CharacterSkin, CharacterSettings.CharacterDescription> charDict = new Dictionary<CharacterSkin, CharacterSettings.CharacterDescription>();
			foreach (CharacterSettings.CharacterDescription description in CharacterSettings.instance.characterDescriptions)
			{
				charDict.Add(description.characterSkin, description);
			}

			foreach (LevelSettings.World world in LevelSettings.instance.worlds)
			{
				foreach (LevelSettings.Level level in world.levels)
				{
					foreach (CharacterSkin enemy in level.newEnemiesInThisLevel)
					{
						charDescriptions.Add(charDict[enemy]);
					}
				}
			}

			_orderedCharacterDescriptions = charDescriptions.ToArray();
		}
	}

	private ModelData _evenData;
	private ModelData _oddData;
	/// <summary>
	/// Fractional index into the ordered descriptions, e.g. 2.4 lies between entries 2 and 3.
	/// </summary>
	private float position;
	private int _roundedPosition = -1;

	void Start()
	{
		GameObject originalModel = _characterModel.gameObject;
		_cameraOriginalPosition = _modelCamera.transform.position;
		_silhouetteCamera.transform.position = _modelCamera.transform.position + Vector3.up * _shadedCameraOffset;
		_silhouetteCamera.SetReplacementShader(silhouetteShader, string.Empty);

		GameObject oddModel = Instantiate(originalModel) as GameObject;
		oddModel.transform.rotation = originalModel.transform.rotation;
		oddModel.transform.position = originalModel.transform.position;
		oddModel.transform.parent = originalModel.transform.parent;

		_evenData.characterModel = _characterModel;
		_oddData.characterModel = oddModel.GetComponent<CharacterModel>();
		
		_oddData.characterModel.questionMark.isClone = true;
		_oddData.characterModel.shadow.isClone = true;

		_evenData.animation = _evenData.characterModel.model.GetComponent<Animation>();
		_oddData.animation = _oddData.characterModel.model.GetComponent<Animation>();

		_evenData.animation.wrapMode = WrapMode.Loop;
		_oddData.animation.wrapMode = WrapMode.Loop;
		
		// Built here because SetModelFromCharacterDescription reads the field directly for its
		// range check.
		LoadOrderedCharacterDescriptions();

		SaveSettings.RhinoSave rhinoSave = SaveSettings.rhinoSave;
		_unlockedCharacters = rhinoSave.GetUnlockedCharacters();
	}

	private struct ModelData
	{
		public CharacterModel characterModel;
		public Animation animation;
	}
	
	private void Update()
	{
		// Get a set of numbers that are positions indexes into the ordered characters to render
		int oldEven = _evenPosition;
		int oldOdd = _oddPosition;
		// e.g. 2.4 floors to 2, so even shows 2 and odd 3; 3.6 floors to 3, so odd shows 3 and
		// even 4.
		int setter = (int)Mathf.Floor(position); // current numbers
		_evenPosition = -1;
		_oddPosition = -1;

		if (setter % 2 == 0)
		{
			_evenPosition = setter;
			_oddPosition = setter + 1;
		}
		else
		{
			_oddPosition = setter;
			_evenPosition = setter + 1;
		}
		
		int oldRounded = _roundedPosition;
		// The rounded index decides which model's text is shown, so crossing a half step must
		// refresh even when the pair is unchanged.
		_roundedPosition = Mathf.RoundToInt(position);
		// Only need to update when the target or the model nearest the position has changed
		if (_evenPosition != oldEven || _oddPosition != oldOdd || _roundedPosition != oldRounded)
		{
			SetModelFromCharacterDescription(_evenPosition);
			SetModelFromCharacterDescription(_oddPosition);
		}
	}
	
	private void SetModelFromCharacterDescription(int setPosition)
	{
		// Indices past either end are skipped, leaving that copy where it was.
		if (setPosition < 0 || setPosition >= _orderedCharacterDescriptions.Length)
		{
			return;
		}

		ModelData currentModel = setPosition % 2== 0 ? _evenData: _oddData;
		CharacterModel characterModel = currentModel.characterModel;
		Animation animation = currentModel.animation;

		DebugUtils.Log("setting model at position" + setPosition);

		CharacterSettings.CharacterDescription characterDescription = orderedCharacterDescriptions[setPosition];


		GameObject model = characterModel.model;
		PackedSprite questionMark = characterModel.questionMark;
		// e.g. index 3 with separation 7.5 sits at x 22.5, where LateUpdate centres the camera
		// when the position is 3.
		characterModel.transform.localPosition = Vector3.right * _modelSeparation * setPosition;

		// Reskin character
		characterDescription.characterSkin.Reskin(model);

		// Skin animations
		animation[characterDescription.idleLoopClip].wrapMode = WrapMode.Loop;
		animation.Play(characterDescription.idleLoopClip);
   
		// Set model properties
		model.transform.localRotation = Quaternion.Euler(0f, characterDescription.yRotation, 0f);
		questionMark.transform.localPosition = characterDescription.questionMarkLocalPosition;

		// Only the model at the nearest index writes the title and info.
		int roundedPosition = Mathf.RoundToInt(position);
		Transform modelMover = characterModel.modelMover.transform;
		if (_unlockedCharacters.Contains(characterDescription.characterSkin))
		{
			modelMover.localPosition = Vector3.zero;
			if (setPosition == roundedPosition)
			{
				_title.Text = characterDescription.title;
				_info.Text = characterDescription.info;
			}
			questionMark.gameObject.active = false;
		}
		else
		{
			// Lifted by the silhouette camera's offset so it sits in that camera's view.
			modelMover.localPosition = Vector3.up * _shadedCameraOffset;
			if (setPosition == roundedPosition)
			{
				_title.Text = CharacterSettings.instance.lockedTitle;
				_info.Text = CharacterSettings.instance.lockedInfo;
			}
			questionMark.gameObject.active = true;
		}
	}

	private void LateUpdate()
	{
		// Move the camera to focus on the models
		_modelCamera.transform.position = _cameraOriginalPosition + Vector3.right * _modelSeparation * position;
		_silhouetteCamera.transform.position = _modelCamera.transform.position + Vector3.up * _shadedCameraOffset;
	}
	
	public void SetPosition(float position)
	{
		this.position = position;
	}

	public bool IsUnlocked(CharacterSkin skin)
	{
		// The set is filled in Start, so this works only after Start has run.
		return _unlockedCharacters.Contains(skin);
	}
}
