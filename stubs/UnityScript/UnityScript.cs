// Stand-in for the UnityScript runtime (UnityScript.Lang) that code converted from UnityScript calls.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	// UnityScript's dynamic array.
	public class Array : ArrayList
	{
		public int length
		{
			get { return Count; }
		}

		public void Push(object value)
		{
			Add(value);
		}

		public void push(object value)
		{
			Add(value);
		}

		public object Pop()
		{
			object last = this[Count - 1];
			RemoveAt(Count - 1);
			return last;
		}

		public object Shift()
		{
			object first = this[0];
			RemoveAt(0);
			return first;
		}

		// A typed built-in array of the elements.
		public System.Array ToBuiltin(Type type)
		{
			return ToArray(type);
		}

		public static implicit operator Array(System.Array items)
		{
			Array array = new Array();
			array.AddRange(items);
			return array;
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value)
		{
			return int.Parse(value);
		}
	}

	public static class UnityRuntimeServices
	{
		public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();

		// A for-in loop: over a list the loop can write its current element back with Update.
		public static IEnumerator GetEnumerator(object collection)
		{
			if (collection == null)
				return EmptyEnumerator;
			if (collection is IList)
				return new ListEnumerator((IList)collection);
			return ((IEnumerable)collection).GetEnumerator();
		}

		public static void Update(IEnumerator enumerator, object value)
		{
			if (enumerator is ListEnumerator)
				((ListEnumerator)enumerator).Set(value);
		}

		class ListEnumerator : IEnumerator
		{
			readonly IList list;
			int index = -1;

			public ListEnumerator(IList list)
			{
				this.list = list;
			}

			public object Current
			{
				get { return list[index]; }
			}

			public bool MoveNext()
			{
				return ++index < list.Count;
			}

			public void Reset()
			{
				index = -1;
			}

			public void Set(object value)
			{
				list[index] = value;
			}
		}
	}
}
