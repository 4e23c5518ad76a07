using UnityEngine;

// Callback functions for UI UI
public delegate void EZInputDelegate(ref POINTER_INFO ptr);
