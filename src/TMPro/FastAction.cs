/*
 * Callback lists that keep insertion order and reject duplicates. Each class pairs a linked list,
 * which Call walks, with a dictionary from delegate to its node, so Remove finds the node without
 * scanning. The four classes use the same scheme for zero to three arguments.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
	public class FastAction
	{
		/// <summary>
		/// Both collections must change together; Add and Remove are the only methods that write
		/// them.
		/// </summary>
		private LinkedList<Action> delegates = new LinkedList<Action>();
		private Dictionary<Action, LinkedListNode<Action>> lookup = new Dictionary<Action, LinkedListNode<Action>>();

		public void Add(Action rhs)
		{
			// An equal delegate (same method and target) is added only once. A null delegate
			// throws here, because Dictionary rejects null keys.
			if (lookup.ContainsKey(rhs))
				return;

			lookup[rhs] = delegates.AddLast(rhs);
		}

		public void Remove(Action rhs)
		{
			LinkedListNode<Action> node;
			// Removing a delegate that was never added does nothing.
			if (lookup.TryGetValue(rhs, out node))
			{
				lookup.Remove(rhs);
				delegates.Remove(node);
			}
		}

		public void Call()
		{
			LinkedListNode<Action> curr = delegates.First;
			while (curr != null)
			{
				// Next is read after the call. A delegate added during Call therefore runs in the
				// same pass, while one that removes itself ends the pass, because a removed node's
				// Next is null.
				curr.Value();
				curr = curr.Next;
			}
		}
	}

	public class FastAction<A>
	{
		private LinkedList<Action<A>> delegates = new LinkedList<Action<A>>();
		private Dictionary<Action<A>, LinkedListNode<Action<A>>> lookup = new Dictionary<Action<A>, LinkedListNode<Action<A>>>();

		public void Add(Action<A> rhs)
		{
			if (lookup.ContainsKey(rhs))
				return;

			lookup[rhs] = delegates.AddLast(rhs);
		}

		public void Remove(Action<A> rhs)
		{
			LinkedListNode<Action<A>> node;
			if (lookup.TryGetValue(rhs, out node))
			{
				lookup.Remove(rhs);
				delegates.Remove(node);
			}
		}

		public void Call(A a)
		{
			LinkedListNode<Action<A>> curr = delegates.First;
			while (curr != null)
			{
				// Each callback receives the same argument, in insertion order.
				curr.Value(a);
				curr = curr.Next;
			}
		}
	}

	public class FastAction<A, B>
	{
		private LinkedList<Action<A, B>> delegates = new LinkedList<Action<A, B>>();
		private Dictionary<Action<A, B>, LinkedListNode<Action<A, B>>> lookup = new Dictionary<Action<A, B>, LinkedListNode<Action<A, B>>>();

		public void Add(Action<A, B> rhs)
		{
			if (lookup.ContainsKey(rhs))
				return;

			lookup[rhs] = delegates.AddLast(rhs);
		}

		public void Remove(Action<A, B> rhs)
		{
			LinkedListNode<Action<A, B>> node;
			if (lookup.TryGetValue(rhs, out node))
			{
				lookup.Remove(rhs);
				delegates.Remove(node);
			}
		}

		public void Call(A a, B b)
		{
			LinkedListNode<Action<A, B>> curr = delegates.First;
			while (curr != null)
			{
				curr.Value(a, b);
				curr = curr.Next;
			}
		}
	}

	public class FastAction<A, B, C>
	{
		private LinkedList<Action<A, B, C>> delegates = new LinkedList<Action<A, B, C>>();
		private Dictionary<Action<A, B, C>, LinkedListNode<Action<A, B, C>>> lookup = new Dictionary<Action<A, B, C>, LinkedListNode<Action<A, B, C>>>();

		public void Add(Action<A, B, C> rhs)
		{
			if (lookup.ContainsKey(rhs))
				return;

			lookup[rhs] = delegates.AddLast(rhs);
		}

		public void Remove(Action<A, B, C> rhs)
		{
			LinkedListNode<Action<A, B, C>> node;
			if (lookup.TryGetValue(rhs, out node))
			{
				lookup.Remove(rhs);
				delegates.Remove(node);
			}
		}

		public void Call(A a, B b, C c)
		{
			LinkedListNode<Action<A, B, C>> curr = delegates.First;
			while (curr != null)
			{
				curr.Value(a, b, c);
				curr = curr.Next;
			}
		}
	}
}
