using UnityEngine;

// An item that can be chained into a doubly linked list
public interface IEZLinkedListItem<T>
{
	/// <summary>
	/// Links must agree both ways: if a.next is b then b.prev is a.
	/// </summary>
	T prev
	{
		get;
		set;
	}
	
	T next
	{
		get;
		set;
	}
}
