/*
 * A first-in first-out queue that the chunk workers share (LocklessQueue, BlockingQueue).
 */
public interface IQueue<T>
{
	void Enqueue(T value);
	T Dequeue();
	int count();
}
