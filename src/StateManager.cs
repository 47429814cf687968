/*
 * Keeps an ordered list of arbitrary objects plus a cursor for stepping forward and back through
 * states. Init copies the items and places the cursor. nextState, backState and SetState move the
 * cursor, and nowState reads it. The nPoint setter clamps every move into range.
 */
using System.Collections.Generic;

public class StateManager
{
	public bool isInit;

	private List<object>		listStates;

	private int					nIdx = -1;
	/// <summary>
	/// Clamps to the range 0 to Count-1. With an empty list the upper bound wins, so Init with no
	/// items leaves the cursor at -1 and every state getter returns null.
	/// </summary>
	private int					nPoint
	{
		set
		{
			if ( value >= listStates.Count )
			{
				nIdx = listStates.Count - 1;
			}
			else if ( value < 0 )
			{
				nIdx = 0;
			}
			else
			{
				nIdx = value;
			}
		}

		get
		{
			return nIdx;
		}
	}

	private int					nBackupPoint = -1;


	public object				nextState
	{
		get
		{
			if ( nPoint == -1 )
			{
				return null;
			}

			// At the last item the setter clamps the increment, so nextState returns the last item
			// again.
			++nPoint;
			nBackupPoint = -1;
			return listStates [nPoint];
		}
	}

	public object				backState
	{
		get
		{
			if ( nPoint == -1 )
			{
				return null;
			}

			nBackupPoint = nPoint;
			// At the first item the decrement clamps to 0, so backState returns the first item
			// again.
			--nPoint;
			return listStates [nPoint];
		}
	}

	public object				nowState
	{
		get
		{
			if ( nPoint != -1 )
			{
				return listStates [nPoint];
			}

			return null;
		}
	}


	public void Init<T>(List<T> list)
	{
		listStates = new List<object> ();

		for ( int i = 0; i < list.Count; ++i )
		{
			listStates.Add (list [i]);
		}

		nPoint = 0;
		nBackupPoint = -1;
		isInit = true;
	}


	public bool IsLast(object obj)
	{
		if ( nowState == null )
		{
			return false;
		}


		if ( listStates.Count == 0 )
		{
			return false;
		}

				
		// Uses reference equality, because both operands are typed object.
		if ( listStates [listStates.Count - 1] == obj )
		{
			return true;
		}

		return false;
	}



	public bool IsFirst(object obj)
	{
		if ( nowState == null )
		{
			return false;
		}


		if ( listStates.Count == 0 )
		{
			return false;
		}


		if ( listStates [0] == obj )
		{
			return true;
		}

		return false;
	}




	public void SetState(object obj)
	{
		if ( listStates != null && listStates.Count > 0 )
		{
			nBackupPoint = nPoint;
			// An object that is not in the list gives IndexOf -1, which the setter clamps to 0.
			nPoint = listStates.IndexOf (obj);
		}
	}


	public void RemoveState(object obj)
	{
		// Removing an object does not move the cursor.
		if ( listStates.Contains(obj) )
		{
			listStates.Remove (obj);
		}
	}



	public void AddState(object obj)
	{
		if ( listStates.Contains (obj) == false )
		{
			listStates.Add (obj);
		}
	}


	public void AddState(object obj, object objStan)
	{
		// If objStan is absent, IndexOf returns -1 and obj is inserted at the front. Unlike
		// AddState(object), this does not skip duplicates.
		int nKey = listStates.IndexOf(objStan);

		listStates.Insert (nKey + 1, obj);
	}



	public bool isContains(object obj)
	{
		return listStates.Contains (obj);
	}

}
