/*
 * Keeps one live copy per name. Awake calls Enforce, which looks for another object named after
 * this one, with "(Clone)" removed and a suffix added. If one exists, this copy is deactivated and
 * destroyed. Otherwise it takes that name and can survive scene loads. The result is cached for
 * repeat calls.
 */
using UnityEngine;

public class EnforceUnique : MonoBehaviour
{
	private const string nameSuffix = " (Unique)";
	
	[SerializeField]
	private bool _dontDestroyOnLoad;
	
	private bool _isEnforced;
	private bool _isUnique;
	
	private string uniqueName
	{
		get
		{
			string name = gameObject.name;
			name = name.Replace("(Clone)", string.Empty);
			return name + nameSuffix;
		}
	}
	
	public bool OtherExists ()
	{
		var otherGO = GameObject.Find(uniqueName);
		return otherGO != null && otherGO != gameObject;
	}

	public bool Enforce ()
	{
		if (_isEnforced)
		{
			return _isUnique;
		}
		
		if (OtherExists() == true)
		{
			gameObject.SetActiveRecursively(false);
			Destroy(gameObject);
			_isUnique = false;
		}
		else
		{
			gameObject.name = uniqueName;
			
			if (_dontDestroyOnLoad)
			{
				DontDestroyOnLoad(gameObject);
			}
			
			_isUnique = true;
		}
		
		_isEnforced = true;
		return _isUnique;
	}
	
	private void Awake ()
	{
		Enforce();
	}
}
