using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

// necessary for mono-behaviours even in the editor
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414

public delegate string GUIDFromPathDelegate(string guid);

public delegate string GetAssetPathDelegate(UnityEngine.Object asset);
