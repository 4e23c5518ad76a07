using UnityEngine;

// This is the callback type for when someone changes a control's value
public delegate void EZValueChangedDelegate(IUIObject obj);
