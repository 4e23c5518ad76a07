using UnityEngine;

// This is the delegate callback used for the drag and drop
public delegate void EZDragDropDelegate(EZDragDropParams parms);
