/*
 * Wraps a Dictionary so that every read, write and count takes the same lock and runs one at a
 * time across threads.
 */
using UnityEngine;
using System.Collections.Generic;


namespace fastJSON
{
	internal sealed class SafeDictionary<TKey, TValue>
	{
		private readonly Dictionary<TKey, TValue> _Dictionary;
		private readonly object _Padlock = new object();

		public SafeDictionary(int capacity)
		{
			_Dictionary = new Dictionary<TKey, TValue>(capacity);
		}
		
		public SafeDictionary()
		{
			_Dictionary = new Dictionary<TKey, TValue>();
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			lock (_Padlock)
			{
				return _Dictionary.TryGetValue(key, out value);
			}
		}

		public int Count
		{
			get
			{
				lock (_Padlock)
				{
					return _Dictionary.Count;
				}
			}
		}

		public TValue this[TKey key]
		{
			get
			{
				lock (_Padlock)
				{
					return _Dictionary[key];
				}
			}
			set
			{
				lock (_Padlock)
				{
					_Dictionary[key] = value;
				}
			}
		}

		/// <summary>
		/// Unlike Dictionary.Add, a duplicate key is ignored and the first value is kept; the
		/// indexer's setter overwrites instead.
		/// </summary>
		public void Add(TKey key, TValue value)
		{
			lock (_Padlock)
			{
				if (_Dictionary.ContainsKey(key) == false)
					_Dictionary.Add(key, value);
			}
		}
	}
}
