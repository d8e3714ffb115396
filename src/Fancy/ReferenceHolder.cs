/*
 * Slot list for references. Remove nulls out the first matching slot instead of shrinking the
 * list, Add refills the first empty slot, and a separate counter tracks the held items.
 */
using System.Collections.Generic;

namespace Fancy {
public class ReferenceHolder<T> where T : class {
	private List<T> _items;
	private int _count;
	
	public ReferenceHolder() {
		_items = new List<T>();
		_count = 0;
	}

	public void Add(T obj) {
		var list = _items;
		// Example: add A and B, then remove A to get [null, B]; adding C gives [C, B], and GetNext
		// then returns C.
		for (int i = 0; i < list.Count; i++) {
			if (list[i] == null) {
				list[i] = obj;
				_count++;
				return;
			}
		}
		_items.Add(obj);
		_count++;
	}
	
	public void Remove(T obj) {
		var list = _items;
		for (int i = 0; i < list.Count; i++) {
			if (list[i] == obj) {
				list[i] = null;
				_count--;
				return;
			}
		}
	}
	
	public int Count {
		get {
			return _count;
		}
	}
	
	// 需要使用完数据后立即执行, 否则结果可能失效
	public T GetNext() {
		// Returns the first occupied slot without removing it, or null when every slot is empty.
		var list = _items;
		for (int i = 0; i < list.Count; i++) {
			if (list[i] != null) {
				return list[i];
			}
		}
		return null;
	}
}
}
