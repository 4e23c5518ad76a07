/*
 * Holds a single public integer field and no behavior.
 */
using UnityEngine;
using Framework;

public class TestClass {
	public int x;
}
