using UnityEngine;

// The types of events that can occur in the drag and drop
public enum EZDragDropEvent
{
	/** The user has just started dragging.  You can cancel the drag by setting params.Cancel = true in the event */
	Begin,
	/** Called every frame while the user is dragging */
	Update,	
	/** Called when the drag enters the specified layer */
	DragEnter,
	/** Called when the drag leaves the specified layer.  This will always be called after a DragEnter, so your DragEnter, DragStay, DragExit sections will always work if they are set */
	DragExit,
	/** Called when the drag is cancelled */
	Cancelled,
	/** Called when the cancel drag is complete and the object is back in its original place */
	CancelDone,
	/** Called when the drag is successfully dropped.  You can cancel the drop by setting params.Cancel = true in the event */
	Dropped,
};
