/*
 * Extension methods that walk a Dictionary's pairs, keys or values and call an action on each one,
 * stopping after a maximum count. The overloads without a count stop after 1000 items. A null
 * action makes each method return at once, without touching the dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race{
public static class DictionaryEx {
		public static void Foreach<TKey,TValue>(this Dictionary<TKey,TValue> dic,Action<TKey,TValue> action) {
			Foreach(dic,action,1000);
		}

		public static void Foreach<TKey, TValue>(this Dictionary<TKey,TValue> dic ,Action<TKey,TValue> action,int maxCount) {
			if (action == null) {
				return;
			}
			Dictionary<TKey,TValue>.Enumerator enumerator = dic.GetEnumerator();
			int count = 0;
			// MoveNext runs before the count test, and count++ compares the old value, so exactly
			// maxCount items are handled; with maxCount 2, the third entry is fetched but skipped.
			while (enumerator.MoveNext() && count++ < maxCount) {
				action(enumerator.Current.Key,enumerator.Current.Value);
			}
		}

		public static void ForeachKey<TKey, TValue>(this Dictionary<TKey,TValue> dic,Action<TKey> action) {
			ForeachKey(dic,action,1000);
		}

		public static void ForeachKey<TKey, TValue>(this Dictionary<TKey,TValue> dic , Action<TKey> action,int maxCount) {
			if (action == null) {
				return;
			}
			Dictionary<TKey, TValue>.Enumerator enumerator = dic.GetEnumerator();
			int count = 0;
			while (enumerator.MoveNext() && count++ < maxCount) {
				action(enumerator.Current.Key);
			}
		}

		public static void ForeachValue<TKey, TValue>(this Dictionary<TKey,TValue> dic,Action<TValue> action) {
			ForeachValue(dic,action,1000);
		}

		public static void ForeachValue<TKey, TValue>(this Dictionary<TKey,TValue> dic,Action<TValue> action, int maxCount) {
			if (action == null) {
				return;
			}
			Dictionary<TKey, TValue>.Enumerator enumerator = dic.GetEnumerator();
			int count = 0;
			while (enumerator.MoveNext() && count++ < maxCount) {
				action(enumerator.Current.Value);
			}
		}
	}
}
