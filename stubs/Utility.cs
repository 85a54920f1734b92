// Stand-ins for the engine's small utility types, written for this bridge from its call sites.
// - LimitedQueue<T>: a Queue<T> with a limit (DefaultLimit = 100 at first). GetLimit() reads the
//   limit, SetLimit(limit) sets it and drops the oldest entries while the queue holds more than the
//   new limit. AddError(item) enqueues the item and then drops the oldest entries while Count
//   exceeds the limit, so only the newest GetLimit() entries stay.
// - Complex: a plain pair of doubles, Real and Imaginary.
// - Set<T>: the distinct items of the sequence it is built from, in the order they first appear
//   there. It can be counted, asked whether it holds an item and enumerated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Agilent.CTD.Utility
{
	internal class LimitedQueue<T> : Queue<T>
	{
		/// <summary>
		/// The limit a new queue starts with.
		/// </summary>
		public const int DefaultLimit = 100;

		private int limit = DefaultLimit;

		/// <summary>
		/// Reads the limit.
		/// </summary>
		public int GetLimit()
		{
			return limit;
		}

		/// <summary>
		/// Sets the limit, dropping the oldest entries while the queue holds more than it.
		/// </summary>
		public void SetLimit(int limit)
		{
			this.limit = limit;
			Trim();
		}

		/// <summary>
		/// Enqueues the item, then drops the oldest entries while Count exceeds the limit.
		/// </summary>
		public void AddError(T item)
		{
			Enqueue(item);
			Trim();
		}

		private void Trim()
		{
			while (Count > limit)
			{
				Dequeue();
			}
		}
	}

	internal struct Complex
	{
		public double Real;
		public double Imaginary;
	}

	internal class Set<T> : IEnumerable<T>
	{
		private readonly List<T> items = new List<T>();
		private readonly HashSet<T> members = new HashSet<T>();

		/// <summary>
		/// Keeps the distinct items of the sequence, in the order they first appear in it.
		/// </summary>
		public Set(IEnumerable<T> items)
		{
			foreach (T item in items)
			{
				if (members.Add(item))
				{
					this.items.Add(item);
				}
			}
		}

		public int Count
		{
			get
			{
				return items.Count;
			}
		}

		public bool Contains(T item)
		{
			return members.Contains(item);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
