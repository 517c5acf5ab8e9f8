/*
 * Ordered, duplicate-free callback lists for zero to three arguments. Each class keeps its
 * delegates in a linked list for call order and in a dictionary from delegate to list node. The
 * dictionary lets Add reject a delegate already present and lets Remove unlink one without
 * scanning. Call invokes the callbacks in the order they were added.
 */
using System;
using System.Collections.Generic;
namespace TMPro
{
	public class FastAction
	{
		LinkedList<Action> delegates = new LinkedList<Action>();
		Dictionary<Action, LinkedListNode<Action>> lookup = new Dictionary<Action, LinkedListNode<Action>>();
		
		public void Add(Action rhs)
		{
			// Delegates compare by target and method, so adding the same method of the same object
			// twice keeps a single entry; adding it again after Remove puts it last.
			if (lookup.ContainsKey(rhs)) return;
			var node = delegates.AddLast(rhs);
			lookup[rhs] = node;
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
			var curr = delegates.First;
			while(curr != null)
			{
				curr.Value();
				// Next is read after the callback returns, so a callback appended during Call is
				// still reached in the same pass.
				curr = curr.Next;
			}
		}
	}
	
	
	/// <summary>
	/// Uses the same scheme as FastAction and passes one argument to every callback.
	/// </summary>
	public class FastAction<A>
	{
		LinkedList<Action<A>> delegates = new LinkedList<Action<A>>();
		Dictionary<Action<A>, LinkedListNode<Action<A>>> lookup = new Dictionary<Action<A>, LinkedListNode<Action<A>>>();
		
		public void Add(Action<A> rhs)
		{
			if (lookup.ContainsKey(rhs)) return;
			var node = delegates.AddLast(rhs);
			lookup[rhs] = node;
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
			var curr = delegates.First;
			while(curr != null)
			{
				curr.Value(a);
				curr = curr.Next;
			}
		}
	}
	
	
	
	public class FastAction<A, B>
	{
		LinkedList<Action<A, B>> delegates = new LinkedList<Action<A, B>>();
		Dictionary<Action<A, B>, LinkedListNode<Action<A, B>>> lookup = new Dictionary<Action<A, B>, LinkedListNode<Action<A, B>>>();
		
		public void Add(Action<A, B> rhs)
		{
			if (lookup.ContainsKey(rhs)) return;
			var node = delegates.AddLast(rhs);
			lookup[rhs] = node;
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
			var curr = delegates.First;
			while(curr != null)
			{
				curr.Value(a, b);
				curr = curr.Next;
			}
		}
	}
	
	
	
	public class FastAction<A, B, C>
	{
		LinkedList<Action<A, B, C>> delegates = new LinkedList<Action<A, B, C>>();
		Dictionary<Action<A, B, C>, LinkedListNode<Action<A, B, C>>> lookup = new Dictionary<Action<A, B, C>, LinkedListNode<Action<A, B, C>>>();
		
		public void Add(Action<A, B, C> rhs)
		{
			if (lookup.ContainsKey(rhs)) return;
			var node = delegates.AddLast(rhs);
			lookup[rhs] = node;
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
			var curr = delegates.First;
			while(curr != null)
			{
				curr.Value(a, b, c);
				curr = curr.Next;
			}
		}
	}
}
