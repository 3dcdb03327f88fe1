/*
 * Clicking this object alternates BG between hidden and shown; by default, the first click hides
 * it.
 */
#pragma warning disable 109

using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Boo.Lang.Runtime;

[SerializableAttribute()]
public class VisibleBG : MonoBehaviour
{
	/// <summary>
	/// True means the next click hides BG; each click flips it.
	/// </summary>
	public new bool myCheck = true;
	
	public GameObject BG;

	public virtual void  OnMouseDown()
	{
		if (myCheck == true)
		{
			BG.SetActive(false);
			myCheck = false;
		}
		else if (!myCheck)
		{
			BG.SetActive(true);
			myCheck = true;
		}
	}
	
	public virtual void  Main()
	{
	}
}
