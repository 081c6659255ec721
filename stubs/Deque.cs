// Deque<T> as SfxPlayerHelper names it, handed on to the NuGet package Nito.Collections.Deque.
public class Deque<T>
{
	readonly Nito.Collections.Deque<T> items = new Nito.Collections.Deque<T>();
	public int Count { get { return items.Count; } }
	public void Add(T item) { ((System.Collections.Generic.ICollection<T>)items).Add(item); }
	public void AddBack(T item) { items.AddToBack(item); }
	public T RemoveBack() { return items.RemoveFromBack(); }
}
