/*
 * Keeps data sorted by ascending priority, so Dequeue returns the smallest-priority item.
 * Enqueueing data already present drops its old entry first, so each datum is held once with its
 * latest priority.
 */
using System;
using System.Collections.Generic;

//
// 優先度付きキュー
//
// template <TData         データ>
// template <TPrior        優先度>
public class PriorQueue<TData, TPrior> where TData     : IComparable
										where TPrior	: IComparable
{
	private List<Entry>	m_list = new List<Entry>();

	public PriorQueue()
	{
	}

	public void Enqueue(TData data, TPrior priority)
	{
		Entry	entry = new Entry(data, priority);

		//同じデータがあれば削除する
		for(int i=0;i<m_list.Count;i++)
		{
			if(entry.m_data.Equals(m_list[i].m_data))
			{
				m_list.RemoveAt(i);
				break;
			}
		}

		//追加
		for(int i=0;i<m_list.Count;i++)
		{
			// Strict less-than puts the new entry after equal priorities, so ties dequeue in
			// insertion order; for example, 2 enqueued into [1,3] lands at index 1.
			if(entry.m_priority.CompareTo(m_list[i].m_priority) < 0)
			{
				m_list.Insert(i, entry);
				return;
			}
		}
		m_list.Add(entry);
	}

	public TData Dequeue()
	{
		// On an empty queue this indexer throws, so callers check Count first.
		Entry	entry = m_list[0];
		m_list.RemoveAt(0);
		return entry.m_data;
	}

	public int	Count	{ get { return m_list.Count; } }


	// Entry
	// データと優先度のペア
	private class Entry
	{
		public	TData		m_data;
		public	TPrior		m_priority;

		public Entry(TData data, TPrior priority)
		{
			m_data		= data;
			m_priority	= priority;
		}
	}
};
